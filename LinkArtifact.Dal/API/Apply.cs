    /*
     * Sends link-swap requests for one local site to the server and turns the JSON replies into
     * results. Every method takes one time value five minutes ahead and passes it with each field
     * through EncryptData.En. It posts the form with NewC.POST_SITE_DATA_Cookie, using a fresh
     * CookieContainer and a 30000 timeout, and reads the reply through JsonToDictionary. All
     * methods except GetApplyList also encrypt AppConfig.Token, so it must be set before they are
     * called. The single-action methods catch nothing, while the list methods swallow parse errors
     * and return what they collected.
     */
    using LinkArtifact.Common;
    using LinkArtifact.Model;
    using System.Collections.Generic;
    using System.Net;
    using System.Windows.Forms;
	namespace LinkArtifact.Dal.API
{
    /// <summary>
    /// Nothing is kept between calls: each method builds its own request, cookie container and
    /// result, so calls can come in any order. They share only AppConfig.Token and the endpoint
    /// addresses in AppConfig.
    /// </summary>
    public static class Apply
    {
        /// <summary>
        /// 申请链接
        /// </summary>
        /// <param name="WebID">本地网站ID</param>
        /// <param name="ToWebID">对方网站ID</param>
        /// <param name="KeyID">关键字id</param>
        /// <param name="UserData">留言</param>
        /// <returns></returns>
        public static ReturnData Post(int WebID, int ToWebID, int KeyID, string UserData)
        {
            ReturnData Ret = new ReturnData();
            string HTML;
            // The one Time value goes out in clear as the time field and is also the second
            // argument of every En call. Computing it once keeps all fields of a request tied to
            // the same number the server receives.
            int Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
            string PostString = "time=" + Time + "&webid=" + EncryptData.En(WebID.ToString(), Time) + "&towebid=" + EncryptData.En(ToWebID.ToString(), Time) + "&keyid=" + EncryptData.En(KeyID.ToString(), Time) + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&UserData=" + EncryptData.En(UserData, Time);

            NewC.POST_SITE_DATA_Cookie(AppConfig.Apply_Post, AppConfig.Apply_Post, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);

            Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
            // Nothing here catches. A reply without Code or Msg, or with a non-numeric Code,
            // throws to the caller instead of returning a ReturnData.
            Ret.Code = int.Parse(Dic_Json["Code"].ToString());
            Ret.Msg = Dic_Json["Msg"].ToString();
            return Ret;
        }
        /// <summary>
        /// 超级申请
        /// </summary>
        /// <param name="WebID">本地网站ID</param>
        /// <param name="ToWebID">对方网站ID</param>
        /// <param name="KeyID">关键字id</param>
        /// <param name="UserData">留言</param>
        /// <returns></returns>
        public static ReturnData SuperPost(int WebID, int ToWebID, int KeyID, string UserData)
        {
            ReturnData Ret = new ReturnData();
            string HTML;
            int Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
            string PostString = "time=" + Time + "&webid=" + EncryptData.En(WebID.ToString(), Time) + "&towebid=" + EncryptData.En(ToWebID.ToString(), Time) + "&keyid=" + EncryptData.En(KeyID.ToString(), Time) + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&UserData=" + EncryptData.En(UserData, Time);

            // The fields and encoding are the same as in Post; only the endpoint,
            // AppConfig.Apply_Super_Post, differs.
            NewC.POST_SITE_DATA_Cookie(AppConfig.Apply_Super_Post, AppConfig.Apply_Super_Post, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);

            Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
            Ret.Code = int.Parse(Dic_Json["Code"].ToString());
            Ret.Msg = Dic_Json["Msg"].ToString();
            return Ret;
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="Status">状态（0为已通过，1为申请，2为已拒绝）</param>
        /// <param name="Page">页数（为0则为不分页）</param>
        /// <param name="WebID">网站ID</param>
        /// <param name="PageData">按钮分页数据</param>
        /// <param name="Count">总数量</param>
        /// <returns>列表数据</returns>
        public static List<ApplyInfo> GetList(int Status, int Page, int WebID, out List<Control> PageData, out int Count)
        {
            List<ApplyInfo> Ret = new List<ApplyInfo>();
            // Count is set before the try so the out value is defined even when the request or the
            // parse throws, in which case it stays 0.
            Count = 0;
            try
            {
                string HTML;
                var Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
                string PostString = "time=" + Time + "&page=" + EncryptData.En(Page.ToString(), Time) + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&status=" + EncryptData.En(Status.ToString(), Time) + "&webid=" + EncryptData.En(WebID.ToString(), Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.Apply_GetList, AppConfig.Apply_GetList, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
                var Dic_Json = new JsonToDictionary().ToDictionary(HTML);
                // The total is read before the Code check, so a reply with Code below 1 can still
                // report a non-zero Count while the list comes back empty and PageData null. This
                // reply uses lowercase count and list, unlike the blacklist replies.
                Count = int.Parse(Dic_Json["count"].ToString());
                if (int.Parse(Dic_Json["Code"].ToString()) < 1)//检测是否获取到
                {
                    PageData = null;
                    return Ret;
                }
                // Paging controls are built from the requested page and the server total, with 0
                // as the third argument.
                PageData = new ShowPage().Show(Page, int.Parse(Dic_Json["count"].ToString()), 0);
                foreach (Dictionary<string, object> dic in (List<Dictionary<string, object>>)Dic_Json["list"])
                {
                    // Each row is parsed in its own try, so a row with a missing key or a
                    // non-numeric value is skipped silently and the remaining rows are still
                    // added.
                    try
                    {
                        ApplyInfo Info = new ApplyInfo();
                        Info.ID = int.Parse(dic["ID"].ToString());
                        Info.Key = (string)dic["Key"];
                        Info.Url = (string)dic["Url"];
                        Info.ToUrl = (string)dic["ToUrl"];
                        Info.ToKey = (string)dic["ToKey"];
                        Info.UserID = int.Parse(dic["UserID"].ToString());
                        Info.ToUserID = int.Parse(dic["ToUserID"].ToString());
                        Info.Time = int.Parse(dic["Time"].ToString());
                        Info.ToWebID = int.Parse(dic["ToWebID"].ToString());
                        Info.WebID = int.Parse(dic["WebID"].ToString());
                        Info.Sort = int.Parse(dic["Sort"].ToString());
                        Info.LinkTime = int.Parse(dic["LinkTime"].ToString());
                        Info.UserData = dic["UserData"].ToString();
                        Info.Status = int.Parse(dic["Status"].ToString());
                        // Online is unboxed as bool, so the JSON value must already be a boolean;
                        // a number or a string here makes the row fail and be skipped.
                        Info.Online = (bool)dic["Online"];
                        Info.Time = int.Parse(dic["Time"].ToString());
                        Info.QQ = dic["QQ"].ToString();
                        Info.ToQQ = dic["ToQQ"].ToString();
                        // Rows requested with Status 1 skip Site, Domain, BaiduRecord, AZBR, ZZBR
                        // and OutLink, which keep their defaults. For any other status those keys
                        // must be present or the row is dropped.
                        if (Status != 1)
                        {
                            Info.Site = int.Parse(dic["Site"].ToString());
                            Info.Domain = int.Parse(dic["Domain"].ToString());
                            Info.BaiduRecord = int.Parse(dic["BaiduRecord"].ToString());
                            Info.AZBR = int.Parse(dic["AZBR"].ToString());
                            Info.ZZBR = int.Parse(dic["ZZBR"].ToString());
                            Info.OutLink = int.Parse(dic["OutLink"].ToString());
                        }
                        Ret.Add(Info);
                    }
                    catch { }
                }
            }
            catch 
            {
                // Any failure in the post or the outer parse ends here. PageData must be assigned
                // on this path for the out parameter, and Count keeps whatever was read before the
                // failure.
                PageData = null;
                return Ret;
            }

            return Ret;
        }
        /// <summary>
        /// 删除申请链接
        /// </summary>
        /// <param name="ApplyID">申请ID</param>
        /// <returns>成功或失败及原因</returns>
        public static ReturnData Del(int ApplyID)
        {
            ReturnData Ret = new ReturnData();
            string HTML;
            int Int_Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
            // Only the application ID and the token are sent, and the reply's Code and Msg are
            // returned unchanged.
            string PostString = "time=" + Int_Time + "&ApplyID=" + EncryptData.En(ApplyID.ToString(), Int_Time) + "&token=" + EncryptData.En(AppConfig.Token, Int_Time);
            NewC.POST_SITE_DATA_Cookie(AppConfig.Apply_Del, AppConfig.Apply_Del, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
            Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
            Ret.Code = int.Parse(Dic_Json["Code"].ToString());
            Ret.Msg = Dic_Json["Msg"].ToString();
            return Ret;
        }
        /// <summary>
        /// 同意或拒绝友链
        /// </summary>
        /// <param name="ApplyID">申请ID</param>
        /// <param name="Status">状态（0为通过，1为拒绝）</param>
        /// <param name="KeyID">想要加的关键词ID（同意时才需要）</param>
        /// <returns>成功返回true及生成的代码，失败返回false及失败原因</returns>
        public static ReturnData PassOrNoPass(int ApplyID,int Status, int KeyID)
        {
            ReturnData Ret = new ReturnData();
            string HTML;
            int Int_Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
            // KeyID is encrypted and sent whatever Status is, so a refusal still carries a key ID.
            string PostString = "time=" + Int_Time + "&ApplyID=" + EncryptData.En(ApplyID.ToString(), Int_Time) + "&token=" + EncryptData.En(AppConfig.Token, Int_Time) + "&Status=" + EncryptData.En(Status.ToString(), Int_Time) + "&KeyID=" + EncryptData.En(KeyID.ToString(), Int_Time);
            NewC.POST_SITE_DATA_Cookie(AppConfig.Apply_PassOrNoPass, AppConfig.Apply_PassOrNoPass, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
            Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
            Ret.Code = int.Parse(Dic_Json["Code"].ToString());
            Ret.Msg = Dic_Json["Msg"].ToString();
            return Ret;
        }
        /// <summary>
        /// 获取我加的友链
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="WebID"></param>
        /// <returns></returns>
        public static List<WebInfo> GetApplyList(int UserID,int WebID)
        {
            string HTML;
            List<WebInfo> Ret = new List<WebInfo>();
            int Int_Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
            // Only the user and site IDs are sent here, with no token.
            string PostString = "time=" + Int_Time  + "&userid=" + EncryptData.En(UserID.ToString(), Int_Time) + "&webid=" + EncryptData.En(WebID.ToString(), Int_Time);
            NewC.POST_SITE_DATA_Cookie(AppConfig.GetApplyList, AppConfig.GetApplyList, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);

            // Parsing happens outside the try, so an unreadable reply throws to the caller; only
            // the list walk below is guarded.
            Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
            try
            {
                // One try wraps the whole loop, so the first bad row ends it and the rows already
                // added are returned. Keys here are upper case (NAME, URL) and the list key is
                // List.
                foreach (Dictionary<string, object> dic in (List<Dictionary<string, object>>)Dic_Json["List"])
                {
                    WebInfo Info = new WebInfo();
                    Info.ID = int.Parse(dic["ID"].ToString());
                    Info.Name = dic["NAME"].ToString();
                    Info.Url = dic["URL"].ToString();
                    Ret.Add(Info);
                }
            }
            catch { }
            return Ret;
        }
    }
}
