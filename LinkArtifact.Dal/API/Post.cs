/*
 * Wraps the ranking-project endpoints: one paged list read and four actions (revoke, delete,
 * update and add) on those projects. Every call builds a form body with a plain time field, an int
 * taken from the clock five minutes ahead, and encodes every other field with EncryptData.En
 * against that same value. It then posts the body with a fresh CookieContainer and parses the JSON
 * reply into a string-keyed dictionary. The list call turns rows into PassInfo objects plus paging
 * controls and swallows failures, while the actions return the reply's Code and Msg as a
 * ReturnData and let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Model;
using LinkArtifact.Common;
using System.Net;

namespace LinkArtifact.Dal.API
{
    /// <summary>
    /// 推送
    /// </summary>
    public static class Post
    {
        /// <summary>
        /// 获取外部推送的排名项目
        /// </summary>
        /// <param name="WebID">分组ID</param>
        /// <param name="Page">当前页</param>
        /// <param name="PageData">页面控件</param>
        /// <param name="Count">总数</param>
        /// <returns>排名项目</returns>
        public static List<PassInfo> GetList(int WebID, int Page, out List<System.Windows.Forms.Control> PageData, out int Count)
        {
            // Out parameters must be assigned on every path, including the catch, so both start at
            // their failure values: no paging controls and a count of 0.
            PageData = null;
            Count = 0;
            List<PassInfo> PassList = new List<PassInfo>();
            try
            {
                DateTime Now = DateTime.Now;
                // Time is computed once and reused as the plain time field and as the argument to
                // every EncryptData.En call, so all fields in this body are encoded against the
                // value that is sent.
                int Time = NewC.ConvertDateTimeInt(Now.AddMinutes(5));
                string PostData = "time=" + Time + "&page=" + EncryptData.En(Page.ToString(),Time) + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&&webid=" + EncryptData.En(WebID.ToString(),Time);
                string Result;
                // This call passes 1000000 as the final argument, where the action calls below
                // pass 30000.
                NewC.POST_SITE_DATA_Cookie(AppConfig.Post_Get, AppConfig.Post_Get, "", "", false, false, new CookieContainer(), PostData, true, out Result, 1000000);
                Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
                // Count is read from the lowercase count key before the Code check, so a reply
                // with Code below 1 still reports its count. A missing key throws into the outer
                // catch, leaving Count at 0 and returning an empty list.
                Count = int.Parse(Dic["count"].ToString());
                // Code below 1 ends the call with an empty list and no paging controls.
                if (int.Parse(Dic["Code"].ToString()) < 1)
                {
                    PageData = null;
                    return PassList;
                }
                //获取分页
                PageData = new ShowPage().Show(Page, int.Parse(Dic["count"].ToString()), 0);

                // Rows must come back as a list of dictionaries. Any other shape throws
                // InvalidCastException into the outer catch, which clears the PageData built just
                // above and returns the empty list.
                List<Dictionary<string, object>> List = (List<Dictionary<string, object>>)Dic["list"];
                foreach (Dictionary<string, object> Map in List)
                {

                    // Each row is parsed in its own try, so a row with a missing key or a
                    // non-numeric int field is dropped and the remaining rows still load. For
                    // example, three rows where the second lacks ToUrl yield a list of two.
                    try
                    {
                        PassInfo info = new PassInfo();
                        // 词条信息
                        info.ID = int.Parse(Map["ID"].ToString());//词条id，
                        info.Key = (string)Map["Key"];//关键词
                        info.Url = (string)Map["Url"];//目标URL

                        info.ToKey = ((string)Map["ToKey"]);//外链锚文本  外推操作专用
                        info.ToUrl = ((string)Map["ToUrl"]);//外链URL   外推操作专用

                        info.QQ = (string)Map["QQ"];//qq号码
                        info.ToQQ = ((string)Map["ToQQ"]);//对方qq号码
                        info.EndTime = int.Parse(Map["EndTime"].ToString());//购买时间，
                        info.UserTime = int.Parse(Map["UserTime"].ToString());//排名项目到期时间
                        info.ToUserTime = int.Parse(Map["ToUserTime"].ToString());//外推到期时间
                        info.LastUpTime = int.Parse(Map["LastUpTime"].ToString());//最后一次更新时间
                        info.UserID = int.Parse(Map["UserID"].ToString());//卖家uid，
                        // 权重排名状态
                        info.z_WebList_360Record = int.Parse(Map["z_WebList_360Record"].ToString());//360更新状态
                        info.z_WebList_AZBR = int.Parse(Map["z_WebList_AZBR"].ToString());//爱站更新状态，
                        info.LanMuIsTrue = int.Parse(Map["LanMuIsTrue"].ToString());//栏目的属性，
                        info.z_WebList_BaiDuRecord = int.Parse(Map["z_WebList_BaiDuRecord"].ToString());
                        info.z_WebList_BaiDuTime = int.Parse(Map["z_WebList_BaiDuTime"].ToString());
                        // 站点信息
                        info.z_WebList_Name = Map["z_WebList_Name"].ToString();//网站名称，
                        info.Memo = Map["Memo"].ToString(); //备注
                        info.z_WebList_GoogleRecord = int.Parse(Map["z_WebList_GoogleRecord"].ToString());
                        //站点总外链数量
                        info.z_WebList_OutLinks = int.Parse(Map["z_WebList_OutLinks"].ToString());
                        //站点PR
                        info.z_WebList_PR = int.Parse(Map["z_WebList_PR"].ToString());
                        //站点主域权重数据（mozrank）
                        info.z_WebList_ZZBR = int.Parse(Map["z_WebList_ZZBR"].ToString());
                        //站点状态，
                        info.Online = (bool)Map["Online"];
                        // Both status flags are direct casts, so they need real JSON booleans; a 0
                        // or 1 number in either throws and drops the row.
                        info.ToOnline = (bool)Map["ToOnline"];//外推关键词的状态
                        PassList.Add(info);
                    }
                    catch
                    {

                    }
                }

            }
            catch
            {
                // When the outer try fails, paging controls are not returned, but Count keeps any
                // value already parsed.
                PageData = null;
            }
            // An empty list can mean no projects, a Code below 1 or a failed request; only
            // PageData being null hints at the latter two.
            return PassList;
        }

        /// <summary>
        /// 恢复外部链接
        /// </summary>
        /// <param name="PassID">排名项目PassID</param>
        /// <param name="Memo">备注</param>
        /// <returns></returns>
        public static ReturnData RevocationLink(int PassID, string Memo)
        {
            // There is no try here: a network error, or a reply that doesn't parse or lacks Code
            // or Msg, surfaces as an exception to the caller.
            string Result;

            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string PostData = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&Memo=" + EncryptData.En(Memo, Time) + "&PassID=" + EncryptData.En(PassID.ToString(), Time);
            NewC.POST_SITE_DATA_Cookie(AppConfig.RevocationLink, AppConfig.RevocationLink, "", "", false, false, new System.Net.CookieContainer(), PostData, true, out Result, 30000);

            Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
            // Code and Msg are copied from the reply unchanged; int.Parse needs Code as integer
            // text, so a value such as 1.0 throws.
            return new ReturnData()
            {
                Code = int.Parse(Dic["Code"].ToString()),
                Msg = Dic["Msg"].ToString()
            };
        }

        /// <summary>
        /// 删除外部推送列表的排名项目
        /// </summary>
        /// <param name="PassID">排名项目PassID</param>
        /// <returns></returns>
        public static ReturnData Del(int PassID)
        {
            string Result;

            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string PostData = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&PassID=" + EncryptData.En(PassID.ToString(), Time);
            // Like the other actions, this call has no try, so request and parse failures reach
            // the caller.
            NewC.POST_SITE_DATA_Cookie(AppConfig.PostDel, AppConfig.PostDel, "", "", false, false, new System.Net.CookieContainer(), PostData, true, out Result, 30000);

            Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
            return new ReturnData()
            {
                Code = int.Parse(Dic["Code"].ToString()),
                Msg = Dic["Msg"].ToString()
            };
        }

        /// <summary>
        /// 点击更新时
        /// </summary>
        /// <param name="ID">排名项目ID</param>
        /// <returns></returns>
        public static ReturnData UpLink(int ID)
        {
            string Result;

            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // This body names the field ID, where Del and RevocationLink send PassID.
            string PostData = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&ID=" + EncryptData.En(ID.ToString(), Time);
            NewC.POST_SITE_DATA_Cookie(AppConfig.Post_UpLink, AppConfig.Post_UpLink, "", "", false, false, new System.Net.CookieContainer(), PostData, true, out Result, 30000);

            Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
            return new ReturnData()
            {
                Code = int.Parse(Dic["Code"].ToString()),
                Msg = Dic["Msg"].ToString()
            };
        }

        /// <summary>
        /// 添加外部链接
        /// </summary>
        /// <param name="WebID">分组ID</param>
        /// <param name="WebData">链接数据</param>
        /// <param name="Name">名称</param>
        /// <param name="ToName">对方名称</param>
        /// <returns></returns>
        public static ReturnData AddWaiBuLink(int WebID, string WebData,string Name, string ToName)
        {
            string Result;

            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // WebData, Name and ToName must be non-null: ToString on a null argument throws
            // NullReferenceException before any request is sent.
            string PostData = "time=" + Time + 
                "&token=" + EncryptData.En(AppConfig.Token, Time) + 
                "&WebID=" + EncryptData.En(WebID.ToString(), Time) +
                "&WebData=" + EncryptData.En(WebData.ToString(), Time) +
                "&Name=" + EncryptData.En(Name.ToString(), Time) +
                "&ToName=" + EncryptData.En(ToName.ToString(), Time);
            NewC.POST_SITE_DATA_Cookie(AppConfig.Post_AddWaiBuLink, AppConfig.Post_AddWaiBuLink, "", "", false, false, new System.Net.CookieContainer(), PostData, true, out Result, 30000);

            Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
            // The reply is read the same way as in the other actions: Code is parsed as an int and
            // Msg is taken as text.
            return new ReturnData()
            {
                Code = int.Parse(Dic["Code"].ToString()),
                Msg = Dic["Msg"].ToString()
            };
        }
    }
}
