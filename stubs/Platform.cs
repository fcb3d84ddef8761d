/*
 * STAND-IN (stubs/): the platform's site, link and list endpoints (see Server.cs).
 */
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
