/*
 * Starts the desktop client: an optional first argument is stored in AppConfig.Token, any further
 * arguments are ignored, and BlackListUser runs as the main window.
 */
using System;
using System.Windows.Forms;
using LinkArtifact.Common;
using LinkArtifact.UserInfo;

namespace LinkArtifact
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：第一个参数为登录令牌
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                AppConfig.Token = args[0];
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new BlackListUser());
        }
    }
}
