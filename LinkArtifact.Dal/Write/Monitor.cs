/*
 * 记录每次检测的数据：按网站把时间与各项数字追加到启动目录下的 Monitor_网站ID.txt。
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace LinkArtifact.Dal.Write
{
    public static class Monitor
    {
        public static void AddMonitorList(int WebID, int BaiDuRecord, int BaiDuPage, int BaiDuTime, int BaiDuBackLinks, int GoogleRecord, int A360Record, int A360Time, int ZZBR, int AZBR, int PR, int OutLinks, int StatusCode)
        {
            // Each record is the local time to the second, then the twelve values after WebID in
            // parameter order, joined by commas with no header.
            string line = string.Join(",", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), BaiDuRecord, BaiDuPage, BaiDuTime, BaiDuBackLinks, GoogleRecord, A360Record, A360Time, ZZBR, AZBR, PR, OutLinks, StatusCode);
            // WebID picks the file, so each site's history builds up in its own file, created on
            // the first write; the trailing CRLF keeps one record per line.
            File.AppendAllText(Path.Combine(Application.StartupPath, "Monitor_" + WebID + ".txt"), line + "\r\n", Encoding.UTF8);
        }
    }
}
