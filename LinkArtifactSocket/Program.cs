/*
 * 检测助手：Record.Go 把请求文件路径（空格写作 <SKG>）作为参数传入，文件内容为
 * Token[..],ID[..],Type[Record]。依次请求检测服务器，把第一个有效回答以 Code[..] 写回同一文件；
 * 没有服务器或都没有有效回答时写 Code[-100]，由客户端自行检测。
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using LinkArtifact.Common;
using LinkArtifact.Model;

namespace LinkArtifactSocket
{
    class Program
    {
        static void Main(string[] args)
        {
            // Joining the arguments with spaces first also rebuilds a path that arrived split
            // across several arguments.
            string FileName = string.Join(" ", args).Replace("<SKG>", " ");
            // Mono 拆分参数时吃掉反斜杠：Record.Go 的 启动目录\Temp\Record_x 到此成了 启动目录TempRecord_x，补回目录分隔
            int i = FileName.LastIndexOf("TempRecord_");
            if (!File.Exists(FileName) && i > 0)
            {
                // Example: dirTempRecord_5 gives i at the start of TempRecord_, and Substring(i +
                // 4) skips Temp to give Record_5, so the result is dir\Temp\Record_5; i > 0 leaves
                // names without the marker, or starting with it, untouched.
                FileName = Path.Combine(FileName.Substring(0, i), "Temp", FileName.Substring(i + 4));
            }
            string Request = File.ReadAllText(FileName, Encoding.UTF8);
            AppConfig.Token = NewC.GetString(Request, "Token");
            string Code = "-100";
            List<string> Servers = GetServerList.GetServerList_();
            if (Servers.Count > 0)
            {
                // If ID does not parse as an integer, int.Parse throws before anything is written
                // back; a null Url is sent as empty.
                WebInfo Info = Get.Get_(int.Parse(NewC.GetString(Request, "ID")));
                foreach (string t in Servers)
                {
                    string Html;
                    NewC.GET_HTTP(t + "?sort=Record&url=" + (Info.Url ?? "").Replace("http://", ""), t, "", "", false, new CookieContainer(), false, out Html);
                    // These four replies mean no answer, so the next server is tried; the first
                    // reply that is none of them becomes the code.
                    if (Html != "-88" && Html != "Error" && Html != "-2" && Html != string.Empty)
                    {
                        Code = Html;
                        break;
                    }
                }
            }
            File.WriteAllText(FileName, Request + ",Code[" + Code + "]", Encoding.UTF8);
        }
    }
}
