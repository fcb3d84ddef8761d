/*
 * STAND-IN (stubs/): the UrlBuy marketplace endpoints (see Server.cs).
 * Tables: UrlBuyWebs (sites sellers publish: ID is the WebID / tk_weblist_id, UserID the seller),
 * UrlBuyCart (a buyer's picked sites), UrlBuyTasks (a buyer's task: the "任务ID", called ListID in
 * rows), UrlBuyLinks (one site in a task, the "投放ID" / TKID; the seller is the site's owner) and
 * UrlBuyPriceLog (balance records); Users.UrlBuyBalance is the account's balance.
 * Task Status: 0 待支付, 1 进行中, 2 暂停, 3 完全暂停; Deleted 1 hides it (假删除).
 * Link Status: 5 待接 (picked from the cart), 4 申请中 (the seller applied), 0 待上链 (taken),
 * 1 执行中, 2 已撤销, 3 已完成. Site Status: 1 正常, 2 丢失.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LinkArtifact.Stub
{
    static partial class Server
    {
        static void RegisterUrlBuy()
        {
            // 购物车
            Api["UrlBuy/Cart/Get"] = r =>
            {
                var rows = T("UrlBuyCart").Where(x => Owns(x, r)).Select(x => Find("UrlBuyWebs", "ID", x["WebID"])).Where(w => w != null).ToList();
                return Reply(1, "OK", "Count", rows.Count, "List", rows.Select(w => new Dictionary<string, object> {
                    { "Title", w["Name"] }, { "Url", w["Url"] }, { "WebID", w["ID"] }, { "BaiDuRecord", w["BaiDuRecord"] }, { "AZBR", w["AZBR"] },
                    { "ZZBR", w["ZZBR"] }, { "OutLinks", w["OutLinks"] }, { "Price", w["Price"] }, { "GrayKey", w["GrayKey"] }, { "Online", w["Online"] },
                    { "Time", w["Time"] }, { "Sort", w["Sort"] } }).ToList());
            };
            Api["UrlBuy/Cart/Add"] = r =>
            {
                int n = 0;
                foreach (int id in UbIDs(r["WebList"]))
                {
                    var w = Find("UrlBuyWebs", "ID", id);
                    if (w != null && !Owns(w, r) && !T("UrlBuyCart").Any(x => Owns(x, r) && Num(x, "WebID") == id))
                    {
                        T("UrlBuyCart").Add(new Dictionary<string, object> { { "ID", NewID(T("UrlBuyCart")) }, { "UserID", r.User["ID"] }, { "WebID", id }, { "Time", Now() } });
                        n++;
                    }
                }
                return n > 0 ? Reply(1, "已加入" + n + "个网站") : Reply(0, "没有可加入的网站");
            };
            Api["UrlBuy/Cart/Del"] = r =>
            {
                var ids = UbIDs(r["WebList"]);
                int n = T("UrlBuyCart").RemoveAll(x => Owns(x, r) && ids.Contains(Num(x, "WebID")));
                return n > 0 ? Reply(1, "已删除" + n + "个网站") : Reply(0, "购物车中没有这些网站");
            };
            // 把购物车中的网站做成一个任务，每个网站一条待接的投放
            Api["UrlBuy/Cart/PutIn"] = r =>
            {
                var ids = UbIDs(r["WebList"]);
                var webs = T("UrlBuyCart").Where(x => Owns(x, r) && ids.Contains(Num(x, "WebID"))).Select(x => Find("UrlBuyWebs", "ID", x["WebID"])).Where(w => w != null).ToList();
                if (webs.Count == 0 || r.Int("month") <= 0 || r["url"] == "")
                {
                    return Reply(0, "请选择购物车中的网站并填写网址与月数");
                }
                var task = UbNewTask(r, "", "", r["url"], r["key"], "", webs.Sum(w => Num(w, "Price")) / webs.Count, r.Int("month"), webs.Count);
                foreach (var w in webs)
                {
                    UbNewLink(task, w, Num(w, "Price"), 5);
                }
                T("UrlBuyCart").RemoveAll(x => Owns(x, r) && ids.Contains(Num(x, "WebID")));
                return Reply(1, "已生成任务" + task["ID"]);
            };

            // 任务（买方）
            Api["UrlBuy/Task/Add"] = r =>
            {
                if (r["Url"] == "" || r.Int("Number") <= 0 || r.Int("Month") <= 0 || r.Int("Price") <= 0)
                {
                    return Reply(0, "网址、数量、月数与价格必须填写");
                }
                var task = UbNewTask(r, r["Title"], r["Desc"], r["Url"], r["KeyList"], r["SortList"], r.Int("Price"), r.Int("Month"), r.Int("Number"));
                foreach (string k in new[] { "BaiDuRecord", "BR", "BRStatus", "OutLink", "GrayKey" })
                {
                    task[k] = r.Int(k);
                }
                return Reply(1, "添加成功");
            };
            Api["UrlBuy/Task/Edit"] = r => UbMyTask(r, t =>
            {
                foreach (string k in new[] { "BaiDuRecord", "BR", "BRStatus", "OutLink" })
                {
                    t[k] = r.Int(k);
                }
                foreach (string k in new[] { "SortList", "KeyList", "Title", "Desc" })
                {
                    t[k] = r[k];
                }
                return Reply(1, "修改成功");
            });
            // 支付：月数 x（已有投放的价格 + 余下名额 x 单价）
            Api["UrlBuy/Task/Pay"] = r => UbMyTask(r, t =>
            {
                if (Num(t, "Status") != 0)
                {
                    return Reply(0, "任务已支付");
                }
                var links = UbLinks(t).ToList();
                int cost = Num(t, "Month") * (links.Sum(l => Num(l, "Price")) + Num(t, "Price") * Math.Max(0, Num(t, "Number") - links.Count));
                if (!UbPay(r.User, -cost, 2, "【任务" + t["ID"] + "】支付"))
                {
                    return Reply(0, "余额不足");
                }
                t["Status"] = 1;
                return Reply(1, "支付成功，扣除" + cost);
            });
            // 续费：按进行中的投放续 Month 个月
            Api["UrlBuy/Task/Renewals"] = r => UbMyTask(r, t =>
            {
                var links = UbLinks(t).Where(l => Num(l, "Status") == 1).ToList();
                if (links.Count == 0 || r.Int("Month") <= 0)
                {
                    return Reply(0, "没有可续费的投放");
                }
                int cost = r.Int("Month") * links.Sum(l => Num(l, "Price"));
                if (!UbPay(r.User, -cost, 2, "【任务" + t["ID"] + "】续费" + r.Int("Month") + "个月"))
                {
                    return Reply(0, "余额不足");
                }
                t["Month"] = Num(t, "Month") + r.Int("Month");
                links.ForEach(l => l["Month"] = Num(l, "Month") + r.Int("Month"));
                return Reply(1, "续费成功，扣除" + cost);
            });
            Api["UrlBuy/StopTask"] = r => UbMyTask(r, t => UbSetStatus(t, 2, "已暂停"));
            // 完全暂停：进行中与未上链的投放一并撤销
            Api["UrlBuy/StopTaskAsString"] = r => UbMyTask(r, t =>
            {
                UbLinks(t).Where(l => Num(l, "Status") <= 1 || Num(l, "Status") >= 4).ToList().ForEach(l => l["Status"] = 2);
                return UbSetStatus(t, 3, "已完全暂停");
            });
            Api["UrlBuy/DelInfo"] = r => UbMyTask(r, t =>
            {
                t["Deleted"] = 1;
                return Reply(1, "删除成功");
            });
            Api["BuyUrl/SetAutoRenewalsStatus"] = r => UbMyTask(r, t =>
            {
                t["Auto"] = r.Int("Status") == 1 ? 1 : 0;
                return Reply(1, r.Int("Status") == 1 ? "已开启自动续费" : "已取消自动续费");
            });
            // 买方通过卖方的申请，卖方随后上链
            Api["UrlBuy/Task/TaskPassLink"] = r => UbMyTask(r, t =>
            {
                var links = UbLinks(t).Where(l => Num(l, "Status") == 4).ToList();
                links.ForEach(l => l["Status"] = 0);
                return links.Count > 0 ? Reply(1, "通过" + links.Count + "个申请") : Reply(0, "没有待审核的申请");
            });
            Api["UrlBuy/Task/GetWebUrlAndKey"] = r => Reply(1, "OK", "List", UbTasks(r).Select(t => new Dictionary<string, object> { { "Url", t["Url"] }, { "Key", t["KeyList"].ToString() == "" ? null : t["KeyList"] } }).ToList());
            Api["UrlBuy/Task/GetLinkList"] = r => string.Join("|", UbTasks(r).Select(t => t["Url"].ToString()).Distinct());

            // 任务（卖方）
            Api["UrlBuy/Task/GetOkApplyList"] = r =>
            {
                var ids = T("UrlBuyTasks").Where(t => (r.Int("listid") == 0 || Num(t, "ID") == r.Int("listid")) && UbOpen(t)
                    && UbMyWebs(r).Any(w => UbFits(t, w) && !UbLinks(t).Any(l => Num(l, "WebID") == Num(w, "ID")))).Select(t => t["ID"]);
                return "[" + string.Join(",", ids) + "]";
            };
            // 接任务：接下买方选中的网站（待接），或用自己的网站申请空余名额
            Api["UrlBuy/Task/ApplyTask"] = r =>
            {
                var t = Find("UrlBuyTasks", "ID", r.Int("listid"));
                var w = UbMyWebs(r).FirstOrDefault(x => Num(x, "ID") == r.Int("webid"));
                if (t == null || w == null)
                {
                    return Reply(0, "任务或网站不存在");
                }
                var link = UbLinks(t).FirstOrDefault(l => Num(l, "WebID") == Num(w, "ID"));
                if (link != null && Num(link, "Status") == 5 && Num(t, "Status") == 1)
                {
                    link["Status"] = 0;
                    return Reply(1, "接单成功");
                }
                string why = link != null ? "该网站已接过此任务" : !UbOpen(t) ? "任务不可接" : !UbFits(t, w) ? "网站不符合任务要求" : "";
                if (why != "")
                {
                    return Reply(0, why);
                }
                UbNewLink(t, w, Num(t, "Price"), 4);
                return Reply(1, "申请成功，等待审核");
            };
            // 提交是否含关键词：1 上链开始执行（卖方入账），0 记一次不合格，2 弃接
            Api["UrlBuy/Task/OkOrNo"] = r =>
            {
                var t = Find("UrlBuyTasks", "ID", r.Int("listid"));
                var link = t == null ? null : UbLinks(t).FirstOrDefault(l => UbSellerOf(l, r) && Num(l, "Status") == 0);
                if (link == null)
                {
                    return Reply(0, "没有待上链的投放");
                }
                switch (r.Int("type"))
                {
                    case 1:
                        link["Status"] = 1;
                        link["Key"] = r["key"];
                        link["Ok"] = Num(link, "Ok") + 1;
                        link["Time"] = Now();
                        int earn = Num(link, "Price") * Num(link, "Month");
                        link["EarnPrice"] = earn * 1000;
                        UbPay(r.User, earn, 1, "【投放" + link["ID"] + "】收入");
                        return Reply(1, "已上链");
                    case 0:
                        link["No"] = Num(link, "No") + 1;
                        return Reply(1, "已记录不含关键词");
                    case 2:
                        T("UrlBuyLinks").Remove(link);
                        return Reply(1, "已弃接");
                }
                return Reply(0, "提交类型错误");
            };
            // 弃接：删除自己在该任务中未执行的投放
            Api["UrlBuy/Task/RefuseTask"] = r => UbSellerDel(r, l => Num(l, "Status") == 0 || Num(l, "Status") == 5, "弃接");
            // 撤回：删除自己在该任务中申请中的投放
            Api["UrlBuy/Task/RevocationApply"] = r => UbSellerDel(r, l => Num(l, "Status") == 4, "撤回");

            // 投放（买方，按投放ID）
            Api["UrlBuy/SetUrge"] = r => UbMyLink(r, l => { l["Urge"] = Now(); return Reply(1, "已催促"); });
            Api["UrlBuy/EndTask"] = r => UbMyLink(r, l =>
            {
                if (Num(l, "Status") == 2 || Num(l, "Status") == 3)
                {
                    return Reply(0, "投放已结束");
                }
                l["Status"] = 2;
                return Reply(1, "已终止");
            });
            Api["UrlBuy/UrlBuy/F5"] = r => UbMyLink(r, l => { l["Time"] = Now(); return Reply(1, "已刷新"); });
            Api["UrlBuy/ResetDetect"] = r => UbMyLink(r, l => { l["Ok"] = 0; l["No"] = 0; return Reply(1, "已重新检测"); });
            // 监控：执行中且有关键词的投放记一次正常，否则记一次异常；IsRef 1 先清零
            Api["BuyUrl/Monitor"] = r => UbMyLink(r, l =>
            {
                if (r.Int("IsRef") == 1)
                {
                    l["Ok"] = 0;
                    l["No"] = 0;
                }
                bool ok = Num(l, "Status") == 1 && l["Key"].ToString() != "";
                l[ok ? "Ok" : "No"] = Num(l, ok ? "Ok" : "No") + 1;
                return Reply(ok ? 1 : 0, ok ? "链接正常" : "链接异常");
            });

            // 交易中心
            Api["UrlBuy/Manage/GetList"] = r => Reply(1, "OK", "List", UbTasks(r).Select(t =>
            {
                var d = new Dictionary<string, object>(t);
                d["ApplyNumber"] = UbLinks(t).Count();
                d["PassNumber"] = UbLinks(t).Count(l => Num(l, "Status") < 4);
                return d;
            }).ToList());
            Api["UrlBuy/Manage/GetManageList"] = r =>
            {
                int[] status = { -1, 4, 1, 2, 3 };
                int type = r.Int("Type");
                var rows = UbBuyerLinks(r).Where(l => type <= 0 || type > 4 || Num(l, "Status") == status[type]).ToList();
                return Reply(1, "OK", "Count", rows.Count, "List", Page(rows, r.Int("Page"), 15).Select(UbLinkRow).ToList());
            };
            Api["UrlBuy/Manage/ExportOkList"] = r => Reply(1, "OK", "List", UbBuyerLinks(r).Where(l => Num(l, "Status") == 1).Select(UbLinkRow).ToList());
            Api["UrlBuy/Menage/GetPrice"] = r => Reply(1, "OK", "Price", UbBalance(r.User));
            Api["BuyUrl/Log/PriceList"] = r =>
            {
                var rows = T("UrlBuyPriceLog").Where(x => Owns(x, r)
                    && (r.Int("StartTime") <= 0 || Num(x, "Time") >= r.Int("StartTime")) && (r.Int("EndTime") <= 0 || Num(x, "Time") <= r.Int("EndTime"))
                    && (r.Int("Searchtype") <= 0 || Num(x, "Type") == r.Int("Searchtype"))
                    && (r["key"] == "" || x["Memo"].ToString().Contains(r["key"]) || x["Water"].ToString().Contains(r["key"])))
                    .OrderByDescending(x => Num(x, "ID")).ToList();
                return Reply(1, "OK", "Count", rows.Count, "List", Page(rows, r.Int("page"), 14));
            };

            // 网站（卖方发布的网站）
            Api["UrlBuy/GetSellList"] = r =>
            {
                int bs = r.Int("BrStatus");
                var rows = T("UrlBuyWebs").Where(w =>
                    (r["SortList"] == "" || UbList(r["SortList"]).Contains(w["Sort"].ToString()))
                    && (r["Key"] == "" || w["Name"].ToString().Contains(r["Key"]) || w["Url"].ToString().Contains(r["Key"]))
                    && (r.Int("MinBR") < 0 || UbBR(w, bs) >= r.Int("MinBR")) && (r.Int("MaxBR") <= 0 || UbBR(w, bs) <= r.Int("MaxBR"))
                    && (r.Int("MinBaiduRecord") < 0 || Num(w, "BaiDuRecord") >= r.Int("MinBaiduRecord")) && (r.Int("MaxBaiduRecord") <= 0 || Num(w, "BaiDuRecord") <= r.Int("MaxBaiduRecord"))
                    && (r.Int("Outlink") < 0 || Num(w, "OutLinks") <= r.Int("Outlink"))
                    && Num(w, "Price") >= r.Int("MinPrice") && (r.Int("MaxPrice") <= 0 || Num(w, "Price") <= r.Int("MaxPrice"))
                    && (r.Int("MGKey") != 1 || Num(w, "GrayKey") == 1) && (r.Int("IsSensitiveKey") != 1 || Num(w, "GrayKey") == 0)
                    && (r.Int("Online") != 1 || Num(w, "Online") > 0)
                    && (r.Int("IsShell") != 1 || Owns(w, r))
                    && (r.Int("Status") <= 0 || Num(w, "Status") == r.Int("Status"))).ToList();
                return Reply(1, "OK", "Count", rows.Count, "List", Page(rows, r.Int("Page"), 16).Select(w => new Dictionary<string, object>(w) { { "WebID", w["ID"] } }).ToList());
            };
            // 网站可接的任务（任务大厅）
            Api["UrlBuy/GetByWebList"] = r =>
            {
                var w = UbMyWebs(r).FirstOrDefault(x => Num(x, "ID") == r.Int("WebID"));
                var rows = T("UrlBuyTasks").Where(t => UbOpen(t) && !Owns(t, r) && (r.Int("WebID") == 0 || w != null && UbFits(t, w))
                    && Num(t, "Price") >= r.Int("MinPrice") && (r.Int("MaxPrice") <= 0 || Num(t, "Price") <= r.Int("MaxPrice"))
                    && (r.Int("BrStatus") <= 0 || Num(t, "BRStatus") == r.Int("BrStatus"))
                    && Num(t, "BR") >= r.Int("MinBR") && (r.Int("MaxBR") <= 0 || Num(t, "BR") <= r.Int("MaxBR"))
                    && (r.Int("BaiduRecord") <= 0 || Num(t, "BaiDuRecord") <= r.Int("BaiduRecord"))
                    && (r.Int("OutLink") <= 0 || Num(t, "OutLink") >= r.Int("OutLink"))).ToList();
                return Reply(1, "OK", "Count", rows.Count, "List", Page(rows, r.Int("Page"), 16).Select(t => new Dictionary<string, object>(t) {
                    { "ApplyNumber", UbLinks(t).Count() }, { "PassNumber", UbLinks(t).Count(l => Num(l, "Status") < 4) } }).ToList());
            };
            // 订单管理（卖方）：1 全部，2 执行中，3 已撤销，4 已完成
            Api["UrlBuy/GetList"] = r =>
            {
                int[] status = { -1, -1, 1, 2, 3 };
                int type = r.Int("Type");
                var rows = T("UrlBuyLinks").Where(l => UbSellerOf(l, r) && (r.Int("WebID") == 0 || Num(l, "WebID") == r.Int("WebID"))
                    && (type <= 1 || type > 4 || Num(l, "Status") == status[type])).ToList();
                var list = (r.Int("Page") > 0 ? Page(rows, r.Int("Page"), 10) : rows).Select(l =>
                {
                    var t = Find("UrlBuyTasks", "ID", l["ListID"]);
                    var d = UbLinkRow(l);
                    d["Number"] = t["Number"];
                    d["Title"] = t["Title"];
                    d["Apply"] = UbLinks(t).Count();
                    d["Pass"] = UbLinks(t).Count(x => Num(x, "Status") < 4);
                    d["EarnPrice"] = l["EarnPrice"];
                    return d;
                }).ToList();
                return Reply(1, "OK", "Count", rows.Count, "List", list);
            };
            Api["BuyUrl/Web/GetWebList"] = r => Reply(1, "OK", "List", UbMyWebs(r).Select(w =>
            {
                var d = new Dictionary<string, object> { { "tk_weblist_id", w["ID"] }, { "Sort", w["Sort"] },
                    { "EarnPrice", T("UrlBuyLinks").Where(l => Num(l, "WebID") == Num(w, "ID")).Sum(l => Num(l, "EarnPrice")) / 1000.0 } };
                foreach (string k in new[] { "Name", "Url", "BaiDuRecord", "AZBR", "ZZBR", "PR", "OutLinks", "Status", "Price" })
                {
                    d["z_weblist_" + k.ToLower()] = w.ContainsKey(k) ? w[k] : null;
                }
                d["z_weblist_lastupdatetime"] = w["Time"];
                return d;
            }).ToList());
            Api["UrlBuy/SetUrlBuyPrice"] = r =>
            {
                var w = UbMyWebs(r).FirstOrDefault(x => Num(x, "ID") == r.Int("webid"));
                if (w == null || r.Int("Price") <= 0)
                {
                    return Reply(0, w == null ? "网站不存在" : "价格必须大于0");
                }
                w["Price"] = r.Int("Price");
                w["GrayKey"] = r.Int("IsGrayKey") == 1 ? 1 : 0;
                w["Time"] = Now();
                return Reply(1, "修改成功");
            };
            Api["UrlBuy/Web/Withdraw"] = r =>
            {
                double price;
                if (!double.TryParse(r["Price"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out price) || price <= 0)
                {
                    return Reply(0, "提现金额错误");
                }
                return UbPay(r.User, -price, 3, "【提现】" + r["Memo"]) ? Reply(1, "提现申请成功") : Reply(0, "余额不足");
            };
            Api["BuyUrl/SetStatus/Lost"] = r =>
            {
                var w = Find("UrlBuyWebs", "ID", r.Int("ID"));
                if (w == null)
                {
                    return Reply(0, "网站不存在");
                }
                w["Status"] = 2;
                return Reply(1, "已标记丢失");
            };

            // 按网址查网站所属用户名：不带令牌，回复为纯文本（没有时为空）
            OpenApi["BuyUrl/GetUserNameForUrl"] = r =>
            {
                string url = r["url"] == "" ? "" : UbUrl(r["url"]);
                var w = T("UrlBuyWebs").Concat(T("Webs")).FirstOrDefault(x => url != "" && UbUrl(x["Url"].ToString()) == url);
                var u = w == null ? null : Find("Users", "ID", w["UserID"]);
                return u == null ? "" : u["UserName"].ToString();
            };
        }

        static List<string> UbList(string Text)
        {
            return Text.Split(new[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
        }

        static List<int> UbIDs(string Text)
        {
            int id;
            return UbList(Text).Where(s => int.TryParse(s, out id)).Select(int.Parse).ToList();
        }

        static string UbUrl(string Url)
        {
            return Url.Trim().ToLower().Replace("http://", "").Replace("https://", "").TrimEnd('/');
        }

        static double UbBalance(Dictionary<string, object> User)
        {
            return User.ContainsKey("UrlBuyBalance") ? Convert.ToDouble(User["UrlBuyBalance"]) : 0;
        }

        /// <summary>记一笔账：Price 为正入账，为负扣款；余额不足时不记并返回 false</summary>
        static bool UbPay(Dictionary<string, object> User, double Price, int Type, string Memo)
        {
            double balance = UbBalance(User) + Price;
            if (balance < 0)
            {
                return false;
            }
            User["UrlBuyBalance"] = balance;
            var log = T("UrlBuyPriceLog");
            int id = NewID(log);
            log.Add(new Dictionary<string, object> { { "ID", id }, { "UserID", User["ID"] }, { "Water", "P" + Now() + id.ToString("D3") }, { "Type", Type },
                { "Price", Math.Abs(Price) }, { "Balance", balance }, { "Memo", Memo }, { "Status", 1 }, { "Time", Now() } });
            return true;
        }

        static Dictionary<string, object> UbNewTask(Request r, string Title, string Desc, string Url, string KeyList, string SortList, int Price, int Month, int Number)
        {
            var task = new Dictionary<string, object> { { "ID", NewID(T("UrlBuyTasks")) }, { "UserID", r.User["ID"] }, { "Title", Title }, { "Desc", Desc }, { "Url", Url },
                { "KeyList", KeyList }, { "SortList", SortList }, { "BaiDuRecord", 0 }, { "BR", 0 }, { "BRStatus", 0 }, { "OutLink", 0 }, { "GrayKey", 0 },
                { "Price", Price }, { "Month", Month }, { "Number", Number }, { "Status", 0 }, { "Auto", 0 }, { "Deleted", 0 }, { "Time", Now() } };
            T("UrlBuyTasks").Add(task);
            return task;
        }

        /// <summary>新投放：购物车来的按网站价格，申请来的按任务单价</summary>
        static void UbNewLink(Dictionary<string, object> Task, Dictionary<string, object> Web, int Price, int Status)
        {
            T("UrlBuyLinks").Add(new Dictionary<string, object> { { "ID", NewID(T("UrlBuyLinks")) }, { "ListID", Task["ID"] }, { "WebID", Web["ID"] },
                { "UserID", Task["UserID"] }, { "Key", "" }, { "Price", Price }, { "Month", Task["Month"] }, { "Status", Status },
                { "Ok", 0 }, { "No", 0 }, { "Urge", 0 }, { "EarnPrice", 0 }, { "Time", Now() } });
        }

        /// <summary>请求用户未删除的任务</summary>
        static IEnumerable<Dictionary<string, object>> UbTasks(Request r)
        {
            return T("UrlBuyTasks").Where(t => Owns(t, r) && Num(t, "Deleted") == 0);
        }

        /// <summary>对请求用户自己的任务（字段 id）执行操作，没有时 Code 0</summary>
        static object UbMyTask(Request r, Func<Dictionary<string, object>, object> Do)
        {
            var t = UbTasks(r).FirstOrDefault(x => Num(x, "ID") == r.Int("id"));
            return t == null ? Reply(0, "任务不存在") : Do(t);
        }

        static object UbSetStatus(Dictionary<string, object> Task, int Status, string Msg)
        {
            if (Num(Task, "Status") == 0)
            {
                return Reply(0, "任务未支付");
            }
            Task["Status"] = Status;
            return Reply(1, Msg);
        }

        /// <summary>对请求用户任务中的投放（字段 id 或 TK_ID 为投放ID）执行操作</summary>
        static object UbMyLink(Request r, Func<Dictionary<string, object>, object> Do)
        {
            int id = r["TK_ID"] != "" ? r.Int("TK_ID") : r.Int("id");
            var l = UbBuyerLinks(r).FirstOrDefault(x => Num(x, "ID") == id);
            return l == null ? Reply(0, "投放不存在") : Do(l);
        }

        static IEnumerable<Dictionary<string, object>> UbLinks(Dictionary<string, object> Task)
        {
            return T("UrlBuyLinks").Where(l => l["ListID"].ToString() == Task["ID"].ToString());
        }

        /// <summary>买方的投放，Listid 为任务网址时只取该网址（空或“所有数据”为全部）</summary>
        static IEnumerable<Dictionary<string, object>> UbBuyerLinks(Request r)
        {
            string url = r["Listid"] == "所有数据" ? "" : r["Listid"];
            return T("UrlBuyLinks").Where(l => Owns(l, r) && (url == "" || Find("UrlBuyTasks", "ID", l["ListID"])["Url"].ToString() == url));
        }

        static List<Dictionary<string, object>> UbMyWebs(Request r)
        {
            return T("UrlBuyWebs").Where(w => Owns(w, r)).ToList();
        }

        static bool UbSellerOf(Dictionary<string, object> Link, Request r)
        {
            var w = Find("UrlBuyWebs", "ID", Link["WebID"]);
            return w != null && Owns(w, r);
        }

        static object UbSellerDel(Request r, Func<Dictionary<string, object>, bool> Which, string Msg)
        {
            int n = T("UrlBuyLinks").RemoveAll(l => Num(l, "ListID") == r.Int("id") && UbSellerOf(l, r) && Which(l));
            return n > 0 ? Reply(1, "已" + Msg + n + "个") : Reply(0, "没有可" + Msg + "的投放");
        }

        /// <summary>投放的一行（交易中心与订单管理共用），联出网站与任务</summary>
        static Dictionary<string, object> UbLinkRow(Dictionary<string, object> l)
        {
            var w = Find("UrlBuyWebs", "ID", l["WebID"]);
            var t = Find("UrlBuyTasks", "ID", l["ListID"]);
            var seller = Find("Users", "ID", w["UserID"]);
            return new Dictionary<string, object> { { "WebID", l["WebID"] }, { "ListID", l["ListID"] }, { "TKID", l["ID"] }, { "Sort", w["Sort"] },
                { "Name", w["Name"] }, { "Url", w["Url"] }, { "Status", l["Status"] }, { "Key", l["Key"] }, { "BaiDuRecord", w["BaiDuRecord"] },
                { "AZBR", w["AZBR"] }, { "ZZBR", w["ZZBR"] }, { "OutLinks", w["OutLinks"] }, { "Time", l["Time"] }, { "No", l["No"] },
                { "Price", l["Price"] }, { "Ok", l["Ok"] }, { "ToUrl", t["Url"] }, { "Urge", l["Urge"] }, { "Month", l["Month"] },
                { "QQ", seller["QQ"] }, { "Auto", t["Auto"] } };
        }

        /// <summary>网站权重：BRStatus 1 爱站，2 站长，其他取较大者</summary>
        static int UbBR(Dictionary<string, object> Web, int BRStatus)
        {
            return BRStatus == 1 ? Num(Web, "AZBR") : BRStatus == 2 ? Num(Web, "ZZBR") : Math.Max(Num(Web, "AZBR"), Num(Web, "ZZBR"));
        }

        /// <summary>任务可接：已支付、进行中、未满额</summary>
        static bool UbOpen(Dictionary<string, object> Task)
        {
            return Num(Task, "Status") == 1 && Num(Task, "Deleted") == 0 && UbLinks(Task).Count() < Num(Task, "Number");
        }

        /// <summary>网站满足任务要求：收录、权重、外链、敏感词、分类，且不是任务主人的网站</summary>
        static bool UbFits(Dictionary<string, object> Task, Dictionary<string, object> Web)
        {
            return Num(Web, "UserID") != Num(Task, "UserID") && Num(Web, "BaiDuRecord") >= Num(Task, "BaiDuRecord")
                && UbBR(Web, Num(Task, "BRStatus")) >= Num(Task, "BR") && (Num(Task, "OutLink") <= 0 || Num(Web, "OutLinks") <= Num(Task, "OutLink"))
                && (Num(Task, "GrayKey") == 0 || Num(Web, "GrayKey") == 1)
                && (Task["SortList"].ToString() == "" || UbList(Task["SortList"].ToString()).Contains(Web["Sort"].ToString()));
        }
    }
}
