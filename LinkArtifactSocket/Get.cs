/*
 * Fetches one website record from a remote list endpoint and copies it into a WebInfo object. Get_
 * builds a form body whose page, token and web ID values are each passed through EncryptData.En
 * with a shared time value. It posts that body, parses the JSON reply into nested dictionaries,
 * and copies the first entry of its "list" array field by field. Errors are swallowed, so callers
 * always get a WebInfo back, possibly only partly filled.
 */
using System;
using System.Collections.Generic;
using System.Net;
using LinkArtifact.Common;
using LinkArtifact.Model;

namespace LinkArtifactSocket
{
    class Get
    {
        /// <summary>
        /// Fields assigned before any exception keep their values, and the later ones stay at their
        /// defaults, because the outer catch discards the error.
        /// </summary>
        public static WebInfo Get_(int WebID)
        {
            WebInfo webInfo = new WebInfo();
            try
            {

                string html;
                // Computed once from the clock five minutes ahead, then sent as the plain time
                // field and reused in every EncryptData.En call, so all encoded values share it.
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string postdata = string.Format("time={0}&page={1}&token={2}&webid={3}", time, EncryptData.En("1", time), EncryptData.En(AppConfig.Token, time), EncryptData.En(WebID.ToString(), time));
                NewC.POST_SITE_DATA_Cookie(AppConfig.Web_GetListUrl, AppConfig.Web_GetListUrl, "", "", false, false, new CookieContainer(), postdata, false, out html);
                Dictionary<string, object> dt = new JsonToDictionary().ToDictionary(html);
                // Only the first list entry is read; an empty list or a missing "list" key throws
                // here, and the caller gets an untouched WebInfo.
                Dictionary<string, object> dics = ((List<Dictionary<string, object>>)dt["list"])[0];
                // Each numeric field goes through ToString and int.Parse, so a missing key, null
                // value or non-integer text throws at that field and skips all the remaining ones.
                webInfo.A360BackLinks = int.Parse(dics["A360BackLinks"].ToString());
                webInfo.A360Record = int.Parse(dics["A360Record"].ToString());
                webInfo.A360Time = int.Parse(dics["A360Time"].ToString());
                webInfo.IsYunLink = int.Parse(dics["IsYunLink"].ToString());
                webInfo.AZBR = int.Parse(dics["AZBR"].ToString());
                webInfo.BaiDuBackLinks = int.Parse(dics["BaiDuBackLinks"].ToString());
                webInfo.BaiDuRecord = int.Parse(dics["BaiDuRecord"].ToString());
                webInfo.BaiDuTime = int.Parse(dics["BaiDuTime"].ToString());
                webInfo.GoogleBackLinks = int.Parse(dics["GoogleBackLinks"].ToString());
                webInfo.GoogleRecord = int.Parse(dics["GoogleRecord"].ToString());
                webInfo.ID = int.Parse(dics["ID"].ToString());
                webInfo.IsPause = int.Parse(dics["IsPause"].ToString());
                webInfo.WebListID = int.Parse(dics["WebListID"].ToString());
                webInfo.LastUpDateTime = int.Parse(dics["LastUpDateTime"].ToString());
                webInfo.LinkTime = int.Parse(dics["LinkTime"].ToString());
                webInfo.Name = dics["Name"].ToString();
                webInfo.OutLinks = int.Parse(dics["OutLinks"].ToString());
                webInfo.UserID = int.Parse(dics["UserID"].ToString());
                webInfo.PR = int.Parse(dics["PR"].ToString());
                webInfo.Sort = dics["Sort"].ToString();
                webInfo.Status = int.Parse(dics["Status"].ToString());
                webInfo.Time = int.Parse(dics["Time"].ToString());
                webInfo.Count = int.Parse(dics["Count"].ToString());
                webInfo.Timeout = int.Parse(dics["Timeout"].ToString());
                webInfo.Url = dics["Url"].ToString();
                webInfo.ZZBR = int.Parse(dics["ZZBR"].ToString());

                webInfo.PP_360Record = int.Parse(dics["PP_360Record"].ToString());
                webInfo.PP_BaiDuRecord = int.Parse(dics["PP_BaiDuRecord"].ToString());
                webInfo.PP_BaiDuTime = int.Parse(dics["PP_BaiDuTime"].ToString());
                webInfo.PP_BR = int.Parse(dics["PP_BR"].ToString());
                webInfo.PP_BRStatus = int.Parse(dics["PP_BRStatus"].ToString());
                webInfo.PP_GoogleRecord = int.Parse(dics["PP_GoogleRecord"].ToString());
                webInfo.LastUpDateTime_Day = int.Parse(dics["LastUpDateTime_Day"].ToString());
                webInfo.PP_OutLink = int.Parse(dics["PP_OutLink"].ToString());
                webInfo.PP_PR = int.Parse(dics["PP_PR"].ToString());
                webInfo.LevelTime = int.Parse(dics["LevelTime"].ToString());
                // These three text fields have their own try, so that their absence keeps the
                // fields above; a missing ToKeys still skips KeyList and PP_SortList.
                try
                {
                    webInfo.ToKeys = dics["ToKeys"].ToString();
                    webInfo.KeyList = dics["KeyList"].ToString();
                    webInfo.PP_SortList = dics["PP_SortList"].ToString();
                }
                catch { }
            }
            catch { }
            return webInfo;
        }
    }
}
