/*
 * Wraps each backend operation on the user's websites as a static call that builds a form-encoded
 * body, posts it with NewC.POST_SITE_DATA_Cookie and reads the JSON reply through
 * JsonToDictionary. Every request computes one int timestamp from the clock plus five minutes,
 * sends it unencrypted as time, and passes it as the second argument of EncryptData.En for every
 * other field, including AppConfig.Token. A reply counts as a success when its Code field is 1 or
 * more, and its rows are copied from an array of dictionaries into WebInfo or KeyInfo objects.
 * GetAllWebID keeps a static cache of the site list guarded by AllWebIDF5, and VoidGetAllWebID
 * copies that list into AppConfig.WebList and AppConfig.AllWebList. Most methods catch exceptions
 * and return empty or partly filled results, while Add, Del, Pause, Jiankong and parts of
 * GetAllWebID and GetKeyList let them reach the caller.
 */
using System;
using System.Collections.Generic;
using LinkArtifact.Model;
using System.Net;
using LinkArtifact.Common;
using LinkArtifact.Dal.Write;

namespace LinkArtifact.Dal.API
{
    /// <summary>
    /// Holds no instance state: the only shared state is the cached site list and its refresh flag,
    /// so every method is called directly on the class.
    /// </summary>
    public static class Web
    {
        /// <summary>
        /// Sends a new site's settings to Web_AddUrl and returns the raw reply text without parsing
        /// it, so the caller must read Code and Msg itself. Nothing here catches exceptions, so a
        /// failed post or encryption error reaches the caller. The field names price and isbuy are
        /// lower case here, while Edit sends Price and IsBuy, so the two bodies are not
        /// interchangeable.
        /// </summary>
        public static string Add(WebInfo Info)
        {
            string retHtml;
            // One value is computed and then used both as the clear time field and as the second
            // argument of every En call, so all fields of this request are built from the same
            // number.
            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // Placeholder order must match argument order: index 0 is the clear time, 1 through 24
            // are each encrypted with that time, and token sits at 16 between Url and the Status
            // fields. KeyList, Name, Url and WebPrefix go to En as strings directly, while the
            // numeric fields pass through ToString first.
            string data = string.Format("time={0}&keylist={1}&LinkTime={2}&Name={3}&PP_360Record={4}&PP_BaiDuRecord={5}&PP_BaiDuTime={6}&PP_BR={7}&PP_BRStatus={8}&PP_GoogleRecord={9}&PP_OutLink={10}&PP_PR={11}&PP_SortList={12}&SortID={13}&Status={14}&Url={15}&token={16}&Status_EJYM={17}&Status_LM={18}&Status_SY={19}&PP_BaiDuIsTrue={20}&price={21}&isbuy={22}&IsGrayKey={23}&WebPrefix={24}", Time, EncryptData.En(Info.KeyList, Time), EncryptData.En(Info.LinkTime.ToString(), Time),
            EncryptData.En(Info.Name, Time), EncryptData.En(Info.PP_360Record.ToString(), Time), EncryptData.En(Info.PP_BaiDuRecord.ToString(), Time), EncryptData.En(Info.PP_BaiDuTime.ToString(), Time),
            EncryptData.En(Info.PP_BR.ToString(), Time), EncryptData.En(Info.PP_BRStatus.ToString(), Time), EncryptData.En(Info.PP_GoogleRecord.ToString(), Time), EncryptData.En(Info.PP_OutLink.ToString(), Time),
            EncryptData.En(Info.PP_PR.ToString(), Time), EncryptData.En(Info.PP_SortList.ToString(), Time), EncryptData.En(Info.SortID.ToString(), Time), EncryptData.En(Info.Status.ToString(), Time),
            EncryptData.En(Info.Url, Time), EncryptData.En(AppConfig.Token, Time), EncryptData.En(Info.Status_EJYM.ToString(), Time), EncryptData.En(Info.Status_LM.ToString(), Time),
            EncryptData.En(Info.Status_SY.ToString(), Time), EncryptData.En(Info.PP_BaiDuIsTrue.ToString(), Time), EncryptData.En(Info.Price.ToString(), Time), EncryptData.En(Info.IsBuy.ToString(), Time),
            EncryptData.En(Info.IsGrayKey.ToString(), Time), EncryptData.En(Info.WebPrefix, Time));
            // The URL is passed as both the first and second argument. A new CookieContainer is
            // created for each call, so no cookies are shared between requests.
            NewC.POST_SITE_DATA_Cookie(AppConfig.Web_AddUrl, AppConfig.Web_AddUrl, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
            return retHtml;
        }
        /// <summary>
        /// Cached result of GetAllWebID. It starts empty and each refresh replaces it with a new
        /// list rather than appending to it.
        /// </summary>
        private static List<WebInfo> AllWebID = new List<WebInfo>();
        /// <summary>
        /// When true, the next GetAllWebID call goes to the server, and a fetch that reads a Code
        /// of 1 or more and every row sets it back to false. It is public so other code can set it to true to
        /// force that reload.
        /// </summary>
        public static bool AllWebIDF5 = true;

        /// <summary>
        /// Fetches one page of sites without the all flag. Through List it also returns the pager
        /// controls that ShowPage builds from the page number, the reply's count and 19. List ends
        /// as null when the request or the count lookup fails, or when Code is below 1. A failure
        /// while reading rows keeps List set and returns the rows copied before it. Unlike GetList,
        /// it does not read Price, IsBuy, Site, Domain or jiankong.
        /// </summary>
        public static List<WebInfo> GetList_Old(int Page, out List<System.Windows.Forms.Control> List)
        {
            string retHtml; List<WebInfo> r = new List<WebInfo>();
            try
            {
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                // The page number is encrypted like every other field; only time is sent in clear.
                string data = string.Format("time={0}&page={1}&token={2}", time, EncryptData.En(Page.ToString(), time), EncryptData.En(AppConfig.Token, time));
                NewC.POST_SITE_DATA_Cookie(AppConfig.Web_GetListUrl, AppConfig.Web_GetListUrl, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
                Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
                // The pager is built before Code is checked. A reply lacking count therefore
                // throws here and lands in the outer catch, which nulls List. A count that parses
                // with a Code below 1 has its pager discarded just after.
                List = new ShowPage().Show(Page, int.Parse(dic["count"].ToString()), 19);
                try
                {
                    if (int.Parse(dic["Code"].ToString()) < 1)
                    {
                        List = null;
                        return r;
                    }
                    // The cast succeeds only when the list value is a List<Dictionary<string,
                    // object>>. Any other shape throws into the inner catch, and the empty result
                    // is returned.
                    foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)dic["list"])
                    {
                        WebInfo m = new WebInfo();
                        m.A360BackLinks = int.Parse(item["A360BackLinks"].ToString());
                        m.A360Record = int.Parse(item["A360Record"].ToString());
                        m.A360Time = int.Parse(item["A360Time"].ToString());
                        m.AZBR = int.Parse(item["AZBR"].ToString());
                        m.BaiDuBackLinks = int.Parse(item["BaiDuBackLinks"].ToString());
                        m.BaiDuRecord = int.Parse(item["BaiDuRecord"].ToString());
                        m.BaiDuTime = int.Parse(item["BaiDuTime"].ToString());
                        m.GoogleBackLinks = int.Parse(item["GoogleBackLinks"].ToString());
                        m.GoogleRecord = int.Parse(item["GoogleRecord"].ToString());
                        m.ID = int.Parse(item["ID"].ToString());
                        m.IsPause = int.Parse(item["IsPause"].ToString());
                        m.LastUpDateTime = int.Parse(item["LastUpDateTime"].ToString());
                        m.LinkTime = int.Parse(item["LinkTime"].ToString());
                        m.Name = item["Name"].ToString();
                        m.OutLinks = int.Parse(item["OutLinks"].ToString());
                        m.LanMuIsTrue = int.Parse(item["LanMuIsTrue"].ToString());
                        m.PR = int.Parse(item["PR"].ToString());
                        m.Sort = item["Sort"].ToString();
                        m.Status = int.Parse(item["Status"].ToString());
                        m.Time = int.Parse(item["Time"].ToString());
                        m.Url = item["Url"].ToString();
                        m.ZZBR = int.Parse(item["ZZBR"].ToString());
                        m.Count = int.Parse(item["Count"].ToString());
                        m.Timeout = int.Parse(item["Timeout"].ToString());
                        // The value is unboxed straight to bool, so it must be stored as a boxed
                        // bool. A string or number here throws and ends the loop, keeping the rows
                        // gathered so far.
                        m.IsTrue = (bool)item["IsTrue"];
                        r.Add(m);
                    }
                }
                catch { }
            }
            catch { List = null; }
            return r;
        }

        /// <summary>
        /// Fetches one page of sites with all=1 and returns them as WebInfo objects. Besides the
        /// fields GetList_Old reads, it also reads Price, IsBuy, Site, Domain and jiankong. Every
        /// failure is swallowed: a request or parse error gives an empty list, a Code below 1 gives
        /// an empty list, and a bad row stops the loop but keeps the rows already added. An empty
        /// result therefore does not tell the caller which case happened.
        /// </summary>
        public static List<WebInfo> GetList(int Page)
        {
            string retHtml; List<WebInfo> r = new List<WebInfo>();
            try
            {
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string data = string.Format("time={0}&page={1}&token={2}&all=1", time, EncryptData.En(Page.ToString(), time), EncryptData.En(AppConfig.Token, time));
                NewC.POST_SITE_DATA_Cookie(AppConfig.Web_GetListUrl, AppConfig.Web_GetListUrl, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
                Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
                try
                {
                    if (int.Parse(dic["Code"].ToString()) < 1)
                    {
                        return r;
                    }
                    foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)dic["list"])
                    {
                        WebInfo m = new WebInfo();
                        m.A360BackLinks = int.Parse(item["A360BackLinks"].ToString());
                        m.A360Record = int.Parse(item["A360Record"].ToString());
                        m.A360Time = int.Parse(item["A360Time"].ToString());
                        m.AZBR = int.Parse(item["AZBR"].ToString());
                        m.BaiDuBackLinks = int.Parse(item["BaiDuBackLinks"].ToString());
                        m.BaiDuRecord = int.Parse(item["BaiDuRecord"].ToString());
                        m.BaiDuTime = int.Parse(item["BaiDuTime"].ToString());
                        m.GoogleBackLinks = int.Parse(item["GoogleBackLinks"].ToString());
                        m.GoogleRecord = int.Parse(item["GoogleRecord"].ToString());
                        m.ID = int.Parse(item["ID"].ToString());
                        m.IsPause = int.Parse(item["IsPause"].ToString());
                        m.LastUpDateTime = int.Parse(item["LastUpDateTime"].ToString());
                        m.LinkTime = int.Parse(item["LinkTime"].ToString());
                        m.Name = item["Name"].ToString();
                        m.OutLinks = int.Parse(item["OutLinks"].ToString());
                        m.LanMuIsTrue = int.Parse(item["LanMuIsTrue"].ToString());
                        m.PR = int.Parse(item["PR"].ToString());
                        m.Sort = item["Sort"].ToString();
                        m.Status = int.Parse(item["Status"].ToString());
                        m.Time = int.Parse(item["Time"].ToString());
                        m.Url = item["Url"].ToString();
                        m.ZZBR = int.Parse(item["ZZBR"].ToString());
                        m.Count = int.Parse(item["Count"].ToString());
                        m.Timeout = int.Parse(item["Timeout"].ToString());
                        // A missing key among these throws KeyNotFoundException, which ends the
                        // loop at this row and keeps the earlier rows.
                        m.Price = int.Parse(item["Price"].ToString());
                        m.IsBuy = int.Parse(item["IsBuy"].ToString());
                        m.Site = int.Parse(item["Site"].ToString());
                        m.Domain = int.Parse(item["Domain"].ToString());
                        m.IsTrue = (bool)item["IsTrue"];
                        m.jiankong = int.Parse(item["jiankong"].ToString());
                        r.Add(m);
                    }
                }
                catch { }
            }
            catch { }
            return r;
        }

        /// <summary>
        /// Loads one site's full record by asking the list endpoint for page 1 filtered by webid
        /// and taking the first row. If the reply has no rows, indexing throws and the method
        /// returns a WebInfo with nothing set. If a field fails partway, the fields copied before
        /// it stay set and the rest keep their defaults, so a partial record looks like a full one
        /// to the caller. The ninth argument to the post is false here, while the other calls pass
        /// true.
        /// </summary>
        public static WebInfo Get(int WebID)
        {
            WebInfo r = new WebInfo();
            try
            {
                string retHtml;
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string data = string.Format("time={0}&page={1}&token={2}&webid={3}", time, EncryptData.En("1", time), EncryptData.En(AppConfig.Token, time), EncryptData.En(WebID.ToString(), time));
                NewC.POST_SITE_DATA_Cookie(AppConfig.Web_GetListUrl, AppConfig.Web_GetListUrl, "", "", false, false, new CookieContainer(), data, false, out retHtml, 30000);
                // Parse, cast and index are chained in one expression. For a reply shaped like
                // {"list":[{...},{...}]}, only the first row's dictionary is used and any further
                // rows are ignored.
                Dictionary<string, object> dic = ((List<Dictionary<string, object>>)new JsonToDictionary().ToDictionary(retHtml)["list"])[0];
                r.WebPrefix = dic["WebPrefix"].ToString();
                r.A360BackLinks = int.Parse(dic["A360BackLinks"].ToString());
                r.A360Record = int.Parse(dic["A360Record"].ToString());
                r.A360Time = int.Parse(dic["A360Time"].ToString());
                r.AZBR = int.Parse(dic["AZBR"].ToString());
                r.BaiDuBackLinks = int.Parse(dic["BaiDuBackLinks"].ToString());
                r.BaiDuRecord = int.Parse(dic["BaiDuRecord"].ToString());
                r.BaiDuTime = int.Parse(dic["BaiDuTime"].ToString());
                r.GoogleBackLinks = int.Parse(dic["GoogleBackLinks"].ToString());
                r.GoogleRecord = int.Parse(dic["GoogleRecord"].ToString());
                r.ID = int.Parse(dic["ID"].ToString());
                r.IsPause = int.Parse(dic["IsPause"].ToString());
                r.LastUpDateTime = int.Parse(dic["LastUpDateTime"].ToString());
                r.LinkTime = int.Parse(dic["LinkTime"].ToString());
                r.Name = dic["Name"].ToString();
                r.OutLinks = int.Parse(dic["OutLinks"].ToString());
                r.UserID = int.Parse(dic["UserID"].ToString());
                r.PR = int.Parse(dic["PR"].ToString());
                r.Sort = dic["Sort"].ToString();
                r.Status = int.Parse(dic["Status"].ToString());
                r.Time = int.Parse(dic["Time"].ToString());
                r.Count = int.Parse(dic["Count"].ToString());
                r.Timeout = int.Parse(dic["Timeout"].ToString());
                r.Url = dic["Url"].ToString();
                r.ZZBR = int.Parse(dic["ZZBR"].ToString());
                r.PP_360Record = int.Parse(dic["PP_360Record"].ToString());
                r.PP_BaiDuRecord = int.Parse(dic["PP_BaiDuRecord"].ToString());
                r.PP_BaiDuTime = int.Parse(dic["PP_BaiDuTime"].ToString());
                r.PP_BR = int.Parse(dic["PP_BR"].ToString());
                r.PP_BRStatus = int.Parse(dic["PP_BRStatus"].ToString());
                r.PP_GoogleRecord = int.Parse(dic["PP_GoogleRecord"].ToString());
                r.LastUpDateTime_Day = int.Parse(dic["LastUpDateTime_Day"].ToString());
                r.PP_OutLink = int.Parse(dic["PP_OutLink"].ToString());
                r.PP_PR = int.Parse(dic["PP_PR"].ToString());
                r.LevelTime = int.Parse(dic["LevelTime"].ToString());
                //这个是查询详情的 必须给这几个赋值
                r.Status_EJYM = int.Parse(dic["Status_EJYM"].ToString());
                r.Status_LM = int.Parse(dic["Status_LM"].ToString());
                r.Status_SY = int.Parse(dic["Status_SY"].ToString());
                r.LanMuIsTrue = int.Parse(dic["LanMuIsTrue"].ToString());
                r.PP_BaiDuIsTrue = int.Parse(dic["PP_BaiDuIsTrue"].ToString());
                r.IsGrayKey = int.Parse(dic["IsGrayKey"].ToString());
                r.IsBuy = int.Parse(dic["IsBuy"].ToString());
                r.Price = int.Parse(dic["Price"].ToString());
                // ToKeys, KeyList and PP_SortList are read in their own try, so a reply that lacks
                // them still returns all the fields above. If ToKeys is missing, KeyList and
                // PP_SortList stay unset as well, because the block stops at the first failure.
                try
                {
                    r.ToKeys = dic["ToKeys"].ToString();
                    r.KeyList = dic["KeyList"].ToString();
                    r.PP_SortList = dic["PP_SortList"].ToString();
                }
                catch { }
            }
            catch { }
            return r;
        }

        /// <summary>
        /// Posts every editable field of Info, with its ID, to Web_EditUrl and returns the reply's
        /// Code and Msg. Each field is turned to text with ToString before encryption, so a null
        /// KeyList, Name, PP_SortList, Url or WebPrefix throws NullReferenceException. That
        /// exception is caught, and the method returns the ReturnData as constructed, without Code
        /// or Msg being read.
        /// </summary>
        public static ReturnData Edit(WebInfo Info)
        {
            ReturnData r = new ReturnData();
            try
            {
                string retHtml;
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                // The order differs from Add: ID leads at placeholder 0, and time is placeholder
                // 17, between token and Status_EJYM. Time is the only field sent without
                // encryption.
                string data = string.Format("ID={0}&keylist={1}&LinkTime={2}&Name={3}&PP_360Record={4}&PP_BaiDuRecord={5}&PP_BaiDuTime={6}&PP_BR={7}&PP_BRStatus={8}&PP_GoogleRecord={9}&PP_OutLink={10}&PP_PR={11}&PP_SortList={12}&SortID={13}&Status={14}&Url={15}&token={16}&time={17}&Status_EJYM={18}&Status_LM={19}&Status_SY={20}&PP_BaiDuIsTrue={21}&Price={22}&IsBuy={23}&IsGrayKey={24}&WebPrefix={25}", EncryptData.En(Info.ID.ToString(), time), EncryptData.En(Info.KeyList.ToString(), time), EncryptData.En(Info.LinkTime.ToString(), time),
            EncryptData.En(Info.Name.ToString(), time), EncryptData.En(Info.PP_360Record.ToString(), time), EncryptData.En(Info.PP_BaiDuRecord.ToString(), time), EncryptData.En(Info.PP_BaiDuTime.ToString(), time),
            EncryptData.En(Info.PP_BR.ToString(), time), EncryptData.En(Info.PP_BRStatus.ToString(), time), EncryptData.En(Info.PP_GoogleRecord.ToString(), time), EncryptData.En(Info.PP_OutLink.ToString(), time),
            EncryptData.En(Info.PP_PR.ToString(), time), EncryptData.En(Info.PP_SortList.ToString(), time), EncryptData.En(Info.SortID.ToString(), time), EncryptData.En(Info.Status.ToString(), time), EncryptData.En(Info.Url.ToString(), time),
            EncryptData.En(AppConfig.Token, time), time, EncryptData.En(Info.Status_EJYM.ToString(), time), EncryptData.En(Info.Status_LM.ToString(), time), EncryptData.En(Info.Status_SY.ToString(), time), EncryptData.En(Info.PP_BaiDuIsTrue.ToString(), time),
            EncryptData.En(Info.Price.ToString(), time), EncryptData.En(Info.IsBuy.ToString(), time), EncryptData.En(Info.IsGrayKey.ToString(), time), EncryptData.En(Info.WebPrefix.ToString(), time));
                NewC.POST_SITE_DATA_Cookie(AppConfig.Web_EditUrl, AppConfig.Web_EditUrl, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
                Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
                // Code is parsed before Msg. A reply without Code leaves both unset, while a reply
                // without Msg still returns its Code.
                r.Code = int.Parse(dic["Code"].ToString());
                r.Msg = dic["Msg"].ToString();
            }
            catch { }
            return r;
        }
        /// <summary>
        /// Sends Edit's first eighteen fields to Web_YanZ and returns the reply's Code and Msg. It
        /// leaves out Status_EJYM, Status_LM, Status_SY, PP_BaiDuIsTrue, Price, IsBuy, IsGrayKey
        /// and WebPrefix. Failures are handled as in Edit: any exception, including one from a null
        /// string field on Info, yields the ReturnData as constructed.
        /// </summary>
        public static ReturnData YanZ(WebInfo Info)
        {
            ReturnData r = new ReturnData();
            try
            {
                string retHtml;
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string data = string.Format("ID={0}&keylist={1}&LinkTime={2}&Name={3}&PP_360Record={4}&PP_BaiDuRecord={5}&PP_BaiDuTime={6}&PP_BR={7}&PP_BRStatus={8}&PP_GoogleRecord={9}&PP_OutLink={10}&PP_PR={11}&PP_SortList={12}&SortID={13}&Status={14}&Url={15}&token={16}&time={17}", EncryptData.En(Info.ID.ToString(), time), EncryptData.En(Info.KeyList.ToString(), time), EncryptData.En(Info.LinkTime.ToString(), time),
            EncryptData.En(Info.Name.ToString(), time), EncryptData.En(Info.PP_360Record.ToString(), time), EncryptData.En(Info.PP_BaiDuRecord.ToString(), time), EncryptData.En(Info.PP_BaiDuTime.ToString(), time),
            EncryptData.En(Info.PP_BR.ToString(), time), EncryptData.En(Info.PP_BRStatus.ToString(), time), EncryptData.En(Info.PP_GoogleRecord.ToString(), time), EncryptData.En(Info.PP_OutLink.ToString(), time),
            EncryptData.En(Info.PP_PR.ToString(), time), EncryptData.En(Info.PP_SortList.ToString(), time), EncryptData.En(Info.SortID.ToString(), time), EncryptData.En(Info.Status.ToString(), time), EncryptData.En(Info.Url.ToString(), time),
            EncryptData.En(AppConfig.Token, time), time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.Web_YanZ, AppConfig.Web_YanZ, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
                Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
                r.Code = int.Parse(dic["Code"].ToString());
                r.Msg = dic["Msg"].ToString();
            }
            catch { }
            return r;
        }

        /// <summary>
        /// Returns true only when the reply's Code is 1 or more. There is no try block, so a failed
        /// post, an unparsable reply or a reply without Code throws to the caller instead of
        /// returning false. The cached list behind GetAllWebID is not touched and keeps the deleted
        /// site until AllWebIDF5 is set to true.
        /// </summary>
        public static bool Del(int WebID)
        {
            string retHtml;
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string data = string.Format("time={0}&id={1}&token={2}", time, EncryptData.En(WebID.ToString(), time), EncryptData.En(AppConfig.Token, time));
            NewC.POST_SITE_DATA_Cookie(AppConfig.Web_DelUrl, AppConfig.Web_DelUrl, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
            Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
            if (int.Parse(dic["Code"].ToString()) >= 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the site ID and the IsPause value as given, both encrypted, to Web_PauseUrl, and
        /// reports a Code of 1 or more as true. Any error throws to the caller. Like Del, it leaves
        /// the cached site list unchanged, so the IsPause values there stay as they were until a
        /// reload.
        /// </summary>
        public static bool Pause(int WebID, int IsPause)
        {
            string retHtml;
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string data = string.Format("time={0}&webid={1}&token={2}&IsPause={3}", time, EncryptData.En(WebID.ToString(), time), EncryptData.En(AppConfig.Token, time), EncryptData.En(IsPause.ToString(), time));
            NewC.POST_SITE_DATA_Cookie(AppConfig.Web_PauseUrl, AppConfig.Web_PauseUrl, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
            Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
            if (int.Parse(dic["Code"].ToString()) >= 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses the same body and the same result rule as Pause but posts to Web_JiankongUrl. The
        /// int argument is still sent under the field name IsPause.
        /// </summary>
        public static bool Jiankong(int WebID, int IsPause)
        {
            string retHtml;
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string data = string.Format("time={0}&webid={1}&token={2}&IsPause={3}", time, EncryptData.En(WebID.ToString(), time), EncryptData.En(AppConfig.Token, time), EncryptData.En(IsPause.ToString(), time));
            NewC.POST_SITE_DATA_Cookie(AppConfig.Web_JiankongUrl, AppConfig.Web_JiankongUrl, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
            Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
            if (int.Parse(dic["Code"].ToString()) >= 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the user's sites with only ID, Name, Url and IsPause filled. It reads from the
        /// cache when AllWebIDF5 is false and from Hall_GetAllWebIDAll otherwise. A Code below 1
        /// returns null and leaves the flag true, so the next call asks the server again; so do a
        /// reply without a numeric Code and a row that fails to parse. Errors in the post or in
        /// parsing the reply happen outside the try and reach the caller.
        /// </summary>
        public static List<WebInfo> GetAllWebID()
        {
            if (!AllWebIDF5)
            {
                // The flag is the only check on freshness: an empty or partial list cached earlier
                // is returned as it stands.
                return AllWebID;
            }

            string retHtml; List<WebInfo> r = new List<WebInfo>();
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string data = string.Format("time={0}&token={1}", time, EncryptData.En(AppConfig.Token, time));
            NewC.POST_SITE_DATA_Cookie(AppConfig.Hall_GetAllWebIDAll, AppConfig.Hall_GetAllWebIDAll, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
            Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
            try
            {
                if (int.Parse(dic["Code"].ToString()) < 1)
                {
                    return null;
                }
                foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)dic["list"])
                {
                    WebInfo m = new WebInfo();
                    m.ID = int.Parse(item["ID"].ToString());
                    m.Name = item["Name"].ToString();
                    m.Url = item["Url"].ToString();
                    m.IsPause = int.Parse(item["IsPause"].ToString());
                    r.Add(m);
                }
            }
            catch { return null; }
            // The flag is cleared only once a Code of 1 or more and every row have been read.
            AllWebIDF5 = false;
            AllWebID =r;
            // The cached instance itself is returned, not a copy, so a caller that changes the
            // list also changes what later cached calls return.
            return AllWebID ;
        }
        /// <summary>
        /// Refreshes AppConfig.WebList and AppConfig.AllWebList from GetAllWebID. Both are cleared
        /// before the loop, so when GetAllWebID returns null, the foreach throws and the catch
        /// leaves both lists empty rather than holding old entries. An exception from GetAllWebID
        /// itself is thrown before the clears and leaves the old entries in place. WebList receives
        /// only sites whose IsPause is 0, while AllWebList maps a label to the ID for every site.
        /// </summary>
        public static void VoidGetAllWebID()
        {
            try
            {
                List<WebInfo> l = GetAllWebID();
                AppConfig.AllWebList.Clear();
                AppConfig.WebList.Clear();
                foreach (WebInfo m in l)
                {
                    if (m.IsPause == 0)
                    {
                        AppConfig.WebList.Add(m);
                    }
                    // The label is Name-Url[ID]; for example, Name A, Url B and ID 12 become
                    // A-B[12], mapped to 12. The ContainsKey check skips a label already present,
                    // so Add is never called twice with the same key.
                    if (!AppConfig.AllWebList.ContainsKey(m.Name + "-" + m.Url + "[" + m.ID + "]"))
                    {
                        AppConfig.AllWebList.Add(m.Name + "-" + m.Url + "[" + m.ID + "]", m.ID);
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// Fetches the keywords of one site as KeyInfo objects holding ID and Key. A Code below 1
        /// returns null, which is different from the empty list returned when the reply has no
        /// rows, so callers must check for both. The post and the parse run outside the try, so
        /// their errors reach the caller, while a bad row stops the loop and returns the rows
        /// before it.
        /// </summary>
        public static List<KeyInfo> GetKeyList(int WebID)
        {
            string retHtml; List<KeyInfo> r = new List<KeyInfo>();

            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string data = string.Format("time={0}&token={1}&webid={2}", time, EncryptData.En(AppConfig.Token, time), EncryptData.En(WebID.ToString(), time));
            NewC.POST_SITE_DATA_Cookie(AppConfig.Web_GetKeyList, AppConfig.Web_GetKeyList, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
            Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
            try
            {
                if (int.Parse(dic["Code"].ToString()) < 1)
                {
                    return null;
                }
                foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)dic["list"])
                {
                    KeyInfo k = new KeyInfo();
                    k.ID = int.Parse(item["ID"].ToString());
                    k.Key = item["Key"].ToString();
                    r.Add(k);
                }
            }
            catch { }
            return r;
        }

        /// <summary>
        /// Posts an empty body, with no token or time, to GetServerList and collects each row's Url
        /// in reply order. It does not check Code. Any error returns the URLs read so far, which is
        /// an empty list when the request itself fails.
        /// </summary>
        public static List<string> GetServerList()
        {
            List<string> r = new List<string>();
            try
            {
                string retHtml;
                NewC.POST_SITE_DATA_Cookie(AppConfig.GetServerList, AppConfig.GetServerList, "", "", false, false, new CookieContainer(), "", true, out retHtml, 30000);
                Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
                foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)dic["list"])
                {
                    r.Add(item["Url"].ToString());
                }
            }
            catch { }
            return r;
        }

        /// <summary>
        /// Asks Web_Verify to check the site with the given ID and returns the reply's Code and
        /// Msg. The body is WebID, token and the clear time, in that order. Any exception returns
        /// the ReturnData as constructed.
        /// </summary>
        public static ReturnData Verify(int WebID)
        {
            ReturnData r = new ReturnData();
            try
            {
                string retHtml;
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string data = string.Format("WebID={0}&token={1}&time={2}", EncryptData.En(WebID.ToString(), time), EncryptData.En(AppConfig.Token, time), time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.Web_Verify, AppConfig.Web_Verify, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
                Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
                r.Code = int.Parse(dic["Code"].ToString());
                r.Msg = dic["Msg"].ToString();
            }
            catch { }
            return r;
        }
        /// <summary>
        /// VerifyForMeta
        /// </summary>
        public static ReturnData VerifyForMeta(int WebID)
        {
            // Uses the same body and reply handling as Verify but posts to Web_VerifyForMeta.
            ReturnData r = new ReturnData();
            try
            {
                string retHtml;
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string data = string.Format("WebID={0}&token={1}&time={2}", EncryptData.En(WebID.ToString(), time), EncryptData.En(AppConfig.Token, time), time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.Web_VerifyForMeta, AppConfig.Web_VerifyForMeta, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
                Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
                r.Code = int.Parse(dic["Code"].ToString());
                r.Msg = dic["Msg"].ToString();
            }
            catch { }
            return r;
        }

        /// <summary>
        /// Returns the IDs of the sites the server lists as timed out, reading only each row's ID.
        /// The reply key here is List with a capital L, unlike list in the other methods, so a
        /// reply using the lower-case key throws and yields an empty result. Any failure returns
        /// the IDs gathered before it.
        /// </summary>
        public static List<int> GetTimeoutList()
        {
            List<int> r = new List<int>();
            try
            {
                string retHtml;
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                // The placeholders are numbered out of order: {1} takes the encrypted token and
                // {0} the clear time, so the body has the form token=X&time=T.
                string data = string.Format("token={1}&time={0}", time, EncryptData.En(AppConfig.Token, time));
                NewC.POST_SITE_DATA_Cookie(AppConfig.Web_GetTimeoutList, AppConfig.Web_GetTimeoutList, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
                Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
                foreach (Dictionary<string, object> item in (List<Dictionary<string, object>>)dic["List"])
                {
                    r.Add(int.Parse(item["ID"].ToString()));
                }
            }
            catch { }
            return r;
        }

        /// <summary>
        /// Posts the site ID to the F5 endpoint and returns the reply's Code and Msg, with the same
        /// body layout and error handling as Verify.
        /// </summary>
        public static ReturnData F5(int WebID)
        {
            ReturnData r = new ReturnData();
            try
            {
                string retHtml;
                int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string data = string.Format("WebID={0}&token={1}&time={2}", EncryptData.En(WebID.ToString(), time), EncryptData.En(AppConfig.Token, time), time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.F5, AppConfig.F5, "", "", false, false, new CookieContainer(), data, true, out retHtml, 30000);
                Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(retHtml);
                r.Code = int.Parse(dic["Code"].ToString());
                r.Msg = dic["Msg"].ToString();
            }
            catch { }
            return r;
        }
    }
}
