/*
 * Fetches one pending item from the F5 endpoint, then confirms it by WebID through SetKeyIsOK.
 * Unlike the other endpoints, both calls post without a timestamp or token.
 */
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Common;

namespace LinkArtifact.Dal.API
{
    /// <summary>
    /// 查验者
    /// </summary>
    public static class Yun
    {
        /// <summary>
        /// 获取
        /// </summary>
        /// <returns></returns>
        public static ReturnData F5()
        {
            ReturnData ret = new ReturnData();
            try
            {
                var json = "";
                NewC.POST_SITE_DATA_Cookie(AppConfig.Yun_F5Info, AppConfig.Yun_F5Info, "", "", false, false, new System.Net.CookieContainer(), "", true, out json);
                var jsonData = new JsonToDictionary().ToDictionary(json);
                // The first entry of List is packed into ReturnData: WebID goes in Code, Status in
                // Msg and Token in Data. Any failure, including an empty List or a non-numeric
                // WebID, leaves ret at its defaults because the catch is empty.
                ret.Code = int.Parse((((List<Dictionary<string, object>>)jsonData["List"])[0]["WebID"]).ToString());
                ret.Msg = (((List<Dictionary<string, object>>)jsonData["List"])[0]["Status"]).ToString();
                ret.Data = (((List<Dictionary<string, object>>)jsonData["List"])[0]["Token"]).ToString();
            }
            catch { }

            return ret;
        }

        /// <summary>
        /// 确认已领取
        /// </summary>
        /// <param name="WebID"></param>
        public static void SetKeyIsOK(int WebID)
        {
            var json = "";
            // The id is sent as plain text, without encryption.
            NewC.POST_SITE_DATA_Cookie(AppConfig.Yun_SetKeyIsOK, AppConfig.Yun_SetKeyIsOK, "", "", false, false, new System.Net.CookieContainer(), "webid=" + WebID, true, out json);
        }
    }
}
