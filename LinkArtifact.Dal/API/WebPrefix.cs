using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Common;

namespace LinkArtifact.Dal.API
{
    /// <summary>
    /// 获取网站前缀
    /// </summary>
    public static class WebPrefix
    {
        /// <summary>
        /// 获取前缀
        /// </summary>
        /// <returns></returns>
        public static string Get_Prefix(string url)
        {
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));//时间戳
            string urlParam = string.Format("time={0}&Url={1}&token={2}", time, EncryptData.En(url.ToString(), time), EncryptData.En(AppConfig.Token, time));
            string json = "";
            NewC.POST_SITE_DATA_Cookie(AppConfig.GetWebPrefix, AppConfig.GetWebPrefix, "", "", false, false, new System.Net.CookieContainer(), urlParam, true, out json);

            // A reply containing either brace is treated as an error object rather than a prefix
            // and is discarded, so the fallback below applies.
            if (json.Contains("}") == true || json.Contains("{") == true)
            {
                json = "";
            }
            Dictionary<string, object> JsonData = new JsonToDictionary().ToDictionary(json);
            if (json == "")
            {
                json = "http://";
            }
            return json;
        }
    }
}
