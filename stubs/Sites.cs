/*
 * STAND-IN (stubs/): the outside sites, reached through this program as an HTTP proxy (see
 * Server.cs): search engines, rank sites and the monitored sites, rendered from the data file.
 * Table Sites: per host its status code, home page links (Links, NoFollow), the pages the engines
 * list for it (Pages), record and back-link counts, snapshot dates and weights. Table Keywords: per
 * keyword the ordered result urls of each engine (Baidu, Phone, SoGou, A360) and its 360 index.
 * Table ChaKeys: the 91cha keys that are accepted (none in the sample). Engine pages always answer
 * 200. Also Web/UpDateUrl, the upload of Record.Go's figures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace LinkArtifact.Stub
{
    static partial class Server
    {
        static readonly string[] UpDateFields = { "OutLinks", "A360Time", "A360Record", "A360BackLinks", "BaiDuTime", "BaiDuRecord", "BaiDuBackLinks", "GoogleRecord", "GoogleBackLinks", "AZBR", "ZZBR", "PR" };

        static void RegisterSites()
        {
            // 检测结果上传：写入本人网站行的各项数字与最后更新时间；一天一次的检测（PR）另记 LastUpDateTime_Day
            Api["Web/UpDateUrl"] = r =>
            {
                var w = MyWeb(r, "webid");
                if (w == null)
                {
                    return Reply(0, "网站不存在");
                }
                foreach (string k in UpDateFields)
                {
                    w[k] = r.Int(k);
                }
                if (Now() - Convert.ToInt32(w["LastUpDateTime_Day"]) > 86400)
                {
                    w["LastUpDateTime_Day"] = Now();
                }
                w["LastUpDateTime"] = Now();
                return Reply(1, "更新成功");
            };
        }

        /// <summary>外部网站的页面，按 Host 分派</summary>
        static object Site(HttpListenerRequest Http, out int Status)
        {
            string host = Http.Url.Host.ToLower();
            var q = HttpUtility.ParseQueryString(Http.Url.Query);
            int size = int.TryParse(q["rn"] ?? q["num"], out size) ? size : 10;
            Status = 200;
            Dictionary<string, object> site;
            switch (host)
            {
                // Paging parameters such as Baidu's pn are never read, so every page request gets
                // the same first results, cut only by rn or num (10 when neither parses). Baidu
                // itself moves its result window on by pn.
                case "www.baidu.com":
                case "baidu.com":
                    return BaiDu(q["wd"] ?? q["word"] ?? "", size);
                case "wap.baidu.com":
                case "m.baidu.com":
                    return Engine(q["word"] ?? "", "Phone", size, (i, u) => string.Format("<div class=\"result c-result\" data-log=\"{{'mu':'{0}','order':{1}}}\"><a href=\"{0}\">{2}</a></div>", u, i, Shown(u)));
                case "www.sogou.com":
                case "sogou.com":
                    return Engine(q["query"] ?? "", "SoGou", size, (i, u) => string.Format("<!-- a --><div class=\"vrwrap\"><h3><a href=\"{0}\">{1}</a></h3><div class=\"fb\"><cite>{1}</cite></div></div><!-- z -->", u, Shown(u)));
                case "www.so.com":
                case "so.com":
                case "www.haosou.com":
                case "haosou.com":
                    return So(q["q"] ?? "", size);
                case "index.haosou.com":
                case "index.so.com":
                    // 360 指数：关键字的周指数
                    var key = Find("Keywords", "Key", q["q"] ?? "");
                    return key == null ? new Dictionary<string, object> { { "status", 1 }, { "data", new object[0] } }
                        : new Dictionary<string, object> { { "status", 0 }, { "data", new[] { new Dictionary<string, object> { { "query", key["Key"] }, { "data", new Dictionary<string, object> { { "week_index", key["A360Index"] }, { "area", q["area"] } } } } } } };
                case "baidurank.aizhan.com":
                    site = SiteOf(Http.Url.AbsolutePath.Replace("/baidu/", ""));
                    return site == null ? "<html><body>暂无数据</body></html>" : "<html><body><div class=\"br\"><span>PC权重</span>" + site["AZBR"] + "</div></body></html>";
                case "www.aizhan.com":
                    // 收录总览：页面给出校验串 key_host，ajax 接口只认与域名相符的校验串
                    if (Http.Url.AbsolutePath.StartsWith("/siteall/"))
                    {
                        string domain = Http.Url.AbsolutePath.Substring("/siteall/".Length).Trim('/');
                        return string.Format("<html><head><script>var key_host = '{0}';\nvar opts = {{rn:'{1}',domain:'{2}'}};</script></head><body></body></html>", MD5(domain), Now(), domain);
                    }
                    site = SiteOf(q["domain"] ?? "");
                    return site == null || q["cc"] != MD5(q["domain"]) ? new Dictionary<string, object> { { "code", -1 }, { "msg", "校验失败" } }
                        : new Dictionary<string, object> { { "baidu", Count(site["BaiDuRecord"]) }, { "google", Count(site["GoogleRecord"]) }, { "so", Count(site["A360Record"]) } };
                case "seo.chinaz.com":
                    site = SiteOf(Http.Url.AbsolutePath.Trim('/').Split('&')[0]);
                    return site == null ? "<html><body>暂无数据</body></html>" : "<html><body><img src=\"/images/baiduapp/" + site["ZZBR"] + ".gif\" /></body></html>";
                case "rank.chinaz.com":
                    site = SiteOf(q["host"] ?? "");
                    return site == null ? "<html><body>暂无数据</body></html>" : "<html><body>百度权重：<font id=\"br\" color=\"blue\">" + site["ZZBR"] + "</font></body></html>";
                case "tool.chinaz.com":
                    // 网页状态检测（POST url=）
                    site = SiteOf(HttpUtility.ParseQueryString(new StreamReader(Http.InputStream, Encoding.UTF8).ReadToEnd())["url"] ?? "");
                    return site == null ? "<html><body>无法连接</body></html>" : "<html><body>返回状态码：<b>" + site["Status"] + "</b></body></html>";
                case "api.91cha.com":
                    site = SiteOf(q["url"] ?? "");
                    if (Find("ChaKeys", "Key", q["key"] ?? "") == null)
                    {
                        return new Dictionary<string, object> { { "state", "0" }, { "msg", "key错误" } };
                    }
                    return site == null ? new Dictionary<string, object> { { "state", "0" }, { "msg", "查询失败" } } : new Dictionary<string, object> { { "state", "1" }, { "pr", site["PR"] } };
            }
            // 被监测的网站本身
            site = SiteOf(host);
            if (site == null)
            {
                Status = 404;
                return "<html><body>Not Found</body></html>";
            }
            Status = Convert.ToInt32(site["Status"]);
            if (Http.HttpMethod == "HEAD")
            {
                return "";
            }
            if (Status != 200)
            {
                return "<html><body>" + Status + "</body></html>";
            }
            StringBuilder html = new StringBuilder("<html><head><title>" + host + "</title></head><body>\n");
            foreach (object link in Urls(site["Links"]))
            {
                html.AppendFormat("<a href=\"{0}\" target=\"_blank\">{0}</a>\n", link);
            }
            foreach (object link in Urls(site["NoFollow"]))
            {
                html.AppendFormat("<a href=\"{0}\" rel=\"nofollow\" target=\"_blank\">{0}</a>\n", link);
            }
            return html.Append("</body></html>").ToString();
        }

        /// <summary>
        /// 百度：site: 为该站的页面与收录数，domain: 为链到该站的网站与反链数，http:// 网址转到去掉协议的查询，
        /// 网址为该站页面与“该网站共有”的说法，其余按关键字（表 Keywords 的 Baidu）
        /// </summary>
        static string BaiDu(string Q, int Size)
        {
            Func<int, string, string> block = (i, u) => string.Format("<div class=\"result c-container \" id=\"{0}\"><table id=\"{0}\"><tr><td><h3 class=\"t\"><a href=\"{1}\" target=\"_blank\">{2}</a></h3></td></tr></table><div class=\"f13\"><span class=\"g\">{2}&nbsp;{3}</span><div class=\"c-tools\">分享</div></div></div>", i, u, Shown(u), Date(u, "BaiDuTime"));
            string q = Q.Trim().ToLower();
            Dictionary<string, object> site;
            if (q.StartsWith("site:") && (site = SiteOf(q.Substring(5))) != null)
            {
                return Results("<div class=\"nums\">百度为您找到相关结果约" + Count(site["BaiDuRecord"]) + "个</div>", Urls(site["Pages"]).Take(Size).Select((u, i) => block(i + 1, u.ToString())));
            }
            if (q.StartsWith("domain:") && (site = SiteOf(q.Substring(7))) != null)
            {
                var from = T("Sites").Where(s => s != site && Urls(s["Links"]).Any(l => SiteOf(l.ToString()) == site)).Select(s => "http://" + s["Host"] + "/");
                return Results("<div class=\"nums\">百度为您找到相关结果约" + Count(site["BaiDuBackLinks"]) + "个</div>", from.Take(Size).Select((u, i) => block(i + 1, u)));
            }
            if ((site = SiteOf(q)) != null)
            {
                if (q.StartsWith("http://"))
                {
                    return "<html><head><meta http-equiv=\"refresh\" content=\"0;url=http://www.baidu.com/s?wd=" + site["Host"] + "\"></head><body></body></html>";
                }
                return Results("<div class=\"nums\">该网站共有 <b>" + Count(site["BaiDuRecord"]) + "</b> 个网页被百度收录</div>", Urls(site["Pages"]).Take(Size).Select((u, i) => block(i + 1, u.ToString())));
            }
            var key = Find("Keywords", "Key", Q);
            if (key == null)
            {
                return "<html><body><div class=\"nors\"><p>抱歉，没有找到与“<em>" + HttpUtility.HtmlEncode(Q) + "</em>”相关的网页。</p></div></body></html>";
            }
            var urls = Urls(key["Baidu"]);
            return Results("<div class=\"nums\">百度为您找到相关结果约" + urls.Count + "个</div>", urls.Take(Size).Select((u, i) => block(i + 1, u.ToString())));
        }

        /// <summary>360：网址或 site: 为该站的页面、收录数与快照日期，其余按关键字（表 Keywords 的 A360）</summary>
        static string So(string Q, int Size)
        {
            Func<int, string, string> block = (i, u) => string.Format("<li class=\"res-list\"><h3 class=\"res-title\"><a href=\"{0}\">{1}</a></h3><p class=\"res-linkinfo\"><cite>{1}{2}</cite></p></li>", u, Shown(u), Date(u, "A360Time") == "" ? "" : "&nbsp;" + Date(u, "A360Time"));
            string q = Q.Trim().Trim('"').ToLower();
            var site = SiteOf(q.StartsWith("site:") ? q.Substring(5) : q);
            if (site != null)
            {
                return Results("<span class=\"nums\">找到相关结果约" + Count(site["A360Record"]) + "个</span>", Urls(site["Pages"]).Take(Size).Select((u, i) => block(i + 1, u.ToString())));
            }
            return Engine(Q, "A360", Size, block);
        }

        /// <summary>按关键字的结果页：表 Keywords 中该引擎的网址依次排出，没有该关键字时为无结果页</summary>
        static string Engine(string Q, string Field, int Size, Func<int, string, string> Block)
        {
            var key = Find("Keywords", "Key", Q);
            if (key == null)
            {
                return "<html><body><p>抱歉，未找到和“" + HttpUtility.HtmlEncode(Q) + "”相关的网页。请检查输入是否正确，或简化查询词或尝试其他相关词。</p></body></html>";
            }
            var urls = Urls(key[Field]);
            return Results("<span class=\"nums\">找到相关结果约" + urls.Count + "个</span>", urls.Take(Size).Select((u, i) => Block(i + 1, u.ToString())));
        }

        /// <summary>表中的一列网址：空数组读出时为行的列表，一律按对象列出</summary>
        static List<object> Urls(object Value)
        {
            return ((System.Collections.IEnumerable)Value).Cast<object>().ToList();
        }

        static string Results(string Head, IEnumerable<string> Blocks)
        {
            return "<html><body>\n" + Head + "\n<div id=\"content_left\">\n" + string.Join("\n", Blocks) + "\n</div>\n</body></html>";
        }

        /// <summary>网址、域名或 http:// 网址对应的 Sites 行，没有时为 null</summary>
        static Dictionary<string, object> SiteOf(string Url)
        {
            string u = Url.Trim().ToLower();
            u = u.Contains("://") ? u.Substring(u.IndexOf("://") + 3) : u;
            u = u.Split('/')[0];
            return T("Sites").FirstOrDefault(s => s["Host"].ToString().ToLower() == u);
        }

        /// <summary>结果中显示的网址（去掉 http://）</summary>
        static string Shown(string Url)
        {
            return Url.Replace("http://", "");
        }

        /// <summary>网址所在网站的快照日期，不在表中时为空</summary>
        static string Date(string Url, string Field)
        {
            var site = SiteOf(Url);
            return site == null ? "" : site[Field].ToString();
        }

        static string Count(object Number)
        {
            return Convert.ToInt64(Number).ToString("#,0");
        }
    }
}
