/*
 * STAND-IN (stubs/): not the real platform. A small replacement of the link platform's web
 * service and of the outside sites the client reads, so the client can run on a machine without
 * them. One program, one port (default 18080): `LinkArtifact.Stub.exe [data.json] [port]`, the
 * data file defaulting to sample.json beside the exe.
 * - Requests for /ClientAPI/... go to the platform part: each form field is decoded with the
 *   inverse of EncryptData.En and the plain time, an expired time or an unknown token is refused
 *   (Code -1), and every answer is computed from the data file's tables, kept in memory.
 * - Any other request, as sent through it as an HTTP proxy (http_proxy=http://127.0.0.1:18080),
 *   is an outside site: routed on its Host header to Sites.cs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace LinkArtifact.Stub
{
    /// <summary>
    /// 一次平台请求：已解密的字段与令牌对应的用户
    /// </summary>
    class Request
    {
        public Dictionary<string, string> Fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public int Time;
        public Dictionary<string, object> User;

        public string this[string Name]
        {
            get { string v; return Fields.TryGetValue(Name, out v) ? v : ""; }
        }

        public int Int(string Name)
        {
            int v;
            return int.TryParse(this[Name], out v) ? v : 0;
        }
    }

    delegate object Handler(Request r);

    static partial class Server
    {
        public static Dictionary<string, object> Db;
        /// <summary>需要 time 与 token 的接口，键为 /ClientAPI/ 之后的路径</summary>
        static Dictionary<string, Handler> Api = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase);
        /// <summary>不带令牌的接口</summary>
        static Dictionary<string, Handler> OpenApi = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase);
        static JavaScriptSerializer Json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        static readonly object Lock = new object();

        static void Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.json");
            int port = args.Length > 1 ? int.Parse(args[1]) : 18080;
            Db = (Dictionary<string, object>)ToTables(Json.DeserializeObject(File.ReadAllText(file, Encoding.UTF8)));
            RegisterPlatform();
            RegisterAccount();
            RegisterLinks();
            RegisterUrlBuy();
            RegisterSites();
            HttpListener listener = new HttpListener();
            // 只有 http://*:端口/ 前缀才接受代理请求的绝对地址
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            Console.WriteLine("stand-in listening on " + port);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            try
            {
                string host = ctx.Request.Url.Host;
                string path = ctx.Request.Url.AbsolutePath;
                object reply;
                int status = 200;
                if ((host == "127.0.0.1" || host == "localhost") && path.StartsWith("/ClientAPI/", StringComparison.OrdinalIgnoreCase))
                {
                    lock (Lock)
                    {
                        reply = Platform(ctx.Request, path.Substring("/ClientAPI/".Length).TrimEnd('/'));
                    }
                }
                else
                {
                    lock (Lock)
                    {
                        reply = Site(ctx.Request, out status);
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(reply as string ?? Json.Serialize(reply));
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "text/html; charset=utf-8";
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                try { ctx.Response.StatusCode = 500; } catch { }
            }
            try { ctx.Response.Close(); } catch { }
        }

        static object Platform(HttpListenerRequest http, string name)
        {
            Handler handler;
            Request r = new Request();
            string body = new StreamReader(http.InputStream, Encoding.UTF8).ReadToEnd();
            foreach (var q in new[] { http.QueryString, HttpUtility.ParseQueryString(body) })
            {
                foreach (string key in q.AllKeys.Where(k => k != null))
                {
                    r.Fields[key] = q[key];
                }
            }
            // 带 time 的请求：过期即拒绝，其余字段按 time 还原
            bool timed = int.TryParse(r["time"], out r.Time);
            if (timed && r.Time < Now())
            {
                return Reply(-1, "请求已过期");
            }
            foreach (string key in r.Fields.Keys.ToList())
            {
                if (timed && !key.Equals("time", StringComparison.OrdinalIgnoreCase))
                {
                    r.Fields[key] = De(r.Fields[key], r.Time);
                }
            }
            if (OpenApi.TryGetValue(name, out handler))
            {
                return handler(r);
            }
            if (!Api.TryGetValue(name, out handler))
            {
                return Reply(0, "接口不存在");
            }
            if (!timed)
            {
                return Reply(-1, "请求已过期");
            }
            r.User = T("Users").FirstOrDefault(u => r["token"] != "" && u["Token"].ToString() == r["token"]);
            if (r.User == null)
            {
                return Reply(-1, "登录已失效，请重新登录");
            }
            return handler(r);
        }

        /// <summary>
        /// EncryptData.En 的逆运算：十六进制字节与时间戳各位数字循环异或
        /// </summary>
        public static string De(string Value, int Time)
        {
            byte[] key = Encoding.ASCII.GetBytes(Time.ToString());
            try
            {
                byte[] data = new byte[Value.Length / 2];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)(Convert.ToByte(Value.Substring(i * 2, 2), 16) ^ key[i % key.Length]);
                }
                return Encoding.UTF8.GetString(data);
            }
            catch
            {
                return "";
            }
        }

        public static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>数据表，没有时新建</summary>
        public static List<Dictionary<string, object>> T(string Name)
        {
            object t;
            if (!Db.TryGetValue(Name, out t))
            {
                Db[Name] = t = new List<Dictionary<string, object>>();
            }
            return (List<Dictionary<string, object>>)t;
        }

        public static int Num(object Value)
        {
            int v;
            return Value != null && int.TryParse(Value.ToString(), out v) ? v : 0;
        }

        /// <summary>行中的数字，没有该键为 0</summary>
        public static int Num(Dictionary<string, object> Row, string Key)
        {
            return Row != null && Row.ContainsKey(Key) ? Num(Row[Key]) : 0;
        }

        public static int NewID(List<Dictionary<string, object>> Table)
        {
            return Table.Count == 0 ? 1 : Table.Max(x => Convert.ToInt32(x["ID"])) + 1;
        }

        public static Dictionary<string, object> Find(string Table, string Key, object Value)
        {
            return T(Table).FirstOrDefault(x => x.ContainsKey(Key) && x[Key].ToString() == Value.ToString());
        }

        public static List<Dictionary<string, object>> Page(IEnumerable<Dictionary<string, object>> Rows, int Page, int Size)
        {
            return Rows.Skip((Math.Max(Page, 1) - 1) * Size).Take(Size).ToList();
        }

        /// <summary>{"Code":code,"Msg":msg, 其余键值成对给出}</summary>
        public static Dictionary<string, object> Reply(int Code, string Msg, params object[] KeyValues)
        {
            Dictionary<string, object> d = new Dictionary<string, object> { { "Code", Code }, { "Msg", Msg } };
            for (int i = 0; i + 1 < KeyValues.Length; i += 2)
            {
                d[(string)KeyValues[i]] = KeyValues[i + 1];
            }
            return d;
        }

        static object ToTables(object Value)
        {
            Dictionary<string, object> dic = Value as Dictionary<string, object>;
            if (dic != null)
            {
                return dic.ToDictionary(p => p.Key, p => ToTables(p.Value));
            }
            object[] array = Value as object[];
            if (array != null && array.All(i => i is Dictionary<string, object>))
            {
                return array.Select(i => (Dictionary<string, object>)ToTables(i)).ToList();
            }
            return array != null ? array.Select(ToTables).ToList() : Value;
        }
    }
}
