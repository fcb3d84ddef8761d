/*
 * Files a complaint against a site or a user and reports only whether the server accepted it. The
 * target ID, complaint text, target kind and token are encrypted with one time value and posted,
 * and the reply's Msg is not returned.
 */
using LinkArtifact.Common;
using System.Collections.Generic;
using System.Net;
namespace LinkArtifact.Dal.API
{
    public static class Complaints
    {
        /// <summary>
        /// 添加投诉信息
        /// </summary>
        /// <param name="ID">投诉目标ID</param>
        /// <param name="Status">(0网站，1用户)</param>
        /// <param name="UserMemo">投诉内容</param>
        /// <returns>是否成功</returns>
        public static bool Add(int ID, int Status, string UserMemo)
        {
            string HTML;
            var Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
            // UserMemo.ToString() throws on null, so callers must pass a string; an empty one is
            // sent as is.
            string PostString = "time=" + Time + "&id=" + EncryptData.En(ID.ToString(), Time) + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&UserMemo=" + EncryptData.En(UserMemo.ToString(), Time) + "&Status=" + EncryptData.En(Status.ToString(), Time);
            NewC.POST_SITE_DATA_Cookie(AppConfig.Complaints_Add, AppConfig.Complaints_Add, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);

            Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
            if (int.Parse(Dic_Json["Code"].ToString()) >= 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
