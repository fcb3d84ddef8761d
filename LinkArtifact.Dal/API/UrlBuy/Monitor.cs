/*
 * Posts a timestamp and the encrypted token to the monitor endpoint and returns the reply's Code
 * and Msg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Common;
using LinkArtifact.Model.UrlBuy.Buy;

namespace LinkArtifact.Dal.API.UrlBuy
{
    public static class Monitor
    {
        /// <returns></returns>
        public static ReturnData Go(int TK_ID, int IsRef)
        {
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));//时间戳
            string urlParam = string.Format("time={0}&token={1}&TK_ID={2}&IsRef={3}"
                    , time, EncryptData.En(AppConfig.Token, time),EncryptData.En(TK_ID.ToString(), time), EncryptData.En(IsRef.ToString(), time)
                    );
            string json = "";
            NewC.POST_SITE_DATA_Cookie(AppConfig.BuyUrl_Monitor, AppConfig.BuyUrl_Monitor, "", "", false, false, new System.Net.CookieContainer(), urlParam, true, out json);
            Dictionary<string, object> JsonData = new JsonToDictionary().ToDictionary(json);
            // Code and Msg must both be present. A missing key or a non-numeric Code throws to the
            // caller, since Go has no try block.
            return new ReturnData() { Code = int.Parse(JsonData["Code"].ToString()), Msg = JsonData["Msg"].ToString() };
        }
    }
}
