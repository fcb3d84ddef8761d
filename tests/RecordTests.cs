/*
 * Drives Record.Go end to end. The helper reports no check server, so the client checks the site
 * itself, appends one line to Monitor_<id>.txt in the start-up folder, writes a log under a
 * per-day folder, and uploads figures that Web.Get then returns. Each test deletes its monitor
 * file first, so the line counts start from nothing. A second Go on the same site within 30
 * minutes is refused before anything is written.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LinkArtifact.Common;
using LinkArtifact.Dal;
using LinkArtifact.Dal.API;
using LinkArtifact.Model;
using Xunit;
using Record = LinkArtifact.Dal.Record;

// Record.Go：助手程序回答 Code[-100]（没有检测服务器），客户端自行检测网站并上传
public class RecordTests : IClassFixture<StubFixture>
{
    [Fact]
    public void GoChecksTheSiteRecordsUploadsAndIsRefusedWithin30Minutes()
    {
        string monitor = Path.Combine(Application.StartupPath, "Monitor_3.txt");
        File.Delete(monitor);
        ReturnData rd = Record.Go(3);
        Assert.Equal(1, rd.Code);
        Assert.Equal("更新成功", rd.Msg);
        // 百度收录、所在位置、快照(1)、反链、谷歌(存值)、360 收录与快照、站长与爱站权重、PR(存值 4)、导出链接、状态码
        string[] line = File.ReadAllLines(monitor)[0].Split(',');
        int a360Time = NewC.ConvertDateTimeInt(new DateTime(2024, 4, 28));
        // Skip(1) drops the first field unchecked. The remaining twelve fields follow the order in
        // the comment above, and the 360 snapshot is stored as the integer that
        // NewC.ConvertDateTimeInt returns.
        Assert.Equal(new[] { "1520", "2", "1", "340", "600", "860", a360Time.ToString(), "2", "3", "4", "2", "200" }, line.Skip(1));
        // The log path is Logs/<today as yyyy-MM-dd>/<site host>.txt, named by the host without
        // its scheme.
        Assert.True(File.Exists(Path.Combine(Application.StartupPath, "Logs", DateTime.Now.ToString("yyyy-MM-dd"), "www.demo-site.com.txt")));
        WebInfo web = Web.Get(3);
        Assert.Equal(2, web.OutLinks);
        Assert.Equal(1520, web.BaiDuRecord);
        // LastUpDateTime must lie within 60 seconds of now, which proves the upload happened
        // during this run.
        Assert.True(NewC.ConvertDateTimeInt(DateTime.Now) - web.LastUpDateTime < 60);
        // Go 设定的网站上的百度快照与爱站的谷歌收录
        Assert.Equal(NewC.ConvertDateTimeInt(new DateTime(2024, 5, 1)), Record.GetBaiDuTime());
        int pr;
        // The out value pr is not asserted.
        Assert.Equal(2150, Record.GetGoogleRecordForAiZhan(out pr));
        // 30 分钟内再检测被拒，不再记录
        rd = Record.Go(3);
        Assert.Equal(-1, rd.Code);
        // One line remains after the refused call, so the refusal happens before recording.
        Assert.Single(File.ReadAllLines(monitor));
    }

    [Fact]
    public void PausedSiteIsSkippedAMissingOneFailsAndThePlaceholderKeyGivesNoPR()
    {
        string monitor = Path.Combine(Application.StartupPath, "Monitor_5.txt");
        File.Delete(monitor);
        ReturnData rd = Record.Go(5);
        Assert.Equal(1, rd.Code);
        Assert.Equal("网站已暂停，跳过", rd.Msg);
        // A paused site still returns Code 1, but no monitor file is created.
        Assert.False(File.Exists(monitor));
        // 没有这个网站：检测失败，不是 Code 1 “OK”
        rd = Record.Go(999);
        Assert.Equal(-1, rd.Code);
        Assert.NotEqual("OK", rd.Msg);
        Assert.Equal(-1, Record.GetPR("www.demo-site.com"));
    }

    [Fact]
    public void ASiteWithAnEmptyNoFollowListCountsItsOutLinks()
    {
        // Site 1 is checked under TOKEN2. The finally block restores TOKEN so later tests run as
        // user 1 again.
        AppConfig.Token = "TOKEN2";
        try
        {
            string monitor = Path.Combine(Application.StartupPath, "Monitor_1.txt");
            File.Delete(monitor);
            Assert.Equal(1, Record.Go(1).Code);
            // Even though the site's no-follow list is empty, its single outbound link is still
            // counted.
            Assert.Equal(1, Web.Get(1).OutLinks);
        }
        finally { AppConfig.Token = "TOKEN"; }
    }
}
