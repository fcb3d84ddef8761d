/*
 * Runs one monitoring pass for a single registered site and reports the outcome as a ReturnData.
 * Go writes a request file, runs LinkArtifactSocket.exe hidden and waits for it, then reads the
 * same file back. Only when that reply carries Code -100 does Go run the local checks itself.
 * Those checks are the status code, outbound links, PR, 360 and Baidu indexing figures, and two
 * weight scores. Every checker reads the shared static URL field, which Go sets, so they must run
 * after it. Go times each check into a log file, records the figures through Monitor and posts
 * them, encrypted, to AppConfig.Web_UpDateUrl.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using LinkArtifact.Common;
using LinkArtifact.Model;
using LinkArtifact.Dal.API;
using LinkArtifact.Dal.Write;
using System.Net;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace LinkArtifact.Dal
{
    /// <summary>
    /// Holds no instance state; the only state shared between calls is the static URL field, and
    /// every call of Go overwrites it.
    /// </summary>
    public static class Record
    {
        /// <summary>
        /// 检测指定网站
        /// </summary>
        /// <param name="WebID"></param>
        public static ReturnData Go(int WebID)
        {
            ReturnData rd = new ReturnData();
            try
            {
                // Runs the helper executable with a hidden window; the temporary file below is
                // both its input and its output, and is deleted once read.
                Process process = new Process();
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.StartInfo.FileName = Application.StartupPath + "\\LinkArtifactSocket.exe";
                if (!Directory.Exists(Application.StartupPath + "\\Temp"))
                {
                    Directory.CreateDirectory(Application.StartupPath + "\\Temp");
                }
                // The random fraction makes the file name differ between calls, so passes started
                // close together do not share a request file.
                string Temp_FileName = Application.StartupPath + "\\Temp" + "\\Record_" + new Random().NextDouble().ToString();
                // Writes the request in the Token[..],ID[..],Type[Record] form, using the current
                // AppConfig.Token and the site id.
                File.WriteAllText(Temp_FileName, string.Format("Token[{0}],ID[{1}],Type[Record]", AppConfig.Token, WebID.ToString()), Encoding.UTF8);
                // Spaces in the path become the marker <SKG>, so the path holds no spaces when
                // handed over as the whole argument string.
                process.StartInfo.Arguments = Temp_FileName.Replace(" ", "<SKG>");
                process.Start();
                // Blocks until the helper exits, because the reply is read from the same file
                // afterwards.
                process.WaitForExit();
                process.Dispose();
                rd.Code = 1;
                rd.Msg = "OK";
                // If the helper removed the file or never wrote one, nothing below runs and the
                // result stays Code 1, "OK".
                if (File.Exists(Temp_FileName))
                {
                    string Results = File.ReadAllText(Temp_FileName, Encoding.UTF8);
                    File.Delete(Temp_FileName);
                    int Max_Code_Int = 0;
                    // A missing or non-numeric Code leaves Max_Code_Int at 0, which does not start
                    // the local checks.
                    try{Max_Code_Int = Convert.ToInt32(NewC.GetString(Results, "Code"));}catch{}
                    // Only the reply code -100 starts the local checks; any other code returns
                    // Code 1, "OK" with no checking done.
                    if (Max_Code_Int == -100)
                    {
                        WebInfo wb = Web.Get(WebID);

                        #region 检测是否暂停
                        // Any non-zero IsPause skips the site with Code 1, so a paused site is
                        // neither checked nor uploaded.
                        if (wb.IsPause != 0)
                        {
                            rd.Code = 1;
                            rd.Msg = "网站已暂停，跳过";
                            return rd;
                        }
                        #endregion

                        URL = wb.Url.Replace("http://", "");
                        int temp_Update = 0;
                        // The difference is in seconds, since 1800 matches the message's 30
                        // minutes; a site updated 20 minutes ago returns Code -1 before any
                        // request is sent.
                        if (NewC.ConvertDateTimeInt(DateTime.Now) - wb.LastUpDateTime < 1800)
                        {
                            rd.Code = -1;
                            rd.Msg = "操作过于频繁,30分钟内只能更新一次";
                            return rd;                    
                        }
                        // The Google backlink figure is always sent as 0; GoogleRecord is not
                        // refreshed here, so the stored value is uploaded.
                        wb.GoogleBackLinks = 0;
                        DateTime TimeDatatime1 = DateTime.Now;
                        DateTime TimeDatatime2 = DateTime.Now;
                        StringBuilder time_LOGS = new StringBuilder();
                        // The log starts with the site name; each check appends its duration in
                        // seconds and its result.
                        time_LOGS.Append(URL + "检测耗时结果\r\n");

                        #region 检测PR (24小时检测一次)

                        // PR is looked at only once more than 86400 seconds (one day) have passed
                        // since LastUpDateTime_Day; otherwise the stored PR is uploaded unchanged.
                        if (NewC.ConvertDateTimeInt(DateTime.Now) - wb.LastUpDateTime_Day > 86400)
                        {
                            TimeDatatime1 = DateTime.Now;
                            int wbpr = wb.PR;
                            if (wbpr <= 0)
                            {
                                // A positive stored PR is kept without a request. A negative one
                                // is always fetched again, and 0 is fetched only while the current
                                // timestamp is at or below the fixed bound. For example, PR 3
                                // stays 3 and PR -1 calls GetPR.
                                if (wbpr < 0 || NewC.ConvertDateTimeInt(DateTime.Now) <= 1423152000)//如果小于0则强制进行一次检测
                                {
                                    wbpr = GetPR(URL);
                                }
                            }
                            wb.PR = wbpr;//获取PR
                            time_LOGS.Append(string.Format("检测PR>{0}秒,结果>{1}\r\n", (DateTime.Now - TimeDatatime1).TotalSeconds.ToString(), wb.PR));
                        }

                        #endregion
                        
                        #region 检测导出链接

                        TimeDatatime1 = DateTime.Now;
                        // The status code is passed only to Monitor.AddMonitorList and is not part
                        // of the upload string.
                        int GetStatusCodeResults = GetWebCode();
                        time_LOGS.Append(string.Format("检测网站状态代码>{0}秒,结果>{1}\r\n", (DateTime.Now - TimeDatatime1).TotalSeconds.ToString(), GetStatusCodeResults));

                        #region 对网站导出链接进行检测
                        TimeDatatime1 = DateTime.Now;

                        // GetOutLinks fetches the home page itself, so the count depends on the
                        // site answering at this moment.
                        wb.OutLinks = GetOutLinks();

                        time_LOGS.Append(string.Format("检测导出链接>{0}秒,结果>{1}\r\n", (DateTime.Now - TimeDatatime1).TotalSeconds.ToString(), wb.OutLinks));
                        #endregion

                        #endregion

                        TimeDatatime1 = DateTime.Now;
                        // 360 result counts use -1 for "not found on the page", while the snapshot
                        // time uses 0 for that case.
                        wb.A360Time = Get360Time();//获取360收录时间
                        time_LOGS.Append(string.Format("检测360快照>{0}秒,结果>{1}\r\n", (DateTime.Now - TimeDatatime1).TotalSeconds.ToString(), wb.A360Time));
                        // The 360 backlink figure is always uploaded as 0; Get360BackLinks is not
                        // called.
                        wb.A360BackLinks = 0; //获取360反向链接
                        TimeDatatime1 = DateTime.Now;
                        wb.A360Record = Get360Record();//获取360收录
                        time_LOGS.Append(string.Format("检测360收录>{0}秒,结果>{1}\r\n", (DateTime.Now - TimeDatatime1).TotalSeconds.ToString(), wb.A360Record));

                        #region 检测百度反向链接
                        wb.BaiDuBackLinks = 0;
                        TimeDatatime1 = DateTime.Now;
                        wb.BaiDuBackLinks = GetBaiDuBackLinks();
                        time_LOGS.Append(string.Format("检测百度反向链接>{0}秒,结果>{1}\r\n", (DateTime.Now - TimeDatatime1).TotalSeconds.ToString(), wb.BaiDuBackLinks));
                        #endregion

                        #region 检测百度和收录

                        int Page_Bai = 0;
                        TimeDatatime1 = DateTime.Now;
                        // Page_Bai receives the site's position among the first Baidu site:
                        // results, or 0 when it is not listed.
                        wb.BaiDuRecord = GetBaiDuRecord(out Page_Bai);
                        time_LOGS.Append(string.Format("检测百度收录>{0}秒,结果>{1}\r\n", (DateTime.Now - TimeDatatime1).TotalSeconds.ToString(), wb.BaiDuRecord));
                        // BaiDuTime is always sent as the constant 1; GetBaiDuTime is not called
                        // here.
                        wb.BaiDuTime = 1;

                        #endregion

                        TimeDatatime1 = DateTime.Now;
                        // Both weight checkers return -1 when the figure is missing; GetChinazBR
                        // also returns -2 on an exception.
                        wb.AZBR = GetAiZhanBR();
                        time_LOGS.Append(string.Format("检测爱站BR>{0}秒,结果>{1}\r\n", (DateTime.Now - TimeDatatime1).TotalSeconds.ToString(), wb.AZBR));

                        TimeDatatime1 = DateTime.Now;
                        wb.ZZBR = GetChinazBR();
                        time_LOGS.Append(string.Format("检测站长BR>{0}秒,结果>{1}\r\n", (DateTime.Now - TimeDatatime1).TotalSeconds.ToString(), wb.ZZBR));

                        // TimeDatatime2 was taken before the first check, so this is the duration
                        // of the whole pass, PR included.
                        time_LOGS.Append(string.Format("检测完成,总共耗时{0}秒\r\n", (DateTime.Now - TimeDatatime2).TotalSeconds.ToString()));

                        try
                        {
                            // Logs are grouped by day. The file name is the site name, so a second
                            // pass on the same day overwrites the earlier log, and any log error
                            // is ignored.
                            string currentDate = DateTime.Now.ToString("yyyy-MM-dd");
                            if (!Directory.Exists(Application.StartupPath + "\\Logs\\" + currentDate))
                            {
                                Directory.CreateDirectory(Application.StartupPath + "\\Logs\\" + currentDate);
                            }
                            File.WriteAllText(Application.StartupPath + "\\Logs\\" + currentDate + "\\" + URL + ".txt", time_LOGS.ToString(), Encoding.UTF8);
                        }
                        catch { }
                        // The update flag is uploaded as 1 only after all checks ran.
                        temp_Update = 1;
                        Monitor.AddMonitorList(WebID,wb.BaiDuRecord,Page_Bai, wb.BaiDuTime, wb.BaiDuBackLinks, wb.GoogleRecord, wb.A360Record, wb.A360Time, wb.ZZBR, wb.AZBR, wb.PR, wb.OutLinks, GetStatusCodeResults);
                        // The timestamp five minutes ahead is sent in clear as time and also
                        // serves as the second argument to EncryptData.En for every other field.
                        int temp_time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                        // Field order matters: each placeholder index must match the value list
                        // below, or figures would be sent under wrong names.
                        string Data = string.Format("time={0}&webid={1}&token={2}&OutLinks={3}&A360Time={4}&A360Record={5}&A360BackLinks={6}&BaiDuTime={7}&BaiDuRecord={8}&BaiDuBackLinks={9}&GoogleRecord={10}&GoogleBackLinks={11}&AZBR={12}&ZZBR={13}&PR={14}&Update={15}"
                            , temp_time
                            , EncryptData.En(WebID.ToString(), temp_time)
                            , EncryptData.En(AppConfig.Token, temp_time)
                            , EncryptData.En(wb.OutLinks.ToString(), temp_time)
                            , EncryptData.En(wb.A360Time.ToString(), temp_time)
                            , EncryptData.En(wb.A360Record.ToString(), temp_time)
                            , EncryptData.En(wb.A360BackLinks.ToString(), temp_time)
                            , EncryptData.En(wb.BaiDuTime.ToString(), temp_time)
                            , EncryptData.En(wb.BaiDuRecord.ToString(), temp_time)
                            , EncryptData.En(wb.BaiDuBackLinks.ToString(), temp_time)
                            , EncryptData.En(wb.GoogleRecord.ToString(), temp_time)
                            , EncryptData.En(wb.GoogleBackLinks.ToString(), temp_time)
                            , EncryptData.En(wb.AZBR.ToString(), temp_time)
                            , EncryptData.En(wb.ZZBR.ToString(), temp_time)
                            , EncryptData.En(wb.PR.ToString(),temp_time)
                            , EncryptData.En(temp_Update.ToString(), temp_time));
                        string Results_UpdateWeb = "";
                        // The reply text lands in Results_UpdateWeb and must be JSON with Msg and
                        // Code. A missing key or a non-numeric Code throws and ends in the outer
                        // catch.
                        NewC.POST_SITE_DATA_Cookie(AppConfig.Web_UpDateUrl, AppConfig.Web_UpDateUrl, "", "", false, false, new CookieContainer(), Data,true,out Results_UpdateWeb);

                        var tempdata_update = new JsonToDictionary().ToDictionary(Results_UpdateWeb);
                        rd.Msg = tempdata_update["Msg"].ToString();
                        // From here the server's Code and Msg, not the local ones, are what the
                        // caller sees.
                        rd.Code = int.Parse(tempdata_update["Code"].ToString());
                    }
                }

            }
            catch (Exception e)
            { 
                rd.Code = -1;
                rd.Msg = e.Message.ToString();
            }
            return rd;
        }
        /// <summary>
        /// Counts distinct outbound, followed hosts on the home page, fetched twice with different
        /// downloaders and encodings. The larger of the two counts is returned, so one failed or
        /// badly decoded fetch cannot lower the result.
        /// </summary>
        public static int GetOutLinks()
        {
            string html_inlink = "";
            LinkArtifact.Common.WebDownload wc_inlink = new LinkArtifact.Common.WebDownload();
            // First attempt uses GET_HTTP with the Baidu crawler user agent; when it yields an
            // empty page, WebDownload with UTF-8 is tried below.
            LinkArtifact.Common.NewC.GET_HTTP(URL, URL, "", "Mozilla/5.0 (compatible; Baiduspider/2.0; +http://www.baidu.com/search/spider.html)", false, new CookieContainer(), false, out html_inlink);
            if (html_inlink == "")
            {
                try
                {
                    wc_inlink.Encoding = Encoding.UTF8;//编码方式和目标网页保持一致，utf-8,或是gb2312
                    wc_inlink.Headers.Add("user-agent", "Mozilla/5.0 (compatible; Baiduspider/2.0; +http://www.baidu.com/search/spider.html)");//头域请求为百度爬虫
                    wc_inlink.Headers.Add("Accept-Language", "zh-CN");//请求首选语言
                    html_inlink = wc_inlink.DownloadString("http://" + URL);//获取html目标页源码
                }
                catch
                {
                }
            }

            // Removes only script blocks opened by a bare <script> tag, so link-like text in
            // inline scripts is not counted; tags with attributes are left as they are.
            html_inlink = Regex.Replace(html_inlink, "<script>[\\s\\S]+?</script>", "");
            MatchCollection mca2 = Regex.Matches(html_inlink.Replace("\r\n", ""), "<a.+?href=.?http://(.+?)[/\" >].+?</a>", RegexOptions.IgnoreCase);
            Dictionary<string, string> tempData = new Dictionary<string, string>();
            int tempdatacount = 0;
            if (mca2.Count > 0)
            {
                foreach (Match m in mca2)
                {
                    if (!m.Groups[1].ToString().Contains(URL.Replace("www.", "")))
                    {
                        // Lowercasing and turning single quotes into double quotes lets
                        // rel='NOFOLLOW' match too; such links are not counted.
                        if (!m.ToString().ToLower().Replace("'", "\"").Contains("rel=\"nofollow\""))
                        {
                            // Keying by host counts each site once. For example, links to b.com,
                            // b.com/x and c.com give 2.
                            if (!tempData.ContainsKey(m.Groups[1].ToString()))
                            {
                                tempData.Add(m.Groups[1].ToString(), m.ToString());
                            }
                        }
                    }
                }
                tempdatacount = tempData.Count;
            }

            // The second fetch uses the system default encoding; if WebDownload throws, GET_HTTP
            // is tried with its fifth argument set to true.
            try
            {
                wc_inlink = new LinkArtifact.Common.WebDownload();
                wc_inlink.Encoding = Encoding.Default;//编码方式和目标网页保持一致，utf-8,或是gb2312
                wc_inlink.Headers.Add("user-agent", "Mozilla/5.0 (compatible; Baiduspider/2.0; +http://www.baidu.com/search/spider.html)");//头域请求为百度爬虫
                wc_inlink.Headers.Add("Accept-Language", "zh-CN");//请求首选语言
                html_inlink = wc_inlink.DownloadString("http://" + URL);//获取html目标页源码
            }
            catch
            {
                LinkArtifact.Common.NewC.GET_HTTP(URL, URL, "", "Mozilla/5.0 (compatible; Baiduspider/2.0; +http://www.baidu.com/search/spider.html)", true, new CookieContainer(), false, out html_inlink);
            }

            html_inlink = Regex.Replace(html_inlink, "<script>[\\s\\S]+?</script>", "");
            mca2 = Regex.Matches(html_inlink.Replace("\r\n", ""), "<a.+?href=.?http://(.+?)[/\" >].+?</a>", RegexOptions.IgnoreCase);
            Dictionary<string, string> tempData2 = new Dictionary<string, string>();
            if (mca2.Count > 0)
            {
                foreach (Match m in mca2)
                {
                    if (!m.Groups[1].ToString().Contains(URL.Replace("www.", "")))
                    {
                        if (!m.ToString().ToLower().Replace("'", "\"").Contains("rel=\"nofollow\""))
                        {
                            if (!tempData2.ContainsKey(m.Groups[1].ToString()))
                            {
                                tempData2.Add(m.Groups[1].ToString(), m.ToString());
                            }
                        }
                    }
                }
                // tempdatacount already holds the first count, so the second count only replaces
                // it when larger; a second page with no links leaves the first count in place.
                if (tempData2.Count > tempdatacount)
                {
                    tempdatacount = tempData2.Count;
                }
            }
            return tempdatacount;
        }
        /// <summary>
        /// 获取360快照
        /// </summary>
        /// <returns></returns>
        private static int Get360Time()
        {
            try {
                string Src = "";
                LinkArtifact.Common.NewC.GET_HTTP("http://www.haosou.com/s?ie=utf-8&shb=1&src=360sou_home&q=" + URL, "http://www.haosou.com", "", "", false, new CookieContainer(), false, out Src);
                // Both phrases belong to the search engine's "no results" text; the page must hold
                // both to count as empty.
                if (Src.Contains("检查输入是否正确") && Src.Contains("简化查询词或尝试其他相关词")) { 
                    return 0;
                }
                // Only the first date followed by </cite> is used; the pattern allows one- or
                // two-digit month and day, such as 2014-3-7.
                MatchCollection mlist = Regex.Matches(Src, @"&nbsp;(\d\d\d\d-\d{1,2}-\d{1,2})</cite>");
                if (mlist.Count > 0)
                {
                    return LinkArtifact.Common.NewC.ConvertDateTimeInt(Convert.ToDateTime(mlist[0].Groups[1].ToString()));
                }
                else
                {
                    return 0;
                }
            }
            catch { return 0; }
        }
        /// <summary>
        /// 获取网站状态代码
        /// </summary>
        /// <returns></returns>
        private static int GetWebCode()
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(new Uri(URL.ToLower().StartsWith("http://") ? URL : "http://" + URL));
                req.UnsafeAuthenticatedConnectionSharing = true;
                req.AllowWriteStreamBuffering = false;
                req.Referer = URL.ToLower().StartsWith("http://") ? URL : "http://" + URL;
                req.Method = "HEAD";
                // Thirty seconds. HttpWebRequest throws on 4xx and 5xx replies, so those codes
                // also go through the fallback below.
                req.Timeout = 1000 * 30;
                req.ImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Anonymous;
                HttpWebResponse resp = req.GetResponse() as HttpWebResponse;
                int Code = (int)resp.StatusCode;
                resp.Close();
                // Closing the response and aborting the request releases the connection before the
                // code is returned.
                req.Abort();
                return Code;
            }
            catch 
            {
                try
                {
                    string Html_status = "";
                    NewC.POST_SITE_DATA_Cookie("http://tool.chinaz.com/pagestatus/", "http://tool.chinaz.com/pagestatus/", "", "", false, false, new CookieContainer(), "url=" + URL.ToLower().Replace("http://", ""), false, out Html_status);
                    // The code is the text between the status label and </b>; text that is not
                    // numeric throws and falls through to 403.
                    return Convert.ToInt32(NewC.GetString(Html_status, "返回状态码：<b>", "</b>", false));
                }
                catch { }
                return 403;
            }
        }
        /// <summary>
        /// 获取360反向链接
        /// </summary>
        /// <returns></returns>
        private static int Get360BackLinks()
        {
            try
            {
                string datahtml = "";
                LinkArtifact.Common.NewC.GET_HTTP("http://www.haosou.com/s?ie=utf-8&shb=1&src=360sou_home&q=\"" + URL + "\"", "http://www.haosou.com", "", "", false, new CookieContainer(), false, out datahtml);
                if (datahtml.Contains("检查输入是否正确") && datahtml.Contains("简化查询词或尝试其他相关词"))
                {
                    return 0;
                }
                // Takes the text between the "about N results" marker and the following unit,
                // dropping spaces and commas; for example "约 1,234 个" gives 1234.
                datahtml = NewC.GetString(datahtml, "找到相关结果约", "个", false).Replace(" ", "").Replace(",", "");
                if (string.IsNullOrEmpty(datahtml))
                {
                    return -1;
                }
                else
                {
                    return Convert.ToInt32(datahtml);
                }
            }
            catch { return -1; }
        }
        /// <summary>
        /// 获取360收录
        /// </summary>
        /// <returns></returns>
        private static int Get360Record()
        {
            try
            {
                string datahtml = "";
                NewC.GET_HTTP("http://www.haosou.com/s?ie=utf-8&shb=1&src=360sou_home&q=site%3A" + URL, "http://www.haosou.com/", "", "", false, new CookieContainer(), false, out datahtml);
                datahtml = NewC.GetString(datahtml, "找到相关结果约", "个", false).Replace(" ", "").Replace(",", "");
                if (string.IsNullOrEmpty(datahtml))
                {
                    return -1;
                }
                else
                {
                    return Convert.ToInt32(datahtml);
                }
            }
            catch { return -1; }
        }
        /// <summary>
        /// 获取谷歌反向链接
        /// </summary>
        /// <returns></returns>
        private static int GetGoogleBackLinks()
        {
            try
            {
                string datahtml = "";
                NewC.GET_HTTP("https://www.google.com.hk/search?q=link%3A" + URL, "https://www.google.com.hk", "", "", false, new CookieContainer(), false, out datahtml); 
                if (datahtml.Contains("找不到和您的查询") && datahtml.Contains("相符的内容或信息"))
                {
                    return 0;
                }
                else if (datahtml.Contains("沒有任何文件符合您的搜尋"))
                {
                    return 0;
                }
                else
                {
                    // The simplified "found about N" marker is tried first; the traditional "about
                    // N items" marker is used only when the first yields nothing.
                    if (string.IsNullOrEmpty(NewC.GetString(datahtml, "找到约", "条", false).Replace(" ", "").Replace(",", "")))
                    {
                        datahtml = NewC.GetString(datahtml, "約有", "項", false).Replace(" ", "").Replace(",", "");
                    }
                    else
                    {
                        datahtml = NewC.GetString(datahtml, "找到约", "条", false).Replace(" ", "").Replace(",", "");
                    }
                    if (string.IsNullOrEmpty(datahtml))
                    {
                        return -1;
                    }
                    else
                    {
                        return Convert.ToInt32(datahtml);
                    }
                }
            }
            catch { return -1; }
        }
        /// <summary>
        /// 获取谷歌收录
        /// </summary>
        /// <returns></returns>
        private static int GetGoogleRecord()
        {
            try
            {
                string datahtml = "";
                NewC.GET_HTTP("https://www.google.com.hk/search?hl=zh-CN&source=hp&q=site%3A" + URL, "https://www.google.com.hk", "", "", false, new CookieContainer(), false, out datahtml);
                
                if (datahtml.Contains("找不到和您的查询") && datahtml.Contains("相符的内容或信息"))
                {
                    return 0;
                }
                else if (datahtml.Contains("沒有任何文件符合您的搜尋"))
                {
                    return 0;
                }
                else
                {
                    datahtml = NewC.GetString(datahtml, "找到约", "条", false).Replace(" ", "").Replace(",", "");
                    if (string.IsNullOrEmpty(datahtml))
                    {
                        return 0;
                    }
                    else
                    {
                        return Convert.ToInt32(datahtml);
                    }
                }
            }
            catch { return -1; }
        }
        /// <summary>
        /// 获取百度反向链接
        /// </summary>
        /// <returns></returns>
        private static int GetBaiDuBackLinks()
        {
            try
            {
                string datahtml = "";
                CookieContainer cookies = LinkArtifact.Common.NewC.GET_HTTP("http://www.baidu.com/s?word=domain%3A" + URL, "http://www.baidu.com", "", "", false, new CookieContainer(), false, out datahtml);
                // A page under 1000 characters with a meta refresh is treated as a redirect; its
                // url= target is fetched with the cookies from the first request and replaces the
                // page.
                if (datahtml.Contains("<meta http-equiv=\"refresh\"") && datahtml.Length < 1000)//特殊类型广告
                {
                    LinkArtifact.Common.NewC.GET_HTTP(NewC.GetString(datahtml, "url=", "\"", false), NewC.GetString(datahtml, "url=", "\"", false), "", "", false, cookies, true, out datahtml); //再次请求
                }
                if (datahtml.Contains("没有找到与") && datahtml.Contains("相关的网页"))
                {
                    return 0;
                }
                if (datahtml.Contains("检查输入是否正确") && datahtml.Contains("如网页存在，请"))
                {
                    return 0;
                }
                if (datahtml.Contains("没有找到该URL") && datahtml.Contains("您可以直接访问"))
                {
                    return 0;
                }
                datahtml = NewC.GetString(datahtml, "百度为您找到相关结果约", "个", false).Replace(" ", "").Replace(",", "");
                if (string.IsNullOrEmpty(datahtml))
                {
                    return -1;
                }
                else
                {
                    // Convert.ToInt32 throws for counts beyond int range, which the catch turns
                    // into -1.
                    return Convert.ToInt32(datahtml);
                }
            }
            catch { return -1; }
        }
        /// <summary>
        /// 获取百度快照
        /// </summary>
        /// <returns></returns>
        public static int GetBaiDuTime()
        {
            try
            {
                try
                {
                    string datahtml = "";
                    CookieContainer cookies = LinkArtifact.Common.NewC.GET_HTTP("http://www.baidu.com/s?word=" + URL, "http://www.baidu.com/s?word=" + URL, "", "", false, new CookieContainer(), false, out datahtml);
                    if (datahtml.Contains("<meta http-equiv=\"refresh\"") && datahtml.Length < 1000)//特殊类型广告
                    {
                        LinkArtifact.Common.NewC.GET_HTTP(NewC.GetString(datahtml, "url=", "\"", false), NewC.GetString(datahtml, "url=", "\"", false), "", "", false, cookies, true, out datahtml); //再次请求
                    }
                    if (datahtml.Contains("没有找到与") && datahtml.Contains("相关的网页"))
                    {
                        return 0;
                    }
                    if (datahtml.Contains("检查输入是否正确") && datahtml.Contains("如网页存在，请"))
                    {
                        return 0;
                    }
                    if (datahtml.Contains("没有找到该URL") && datahtml.Contains("您可以直接访问"))
                    {
                        return 0;
                    }
                    datahtml = Regex.Matches(datahtml, "&nbsp;(\\d\\d\\d\\d-\\d{1,2}-\\d{1,2})")[0].Groups[1].ToString();
                    return NewC.ConvertDateTimeInt(Convert.ToDateTime(datahtml));
                }
                catch { return -1; }
            }
            catch { return -1; }
        }
        /// <summary>
        /// 获取百度收录
        /// </summary>
        /// <returns></returns>
        public static int GetBaiDuRecord(out int Site)
        {
            Site = 0;
            try
            {
                string datahtml = "";
                
                CookieContainer cookies = LinkArtifact.Common.NewC.GET_HTTP("http://www.baidu.com/s?word=site%3A" + URL + "&rn=100", "http://www.baidu.com/s?word=site%3A" + URL, "", "", false, new CookieContainer(), true, out datahtml);
                if (datahtml.Contains("<meta http-equiv=\"refresh\"") && datahtml.Length < 1000)//特殊类型广告
                {
                    LinkArtifact.Common.NewC.GET_HTTP(NewC.GetString(datahtml, "url=", "\"", false), NewC.GetString(datahtml, "url=", "\"", false), "", "", false, cookies, true, out datahtml); //再次请求
                }
                string tempData = datahtml;
                if (datahtml.Contains("没有找到与") && datahtml.Contains("相关的网页"))
                {
                    return 0;
                }
                if (datahtml.Contains("检查输入是否正确") && datahtml.Contains("如网页存在，请"))
                {
                    return 0;
                }
                if (datahtml.Contains("没有找到该URL") && datahtml.Contains("您可以直接访问"))
                {
                    return 0;
                }
                //查索引链接排名
                MatchCollection mca = Regex.Matches(tempData, "<div class=\"result c-container \"[\\s\\S]+?<span class=\"g\">(.*?)&nbsp;[\\s\\S]+?</div></div>");
                int tempPage = 1;
                foreach (Match m in mca)
                {
                    if (m.Groups[1].ToString().Replace("/", "") == URL)
                    {
                        Site = tempPage;//当前链接排名
                        break;
                    }
                    else
                    {
                        tempPage++;
                    }
                }
                // Tries the "number of results" marker first, then the "about N" marker, removing
                // commas and the character 约 from either.
                datahtml = NewC.GetString(tempData, "找到相关结果数", "个", false).Replace(",", "").Replace("约", "");
                if (datahtml == "")
                {
                    datahtml = NewC.GetString(tempData, "找到相关结果约", "个", false).Replace(",", "").Replace("约", "");
                }
                try
                {
                    // Parsing here only decides whether the text is numeric; on failure the "this
                    // site has N pages" phrase is read instead, with tags stripped.
                    long WebCount = Convert.ToInt64(datahtml);
                }
                catch 
                {
                    datahtml = NewC.GetString(tempData, "该网站共有", "个网页被", false).Replace(",", "");
                    datahtml = Regex.Replace(datahtml, "<[\\s\\S]+?>", "");
                }
                // The final conversion is Int32, so a count that passed the Int64 test but exceeds
                // int range throws and returns -1.
                return datahtml == string.Empty ? -1 : Convert.ToInt32(datahtml);
            }
            catch (Exception e) { return -1; }
        }
        /// <summary>
        /// 获取爱站百度权重
        /// </summary>
        /// <returns></returns>
        public static int GetAiZhanBR()
        {
            try
            {
                string datahtml = "";
                LinkArtifact.Common.NewC.GET_HTTP("http://baidurank.aizhan.com/baidu/" + URL, "http://baidurank.aizhan.com", "", "", false, new CookieContainer(), true, out datahtml);
                datahtml = NewC.GetString(datahtml, "<div class=\"br\">", "</div>", false).Replace(",", "");
                datahtml = Regex.Replace(datahtml, "<[\\s\\S]+?>", "");
                // The PC weight label is removed, so "PC权重3" gives 3. The emptiness test uses the
                // text before removal, but label-only text still fails conversion and returns -1.
                string tempData = datahtml.Replace("PC权重", "");
                return datahtml == string.Empty ? -1 : Convert.ToInt32(tempData);
            }
            catch { return -1; }
        }
        /// <summary>
        /// 获取站长权重
        /// </summary>
        /// <returns></returns>
        public static int GetChinazBR()
        {
            try
            {
                string datahtml = "";
                // The random t value makes each request URL differ between calls.
                LinkArtifact.Common.NewC.GET_HTTP("http://seo.chinaz.com/" + URL + "&t=" + new Random().NextDouble().ToString(), "http://mytool.chinaz.com", "", "", false, new CookieContainer(), false, out datahtml);
                datahtml = NewC.GetString(datahtml, "baiduapp/", ".gif", false);
                int outdatahtml;
                if (!int.TryParse(datahtml, out outdatahtml))
                {
                    LinkArtifact.Common.NewC.GET_HTTP("http://rank.chinaz.com/?host=" + URL + "&t=" + new Random().NextDouble().ToString(), "http://mytool.chinaz.com", "", "", false, new CookieContainer(), false, out datahtml);
                    datahtml = NewC.GetString(datahtml, "<font id=\"br\" color=\"blue\">", "</font>", false);
                }
                return datahtml == string.Empty ? -1 : Convert.ToInt32(datahtml);
            }
            catch { return -2; }
        }
        private static string URL = "";

        #region PR查询
        /// <summary>
        /// Mixes three 32-bit words in place by subtraction, xor and shifts; UInt32 arithmetic
        /// wraps around in the default unchecked context, so large values cannot throw.
        /// </summary>
        static void _mix(ref UInt32 a, ref UInt32 b, ref UInt32 c)
        {
            a = a - b; a = a - c; a = a ^ (c >> 13);
            b = b - c; b = b - a; b = b ^ (a << 8);
            c = c - a; c = c - b; c = c ^ (b >> 13);
            a = a - b; a = a - c; a = a ^ (c >> 12);
            b = b - c; b = b - a; b = b ^ (a << 16);
            c = c - a; c = c - b; c = c ^ (b >> 5);
            a = a - b; a = a - c; a = a ^ (c >> 3);
            b = b - c; b = b - a; b = b ^ (a << 10);
            c = c - a; c = c - b; c = c ^ (b >> 15);
        }
        /// <summary>
        /// Hashes "info:" plus the address into a string of "6" followed by the final c in decimal.
        /// </summary>
        static string GoogleCH(string url)
        {
            url = string.Format("info:{0}", url);
            int length = url.Length;
            UInt32 a, b;
            UInt32 c = 3862272608;/*initval填十六进制的E6359A60或是十进制的3862272608*/
            int position = 0;
            int tempLength = length;
            a = b = 2654435769;
            // Whole 12-character blocks are read four characters at a time into a, b and c, with
            // the first character lowest; characters are UTF-16 code units, so values above 255
            // overlap the next shifted one.
            while (tempLength >= 12)
            {
                a = a + ((UInt32)url[(position + 0)] + ((UInt32)url[(position + 1)] << 8) + ((UInt32)url[(position + 2)] << 16) + ((UInt32)url[(position + 3)] << 24));
                b = b + ((UInt32)url[(position + 4)] + ((UInt32)url[(position + 5)] << 8) + ((UInt32)url[(position + 6)] << 16) + ((UInt32)url[(position + 7)] << 24));
                c = c + ((UInt32)url[(position + 8)] + ((UInt32)url[(position + 9)] << 8) + ((UInt32)url[(position + 10)] << 16) + ((UInt32)url[(position + 11)] << 24));
                _mix(ref a, ref b, ref c);
                position = position + 12; tempLength = tempLength - 12;
            }
            // The full length is added to c before the tail, so inputs that differ only in length
            // give different results.
            c += (UInt32)length;
            // Each case falls through to the next, adding all remaining characters. For
            // "info:a.com", 10 characters, no full block is read and cases 10 down to 1 add
            // characters 9 to 0.
            switch (tempLength)
            {
                case 11: c += (UInt32)url[position + 10] << 24; goto case 10;
                case 10: c += (UInt32)url[position + 9] << 16; goto case 9;
                case 9: c += (UInt32)url[position + 8] << 8; goto case 8;
                case 8: b += (UInt32)url[position + 7] << 24; goto case 7;
                case 7: b += (UInt32)url[position + 6] << 16; goto case 6;
                case 6: b += (UInt32)url[position + 5] << 8; goto case 5;
                case 5: b += (UInt32)(url[position + 4]); goto case 4;
                case 4: a += (UInt32)url[position + 3] << 24; goto case 3;
                case 3: a += (UInt32)url[position + 2] << 16; goto case 2;
                case 2: a += (UInt32)url[position + 1] << 8; goto case 1;
                case 1: a += (UInt32)(url[position + 0]); goto default;
                default: break;
            }
            _mix(ref a, ref b, ref c);
            return string.Format("6{0}", c);
        }
        /// <summary>
        /// Reads PR from the JSON reply: the pr value when state is "1", otherwise -1, also when
        /// the reply is not valid JSON or lacks a key.
        /// </summary>
        public static int GetPR(string URL)
        {
            try
            {
                string datahtml;
                LinkArtifact.Common.NewC.GET_HTTP("http://api.91cha.com/pr?key=YOUR_91CHA_API_KEY&url=" + URL, "", "", "", false, new CookieContainer(), false, out datahtml);
                var Results = new JsonToDictionary().ToDictionary(datahtml);
                if (Results["state"].ToString() == "1")
                {
                    return Convert.ToInt32(Results["pr"]);
                }
                else
                {
                    return -1;
                }
            }
            catch { return -1; }
        }
        #endregion

        #region 接口服务器类型调用(废弃)
        /// <summary>
        /// 获取谷歌收录(废弃)
        /// </summary>
        /// <returns></returns>
        private static int GetGoogleRecordForServer(List<string> Server)
        {
            try
            {
                int ReturnResults = -1;
                string RecordHtml;
                foreach (string t in Server)
                {
                    LinkArtifact.Common.NewC.GET_HTTP(t + "?sort=GetGoogleRecord&url=" + URL.Replace("http://", ""), t + "?sort=GetGoogleRecord&url=" + URL.Replace("http://", ""), "", "", false, new CookieContainer(), false, out RecordHtml);
                    if (RecordHtml != "-88" && RecordHtml != "Error" && RecordHtml != "-2" && RecordHtml != string.Empty)
                    {
                        ReturnResults = Convert.ToInt32(RecordHtml); break;
                    }
                }
                return ReturnResults;
            }
            catch { return -1; }
        }
        /// <summary>
        /// 获取谷歌外链(废弃)
        /// </summary>
        /// <returns></returns>
        private static int GetGoogleBackLinksForServer(List<string> Server)
        {
            try
            {
                int ReturnResults = -1;
                string RecordHtml;
                foreach (string t in Server)
                {
                    LinkArtifact.Common.NewC.GET_HTTP(t + "?sort=GetGoogleBackLinks&url=" + URL.Replace("http://", ""), t + "?sort=GetGoogleBackLinks&url=" + URL.Replace("http://", ""), "", "", false, new CookieContainer(), false, out RecordHtml);
                    if (RecordHtml != "-88" && RecordHtml != "Error" && RecordHtml != "-2" && RecordHtml != string.Empty)
                    {
                        ReturnResults = Convert.ToInt32(RecordHtml); break;
                    }
                }
                return ReturnResults;
            }
            catch { return -1; }
        }
        /// <summary>
        /// 获取PR(废弃)
        /// </summary>
        /// <returns></returns>
        private static int GetPRForServer(List<string> Server)
        {
            try
            {
                int ReturnResults = 0;
                string RecordHtml;
                foreach (string t in Server)
                {
                    LinkArtifact.Common.NewC.GET_HTTP(t + "?sort=getpr&url=" + URL.Replace("http://", ""), t + "?sort=getpr&url=" + URL.Replace("http://", ""), "", "", false, new CookieContainer(), false, out RecordHtml);
                    if (RecordHtml != "-88" && RecordHtml != "Error" && RecordHtml != "-2" && RecordHtml != string.Empty && RecordHtml != "0")
                    {
                        ReturnResults = Convert.ToInt32(RecordHtml); break;
                    }
                }
                return ReturnResults;
            }
            catch { return 0; }
        }
        /// <summary>
        /// 获取谷歌收录
        /// </summary>
        /// <returns></returns>
        public static int GetGoogleRecordForAiZhan(out int PR, string url = "")
        {
            PR = -1;
            if (url == string.Empty)
            {
                // An empty url argument falls back to the address Go last set.
                url = URL;
            }
            try
            {
                string temHtml;
                LinkArtifact.Common.NewC.GET_HTTP("http://www.aizhan.com/siteall/" + url + "/", "http://www.aizhan.com/siteall/" + url + "/", "", "", false, new CookieContainer(), false, out temHtml);
                string key_host = NewC.GetString(temHtml, "var key_host = '", "';", false);
                string rn = NewC.GetString(temHtml, "rn:'", "',", false);
                // The format indices put key_host into cc and rn into rn, so the order of the
                // arguments after the format string matters.
                LinkArtifact.Common.NewC.GET_HTTP(string.Format("http://www.aizhan.com/ajaxAction/shoulu1.php?domain={0}&rn={2}&cc={1}", url, key_host, rn), "http://www.aizhan.com/siteall/" + URL + "/", "", "", false, new CookieContainer(), false, out temHtml);
                var Results = new JsonToDictionary().ToDictionary(temHtml);
                return Convert.ToInt32(Results["google"].ToString().Replace(",", ""));
            }
            catch { return 0; }
        }
        #endregion
    }
}
