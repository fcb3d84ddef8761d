using System.Linq;
using System.Net;
using System.Net.Sockets;
using LinkArtifact.Dal;
using LinkArtifact.Dal.API;
using LinkArtifact.Dal.Tools;
using LinkArtifact.Model;
using Xunit;

public class KeyInfoTests : IClassFixture<StubFixture>
{
    private readonly StubFixture Stub;

    public KeyInfoTests(StubFixture Stub)
    {
        this.Stub = Stub;
    }

    [Fact]
    public void WebAndKeyAddedAreListedAndDelRemovesThem()
    {
        Assert.Equal(1, BaiDuTop.AddWeb("http://www.example-two.com").Code);
        Assert.Equal(0, BaiDuTop.AddWeb("http://www.example-two.com").Code);
        WebInfo web = BaiDuTop.GetWebList().Single(w => w.Url == "http://www.example-two.com");
        Assert.Equal("www.example-two.com", web.Name);

        Assert.Equal(1, BaiDuTop.Add("新关键字", web.ID).Code);
        Assert.Equal(0, BaiDuTop.Add("新关键字", web.ID).Code);
        Assert.Equal(0, BaiDuTop.Add("新关键字", 99).Code);
        WebInfo key = BaiDuTop.GetKeyList(web.ID).Single();
        Assert.Equal("新关键字", key.Name);
        Assert.Equal(0, key.Count);
        Assert.Equal(1, BaiDuTop.GetWebList().Single(w => w.ID == web.ID).Count);

        Assert.Equal(1, BaiDuTop.SetKeyTopInfo(key.ID, 1, 2, 3, 4, 100, 50).Code);
        Assert.Equal(1, BaiDuTop.GetKeyList(web.ID).Single().Count);
        BaiDuTopInfo s = BaiDuTop.GetSearchInfo(web.ID).Single();
        Assert.Equal(new[] { 1, 2, 3, 4, 100, 50, 0 }, new[] { s.BaiduPc, s.BaiduPhone, s.A360Top, s.SoGouTop, s.PcIndex, s.PhoneIndex, s.OldBaiduPc });

        Assert.Equal(1, BaiDuTop.Del(key.ID).Code);
        Assert.Empty(BaiDuTop.GetKeyList(web.ID));
        Assert.Equal(0, BaiDuTop.Del(key.ID).Code);
        Assert.Equal(0, BaiDuTop.SetKeyTopInfo(key.ID, 1, 2, 3, 4, 100, 50).Code);
    }

    [Fact]
    public void StoredTopsGiveHistoryAndLastWithPrevious()
    {
        BaiDuTopInfo s = BaiDuTop.GetSearchInfo(1).Single();
        Assert.Equal("示例关键字", s.Name);
        Assert.Equal(new[] { 4, 6, 2, 8, 130, 90 }, new[] { s.BaiduPc, s.BaiduPhone, s.A360Top, s.SoGouTop, s.PcIndex, s.PhoneIndex });
        Assert.Equal(new[] { 5, 7, 3, 9 }, new[] { s.OldBaiduPc, s.OldBaiduPhone, s.OldA360Top, s.OldSoGouTop });

        Assert.Equal(2, BaiDuTop.GetKeyInfo(1, 0, 1800000000).Count);
        BaiDuTopInfo first = BaiDuTop.GetKeyInfo(1, 1699999999, 1700000001).Single();
        Assert.Equal(5, first.BaiduPc);
        Assert.Empty(BaiDuTop.GetKeyInfo(2, 0, 1800000000));
    }

    [Fact]
    public void AddKeyRefusesADuplicate()
    {
        Assert.Equal(1, BaiDuKeyInfo.AddKey("独立关键字").Code);
        Assert.Equal(0, BaiDuKeyInfo.AddKey("独立关键字").Code);
    }

    [Fact]
    public void A360IndexKeepsTheStoredFigureWhenNoFreshOneCanBeHad()
    {
        // 外部网站不可达（代理指向关闭的端口），平台地址直连替身
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port, true);
        try
        {
            Assert.Equal(321, Key.Get360Index("示例关键字"));
            Assert.Equal(-1, Key.Get360Index("没有的词"));
        }
        finally
        {
            WebRequest.DefaultWebProxy = new WebProxy(Stub.Host);
        }
    }

    [Fact]
    public void YunF5GivesPendingUntilTaken()
    {
        ReturnData f = Yun.F5();
        Assert.Equal(1, f.Code);
        Assert.Equal("1", f.Msg);
        Assert.Equal("TOKEN2", f.Data);
        Yun.SetKeyIsOK(1);
        Assert.Equal(2, Yun.F5().Code);
        Yun.SetKeyIsOK(2);
        Assert.Equal(0, Yun.F5().Code);
    }
}
