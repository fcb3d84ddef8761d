/*
 * Checks the BaiDuTop and Key scrapers while the stub acts as HTTP proxy for outside sites. They
 * cover rank places on four engines, 360 heat and record counts. The last test makes a round trip
 * through the platform: Get360Index scrapes again when the stored figure is stale and posts the
 * result back, and Stored reads it back with the same encrypted form.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using LinkArtifact.Common;
using LinkArtifact.Dal.Tools;
using Xunit;

// 外部网站（替身代理，stubs/Sites.cs）：排名、360 热度、收录
public class SitesTests : IClassFixture<StubFixture>
{
    [Fact]
    public void RankIsThePlaceOnEachEngineAndZeroWhenNotListed()
    {
        Assert.Equal(2, BaiDuTop.GetKeyTop("www.demo-site.com", "示例网站"));
        Assert.Equal(1, BaiDuTop.GetPhoneKeyTop("www.demo-site.com", "示例网站"));
        Assert.Equal(3, BaiDuTop.GetSoGouKeyTop("www.demo-site.com", "示例网站"));
        Assert.Equal(3, BaiDuTop.Get360Top("www.demo-site.com", "示例网站"));
        // 未列出的网址、没有结果的关键字：0（重试下载的循环照样结束）
        Assert.Equal(0, BaiDuTop.GetKeyTop("www.example-three.com", "示例网站"));
        Assert.Equal(0, BaiDuTop.GetPhoneKeyTop("www.demo-site.com", "没有的词"));
        Assert.Equal(0, BaiDuTop.GetSoGouKeyTop("www.demo-site.com", "没有的词"));
        Assert.Equal(0, BaiDuTop.Get360Top("www.demo-site.com", "没有的词"));
        // 数据中为空列表的结果页
        Assert.Equal(0, BaiDuTop.GetPhoneKeyTop("http://www.example-two.com", "示例关键字"));

        // 搜索站连不上：试过几次后给 0，不无限重试
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        // A port that was just freed has no listener, so every request fails to connect. The
        // original proxy is put back in finally.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + StubFixture.FreePort());
        try
        {
            foreach (Func<string, string, int> top in new Func<string, string, int>[] { BaiDuTop.GetKeyTop, BaiDuTop.GetPhoneKeyTop, BaiDuTop.GetSoGouKeyTop, BaiDuTop.Get360Top })
            {
                // Each engine runs on a task with a 20-second wait, so a retry loop that never
                // ends fails the assertion instead of hanging. The method name serves as the
                // failure message.
                Task<int> rank = Task.Run(() => top("www.demo-site.com", "示例网站"));
                Assert.True(rank.Wait(20000), top.Method.Name);
                Assert.Equal(0, rank.Result);
            }
        }
        finally { WebRequest.DefaultWebProxy = proxy; }
    }

    [Fact]
    public void RecordCountsFollowTheRedirectAndAreZeroOrMinusOneWhenAbsent()
    {
        int site;
        // http:// 网址先得到 meta refresh 跳转页，再读“该网站共有”的说法；Site 为结果块数
        Assert.Equal(1520, Key.GetBaiDuRecord("http://www.demo-site.com", out site));
        // The out value site counts result blocks, which is 2 here.
        Assert.Equal(2, site);
        Assert.Equal(0, Key.GetBaiDuRecord("www.nowhere.com", out site));
        Assert.Equal(860, Key.Get360Record("www.demo-site.com"));
        // When a site is absent, GetBaiDuRecord gives 0 but Get360Record gives -1, so callers must
        // tell these two cases apart.
        Assert.Equal(-1, Key.Get360Record("www.nowhere.com"));
    }

    [Fact]
    public void A360IndexIsScrapedWhenTheStoredFigureIsStaleAndPostedBack()
    {
        Assert.Equal(1860, Key.Get360IndexData("示例网站"));
        Assert.Equal(0, Key.Get360IndexData("没有的词"));
        // 平台存的 321 已过期（Time 1）：重新抓取 540 并回传，之后平台直接给出 540
        Assert.Equal(540, Key.Get360Index("示例关键字"));
        Assert.Equal(540, Stored("示例关键字"));
        // 平台没有的关键字：抓取并回传
        Assert.Equal(1860, Key.Get360Index("示例网站"));
        Assert.Equal(1860, Stored("示例网站"));
    }

    /// <summary>平台所存的热度，须为新鲜的（Time 0）</summary>
    private static int Stored(string Word)
    {
        string reply;
        // The time sent with the request is five minutes ahead of now.
        int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
        // Key and Number are each passed through EncryptData.En with the same time value that the
        // form carries. The JSON reply comes back in reply.
        NewC.POST_SITE_DATA_Cookie(AppConfig.Tools_A360Index, "", "", "", false, false, new CookieContainer(), "time=" + time + "&Key=" + EncryptData.En(Word, time) + "&Number=" + EncryptData.En("-10086", time), true, out reply);
        Dictionary<string, object> data = new JsonToDictionary().ToDictionary(reply);
        // A nonzero Time would fail here, so a stale figure can never pass as stored.
        Assert.Equal(0, Convert.ToInt32(data["Time"]));
        return Convert.ToInt32(data["Number"]);
    }
}
