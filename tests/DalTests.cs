// LinkArtifact.Dal 中各接口所依赖的规则：回复格式化、消息开关、导出 Excel，以及检测助手 LinkArtifactSocket.exe。
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using LinkArtifact.Common;
using LinkArtifact.Dal;
using LinkArtifact.Dal.Format;
using LinkArtifact.Model;
using Xunit;

public class DalTests : IClassFixture<StubFixture>
{
    [Fact]
    public void FormatLoginDataKeepsCodeAndMsgWithoutToken()
    {
        // Token is read when the reply has one.
        LoginInfo ok = FormatLoginData.Format("{\"Code\":1,\"Msg\":\"登录成功\",\"Token\":\"abc\"}");
        Assert.Equal(1, ok.Code);
        Assert.Equal("abc", ok.Token);
        LoginInfo no = FormatLoginData.Format("{\"Code\":0,\"Msg\":\"密码错误\"}");
        Assert.Equal(0, no.Code);
        Assert.Equal("密码错误", no.Msg);
        // A failed login keeps Code and Msg and leaves Token null.
        Assert.Null(no.Token);
        LoginInfo bad = FormatLoginData.Format("<html>");
        Assert.Equal(0, bad.Code);
        // A reply that is not JSON gives Code 0, and Msg carries the exception type from the
        // failed key lookup.
        Assert.Contains("KeyNotFoundException", bad.Msg);
    }

    [Fact]
    public void FormatUserInfoReadsFieldsAndFailsOnNonNumber()
    {
        string reply = "{\"Code\":1,\"Msg\":\"OK\",\"LastLoginTime\":1700000000,\"LoginTime\":1700000100,\"Status\":1,\"Time\":1690000000,"
            + "\"ImageUrl\":\"\\/Upload\\/a.png\",\"LastLoginIP\":\"127.0.0.1\",\"Mail\":\"demo@example.com\",\"PayAccount\":\"pay@example.com\","
            + "\"Tel\":\"13800000000\",\"QQ\":\"10001\",\"ID\":1,\"Level\":2,\"LevelTime\":1800000000,\"AdminID\":0,\"SMSNumber\":5,\"WxOpenID\":\"wx1\",\"UserName\":\"demo\"}";
        UserInfo u = FormatUserInfo.Format(reply);
        Assert.Equal(1, u.Code);
        Assert.Equal("OK", u.Msg);
        Assert.Equal(1700000000, u.LastLoginTime);
        Assert.Equal(1690000000, u.Time);
        // Escaped slashes are decoded, and the path is put after AppConfig.Host.
        Assert.Equal(AppConfig.Host + "/Upload/a.png", u.ImageUrl);
        Assert.Equal("pay@example.com", u.PayAccount);
        Assert.Equal(1, u.ID);
        Assert.Equal(2, u.Level);
        Assert.Equal(5, u.SMSNumber);
        // A non-empty WxOpenID string becomes true.
        Assert.True(u.WxOpenID);
        Assert.Equal("demo", u.UserName);
        // A text Level makes parsing fail. Code becomes -1 with a fixed message, and ID, already
        // set before the failure, keeps its value.
        UserInfo bad = FormatUserInfo.Format(reply.Replace("\"Level\":2", "\"Level\":\"VIP\""));
        Assert.Equal(-1, bad.Code);
        Assert.Equal("无法连接到登陆服务器，请稍后再试", bad.Msg);
        Assert.Equal(1, bad.ID);
        Assert.Equal(-1, FormatUserInfo.Format("").Code);
    }

    [Fact]
    public void MessMsgHidesOnlyKindsSetToFalse()
    {
        string config = Path.Combine(Application.StartupPath, "Config.ini");
        // With no Config.ini in the startup folder, every kind is shown.
        Assert.True(MessMsg.Go("页面"));
        File.WriteAllText(config, "页面=False\r\n添加=True\r\n删除=false\r\n", Encoding.UTF8);
        try
        {
            Assert.False(MessMsg.Go("页面"));
            Assert.True(MessMsg.Go("添加"));
            // Only "False" with exactly this case hides a kind; "false" still shows it.
            Assert.True(MessMsg.Go("删除"));
            // A kind missing from the file is shown.
            Assert.True(MessMsg.Go("检测"));
        }
        finally
        {
            // Deletes the file so later tests see the default again.
            File.Delete(config);
        }
    }

    [Fact]
    public void DataTableToExcelExportsEveryRow()
    {
        string file = Path.GetTempFileName();
        try
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("网站");
            dt.Columns.Add("权重");
            dt.Rows.Add("甲站", "1");
            dt.Rows.Add("乙站", "2");
            DataTableToExcel.DataTable1Excel(dt, file);
            string html = File.ReadAllText(file, Encoding.UTF8);
            // The export is HTML text that starts with a UTF-8 meta tag.
            Assert.StartsWith("<meta http-equiv=\"Content-Type\" content=\"text/html;charset=utf-8\"/>", html);
            Assert.Contains("权重", html);
            Assert.Contains("甲站", html);
            Assert.Contains("乙站", html);

            // ListView：最后一列（操作列）不导出，每一行都导出
            ListView lv = new ListView();
            lv.Columns.Add("网站");
            lv.Columns.Add("网址");
            lv.Columns.Add("操作");
            for (int i = 1; i <= 3; i++)
            {
                lv.Items.Add(new ListViewItem(new[] { "站" + i, "http://www.s" + i + ".com", "删除" }));
            }
            // In the ListView overload the last column is left out, as the missing "删除" proves,
            // and every row is written.
            DataTableToExcel.DataTable1Excel(lv, file);
            html = File.ReadAllText(file, Encoding.UTF8);
            Assert.Contains("网址", html);
            Assert.Contains("站1", html);
            Assert.Contains("http://www.s3.com", html);
            Assert.DoesNotContain("删除", html);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void SocketHelperAnswersMinus100WithoutCheckServer()
    {
        // The directory name contains a space on purpose, to test how paths are passed to the
        // helper.
        string dir = Path.Combine(Path.GetTempPath(), "la socket " + Guid.NewGuid().ToString("N"));
        string file = Path.Combine(dir, "Record 1");
        Directory.CreateDirectory(dir);
        try
        {
            File.WriteAllText(file, "Token[TOKEN],ID[1],Type[Record]", Encoding.UTF8);
            // Spaces in the one path argument are sent as "<SKG>". The helper runs under mono from
            // the startup folder.
            Process p = Process.Start(new ProcessStartInfo("mono", "LinkArtifactSocket.exe " + file.Replace(" ", "<SKG>")) { WorkingDirectory = Application.StartupPath, UseShellExecute = false });
            Assert.True(p.WaitForExit(60000));
            string reply = File.ReadAllText(file, Encoding.UTF8);
            // The helper writes its answer back into the same file, adding Code[-100] to the
            // request.
            Assert.Equal("Token[TOKEN],ID[1],Type[Record],Code[-100]", reply);
            Assert.Equal("-100", NewC.GetString(reply, "Code"));
        }
        finally
        {
            // Removes the directory and its file recursively.
            Directory.Delete(dir, true);
        }
    }
}
