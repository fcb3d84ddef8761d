/*
 * STAND-IN (stubs/): the platform's site, link and list endpoints (see Server.cs).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LinkArtifact.Stub
{
    static partial class Server
    {
        static void RegisterPlatform()
        {
            // 用户黑名单：行存 UserID、WebID、Time，列表时联出网站名称与网址
            Api["BlackListUser/Add"] = r => AddBlack("BlackListUser", r, r.Int("WebID"));
            Api["BlackListUser/Add/PostList"] = r => AddBlack("BlackListUser", r, r.Int("PostID"));
            Api["BlackListUser/Del"] = r => DelBlack("BlackListUser", r);
            Api["BlackListUser/Get"] = r => GetBlack("BlackListUser", r);
            // 网站黑名单：同上，表 BlackList；大厅不列出其中的网站
            Api["BlackList/Add"] = r => AddBlack("BlackList", r, r.Int("WebID"));
            Api["BlackList/Add/PostList"] = r => AddBlack("BlackList", r, r.Int("PostID"));
            Api["BlackList/Del"] = r => DelBlack("BlackList", r);
            Api["BlackList/Get"] = r => GetBlack("BlackList", r);

            // 用户的网站（表 Webs，行带 UserID；分类名联自 WebSorts，关键词存于 Keys）
            Api["Web/AddUrl"] = AddWeb;
            Api["Web/EditUrl"] = EditWeb;
            Api["Web/YanZ"] = r => CheckWeb(r, r.Int("ID")) ?? Reply(1, "验证通过");
            // 本人网站列表与单个网站（webid）共用；每页 19 条（GetList 带 all=1 亦同），计数键为 count
            Api["Web/GetListUrl"] = r =>
            {
                var rows = T("Webs").Where(w => Owns(w, r) && (r["webid"] == "" || w["ID"].ToString() == r["webid"])).ToList();
                var list = Page(rows, r.Int("page"), 19).Select(WebRow).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "网站不存在", "count", rows.Count, "list", list);
            };
            Api["Web/DelUrl"] = r =>
            {
                var w = MyWeb(r, "id");
                if (w == null)
                {
                    return Reply(0, "网站不存在");
                }
                T("Webs").Remove(w);
                T("Keys").RemoveAll(k => k["WebID"].ToString() == w["ID"].ToString());
                return Reply(1, "删除成功");
            };
            Api["Web/PauseUrl"] = r => SetWeb(r, "WebID", "IsPause", r.Int("IsPause"));
            Api["Web/JiankongUrl"] = r => SetWeb(r, "WebID", "jiankong", r.Int("IsPause"));
            // 验证网站归属：标记 IsTrue
            Api["Web/Verify"] = r => SetWeb(r, "WebID", "IsTrue", true);
            Api["Web/VerifyForMeta"] = r => SetWeb(r, "WebID", "IsTrue", true);
            // 刷新：清除最后更新时间，下次检测不受 30 分钟限制
            Api["F5"] = r => SetWeb(r, "WebID", "LastUpDateTime", 0);
            Api["Web/GetKeyList"] = r =>
            {
                var w = MyWeb(r, "webid");
                if (w == null)
                {
                    return Reply(0, "网站不存在");
                }
                return Reply(1, "OK", "list", T("Keys").Where(k => k["WebID"].ToString() == w["ID"].ToString()).ToList());
            };
            // 超时的网站（Timeout > 0），键为 List
            Api["Web/GetTimeoutList"] = r => Reply(1, "OK", "List", T("Webs").Where(w => Owns(w, r) && Convert.ToInt32(w["Timeout"]) > 0)
                .Select(w => new Dictionary<string, object> { { "ID", w["ID"] } }).ToList());
            Api["Hall/GetAllWebIDAll"] = r =>
            {
                var list = T("Webs").Where(w => Owns(w, r)).Select(w => new Dictionary<string, object> { { "ID", w["ID"] }, { "Name", w["Name"] }, { "Url", w["Url"] }, { "IsPause", w["IsPause"] } }).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有网站", "list", list);
            };
            Api["Hall/GetList"] = HallList;
            // 网站前缀（纯文本）：表中同域名网站的 WebPrefix，否则由网址得出
            Api["GetWebPrefix"] = r =>
            {
                var w = T("Webs").FirstOrDefault(x => Bare(x["Url"].ToString()) == Bare(r["Url"]));
                return w != null && w["WebPrefix"].ToString() != "" ? w["WebPrefix"].ToString() : Prefix(w == null ? r["Url"] : w["Url"].ToString());
            };
            // 投诉：Status 0 为网站，1 为用户
            Api["Complaints/Add"] = r =>
            {
                if (Find(r.Int("Status") == 1 ? "Users" : "Webs", "ID", r.Int("id")) == null)
                {
                    return Reply(0, "投诉对象不存在");
                }
                if (r["UserMemo"].Trim() == "")
                {
                    return Reply(0, "请填写投诉内容");
                }
                T("Complaints").Add(new Dictionary<string, object> { { "ID", NewID(T("Complaints")) }, { "UserID", r.User["ID"] }, { "TargetID", r.Int("id") }, { "Status", r.Int("Status") }, { "UserMemo", r["UserMemo"] }, { "Time", Now() } });
                return Reply(1, "投诉已提交");
            };
            // 不带令牌：检测服务器列表与客户端文件的最新版本
            OpenApi["GetServerList"] = r => Reply(1, "OK", "list", T("Servers").Select(x => new Dictionary<string, object> { { "Url", x["Url"] } }).ToList());
            OpenApi["UpFiles/Get"] = r => Reply(1, "OK", "List", T("UpFiles").Select(x => new Dictionary<string, object> { { "Name", x["Name"] }, { "Ver", x["Ver"] } }).ToList());
        }

        static readonly string[] WebInts = { "LinkTime", "PP_360Record", "PP_BaiDuRecord", "PP_BaiDuTime", "PP_BR", "PP_BRStatus", "PP_GoogleRecord", "PP_OutLink", "PP_PR", "SortID", "Status", "Status_EJYM", "Status_LM", "Status_SY", "PP_BaiDuIsTrue", "Price", "IsBuy", "IsGrayKey" };

        /// <summary>Add 与 Edit 所传的字段写入网站行，关键词（逗号分隔）写入 Keys</summary>
        static void PutWeb(Dictionary<string, object> w, Request r)
        {
            foreach (string k in WebInts)
            {
                w[k] = r.Int(k);
            }
            foreach (string k in new[] { "Name", "Url", "PP_SortList", "WebPrefix" })
            {
                w[k] = r[k];
            }
            T("Keys").RemoveAll(k => k["WebID"].ToString() == w["ID"].ToString());
            foreach (string key in r["keylist"].Split(',').Select(x => x.Trim()).Where(x => x != ""))
            {
                T("Keys").Add(new Dictionary<string, object> { { "ID", NewID(T("Keys")) }, { "WebID", w["ID"] }, { "Key", key } });
            }
        }

        /// <summary>名称、网址必填，网址不得与其它网站同域名；通过时为 null</summary>
        static Dictionary<string, object> CheckWeb(Request r, int ID)
        {
            if (r["Name"].Trim() == "" || Bare(r["Url"]) == "")
            {
                return Reply(0, "网站名称和网址不能为空");
            }
            if (T("Webs").Any(w => Convert.ToInt32(w["ID"]) != ID && Bare(w["Url"].ToString()) == Bare(r["Url"])))
            {
                return Reply(0, "该网站已存在");
            }
            return null;
        }

        static object AddWeb(Request r)
        {
            var error = CheckWeb(r, 0);
            if (error != null)
            {
                return error;
            }
            var w = new Dictionary<string, object> { { "ID", NewID(T("Webs")) }, { "UserID", r.User["ID"] }, { "WebListID", 0 }, { "Time", Now() }, { "IsPause", 0 }, { "IsOnline", 1 }, { "IsTrue", false }, { "IsYunLink", 0 }, { "jiankong", 0 }, { "LevelTime", 0 }, { "Count", 0 }, { "Timeout", 0 }, { "ToKeys", "" } };
            foreach (string k in new[] { "LastUpDateTime", "LastUpDateTime_Day", "A360BackLinks", "A360Record", "A360Time", "BaiDuBackLinks", "BaiDuRecord", "BaiDuTime", "GoogleBackLinks", "GoogleRecord", "AZBR", "ZZBR", "PR", "OutLinks", "LanMuIsTrue", "Site", "Domain" })
            {
                w[k] = 0;
            }
            PutWeb(w, r);
            T("Webs").Add(w);
            return Reply(1, "添加成功", "ID", w["ID"]);
        }

        static object EditWeb(Request r)
        {
            var w = MyWeb(r, "ID");
            if (w == null)
            {
                return Reply(0, "网站不存在");
            }
            var error = CheckWeb(r, Convert.ToInt32(w["ID"]));
            if (error != null)
            {
                return error;
            }
            PutWeb(w, r);
            return Reply(1, "修改成功");
        }

        /// <summary>请求用户的网站，ID 取自字段 Key</summary>
        static Dictionary<string, object> MyWeb(Request r, string Key)
        {
            return T("Webs").FirstOrDefault(w => Owns(w, r) && w["ID"].ToString() == r[Key]);
        }

        static object SetWeb(Request r, string Key, string Field, object Value)
        {
            var w = MyWeb(r, Key);
            if (w == null)
            {
                return Reply(0, "网站不存在");
            }
            w[Field] = Value;
            return Reply(1, "操作成功");
        }

        /// <summary>网站行加上分类名 Sort 与关键词 KeyList</summary>
        static Dictionary<string, object> WebRow(Dictionary<string, object> w)
        {
            var d = new Dictionary<string, object>(w);
            var sort = Find("WebSorts", "ID", w["SortID"]);
            d["Sort"] = sort == null ? "" : sort["Name"];
            d["KeyList"] = string.Join(",", T("Keys").Where(k => k["WebID"].ToString() == w["ID"].ToString()).Select(k => k["Key"]));
            return d;
        }

        /// <summary>去掉协议、www. 与末尾斜杠的小写域名</summary>
        static string Bare(string Url)
        {
            string u = Url.Trim().ToLower();
            u = u.Contains("://") ? u.Substring(u.IndexOf("://") + 3) : u;
            return (u.StartsWith("www.") ? u.Substring(4) : u).TrimEnd('/');
        }

        static string Prefix(string Url)
        {
            string u = Url.Trim().ToLower();
            string scheme = u.StartsWith("https://") ? "https://" : "http://";
            u = u.Contains("://") ? u.Substring(u.IndexOf("://") + 3) : u;
            return scheme + (u.StartsWith("www.") ? "www." : "");
        }

        /// <summary>
        /// 友链大厅：其他用户未暂停、不在本人网站黑名单中的网站；条件为 0 时不筛选，
        /// 记录数为下限，_S/_E 为区间（_E 为 0 不设上限），OutLinks 为上限，LastUpTime 为最近天数。
        /// 排序标志 1 升序、0 降序、-1 不排，按参数顺序先后生效。每页 15 条。
        /// </summary>
        static object HallList(Request r)
        {
            Func<Dictionary<string, object>, string, int> I = (w, k) => Convert.ToInt32(w[k]);
            Func<int, string, string, bool> Range = (v, s, e) => v >= r.Int(s) && (r.Int(e) == 0 || v <= r.Int(e));
            var black = T("BlackList").Where(b => Owns(b, r)).Select(b => b["WebID"].ToString()).ToList();
            IEnumerable<Dictionary<string, object>> rows = T("Webs").Where(w => !Owns(w, r) && I(w, "IsPause") == 0 && !black.Contains(w["ID"].ToString())
                && (r.Int("WebID") == 0 || I(w, "ID") == r.Int("WebID"))
                && (r["Key"] == "" || w["Name"].ToString().Contains(r["Key"]) || w["Url"].ToString().Contains(r["Key"]))
                && (r.Int("SortID") == 0 || I(w, "SortID") == r.Int("SortID"))
                && (r.Int("Status") == 0 || I(w, "Status") == r.Int("Status"))
                && (r.Int("IsOnline") == 0 || I(w, "IsOnline") == 1)
                && I(w, "BaiDuRecord") >= r.Int("BaiDuRecord") && I(w, "GoogleRecord") >= r.Int("GoogleRecord")
                && I(w, "A360Record") >= r.Int("360Reocrd") && I(w, "BaiDuTime") >= r.Int("BaiduTime")
                && Range(I(w, "PR"), "PR_S", "PR_E") && Range(I(w, "ZZBR"), "ZZBR_S", "ZZBR_E") && Range(I(w, "AZBR"), "AZBR_S", "AZBR_E")
                && (r.Int("OutLinks") == 0 || I(w, "OutLinks") <= r.Int("OutLinks"))
                && (r.Int("LastUpTime") == 0 || I(w, "LastUpDateTime") >= Now() - r.Int("LastUpTime") * 86400));
            IOrderedEnumerable<Dictionary<string, object>> sorted = rows.OrderBy(w => 0);
            foreach (string[] s in new[] { new[] { "BaiDuSrot", "BaiDuRecord" }, new[] { "GoogleSort", "GoogleRecord" }, new[] { "A360Sort", "A360Record" }, new[] { "BaiDuTimeSort", "BaiDuTime" },
                new[] { "ZZBRSort", "ZZBR" }, new[] { "AZBRSort", "AZBR" }, new[] { "PR", "PR" }, new[] { "OutLinksSort", "OutLinks" }, new[] { "LastUpDateTimeSort", "LastUpDateTime" } })
            {
                string field = s[1];
                if (r[s[0]] == "1")
                {
                    sorted = sorted.ThenBy(w => I(w, field));
                }
                else if (r[s[0]] == "0")
                {
                    sorted = sorted.ThenByDescending(w => I(w, field));
                }
            }
            var all = sorted.ToList();
            var list = Page(all, r.Int("page"), 15).Select(WebRow).ToList();
            return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有符合条件的网站", "count", all.Count, "list", list);
        }

        static object AddBlack(string Table, Request r, int WebID)
        {
            if (Find("Webs", "ID", WebID) == null)
            {
                return Reply(0, "网站不存在");
            }
            if (T(Table).Any(x => Owns(x, r) && (int)x["WebID"] == WebID))
            {
                return Reply(0, "已在黑名单中");
            }
            T(Table).Add(new Dictionary<string, object> { { "ID", NewID(T(Table)) }, { "UserID", r.User["ID"] }, { "WebID", WebID }, { "Time", Now() } });
            return Reply(1, "添加成功");
        }

        static object DelBlack(string Table, Request r)
        {
            int n = T(Table).RemoveAll(x => Owns(x, r) && x["WebID"].ToString() == r["WebID"]);
            return n > 0 ? Reply(1, "删除成功") : Reply(0, "黑名单中没有该网站");
        }

        static object GetBlack(string Table, Request r)
        {
            var rows = T(Table).Where(x => Owns(x, r)).ToList();
            var list = Page(rows, r.Int("page"), 10).Select(x =>
            {
                var web = Find("Webs", "ID", x["WebID"]);
                return new Dictionary<string, object> { { "ID", x["ID"] }, { "WebID", x["WebID"] }, { "Time", x["Time"] }, { "WebName", web == null ? "" : web["Name"] }, { "WebUrl", web == null ? "" : web["Url"] } };
            }).ToList();
            return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有数据", "Count", rows.Count, "List", list);
        }

        /// <summary>行属于请求的用户</summary>
        static bool Owns(Dictionary<string, object> Row, Request r)
        {
            return Row["UserID"].ToString() == r.User["ID"].ToString();
        }
    }
}
