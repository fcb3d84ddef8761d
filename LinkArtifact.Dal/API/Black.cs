/*
 * Manages the site blacklist through four posts that share one pattern. Each takes a time value
 * five minutes ahead, encrypts its fields and AppConfig.Token with it through EncryptData.En, and
 * reads the JSON reply through JsonToDictionary. Add, Add_PostList and Del return the server's
 * Code and Msg and let any parse failure throw. Get returns one page of entries with paging
 * buttons, swallowing failures and handing back an empty or partial list.
 */
using LinkArtifact.Common;
using LinkArtifact.Model;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;

namespace LinkArtifact.Dal.API
{
    public static class Black
    {
        /// <summary>
        /// 添加黑名单
        /// </summary>
        /// <param name="WebID">网站ID</param>
        /// <returns>成功或失败及原因</returns>
        public static ReturnData Add(int WebID)
        {
            // Each call makes its own ReturnData and CookieContainer, so nothing carries over
            // between calls.
            ReturnData Ret = new ReturnData();
            int Int_Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
            string PostString = "time=" + Int_Time + "&WebID=" + EncryptData.En(WebID.ToString(), Int_Time) + "&token=" + EncryptData.En(AppConfig.Token, Int_Time);
            string HTML;
            NewC.POST_SITE_DATA_Cookie(AppConfig.BlackList_Add, AppConfig.BlackList_Add, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
            Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
            Ret.Code = int.Parse(Dic_Json["Code"].ToString());
            Ret.Msg = Dic_Json["Msg"].ToString();
            return Ret;
        }
        /// <summary>
        /// 添加黑名单（post）
        /// </summary>
        /// <param name="WebID">网站ID</param>
        /// <returns>成功或失败及原因</returns>
        public static ReturnData Add_PostList(int WebID)
        {
            ReturnData Ret = new ReturnData();
            int Int_Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
            // The same number goes out as PostID to BlackList_Add_PostList, whereas Add sends it
            // as WebID to BlackList_Add; nothing else differs.
            string PostString = "time=" + Int_Time + "&PostID=" + EncryptData.En(WebID.ToString(), Int_Time) + "&token=" + EncryptData.En(AppConfig.Token, Int_Time);
            string HTML;
            NewC.POST_SITE_DATA_Cookie(AppConfig.BlackList_Add_PostList, AppConfig.BlackList_Add_PostList, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
            Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
            Ret.Code = int.Parse(Dic_Json["Code"].ToString());
            Ret.Msg = Dic_Json["Msg"].ToString();
            return Ret;
        }
        /// <summary>
        /// 从黑名单列表中删除数据
        /// </summary>
        /// <param name="WebID">网站ID</param>
        /// <returns>成功或失败及原因</returns>
        public static ReturnData Del(int WebID)
        {
            ReturnData Ret = new ReturnData();
            int Int_Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
            // The fields are the same as in Add, posted to BlackList_Del.
            string PostString = "time=" + Int_Time + "&WebID=" + EncryptData.En(WebID.ToString(), Int_Time) + "&token=" + EncryptData.En(AppConfig.Token, Int_Time);
            string HTML;
            NewC.POST_SITE_DATA_Cookie(AppConfig.BlackList_Del, AppConfig.BlackList_Del, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
            Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
            Ret.Code = int.Parse(Dic_Json["Code"].ToString());
            Ret.Msg = Dic_Json["Msg"].ToString();
            return Ret;
        }
        /// <summary>
        /// 获取黑名单列表
        /// </summary>
        /// <param name="Page">页数</param>
        /// <param name="List">按键分页数据</param>
        /// <returns>黑名单列表</returns>
        public static List<BlackInfo> Get(int Page, out List<Control> List)
        {
            string HTML;
            // Ret is created before the try, so every path, failure included, returns a list and
            // never null.
            List<BlackInfo> Ret = new List<BlackInfo>();
            try
            {
                int Int_Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
                string PostString = "time=" + Int_Time  + "&page=" + EncryptData.En(Page.ToString(), Int_Time) + "&token=" + EncryptData.En(AppConfig.Token, Int_Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.BlackList_Get, AppConfig.BlackList_Get, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
                Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
                // Paging is built before the Code check, from the Count key (capital C, like
                // List). If Count is missing or not a number, the outer catch leaves List null and
                // returns an empty list.
                List = new ShowPage().Show2(Page, int.Parse(Dic_Json["Count"].ToString()), 0);
                try
                {
                    // A Code below 1 discards the paging built above, so callers get null paging
                    // together with an empty list.
                    if (int.Parse(Dic_Json["Code"].ToString()) < 1)
                    {
                        List = null;
                        return Ret;
                    }
                    // The inner try wraps the whole loop: the first bad row stops it, the rows
                    // before it are kept, and the paging stays set.
                    foreach (Dictionary<string, object> dic in (List<Dictionary<string, object>>)Dic_Json["List"])
                    {
                        BlackInfo Info = new BlackInfo();
                        Info.ID = int.Parse(dic["ID"].ToString());
                        Info.WebID = int.Parse(dic["WebID"].ToString());
                        Info.Time = int.Parse(dic["Time"].ToString());
                        Info.WebName = dic["WebName"].ToString();
                        Info.WebUrl = dic["WebUrl"].ToString();
                        Ret.Add(Info);
                    }
                }
                catch { }
            }
            catch
            {
                // This is reached when the post or the parse fails; List must be assigned here for
                // the out parameter.
                List = null;
            }
            return Ret;
        }
    }
}
