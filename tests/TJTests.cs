/*
 * Checks the TJ list and withdrawal calls for the TOKEN user against the stub. The withdrawal test
 * reads GetTJInfo before and after, so each amount can be traced through the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LinkArtifact.Common;
using LinkArtifact.Dal;
using LinkArtifact.Dal.API;
using LinkArtifact.Model;
using Xunit;

public class TJTests : IClassFixture<StubFixture>
{
    [Fact]
    public void TJListAndTopListShowReferredUsers()
    {
        List<Control> pager;
        UserInfo u = TJ.GetTJList(1, out pager).Single();
        Assert.Equal("other", u.UserName);
        Assert.Equal(1695000000, u.RegTime);
        Assert.Equal("127.0.0.2", u.RegIP);
        Assert.Equal("控件面板", pager[1].Name);
        // Page 2 yields null rather than an empty list.
        Assert.Null(TJ.GetTJList(2, out pager));

        UserInfo top = TJ.GetTJTopList().Single();
        Assert.Equal("demo", top.UserName);
        Assert.Equal(1, top.Status);
    }

    [Fact]
    public void WithdrawalTakesWhatCanBeWithdrawnAndIsListed()
    {
        TJInfo ti = TJ.GetTJInfo();
        Assert.Equal(80, ti.AllPrice);
        Assert.Equal(8, ti.AllPoint);
        Assert.Equal(30, ti.FreezePrice);
        Assert.Equal(20, ti.HasPrice);
        Assert.Equal(1, ti.Number);
        Assert.Equal(0, ti.OkNumber);
        Assert.Equal(60, ti.Price);
        Assert.Equal(5, ti.Point);
        // CanPrice is 30, which equals AllPrice 80 minus FreezePrice 30 minus HasPrice 20.
        Assert.Equal(30, ti.CanPrice);

        int now = NewC.ConvertDateTimeInt(DateTime.Now);
        Assert.Equal(1, TJ.AddWithdrawal().Code);
        // A window of 600 seconds either side of now selects only the withdrawal that was just
        // added.
        WithdrawalInfo w = TJ.GetWithdrawalList(now - 600, now + 600).Single();
        Assert.Equal(30, w.Price);
        Assert.Equal(0, w.Status);
        Assert.Equal("demo@example.com", w.Alipay);
        // Counting from time 0, the list also includes one withdrawal that was already in the
        // data.
        Assert.Equal(2, TJ.GetWithdrawalList(0, now + 600).Count);

        // A second withdrawal is refused because nothing is left to withdraw.
        Assert.Equal(0, TJ.AddWithdrawal().Code);
        // 平台连不上：Code -1 与错误说明，不是空的结果
        string host = AppConfig.Host;
        // No listener exists on this port, so the call cannot reach the platform.
        AppConfig.Host = "http://127.0.0.1:" + StubFixture.FreePort();
        try
        {
            ReturnData failed = TJ.AddWithdrawal();
            Assert.Equal(-1, failed.Code);
            Assert.False(string.IsNullOrEmpty(failed.Msg));
        }
        finally { AppConfig.Host = host; }
        ti = TJ.GetTJInfo();
        // HasPrice has risen by the 30 that was withdrawn, to 50, leaving CanPrice at 80 − 30 − 50
        // = 0.
        Assert.Equal(50, ti.HasPrice);
        Assert.Equal(0, ti.CanPrice);
    }
}
