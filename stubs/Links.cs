/*
 * STAND-IN (stubs/): the link-swap endpoints: applications (Apply), posted links (Post), pushes,
 * ad tasks and VIP prices (see Server.cs).
 * Tables: Apply (WebID applies to ToWebID; Status 1 申请中, 0 已通过, 2 已拒绝; Sort 1 超级申请),
 * Keys (a site's keywords, as Web.Add stores them), Post (a user's pushed ranking projects),
 * Push (notices, UserID 0 for everyone), AD (announcements), VipPrice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LinkArtifact.Stub
{
    static partial class Server
    {
        static void RegisterLinks()
        {
            Api["Apply/Post"] = r => AddApply(r, 0);
            Api["Apply/Super/Post"] = r => AddApply(r, 1);
            Api["Apply/GetList"] = GetApply;
            Api["Apply/Del"] = r =>
            {
                var row = MyApply(r);
                if (row == null)
                {
                    return Reply(0, "申请不存在");
                }
                T("Apply").Remove(row);
                return Reply(1, "删除成功");
            };
            Api["Apply/PassOrNoPass"] = PassOrNoPass;
            // 不带令牌
            OpenApi["GetApplyList"] = r =>
            {
                int user = r.Int("userid"), web = r.Int("webid");
                var list = T("Apply").Where(x => Num(x["Status"]) == 0 && (Num(x["UserID"]) == user && Num(x["WebID"]) == web || Num(x["ToUserID"]) == user && Num(x["ToWebID"]) == web))
                    .Select(x => Find("Webs", "ID", Num(x["WebID"]) == web ? x["ToWebID"] : x["WebID"])).Where(w => w != null)
                    .Select(w => new Dictionary<string, object> { { "ID", w["ID"] }, { "NAME", w["Name"] }, { "URL", w["Url"] } }).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有友链", "List", list);
            };

            Api["Post/Get"] = GetPost;
            Api["RevocationLink"] = r => EditPost(r, r.Int("PassID"), x => { x["ToOnline"] = true; x["Memo"] = r["Memo"]; x["LastUpTime"] = Now(); }, "已恢复");
            Api["PostDel"] = r => EditPost(r, r.Int("PassID"), x => T("Post").Remove(x), "删除成功");
            Api["Post/UpLink"] = r => EditPost(r, r.Int("ID"), x => x["LastUpTime"] = Now(), "更新成功");
            Api["Post/AddWaiBuLink"] = r =>
            {
                var web = Find("Webs", "ID", r.Int("WebID"));
                if (web == null || !Owns(web, r))
                {
                    return Reply(0, "网站不存在");
                }
                if (r["WebData"].Trim() == "")
                {
                    return Reply(0, "请填写链接");
                }
                // WebData 为外部网站网址，Name 为本站关键词，ToName 为对方关键词
                int now = Now();
                T("Post").Add(new Dictionary<string, object> { { "ID", NewID(T("Post")) }, { "UserID", r.User["ID"] }, { "SellerID", r.User["ID"] }, { "WebID", web["ID"] },
                    { "Key", r["Name"] }, { "Url", web["Url"] }, { "ToKey", r["ToName"] }, { "ToUrl", r["WebData"].Trim() }, { "EndTime", now }, { "UserTime", now + 30 * 86400 },
                    { "ToUserTime", now + 30 * 86400 }, { "LastUpTime", now }, { "LanMuIsTrue", 0 }, { "Memo", "" }, { "Online", false }, { "ToOnline", false } });
                return Reply(1, "添加成功");
            };

            Api["Push/Get"] = r =>
            {
                var list = T("Push").Where(x => Num(x["UserID"]) == 0 || Owns(x, r)).OrderByDescending(x => Num(x["ID"])).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有通知", "List", list);
            };
            // 空请求体：置顶的在前，新的在前
            OpenApi["ApplyTask/AD"] = r => Reply(1, "OK", "List", T("AD").OrderByDescending(x => Num(x["Top"])).ThenByDescending(x => Num(x["Time"])).ToList());
            OpenApi["GetVipPrice/Get"] = r => Reply(1, "OK", "List", T("VipPrice"));
        }

        static object AddApply(Request r, int Sort)
        {
            var web = Find("Webs", "ID", r.Int("webid"));
            var to = Find("Webs", "ID", r.Int("towebid"));
            var key = Find("Keys", "ID", r.Int("keyid"));
            if (web == null || !Owns(web, r))
            {
                return Reply(0, "网站不存在");
            }
            if (to == null || Owns(to, r))
            {
                return Reply(0, "对方网站不存在");
            }
            if (key == null || Num(key["WebID"]) != Num(web["ID"]))
            {
                return Reply(0, "关键字不存在");
            }
            if (T("Apply").Any(x => Num(x["Status"]) == 1 && Num(x["WebID"]) == Num(web["ID"]) && Num(x["ToWebID"]) == Num(to["ID"])))
            {
                return Reply(0, "已申请，请等待对方审核");
            }
            T("Apply").Add(new Dictionary<string, object> { { "ID", NewID(T("Apply")) }, { "WebID", web["ID"] }, { "ToWebID", to["ID"] }, { "UserID", r.User["ID"] }, { "ToUserID", to["UserID"] },
                { "KeyID", key["ID"] }, { "ToKeyID", 0 }, { "UserData", r["UserData"] }, { "Sort", Sort }, { "Status", 1 }, { "Time", Now() }, { "LinkTime", 0 }, { "Online", false } });
            return Reply(1, "申请成功");
        }

        /// <summary>请求的用户发出或收到的申请，没有为 null</summary>
        static Dictionary<string, object> MyApply(Request r)
        {
            int me = Num(r.User["ID"]);
            return T("Apply").FirstOrDefault(x => x["ID"].ToString() == r["ApplyID"] && (Num(x["UserID"]) == me || Num(x["ToUserID"]) == me));
        }

        static object GetApply(Request r)
        {
            int me = Num(r.User["ID"]), web = r.Int("webid");
            var rows = T("Apply").Where(x => Num(x["Status"]) == r.Int("status") && (Num(x["UserID"]) == me || Num(x["ToUserID"]) == me)
                && (web == 0 || Num(x["WebID"]) == web || Num(x["ToWebID"]) == web)).OrderByDescending(x => Num(x["ID"])).ToList();
            var list = Page(rows, r.Int("page"), 10).Select(x =>
            {
                var from = Find("Webs", "ID", x["WebID"]);
                var to = Find("Webs", "ID", x["ToWebID"]);
                // 对方网站的数据：从我方看，另一边的网站
                var other = Num(x["UserID"]) == me ? to : from;
                var key = Find("Keys", "ID", x["KeyID"]);
                var toKey = Find("Keys", "ID", x["ToKeyID"]);
                return new Dictionary<string, object> { { "ID", x["ID"] }, { "WebID", x["WebID"] }, { "ToWebID", x["ToWebID"] }, { "UserID", x["UserID"] }, { "ToUserID", x["ToUserID"] },
                    { "Key", key == null ? "" : key["Key"] }, { "ToKey", toKey == null ? "" : toKey["Key"] }, { "Url", from == null ? "" : from["Url"] }, { "ToUrl", to == null ? "" : to["Url"] },
                    { "QQ", QQ(x["UserID"]) }, { "ToQQ", QQ(x["ToUserID"]) }, { "UserData", x["UserData"] }, { "Sort", x["Sort"] }, { "Status", x["Status"] }, { "Time", x["Time"] },
                    { "LinkTime", x["LinkTime"] }, { "Online", x["Online"] }, { "Site", Num(other, "Site") }, { "Domain", Num(other, "Domain") }, { "BaiduRecord", Num(other, "BaiDuRecord") },
                    { "AZBR", Num(other, "AZBR") }, { "ZZBR", Num(other, "ZZBR") }, { "OutLink", Num(other, "OutLinks") } };
            }).ToList();
            return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有数据", "count", rows.Count, "list", list);
        }

        static string QQ(object UserID)
        {
            var user = Find("Users", "ID", UserID);
            return user == null ? "" : user["QQ"].ToString();
        }

        /// <summary>收到申请的一方：Status 0 通过（KeyID 为本站要加的关键词，返回对方链接的代码），1 拒绝</summary>
        static object PassOrNoPass(Request r)
        {
            var row = MyApply(r);
            if (row == null || Num(row["ToUserID"]) != Num(r.User["ID"]))
            {
                return Reply(0, "申请不存在");
            }
            if (Num(row["Status"]) != 1)
            {
                return Reply(0, "该申请已处理");
            }
            if (r.Int("Status") != 0)
            {
                row["Status"] = 2;
                return Reply(1, "已拒绝");
            }
            var key = Find("Keys", "ID", r.Int("KeyID"));
            if (key == null || Num(key["WebID"]) != Num(row["ToWebID"]))
            {
                return Reply(0, "关键字不存在");
            }
            row["Status"] = 0;
            row["ToKeyID"] = key["ID"];
            row["LinkTime"] = Now();
            row["Online"] = true;
            var from = Find("Webs", "ID", row["WebID"]);
            var fromKey = Find("Keys", "ID", row["KeyID"]);
            return Reply(1, string.Format("<a href=\"{0}\" target=\"_blank\">{1}</a>", from == null ? "" : from["Url"], fromKey == null ? "" : fromKey["Key"]));
        }

        static object GetPost(Request r)
        {
            var rows = T("Post").Where(x => Owns(x, r) && (r.Int("webid") == 0 || Num(x["WebID"]) == r.Int("webid"))).ToList();
            var list = Page(rows, r.Int("page"), 10).Select(x =>
            {
                var web = Find("Webs", "ID", x["WebID"]);
                var d = x.Where(p => p.Key != "SellerID" && p.Key != "WebID").ToDictionary(p => p.Key, p => p.Value);
                // UserID 给出卖家
                d["UserID"] = x["SellerID"];
                d["QQ"] = QQ(x["UserID"]);
                d["ToQQ"] = QQ(x["SellerID"]);
                d["z_WebList_Name"] = web == null ? "" : web["Name"];
                foreach (var k in new[] { "360Record", "AZBR", "ZZBR", "BaiDuRecord", "BaiDuTime", "GoogleRecord", "OutLinks", "PR" })
                {
                    d["z_WebList_" + k] = Num(web, k == "360Record" ? "A360Record" : k);
                }
                return d;
            }).ToList();
            return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有数据", "count", rows.Count, "list", list);
        }

        static object EditPost(Request r, int ID, Action<Dictionary<string, object>> Edit, string Msg)
        {
            var row = T("Post").FirstOrDefault(x => Num(x["ID"]) == ID && Owns(x, r));
            if (row == null)
            {
                return Reply(0, "排名项目不存在");
            }
            Edit(row);
            return Reply(1, Msg);
        }
    }
}
