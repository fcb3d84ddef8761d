/*
 * Main turns on visual styles and the default text rendering, then returns without opening any
 * form.
 */
using System;
using System.Windows.Forms;

namespace LinkArtifact.Dal
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
