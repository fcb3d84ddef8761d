/*
 * STAND-IN (stubs/): the account endpoints: user, registration, referral (TJ), keyword-rank (BaiDuKeyInfo) and Yun (see Server.cs).
 * Mail and SMS are not sent: each code "sent" is appended to outbox.txt beside the exe (and printed),
 * in place of the mail and SMS gateways.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace LinkArtifact.Stub
{
    static partial class Server
    {
        static void RegisterAccount()
        {
            // 会员资料：客户端按标记截取文本，数值字段后须有逗号，文本字段后须有 ",，UserName 必须在最后
            Api["GetUserInfoUrl"] = r =>
            {
                var u = r.User;
                var d = new Dictionary<string, object> { { "Code", 1 }, { "Msg", "OK" } };
                foreach (string k in new[] { "ID", "Status", "RegTime", "Level", "LevelTime", "AdminID", "SMSNumber", "LoginTime", "LastLoginTime" })
                {
                    d[k == "RegTime" ? "Time" : k] = Convert.ToInt32(Field(u, k, 0));
                }
                foreach (string k in new[] { "LastLoginIP", "ImageUrl", "Mail", "Tel", "QQ", "PayAccount", "WxOpenID" })
                {
                    d[k] = Field(u, k, "").ToString();
                }
                d["UserName"] = u["UserName"];
                return d;
            };
            // 密码存 MD5(密码+用户名)，客户端已算好
            Api["User/EditPassWord"] = r =>
            {
                if (Field(r.User, "PassWord", "").ToString() != r["password"])
                {
                    return Reply(0, "原密码错误");
                }
                r.User["PassWord"] = r["newpassword"];
                return Reply(1, "密码修改成功");
            };
            Api["UserEditInfo"] = r =>
            {
                r.User["QQ"] = r["QQ"];
                r.User["Mail"] = r["Mail"];
                r.User["Tel"] = r["Tel"];
                r.User["PayAccount"] = r["Alipay"];
                r.User["AlipayStatus"] = r.Int("AlipayStatus");
                return Reply(1, "资料修改成功");
            };
            // 找回密码：验证码发到用户名对应的邮箱或电话
            OpenApi["SendMailCode"] = Opened(r => SendUserCode(r, "Mail"));
            OpenApi["SendTelCode"] = Opened(r => SendUserCode(r, "Tel"));
            OpenApi["SetNewPassWordForMail"] = Opened(r => ResetPassWord(r, "Mail"));
            OpenApi["SetNewPassWordForTel"] = Opened(r => ResetPassWord(r, "Tel"));
            // 注册：验证码发到手机，注册时核对
            OpenApi["SendRegCode"] = Opened(r =>
            {
                if (r["Tel"] == "" || Find("Users", "Tel", r["Tel"]) != null)
                {
                    return Reply(0, "该手机号已注册");
                }
                return SendCode(r["Tel"]);
            });
            OpenApi["Reg"] = Opened(r =>
            {
                if (r["UserName"] == "" || Find("Users", "UserName", r["UserName"]) != null)
                {
                    return Reply(0, "用户名已存在");
                }
                if (!TakeCode(r["Tel"], r["Code"]))
                {
                    return Reply(0, "验证码错误");
                }
                T("Users").Add(new Dictionary<string, object> { { "ID", NewID(T("Users")) }, { "UserName", r["UserName"] }, { "Token", Guid.NewGuid().ToString("N") }, { "PassWord", MD5(r["PassWord"] + r["UserName"]) }, { "Mail", r["Mail"] }, { "Tel", r["Tel"] }, { "QQ", r["QQ"] }, { "Level", 0 }, { "Status", 1 }, { "RegTime", Now() } });
                return Reply(1, "注册成功");
            });

            // 推广（TJ）：Users.TJUserID 为推荐人；提成记录在 TJLog（Status 0 冻结，1 已结算）；提现在 Withdrawal
            Api["TJ/GetTJInfo"] = r =>
            {
                var log = T("TJLog").Where(x => Owns(x, r)).ToList();
                var mine = T("Users").Where(u => Field(u, "TJUserID", 0).ToString() == r.User["ID"].ToString()).ToList();
                int all = log.Sum(x => Convert.ToInt32(x["Price"]));
                int freeze = log.Where(x => Convert.ToInt32(x["Status"]) == 0).Sum(x => Convert.ToInt32(x["Price"]));
                int has = T("Withdrawal").Where(x => Owns(x, r)).Sum(x => Convert.ToInt32(x["Price"]));
                return Reply(1, "OK", "AllPrice", all, "AllPoint", log.Sum(x => Convert.ToInt32(x["Point"])), "FreezePrice", freeze, "HasPrice", has,
                    "Number", mine.Count, "OkNumber", mine.Count(u => Convert.ToInt32(Field(u, "Level", 0)) > 0),
                    "Price", all - has, "Point", log.Where(x => Convert.ToInt32(x["Status"]) == 1).Sum(x => Convert.ToInt32(x["Point"])), "CanPrice", all - has - freeze);
            };
            Api["TJ/GetTJList"] = r =>
            {
                var rows = T("Users").Where(u => Field(u, "TJUserID", 0).ToString() == r.User["ID"].ToString()).ToList();
                var list = Page(rows, r.Int("page"), 12).Select(u => new Dictionary<string, object> { { "ID", u["ID"] }, { "UserName", u["UserName"] }, { "LastLoginTime", Field(u, "LastLoginTime", 0) }, { "RegIP", Field(u, "RegIP", "") }, { "Status", Field(u, "Status", 0) }, { "RegTime", Field(u, "RegTime", 0) } }).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有推广用户", "Count", rows.Count, "List", list);
            };
            // 推广排行：按推广人数，Status 为人数
            OpenApi["TJ/GetTJTopList"] = r =>
            {
                var list = T("Users").GroupBy(u => Field(u, "TJUserID", 0).ToString()).Where(g => g.Key != "0" && Find("Users", "ID", g.Key) != null)
                    .OrderByDescending(g => g.Count()).Take(10)
                    .Select(g => new Dictionary<string, object> { { "UserName", Find("Users", "ID", g.Key)["UserName"] }, { "Status", g.Count() } }).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有数据", "List", list);
            };
            // 提现：把可提现金额全部提到资料中的支付宝，Status 0 待打款
            Api["AddWithdrawal"] = r =>
            {
                var info = (Dictionary<string, object>)Api["TJ/GetTJInfo"](r);
                int can = (int)info["CanPrice"];
                if (can <= 0)
                {
                    return Reply(0, "没有可提现的金额");
                }
                if (Field(r.User, "PayAccount", "").ToString() == "")
                {
                    return Reply(0, "请先填写支付宝帐号");
                }
                T("Withdrawal").Add(new Dictionary<string, object> { { "ID", NewID(T("Withdrawal")) }, { "UserID", r.User["ID"] }, { "Alipay", r.User["PayAccount"] }, { "Price", can }, { "Status", 0 }, { "Time", Now() } });
                return Reply(1, "提现申请已提交");
            };
            Api["GetWithdrawalList"] = r =>
            {
                var list = T("Withdrawal").Where(x => Owns(x, r) && Convert.ToInt32(x["Time"]) >= r.Int("StartTime") && Convert.ToInt32(x["Time"]) <= r.Int("EndTime")).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有提现记录", "List", list);
            };

            // 关键字排名监测：网页 BaiDuKeyWebs，关键字 BaiDuKeys（WebID 0 为不属网页的关键字），每次监测结果 BaiDuKeyTops
            Api["BaiduKeyInfo/AddKey"] = r =>
            {
                int web = r.Int("WebID");
                if (r["Key"] == "")
                {
                    return Reply(0, "关键字不能为空");
                }
                if (web != 0 && KeyWeb(r, web) == null)
                {
                    return Reply(0, "监测网页不存在");
                }
                if (T("BaiDuKeys").Any(x => Owns(x, r) && Convert.ToInt32(x["WebID"]) == web && x["Key"].ToString() == r["Key"]))
                {
                    return Reply(0, "关键字已存在");
                }
                T("BaiDuKeys").Add(new Dictionary<string, object> { { "ID", NewID(T("BaiDuKeys")) }, { "UserID", r.User["ID"] }, { "WebID", web }, { "Key", r["Key"] }, { "Time", Now() } });
                return Reply(1, "添加成功");
            };
            Api["BaiduKeyInfoAddWeb"] = r =>
            {
                if (r["Url"] == "" || T("BaiDuKeyWebs").Any(x => Owns(x, r) && x["Url"].ToString() == r["Url"]))
                {
                    return Reply(0, "网页为空或已存在");
                }
                string name = r["Url"].Replace("https://", "").Replace("http://", "").TrimEnd('/');
                T("BaiDuKeyWebs").Add(new Dictionary<string, object> { { "ID", NewID(T("BaiDuKeyWebs")) }, { "UserID", r.User["ID"] }, { "Url", r["Url"] }, { "Name", name }, { "Time", Now() } });
                return Reply(1, "添加成功");
            };
            Api["BaiDuKeyInfo/DelKey"] = r =>
            {
                var key = KeyOf(r);
                if (key == null)
                {
                    return Reply(0, "关键字不存在");
                }
                T("BaiDuKeys").Remove(key);
                T("BaiDuKeyTops").RemoveAll(x => x["KeyID"].ToString() == key["ID"].ToString());
                return Reply(1, "删除成功");
            };
            Api["BaiDuKeyInfoSetIndexInfo"] = r =>
            {
                var key = KeyOf(r);
                if (key == null)
                {
                    return Reply(0, "关键字不存在");
                }
                T("BaiDuKeyTops").Add(new Dictionary<string, object> { { "ID", NewID(T("BaiDuKeyTops")) }, { "KeyID", key["ID"] }, { "Top", r.Int("BaiDuTop") }, { "PhoneTop", r.Int("BaiDuPhoneTop") }, { "A360Top", r.Int("A360Top") }, { "SoGouTop", r.Int("SoGouTop") }, { "PcIndex", r.Int("PCIndex") }, { "PhoneIndex", r.Int("PhoneIndex") }, { "Time", Now() } });
                return Reply(1, "保存成功");
            };
            // Count：网页下的关键字数
            Api["BaiDuKeyInfoGetWebList"] = r =>
            {
                var list = T("BaiDuKeyWebs").Where(x => Owns(x, r)).Select(w => new Dictionary<string, object> { { "ID", w["ID"] }, { "Url", w["Url"] }, { "Name", w["Name"] }, { "Time", w["Time"] }, { "Count", KeysOf(r, w["ID"]).Count } }).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有监测网页", "List", list);
            };
            // Count：关键字的监测次数，Time：最后一次监测（未监测时为添加时间）
            Api["BaiduKeyInfoGetKeyList"] = r =>
            {
                if (KeyWeb(r, r.Int("webid")) == null) return Reply(0, "监测网页不存在");
                var list = KeysOf(r, r.Int("webid")).Select(k =>
                {
                    var tops = TopsOf(k);
                    return new Dictionary<string, object> { { "ID", k["ID"] }, { "Key", k["Key"] }, { "Count", tops.Count }, { "Time", tops.Count > 0 ? tops.Last()["Time"] : k["Time"] } };
                }).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有关键字", "List", list);
            };
            Api["BaiduKeyInfoGetKeyInfo"] = r =>
            {
                if (KeyWeb(r, r.Int("WebID")) == null) return Reply(0, "监测网页不存在");
                var list = KeysOf(r, r.Int("WebID")).SelectMany(k => TopsOf(k).Select(t => new Dictionary<string, object> { { "Key", k["Key"] }, { "Top", t["Top"] }, { "PhoneTop", t["PhoneTop"] }, { "SoGouTop", t["SoGouTop"] }, { "A360Top", t["A360Top"] }, { "Time", t["Time"] } }))
                    .Where(t => (int)t["Time"] >= r.Int("StartTime") && (int)t["Time"] <= r.Int("EndTime")).OrderBy(t => (int)t["Time"]).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有监测数据", "List", list);
            };
            // 每个关键字最后一次与前一次监测，未监测的为 null
            Api["BaiDuKeyInfoGetSearchInfo"] = r =>
            {
                if (KeyWeb(r, r.Int("webid")) == null) return Reply(0, "监测网页不存在");
                var list = KeysOf(r, r.Int("webid")).Select(k =>
                {
                    var tops = TopsOf(k);
                    var now = tops.LastOrDefault();
                    var old = tops.Count > 1 ? tops[tops.Count - 2] : null;
                    Func<Dictionary<string, object>, string, object> v = (t, n) => t == null ? null : t[n];
                    return new Dictionary<string, object> { { "ID", k["ID"] }, { "Name", k["Key"] }, { "PcIndex", v(now, "PcIndex") }, { "PhoneIndex", v(now, "PhoneIndex") },
                        { "BaiduPCTop", v(now, "Top") }, { "BaiduPhoneTop", v(now, "PhoneTop") }, { "360Top", v(now, "A360Top") }, { "SoGouTop", v(now, "SoGouTop") },
                        { "OldBaiduPCTop", v(old, "Top") }, { "OldBaiduPhoneTop", v(old, "PhoneTop") }, { "Old360Top", v(old, "A360Top") }, { "OldSoGouTop", v(old, "SoGouTop") } };
                }).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有关键字", "List", list);
            };

            // 360 热度：Number 为 -10086 时查询已存的数值（超过 7 天的 Time 为 1，要客户端重取），否则存下提交的数值
            OpenApi["Tools/A360Index"] = Opened(r =>
            {
                var row = Find("A360Index", "Key", r["Key"]);
                if (r.Int("Number") == -10086)
                {
                    return row == null ? Reply(0, "没有该关键字的热度", "Number", 0)
                        : Reply(1, "OK", "Number", row["Number"], "Time", Now() - Convert.ToInt32(row["Time"]) > 7 * 86400 ? 1 : 0);
                }
                if (row == null)
                {
                    T("A360Index").Add(row = new Dictionary<string, object> { { "ID", NewID(T("A360Index")) }, { "Key", r["Key"] } });
                }
                row["Number"] = r.Int("Number");
                row["Time"] = Now();
                return Reply(1, "保存成功", "Number", row["Number"]);
            });

            // 查验者：YunF5 为待领取的网站（IsOK 0），Token 为网站所属用户的令牌
            OpenApi["Yun/F5Info"] = r =>
            {
                var list = T("YunF5").Where(x => Convert.ToInt32(x["IsOK"]) == 0).Take(10).Select(x => new Dictionary<string, object> { { "WebID", x["WebID"] }, { "Status", x["Status"] }, { "Token", (Find("Users", "ID", x["UserID"]) ?? new Dictionary<string, object> { { "Token", "" } })["Token"] } }).ToList();
                return Reply(list.Count > 0 ? 1 : 0, list.Count > 0 ? "OK" : "没有待领取的任务", "List", list);
            };
            OpenApi["Yun/SetKeyIsOK"] = r =>
            {
                var rows = T("YunF5").Where(x => x["WebID"].ToString() == r["webid"] && Convert.ToInt32(x["IsOK"]) == 0).ToList();
                rows.ForEach(x => x["IsOK"] = 1);
                return rows.Count > 0 ? Reply(1, "已领取") : Reply(0, "没有该网站的任务");
            };
        }

        /// <summary>
        /// 不带令牌的接口：核对时间并还原各字段，与 Server.Platform 对带令牌接口所做的相同
        /// </summary>
        static Handler Opened(Handler Handler)
        {
            return r =>
            {
                if (!int.TryParse(r["time"], out r.Time) || r.Time < Now())
                {
                    return Reply(-1, "请求已过期");
                }
                foreach (string key in r.Fields.Keys.Where(k => !k.Equals("time", StringComparison.OrdinalIgnoreCase)).ToList())
                {
                    r.Fields[key] = De(r.Fields[key], r.Time);
                }
                return Handler(r);
            };
        }

        static object Field(Dictionary<string, object> Row, string Name, object Default)
        {
            object v;
            return Row.TryGetValue(Name, out v) && v != null ? v : Default;
        }

        static string MD5(string Text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(Text)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>生成验证码，记入 SendCodes，并“发出”：写入 outbox.txt</summary>
        static object SendCode(string To)
        {
            string code = new Random().Next(100000, 1000000).ToString();
            T("SendCodes").RemoveAll(x => x["To"].ToString() == To);
            T("SendCodes").Add(new Dictionary<string, object> { { "To", To }, { "Code", code }, { "Time", Now() } });
            string line = Now() + "\t" + To + "\t验证码 " + code;
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "outbox.txt"), line + Environment.NewLine, Encoding.UTF8);
            Console.WriteLine("outbox: " + line);
            return Reply(1, "验证码已发送");
        }

        /// <summary>核对发往 To 的验证码（30 分钟内），对则用掉</summary>
        static bool TakeCode(string To, string Code)
        {
            var row = T("SendCodes").FirstOrDefault(x => x["To"].ToString() == To && x["Code"].ToString() == Code && Now() - (int)x["Time"] <= 1800);
            return row != null && T("SendCodes").Remove(row);
        }

        /// <summary>用户名与邮箱（或电话）相符的用户</summary>
        static Dictionary<string, object> UserBy(Request r, string By)
        {
            return T("Users").FirstOrDefault(u => u["UserName"].ToString() == r["username"] && r[By] != "" && Field(u, By, "").ToString() == r[By]);
        }

        static object SendUserCode(Request r, string By)
        {
            return UserBy(r, By) == null ? Reply(0, "用户名与" + (By == "Mail" ? "邮箱" : "电话") + "不符") : SendCode(r[By]);
        }

        /// <summary>新密码明文提交，与客户端一样存 MD5(密码+用户名)</summary>
        static object ResetPassWord(Request r, string By)
        {
            var u = UserBy(r, By);
            if (u == null)
            {
                return Reply(0, "用户名与" + (By == "Mail" ? "邮箱" : "电话") + "不符");
            }
            if (!TakeCode(r[By], r["code"]))
            {
                return Reply(0, "验证码错误");
            }
            u["PassWord"] = MD5(r["NewPassWord"] + u["UserName"]);
            return Reply(1, "密码已重置");
        }

        static Dictionary<string, object> KeyWeb(Request r, int WebID)
        {
            return T("BaiDuKeyWebs").FirstOrDefault(x => Owns(x, r) && Convert.ToInt32(x["ID"]) == WebID);
        }

        static List<Dictionary<string, object>> KeysOf(Request r, object WebID)
        {
            return T("BaiDuKeys").Where(x => Owns(x, r) && x["WebID"].ToString() == WebID.ToString()).ToList();
        }

        static Dictionary<string, object> KeyOf(Request r)
        {
            return T("BaiDuKeys").FirstOrDefault(x => Owns(x, r) && x["ID"].ToString() == r["KeyID"]);
        }

        static List<Dictionary<string, object>> TopsOf(Dictionary<string, object> Key)
        {
            return T("BaiDuKeyTops").Where(x => x["KeyID"].ToString() == Key["ID"].ToString()).OrderBy(x => Convert.ToInt32(x["Time"])).ToList();
        }
    }
}
