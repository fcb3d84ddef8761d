/*
 * Wraps each marketplace web-service call as a static method that builds a form-encoded body,
 * posts it and maps the JSON reply into model objects. Every request follows one path: take an
 * integer time five minutes ahead, send it in clear as time, and pass it to EncryptData.En
 * together with AppConfig.Token and every other field. The reply goes through JsonToDictionary;
 * its List entries are read key by key into Model.UrlBuy.Buy.Web, ManageInfo or WebInfo objects,
 * or its Code and Msg fill a ReturnData. Nothing is held between calls, each request gets a fresh
 * CookieContainer, and the only shared input is AppConfig.
 */
using System;
using System.Collections.Generic;
using LinkArtifact.Common;
using LinkArtifact.Model;
using System.Windows.Forms;
using LinkArtifact.Model.UrlBuy.Buy;
using LinkArtifact.Dal;
using LinkArtifact.Dal.Tools;



namespace LinkArtifact.Dal.API.UrlBuy
{
    /// <summary>
    /// Holds no fields, so its methods may be called in any order; each one reads AppConfig.Token
    /// and its own endpoint URL at call time.
    /// </summary>
    public static class Web
    {
        /// <summary>
        /// 获取发布列表
        /// </summary>
        /// <param name="Mode">查询参数</param>
        /// <param name="PageList">输出页码</param>
        public static List<Model.UrlBuy.Buy.Web> GetSellList(Web_GetShellListMode Mode, out List<Control> PageList)
        {
            List<Model.UrlBuy.Buy.Web> retList = new List<Model.UrlBuy.Buy.Web>();

            // The full 0–10 BR range is rewritten to MinBR -1 and MaxBR 0 before sending; a
            // narrower range, such as 2–6, goes out as given.
            if (Mode.MinBR == 0 && Mode.MaxBR == 10)
            {
                Mode.MaxBR = 0;
                Mode.MinBR = -1;
            }

            // Any minimum of zero or below is sent as -1, so 0 and -5 both post MinBaiduRecord=-1.
            if (Mode.MinBaiduRecord <= 0)
            {
                Mode.MinBaiduRecord = -1;
            }


            // Only an Outlink of exactly 100 becomes -1; 99 is sent as 99.
            if (Mode.Outlink == 100)
            {
                Mode.Outlink = -1;
            }

            // The same integer goes out in clear as time and is the second argument to every
            // EncryptData.En call, so all fields of one request are encoded with one value.
            int UTC = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // The format indexes fix the field order, so a new field needs both a new placeholder
            // and its encoded argument at the matching position.
            string postDataStr = string.Format("time={0}&token={1}&SortList={2}&Key={3}&BrStatus={4}&MinBR={5}&MaxBR={6}&MinBaiduRecord={7}&MaxBaiduRecord={8}&Outlink={9}&MinPrice={10}&MaxPrice={11}&MGKey={12}&Online={13}&Page={14}&IsShell={15}&IsSensitiveKey={16}&Status={17}", UTC, EncryptData.En(AppConfig.Token, UTC), EncryptData.En(Mode.SortList, UTC), EncryptData.En(Mode.Key, UTC), EncryptData.En(Mode.BrStatus.ToString(), UTC), EncryptData.En(Mode.MinBR.ToString(), UTC), EncryptData.En(Mode.MaxBR.ToString(), UTC), EncryptData.En(Mode.MinBaiduRecord.ToString(), UTC), EncryptData.En(Mode.MaxBaiduRecord.ToString(), UTC), EncryptData.En(Mode.Outlink.ToString(), UTC), EncryptData.En(Mode.MinPrice.ToString(), UTC), EncryptData.En(Mode.MaxPrice.ToString(), UTC), EncryptData.En(Mode.MGKey.ToString(), UTC), EncryptData.En(Mode.Online.ToString(), UTC), EncryptData.En(Mode.Page.ToString(), UTC), EncryptData.En(Mode.IsShell.ToString(), UTC), EncryptData.En(Mode.IsSensitiveKey.ToString(), UTC), EncryptData.En(Mode.Status.ToString(), UTC));
            string postRet;
            // The endpoint URL is passed twice and a new CookieContainer is made each time, so no
            // cookies carry over between requests; the reply body comes back in postRet.
            NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_GetSellList, AppConfig.UrlBuy_GetSellList, "", "", false, false, new System.Net.CookieContainer(), postDataStr, true, out postRet, 30000);
            // The parsed reply is expected to hold Count, whose text parses as an int, and List, a
            // list of dictionaries with one dictionary per row.
            Dictionary<string, object> ret = new JsonToDictionary().ToDictionary(postRet);


            try
            {
                // Paging controls are built from the requested page, the server's total Count and
                // 16; a missing or non-numeric Count leaves PageList null instead of failing here.
                PageList = new ShowPage().Show(Mode.Page, int.Parse(ret["Count"].ToString()), 16);
            }
            catch
            {
                PageList = null;
            }


            // With a total of zero the List entry is never read, so a reply with nothing in it
            // needs no List key.
            if (int.Parse(ret["Count"].ToString()) == 0)
                return retList;


            // Each entry maps to one Web object by exact key name; an absent key throws
            // KeyNotFoundException and stops the whole list.
            foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)ret["List"])
            {
                Model.UrlBuy.Buy.Web w = new Model.UrlBuy.Buy.Web();
                w.LanMuIsTrue = Convert.ToInt32(item["LanMuIsTrue"]);
                // Online and Time are converted as 32-bit ints and only then widened to long, so a
                // number beyond int range makes Convert throw OverflowException.
                w.Online = Convert.ToInt32(item["Online"]);
                w.OnTime = Convert.ToInt32(item["OnTime"]);
                w.GrayKey = Convert.ToInt32(item["GrayKey"]);
                w.Name = item["Name"].ToString();
                w.Url = item["Url"].ToString();
                w.Sort = item["Sort"].ToString();
                w.BaiDuRecord = Convert.ToInt32(item["BaiDuRecord"]);
                w.ZZBR = Convert.ToInt32(item["ZZBR"]);
                w.AZBR = Convert.ToInt32(item["AZBR"]);
                w.OutLinks = Convert.ToInt32(item["OutLinks"]);
                w.Price = Convert.ToInt32(item["Price"]);
                w.WebID = Convert.ToInt32(item["WebID"]);
                w.Time = Convert.ToInt32(item["Time"]);
                w.Status = item["Status"].ToString();
                retList.Add(w);
            }

            return retList;
        }

        /// <summary>
        /// 根据网站ID获取UrlBuy账号的已发布列表
        /// </summary>
        public static List<ManageInfo> GetByWebList(int WebID, int Page, int MinPrice, int MaxPrice, int BrStatus, int MinBR, int MaxBR, int BaiduRecord, int OutLink, out List<Control> PageList)
        {
            List<ManageInfo> retList = new List<ManageInfo>();
            // Uses the same timed, encoded layout as GetSellList, but its filters arrive as
            // separate arguments and are sent unchanged, without the -1 rewrites.
            int UTC = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string postDataStr = String.Format("time={0}&token={1}&WebID={2}&Page={3}&MinPrice={4}&MaxPrice={5}&BrStatus={6}&MinBR={7}&MaxBR={8}&BaiduRecord={9}&OutLink={10}", UTC, EncryptData.En(AppConfig.Token, UTC), EncryptData.En(WebID.ToString(), UTC), EncryptData.En(Page.ToString(), UTC), EncryptData.En(MinPrice.ToString(), UTC), EncryptData.En(MaxPrice.ToString(), UTC), EncryptData.En(BrStatus.ToString(), UTC), EncryptData.En(MinBR.ToString(), UTC), EncryptData.En(MaxBR.ToString(), UTC), EncryptData.En(BaiduRecord.ToString(), UTC), EncryptData.En(OutLink.ToString(), UTC));

            string postRet;
            // Posts to the per-site listing endpoint, again with a fresh cookie container.
            NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_GetByWebList, AppConfig.UrlBuy_GetByWebList, "", "", false, false, new System.Net.CookieContainer(), postDataStr, true, out postRet, 30000);
            Dictionary<string, object> ret = new JsonToDictionary().ToDictionary(postRet);

            try
            {
                // Paging is built as in GetSellList; PageList is null when Count cannot be read.
                PageList = new ShowPage().Show(Page, int.Parse(ret["Count"].ToString()), 16);
            }
            catch
            {
                PageList = null;
            }
            
            if (int.Parse(ret["Count"].ToString()) == 0)
                return retList;

            // Each row becomes a ManageInfo; KeyList, SortList and Desc are kept as the raw
            // strings the server sends.
            foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)ret["List"])
            {
                ManageInfo w = new ManageInfo();
                w.Title = item["Title"].ToString();
                w.BaiDuRecord = Convert.ToInt32(item["BaiDuRecord"]);
                w.BR = Convert.ToInt32(item["BR"]);
                w.BRStatus = Convert.ToInt32(item["BRStatus"]);
                w.OutLink = Convert.ToInt32(item["OutLink"]);
                w.Price = Convert.ToInt32(item["Price"]);
                w.GrayKey = Convert.ToInt32(item["GrayKey"]);
                w.KeyList = item["KeyList"].ToString();
                w.ApplyNumber = Convert.ToInt32(item["ApplyNumber"]);
                w.Number = Convert.ToInt32(item["Number"]);
                w.PassNumber = Convert.ToInt32(item["PassNumber"]);
                w.Month = Convert.ToInt32(item["Month"]);
                w.Time = Convert.ToInt32(item["Time"]);
                w.ID = Convert.ToInt32(item["ID"]);
                w.Status = item["Status"].ToString();
                w.SortList = item["SortList"].ToString();
                w.Url = item["Url"].ToString();
                w.Desc = item["Desc"].ToString();
                retList.Add(w);
            }

            return retList;
        }

        /// <param name="Type">1订单管理(全部);2订单管理(执行中);3订单管理(已撤销);4订单管理(已完成)</param>
        public static List<Model.UrlBuy.Buy.Web> Get_WZZ(int Type)
        {
            List<Model.UrlBuy.Buy.Web> retList = new List<Model.UrlBuy.Buy.Web>();
            int UTC = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // WebID and Page are always sent as 0 here, so only Type selects which orders come
            // back and no paging controls are produced.
            string postDataStr = String.Format("time={0}&token={1}&WebID={2}&Page={3}&Type={4}", UTC, EncryptData.En(AppConfig.Token, UTC), EncryptData.En("0", UTC), EncryptData.En("0", UTC), EncryptData.En(Type.ToString(), UTC));

            string postRet;
            NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_GetList, AppConfig.UrlBuy_GetList, "", "", false, false, new System.Net.CookieContainer(), postDataStr, true, out postRet, 30000);
            Console.WriteLine(AppConfig.UrlBuy_GetList);
            Console.WriteLine(postRet);

            Dictionary<string, object> ret = new JsonToDictionary().ToDictionary(postRet);

            // A zero Count returns the empty list before the switch, so List is never read.
            if (int.Parse(ret["Count"].ToString()) == 0)
                return retList;


            // Type decides which keys each row must carry: 1 reads Number, Title, Apply and Pass;
            // 2 reads Urge; 3 and 4 read No, Ok and EarnPrice. Any other Type matches no case, so
            // the list comes back empty even when Count is above zero.
            switch (Type)
            {
                case 1:
                    #region 订单管理(全部)
                    foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)ret["List"])
                    {
                        Model.UrlBuy.Buy.Web w = new Model.UrlBuy.Buy.Web();
                        w.ListID = Convert.ToInt32(item["ListID"]);
                        w.WebID = Convert.ToInt32(item["WebID"]);
                        w.TKID = Convert.ToInt32(item["TKID"]);
                        w.Price = Convert.ToInt32(item["Price"]);
                        w.Number = Convert.ToInt32(item["Number"]);
                        w.Time = Convert.ToInt32(item["Time"]);
                        w.Status = item["Status"].ToString();
                        w.Url = item["Url"].ToString();
                        w.ToUrl = item["ToUrl"].ToString();
                        w.Title = item["Title"].ToString();
                        w.Month = Convert.ToInt32(item["Month"]);
                        w.Name = item["Name"].ToString();
                        w.Key = item["Key"].ToString();
                        w.Apply = Convert.ToInt32(item["Apply"]);
                        w.Pass = Convert.ToInt32(item["Pass"]);
                        retList.Add(w);
                    }
                    #endregion
                    break;
                case 2:
                    #region 订单管理(执行中)
                    foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)ret["List"])
                    {
                        Model.UrlBuy.Buy.Web w = new Model.UrlBuy.Buy.Web();
                        w.ListID = Convert.ToInt32(item["ListID"]);
                        w.WebID = Convert.ToInt32(item["WebID"]);
                        w.TKID = Convert.ToInt32(item["TKID"]);
                        w.Price = Convert.ToInt32(item["Price"]);
                        w.Month = Convert.ToInt32(item["Month"]);
                        // Urge is read only for Type 2 rows; rows of other types keep the model's
                        // default.
                        w.Urge = Convert.ToInt32(item["Urge"]);
                        w.Time = Convert.ToInt32(item["Time"]);
                        w.Status = item["Status"].ToString();
                        w.Name = item["Name"].ToString();
                        w.Url = item["Url"].ToString();
                        w.ToUrl = item["ToUrl"].ToString();
                        w.Key = item["Key"].ToString();
                        retList.Add(w);
                    }
                    #endregion
                    break;
                case 3:
                // Types 3 and 4 share one mapping, so both replies must carry the same keys.
                case 4:
                    #region
                    foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)ret["List"])
                    {
                        Model.UrlBuy.Buy.Web w = new Model.UrlBuy.Buy.Web();
                        w.ListID = Convert.ToInt32(item["ListID"]);
                        w.WebID = Convert.ToInt32(item["WebID"]);
                        w.TKID = Convert.ToInt32(item["TKID"]);
                        w.Month = Convert.ToInt32(item["Month"]);
                        w.No = Convert.ToInt32(item["No"]);
                        w.Ok = Convert.ToInt32(item["Ok"]);
                        w.Price = Convert.ToInt32(item["Price"]);
                        w.Time = Convert.ToInt32(item["Time"]);
                        w.Url = item["Url"].ToString();
                        w.ToUrl = item["ToUrl"].ToString();
                        w.Status = item["Status"].ToString();
                        w.Name = item["Name"].ToString();
                        w.EarnPrice = (Convert.ToDouble(item["EarnPrice"]) / 1000);
                        w.Key = item["Key"].ToString();
                        retList.Add(w);
                    }
                    #endregion
                    break;
            }

            return retList;
        }

        /// <summary>
        /// 获取UrlBuy账号下的网站列表
        /// </summary>
        public static List<WebInfo> GetWebList()
        {
            List<WebInfo> retList = new List<WebInfo>();


            int UTC = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // Only time and token are posted, so the account is chosen by the token alone.
            string postDataStr = String.Format("time={0}&token={1}", UTC, EncryptData.En(AppConfig.Token, UTC));


            string postRet;
            NewC.POST_SITE_DATA_Cookie(AppConfig.BuyUrl_Web_GetWebList, AppConfig.BuyUrl_Web_GetWebList, "", "", false, false, new System.Net.CookieContainer(), postDataStr, true, out postRet, 30000);
            Dictionary<string, object> ret = new JsonToDictionary().ToDictionary(postRet);


            // Unlike the other list calls this one has no Count check, so the reply must always
            // contain a List entry, even an empty one.
            foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)ret["List"])
            {
                WebInfo w = new WebInfo();
                // ID, Name and Url are read without a null guard; the other columns fall back to 0
                // or an empty string when null, e.g. a null z_weblist_pr gives PR 0.
                w.ID = Convert.ToInt32(item["tk_weblist_id"].ToString());
                w.Sort = item["Sort"] == null ? "" : item["Sort"].ToString();
                w.Name = item["z_weblist_name"].ToString();
                w.Url = item["z_weblist_url"].ToString();
                w.BaiDuRecord = item["z_weblist_baidurecord"] == null ? 0 : Convert.ToInt32(item["z_weblist_baidurecord"].ToString());
                w.AZBR = item["z_weblist_azbr"] == null ? 0 : Convert.ToInt32(item["z_weblist_azbr"].ToString());
                w.ZZBR = item["z_weblist_zzbr"] == null ? 0 : Convert.ToInt32(item["z_weblist_zzbr"].ToString());
                w.PR = item["z_weblist_pr"] == null ? 0 : Convert.ToInt32(item["z_weblist_pr"].ToString());
                w.OutLinks = item["z_weblist_outlinks"] == null ? 0 : Convert.ToInt32(item["z_weblist_outlinks"].ToString());
                w.Status = item["z_weblist_status"] == null ? 0 : Convert.ToInt32(item["z_weblist_status"].ToString());
                w.LastUpDateTime = item["z_weblist_lastupdatetime"] == null ? 0 : Convert.ToInt32(item["z_weblist_lastupdatetime"].ToString());
                w.Price = item["z_weblist_price"] == null ? 0 : Convert.ToInt32(item["z_weblist_price"].ToString());
                // EarnPrice is parsed as a float and kept as sent, without the division by 1000
                // that Get_WZZ applies.
                w.EarnPrice = item["EarnPrice"] == null ? 0 : Convert.ToSingle(item["EarnPrice"].ToString());
                retList.Add(w);
            }


            return retList;
        }

        /// <summary>
        /// 修改发布价格
        /// </summary>
        /// <param name="Price">价格</param>
        /// <param name="WebID">网站ID</param>
        /// <param name="IsGrayKey">1发布敏感关键词;0不发布敏感关键词</param>
        public static ReturnData SetUrlBuyPrice(int Price, int WebID, int IsGrayKey)
        {
            ReturnData rData = new ReturnData();
            int UTC = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // The site ID goes out under the lowercase key webid, unlike the WebID key used by the
            // list calls.
            string postDataStr = string.Format("time={0}&token={1}&webid={2}&Price={3}&IsGrayKey={4}", UTC, EncryptData.En(AppConfig.Token, UTC), EncryptData.En(WebID.ToString(), UTC), EncryptData.En(Price.ToString(), UTC), EncryptData.En(IsGrayKey.ToString(), UTC));

            string postRet;
            NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_SetUrlBuyPrice, AppConfig.UrlBuy_SetUrlBuyPrice, "", "", false, false, new System.Net.CookieContainer(), postDataStr, true, out postRet, 30000);
            Dictionary<string, object> ret = new JsonToDictionary().ToDictionary(postRet);

            // Any failure reading Code or Msg becomes Code -1 with the exception text as Msg, so
            // callers test Code instead of catching.
            try
            {
                rData.Code = Convert.ToInt32(ret["Code"]);
                rData.Msg = ret["Msg"].ToString();
            }
            catch (Exception ex)
            {
                rData.Code = -1;
                rData.Msg = ex.Message.ToString();
            }

            return rData;
        }

        //普通用户->UrlBuy 提现
        public static ReturnData Withdraw(double Price, string Memo)
        {
            ReturnData rData = new ReturnData();
            int UTC = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // Price is formatted by double.ToString() under the current culture, and Memo is
            // encoded exactly as given.
            string postDataStr = string.Format("time={0}&token={1}&Price={2}&Memo={3}", UTC, EncryptData.En(AppConfig.Token, UTC), EncryptData.En(Price.ToString(), UTC), EncryptData.En(Memo, UTC));

            string postRet;
            NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_Web_Withdraw, AppConfig.UrlBuy_Web_Withdraw, "", "", false, false, new System.Net.CookieContainer(), postDataStr, true, out postRet, 30000);
            Dictionary<string, object> ret = new JsonToDictionary().ToDictionary(postRet);

            // Same Code and Msg mapping as SetUrlBuyPrice, with -1 and the exception text on any
            // read failure.
            try
            {
                rData.Code = Convert.ToInt32(ret["Code"]);
                rData.Msg = ret["Msg"].ToString();
            }
            catch (Exception ex)
            {
                rData.Code = -1;
                rData.Msg = ex.Message.ToString();
            }

            return rData;
        }

        //更新外站状态
        public static ReturnData SetStatus_Lost(int ID)
        {
            ReturnData rData = new ReturnData();
            int UTC = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // Only the site ID is posted besides time and token.
            string postDataStr = string.Format("time={0}&token={1}&ID={2}", UTC, EncryptData.En(AppConfig.Token, UTC), EncryptData.En(ID.ToString(), UTC));

            string postRet;
            NewC.POST_SITE_DATA_Cookie(AppConfig.BuyUrl_SetStatus_Lost, AppConfig.BuyUrl_SetStatus_Lost, "", "", false, false, new System.Net.CookieContainer(), postDataStr, true, out postRet, 30000);
            Dictionary<string, object> ret = new JsonToDictionary().ToDictionary(postRet);

            // Code and Msg fall back to -1 and the exception text, as in the other update calls.
            try
            {
                rData.Code = Convert.ToInt32(ret["Code"]);
                rData.Msg = ret["Msg"].ToString();
            }
            catch (Exception ex)
            {
                rData.Code = -1;
                rData.Msg = ex.Message.ToString();
            }
            return rData;
        }
    }
}
