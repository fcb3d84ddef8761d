/*
 * Posts a URL and the configured token, each encrypted with a timestamp five minutes ahead, to a
 * remote endpoint and returns its reply as the prefix, or a fixed fallback.
 */
using LinkArtifact.Common;
using System;

namespace LinkArtifact.Dal.API
{
    public static class WebPrefix
    {
        public static string Get_Prefix(string url)
        {
            // One timestamp is sent in clear and keys both encryptions.
            int Timestamp = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));

            string LoadC = string.Format("time={0}&key={1}&token={2}",Timestamp, EncryptData.En(url.ToString(), Timestamp), EncryptData.En(AppConfig.Token, Timestamp));
            string Retval_Inner = "";

            NewC.POST_SITE_DATA_Cookie(AppConfig.GetWebPrefix, AppConfig.GetWebPrefix, "", "", false, false, new System.Net.CookieContainer(), LoadC, true, out Retval_Inner, 30000);

            // Replies with either marker count as no result and get the fallback below.
            if (Retval_Inner.Contains("GetInnerText") || Retval_Inner.Contains("ifttt"))
            {
                Retval_Inner = "";
            }

            new LinkArtifact.Common.JsonToDictionary().ToDictionary(Retval_Inner);

            if (Retval_Inner == "")
            {
                Retval_Inner = "jpsee";
            }
            
            return Retval_Inner;

        }
    }
}
