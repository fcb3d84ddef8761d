/*
 * 常用工具：时间戳换算、HTTP 请求、按首尾标记截取文本、MD5 与文件版本。
 * 请求沿用系统代理；请求失败时 html 为空字符串。
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace LinkArtifact.Common
{
    public static class NewC
    {
        /// <summary>
        /// The Unix epoch expressed in local time, computed once when the class is first used.
        /// TimeZone.ToLocalTime treats the unspecified-kind value as UTC.
        /// </summary>
        private static readonly DateTime StartTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

        /// <summary>
        /// 时间转换为 Unix 时间戳（秒）
        /// </summary>
        public static int ConvertDateTimeInt(DateTime time)
        {
            // Subtracts the local epoch, so time must be a local DateTime. The cast drops the
            // fractional part: StartTime plus 90.7 seconds gives 90.
            return (int)(time - StartTime).TotalSeconds;
        }

        /// <summary>
        /// Unix 时间戳（秒）转换为时间
        /// </summary>
        public static DateTime GetTime(string timeStamp)
        {
            // Example: "60" gives one minute after the local epoch. Non-numeric input makes
            // long.Parse throw, and nothing here catches it.
            return StartTime.AddSeconds(long.Parse(timeStamp));
        }

        /// <summary>
        /// 提交 POST 数据，成功返回 true
        /// </summary>
        public static bool POST_SITE_DATA_Cookie(string Url, string Referer, string Accept, string UserAgent, bool IsDefaultEncoding, bool KeepAlive, CookieContainer Cookies, string PostData, bool AllowRedirect, out string html, int TimeOut = 30000)
        {
            // Assigned before the try so that html is "" whenever the request fails.
            html = "";
            try
            {
                HttpWebRequest request = Create(Url, Referer, Accept, UserAgent, Cookies, AllowRedirect, TimeOut);
                request.Method = "POST";
                request.KeepAlive = KeepAlive;
                request.ContentType = "application/x-www-form-urlencoded";
                // PostData is sent as is, so it must already be form-encoded. ContentLength counts
                // UTF-8 bytes, not characters, so each Chinese character adds three.
                byte[] data = Encoding.UTF8.GetBytes(PostData);
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                // Returns true only after the response body has been read. A non-success status
                // makes GetResponse throw a WebException, which lands in the catch.
                html = Read(request, IsDefaultEncoding);
                return true;
            }
            catch
            {
                // Any exception, including a timeout or a connection failure, is reported only as
                // false, with html left empty.
                return false;
            }
        }

        /// <summary>
        /// GET 请求，返回带有本次 Cookie 的容器
        /// </summary>
        public static CookieContainer GET_HTTP(string Url, string Referer, string Accept, string UserAgent, bool IsDefaultEncoding, CookieContainer Cookies, bool AllowRedirect, out string html)
        {
            html = "";
            try
            {
                // Uses a fixed 30000 ms timeout. Errors are swallowed, so html stays empty.
                html = Read(Create(Url, Referer, Accept, UserAgent, Cookies, AllowRedirect, 30000), IsDefaultEncoding);
            }
            catch
            {
            }
            // Returns the same container that was passed in, whether or not the request succeeded.
            // HttpWebRequest adds the response's cookies to it.
            return Cookies;
        }

        private static HttpWebRequest Create(string Url, string Referer, string Accept, string UserAgent, CookieContainer Cookies, bool AllowRedirect, int TimeOut)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            request.Referer = Referer;
            // Only an empty string selects the default Accept or UserAgent value.
            request.Accept = Accept == "" ? "*/*" : Accept;
            request.UserAgent = UserAgent == "" ? "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1)" : UserAgent;
            request.CookieContainer = Cookies;
            request.AllowAutoRedirect = AllowRedirect;
            request.Timeout = TimeOut;
            return request;
        }

        /// <summary>
        /// The charset in the response is ignored: IsDefaultEncoding selects the system ANSI code
        /// page, otherwise UTF-8 is used. The using blocks close the response even if reading
        /// throws.
        /// </summary>
        private static string Read(HttpWebRequest request, bool IsDefaultEncoding)
        {
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), IsDefaultEncoding ? Encoding.Default : Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 截取 Start 与 End 之间的文本，找不到时返回空字符串
        /// </summary>
        public static string GetString(string Text, string Start, string End, bool IgnoreCase, int StartIndex)
        {
            StringComparison comparison = IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            // Example: for Text "a[12]b", Start "a[" and End "]", begin is 0 and then 2 after
            // skipping Start, end is 4, and the result is "12". End is searched for only after
            // Start, and a StartIndex beyond the length of Text throws.
            int begin = Text.IndexOf(Start, StartIndex, comparison);
            if (begin < 0)
            {
                return "";
            }
            begin += Start.Length;
            int end = Text.IndexOf(End, begin, comparison);
            return end < 0 ? "" : Text.Substring(begin, end - begin);
        }

        public static string GetString(string Text, string Start, string End, bool IgnoreCase)
        {
            return GetString(Text, Start, End, IgnoreCase, 0);
        }

        /// <summary>
        /// 读取 Key[值] 形式中的值
        /// </summary>
        public static string GetString(string Text, string Key)
        {
            // Case-sensitive and uses the first match only: GetString("Code[1]Msg[ok]", "Msg")
            // returns "ok".
            return GetString(Text, Key + "[", "]", false, 0);
        }

        /// <summary>
        /// Hashes the UTF-8 bytes and returns 32 hex characters, uppercase or lowercase according
        /// to IsUpper.
        /// </summary>
        public static string Get_MD5(string Text, bool IsUpper)
        {
            StringBuilder sb = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(Text)))
                {
                    sb.Append(b.ToString(IsUpper ? "X2" : "x2"));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 文件版本，如 1.0.0.1
        /// </summary>
        public static string Get_Version(string Path)
        {
            // FileVersion comes from the file's version resource and is null when the file has
            // none.
            return FileVersionInfo.GetVersionInfo(Path).FileVersion;
        }
    }
}
