/*
 * Manages the user blacklist the same way the site blacklist is handled, but against the
 * BlackListUser endpoints. Each method encrypts its fields and AppConfig.Token with one time value
 * five minutes ahead, posts them, and reads the JSON reply. Add, Add_PostList and Del hand back
 * Code and Msg and let a bad reply throw. Get returns one page of BlackInfo rows plus paging
 * buttons and keeps all its failures inside its own catch.
 */
using LinkArtifact.Common;
using LinkArtifact.Model;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;

namespace LinkArtifact.Dal.API
{
    public static class BlackUser
    {
        /// <summary>
        /// 添加黑名单
        /// </summary>
        /// <param name="WebID">网站ID</param>
        /// <returns>成功或失败及原因</returns>
        public static ReturnData Add(int WebID)
        {
            ReturnData Ret = new ReturnData();

            int Int_Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
            // Although the list is for users, the value is still sent under the WebID field, so
            // only the BlackListUser endpoint sets this request apart from the site blacklist.
            string PostString = "time=" + Int_Time + "&WebID=" + EncryptData.En(WebID.ToString(), Int_Time) + "&token=" + EncryptData.En(AppConfig.Token, Int_Time);
             string HTML;
            NewC.POST_SITE_DATA_Cookie(AppConfig.BlackListUser_Add, AppConfig.BlackListUser_Add, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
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
            // The same value as in Add is sent, this time as PostID to BlackListUser_Add_PostList.
            string PostString = "time=" + Int_Time + "&PostID=" + EncryptData.En(WebID.ToString(), Int_Time) + "&token=" + EncryptData.En(AppConfig.Token, Int_Time);
            string HTML;
            NewC.POST_SITE_DATA_Cookie(AppConfig.BlackListUser_Add_PostList, AppConfig.BlackListUser_Add_PostList, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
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
            // The fields are identical to Add; only the BlackListUser_Del endpoint differs.
            string PostString = "time=" + Int_Time + "&WebID=" + EncryptData.En(WebID.ToString(), Int_Time) + "&token=" + EncryptData.En(AppConfig.Token, Int_Time);
             string HTML;
            NewC.POST_SITE_DATA_Cookie(AppConfig.BlackListUser_Del, AppConfig.BlackListUser_Del, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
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
            // The result list exists before the try, so callers always get a list back, empty when
            // anything fails early.
            List<BlackInfo> Ret = new List<BlackInfo>();
            try
            {
                 int Int_Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
                string PostString = "time=" + Int_Time + "&page=" + EncryptData.En(Page.ToString(), Int_Time) + "&token=" + EncryptData.En(AppConfig.Token, Int_Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.BlackListUser_Get, AppConfig.BlackListUser_Get, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
                Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
                // Show2 runs before the Code check and reads the Count key. A missing or
                // non-numeric Count jumps to the outer catch, leaving List null and the result
                // empty.
                List = new ShowPage().Show2(Page, int.Parse(Dic_Json["Count"].ToString()), 0);
                try
                {
                    // When Code is below 1, the paging just built is dropped and an empty list is
                    // returned.
                    if (int.Parse(Dic_Json["Code"].ToString()) < 1)
                    {
                        List = null;
                        return Ret;
                    }
                    // A malformed row ends the loop through the empty inner catch. Earlier rows
                    // stay in the result and List keeps its paging controls.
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
                catch
                {

                }
            }
            catch
            {
                // Any failure of the post or of parsing the reply ends here; assigning List
                // satisfies the out parameter.
                List = null;
            }
            return Ret;
        }
    }
}
