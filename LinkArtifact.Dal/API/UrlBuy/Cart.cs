/*
 * Reads the purchase cart, adds sites to it, removes them and checks them out as a task on the web
 * service. Every call builds a form body whose values, the token included, are encrypted with a
 * timestamp five minutes ahead, and that same timestamp is also sent in plain text as time. Get
 * maps each returned row into a Web model. Add, Del and PutIn return the service's Code and Msg,
 * or Code -1 with a message when the request or parsing fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Common;
using LinkArtifact.Model.UrlBuy.Buy;

namespace LinkArtifact.Dal.API.UrlBuy
{
    public static class Cart
    {
        /// <returns></returns>
        public static List<Model.UrlBuy.Buy.Web> Get()
        {
            List<Model.UrlBuy.Buy.Web> List = new List<Model.UrlBuy.Buy.Web>();
            // Each call computes its own timestamp and uses that one value both for the time field
            // and for every EncryptData.En call, so no state is shared between requests.
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));//时间戳
            string urlParam = string.Format("time={0}&token={1}"
                ,time,EncryptData.En(AppConfig.Token,time)
                );
            string json = "";
            NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_Cart_Get, AppConfig.UrlBuy_Cart_Get, "", "", false, false, new System.Net.CookieContainer(), urlParam, true, out json);
            Dictionary<string, object> JsonData = new JsonToDictionary().ToDictionary(json);
            // A zero Count returns the empty list without reading List, which that reply may leave
            // out. Get has no try block, so a missing Count or a non-numeric Count throws to the
            // caller.
            if (int.Parse(JsonData["Count"].ToString()) == 0)
            {
                return List;
            }
            // Each row must carry every key read below. A missing key throws KeyNotFoundException
            // and Convert.ToInt32 throws on non-numeric text, so one bad row aborts the whole
            // list.
            foreach (Dictionary<string, object> row in (List<Dictionary<string, object>>)JsonData["List"])
            {
                Model.UrlBuy.Buy.Web model = new Model.UrlBuy.Buy.Web();
                model.Title = row["Title"].ToString();
                model.Url = row["Url"].ToString();
                model.WebID = Convert.ToInt32(row["WebID"]);
                model.BaiDuRecord = Convert.ToInt32(row["BaiDuRecord"]);
                model.AZBR = Convert.ToInt32(row["AZBR"]);
                model.ZZBR = Convert.ToInt32(row["ZZBR"]);
                model.OutLinks = Convert.ToInt32(row["OutLinks"]);
                model.Price = Convert.ToInt32(row["Price"]);
                model.GrayKey = Convert.ToInt32(row["GrayKey"]);
                model.Online = Convert.ToInt32(row["Online"]);
                model.Time = Convert.ToInt32(row["Time"]);
                model.Sort = row["Sort"].ToString();
                List.Add(model);
            }
            return List;
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <returns></returns>
        public static ReturnData Add(string WebList)
        {
            ReturnData ret = new ReturnData();
            try
            {
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));//时间戳
                string urlParam = string.Format("time={0}&token={1}&WebList={2}"
                    , time, EncryptData.En(AppConfig.Token, time),EncryptData.En(WebList, time)
                    );
                string json = "";
                NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_Cart_Add, AppConfig.UrlBuy_Cart_Add, "", "", false, false, new System.Net.CookieContainer(), urlParam, true, out json);
                Dictionary<string, object> JsonData = new JsonToDictionary().ToDictionary(json);

                // The inner try handles a reply that parsed but lacks Code or Msg, and reports it
                // with the exception text. The outer catch takes failures of the post or the parse
                // itself.
                try
                {
                    ret.Code = Convert.ToInt32(JsonData["Code"]);
                    ret.Msg = JsonData["Msg"].ToString();
                }
                catch (Exception ex)
                {
                    ret.Code = -1;
                    ret.Msg = ex.Message.ToString();
                }
            }
            catch
            {
                // Every exception from building the body, posting or parsing ends here with the
                // same fixed message, whatever its cause.
                ret.Code = -1;
                ret.Msg = "操作超时,请稍后再试.";
            }

            return ret;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public static ReturnData Del(string WebList)
        {
            ReturnData ret = new ReturnData();
            try
            {
                // Del matches Add field for field; only the endpoint differs.
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));//时间戳
                string urlParam = string.Format("time={0}&token={1}&WebList={2}"
                    , time, EncryptData.En(AppConfig.Token, time), EncryptData.En(WebList, time)
                    );
                string json = "";
                NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_Cart_Del, AppConfig.UrlBuy_Cart_Del, "", "", false, false, new System.Net.CookieContainer(), urlParam, true, out json);
                Dictionary<string, object> JsonData = new JsonToDictionary().ToDictionary(json);
                try
                {
                    ret.Code = Convert.ToInt32(JsonData["Code"]);
                    ret.Msg = JsonData["Msg"].ToString();
                }
                catch (Exception ex)
                {
                    ret.Code = -1;
                    ret.Msg = ex.Message.ToString();
                }
            }
            catch
            {
                ret.Code = -1;
                ret.Msg = "操作超时,请稍后再试.";
            }
            return ret;
        }
        /// <summary>
        /// 加入任务
        /// </summary>
        /// <returns></returns>
        public static ReturnData PutIn(string WebList, int Month, string Url, string Key)
        {
            ReturnData ret = new ReturnData();
            try
            {
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));//时间戳
                // Month is converted to a string before encryption, like every numeric value sent.
                // The six fields go in this order: time, token, WebList, month, url, key.
                string urlParam = string.Format("time={0}&token={1}&WebList={2}&month={3}&url={4}&key={5}"
                   , time, EncryptData.En(AppConfig.Token, time), EncryptData.En(WebList, time)
                   , EncryptData.En(Month.ToString(), time), EncryptData.En(Url, time), EncryptData.En(Key, time)
                   );

                Console.WriteLine(AppConfig.UrlBuy_Cart_PutIn, urlParam);

                string json = "";
                NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_Cart_PutIn, AppConfig.UrlBuy_Cart_PutIn, "", "", false, false, new System.Net.CookieContainer(), urlParam, true, out json);
                Dictionary<string, object> JsonData = new JsonToDictionary().ToDictionary(json);


                try
                {
                    ret.Code = Convert.ToInt32(JsonData["Code"]);
                    ret.Msg = JsonData["Msg"].ToString();
                }
                catch (Exception ex)
                {
                    ret.Code = -1;
                    ret.Msg = ex.Message.ToString();
                }

            }
            catch
            {
                ret.Code = -1;
                ret.Msg = "操作超时,请稍后再试.";
            }
            return ret;
        }
    }
}
