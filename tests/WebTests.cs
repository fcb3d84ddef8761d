/*
 * Covers site management in Web, WebPrefix and IsF5 for the TOKEN user. The class keeps its
 * StubFixture so the last test can point AppConfig.Host and the proxy back at it after running a
 * second stub. Web.Add replies with raw JSON text, which Code parses, while most other calls
 * return ReturnData or bool. Site 1 belongs to someone else, and every edit, pause, delete or F5
 * on it is refused.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using LinkArtifact.Common;
using LinkArtifact.Dal;
using LinkArtifact.Dal.API;
using LinkArtifact.Model;
using Xunit;

public class WebTests : IClassFixture<StubFixture>
{
    private readonly StubFixture Stub;

    public WebTests(StubFixture Stub)
    {
        this.Stub = Stub;
    }

    private static WebInfo NewSite(string Url)
    {
        // SortID 3 is listed as Sort 生活服务 once the site is added.
        return new WebInfo { Name = "新站", Url = Url, KeyList = "新词,二词", WebPrefix = "http://www.", PP_SortList = "", SortID = 3, LinkTime = 30, Price = 20 };
    }

    private static int Code(string Reply)
    {
        // This throws if the reply has no "Code" entry.
        return int.Parse(new JsonToDictionary().ToDictionary(Reply)["Code"].ToString());
    }

    [Fact]
    public void AddIsListedWithKeysAndADuplicateIsRefused()
    {
        List<Control> pager;
        Assert.Equal(1, Code(Web.Add(NewSite("http://www.new-one.com"))));
        List<WebInfo> list = Web.GetList_Old(1, out pager);
        WebInfo added = list.Single(w => w.Url == "http://www.new-one.com");
        Assert.Equal("生活服务", added.Sort);
        Assert.DoesNotContain(list, w => w.ID == 1);
        // The first pager control reports the total, and it matches the list's count on this
        // single page.
        Assert.StartsWith("共" + list.Count + "条", pager[0].Text);
        // Add stores each comma-separated key as its own entry, and Get joins them back into one
        // string.
        Assert.Equal(new[] { "新词", "二词" }, Web.GetKeyList(added.ID).Select(k => k.Key));
        Assert.Equal("新词,二词", Web.Get(added.ID).KeyList);
        // 同域名（不论前缀）、空名称都不通过
        Assert.Equal(0, Code(Web.Add(NewSite("new-one.com"))));
        // A site with an empty name fails validation.
        Assert.Equal(0, Web.YanZ(new WebInfo { Name = "", Url = "http://x.com", KeyList = "", PP_SortList = "" }).Code);
        Assert.Equal(1, Web.YanZ(NewSite("http://www.new-two.com")).Code);
    }

    [Fact]
    public void EditIsSeenByGetAndOnlyTheOwnersSiteIsEdited()
    {
        WebInfo site = Web.Get(4);
        Assert.Equal("演示博客", site.Name);
        Assert.Equal("https://", site.WebPrefix);
        site.Name = "改名博客";
        site.Price = 35;
        site.SortID = 2;
        site.KeyList = "博客,日志";
        Assert.Equal(1, Web.Edit(site).Code);
        WebInfo read = Web.Get(4);
        Assert.Equal("改名博客", read.Name);
        // Changing SortID to 2 makes Sort read 网络科技.
        Assert.Equal("网络科技", read.Sort);
        Assert.Equal("博客,日志", read.KeyList);
        Assert.Equal(35, Web.GetList(1).Single(w => w.ID == 4).Price);
        // 别人的网站、不存在的网站、与别的网站同网址
        site.ID = 1;
        Assert.Equal(0, Web.Edit(site).Code);
        site.ID = 99;
        Assert.Equal(0, Web.Edit(site).Code);
        site.ID = 4;
        site.Url = "http://www.demo-site.com";
        // Moving site 4 onto another site's URL is refused.
        Assert.Equal(0, Web.Edit(site).Code);
    }

    [Fact]
    public void DelRemovesTheSiteAndAMissingSiteIsCodeZero()
    {
        Web.Add(NewSite("http://gone.com"));
        int id = Web.GetList(1).Single(w => w.Url == "http://gone.com").ID;
        Assert.True(Web.Del(id));
        Assert.DoesNotContain(Web.GetList(1), w => w.ID == id);
        // Once a site is deleted, GetKeyList gives null, and Get returns an object with ID 0
        // instead of null.
        Assert.Null(Web.GetKeyList(id));
        Assert.False(Web.Del(id));
        Assert.Equal(0, Web.Get(id).ID);
        // Del returns false both for a site already deleted and for someone else's site.
        Assert.False(Web.Del(1));
    }

    [Fact]
    public void PauseJiankongVerifyAndF5SetTheSitesFlags()
    {
        Assert.True(Web.Pause(3, 1));
        Assert.Equal(1, Web.Get(3).IsPause);
        Assert.True(Web.Pause(3, 0));
        Assert.Equal(0, Web.Get(3).IsPause);
        Assert.True(Web.Jiankong(3, 1));
        Assert.Equal(1, Web.GetList(1).Single(w => w.ID == 3).jiankong);
        // Pausing someone else's site returns false.
        Assert.False(Web.Pause(1, 1));
        Assert.False(Web.GetList(1).Single(w => w.ID == 4).IsTrue);
        Assert.Equal(1, Web.VerifyForMeta(4).Code);
        // VerifyForMeta turns on site 4's IsTrue flag.
        Assert.True(Web.GetList(1).Single(w => w.ID == 4).IsTrue);
        Assert.Equal(0, Web.Verify(99).Code);
        Assert.NotEqual(0, Web.Get(3).LastUpDateTime);
        Assert.Equal(1, Web.F5(3).Code);
        // After F5, LastUpDateTime reads 0 where before it was nonzero.
        Assert.Equal(0, Web.Get(3).LastUpDateTime);
        Assert.Equal(0, Web.F5(1).Code);
    }

    [Fact]
    public void AllWebIDFillsTheAppConfigListsWithTheUsersSites()
    {
        Web.AllWebIDF5 = true;
        // The flag is set before the call, and the call then fills both AppConfig.WebList and
        // AppConfig.AllWebList.
        Web.VoidGetAllWebID();
        Assert.Contains(AppConfig.WebList, w => w.ID == 3);
        Assert.DoesNotContain(AppConfig.WebList, w => w.ID == 5);
        // AllWebList keys combine the name, the URL and the ID in brackets. Site 5 appears here
        // even though WebList leaves it out.
        Assert.Equal(5, AppConfig.AllWebList["演示商城-http://shop-demo.com[5]"]);
        Assert.DoesNotContain(AppConfig.AllWebList.Values, id => id == 1);
    }

    [Fact]
    public void TimeoutsServersPrefixAndTheOtherUsersKeys()
    {
        // Only site 4 is listed as timed out, and no check servers exist in sample.json.
        Assert.Equal(new[] { 4 }, Web.GetTimeoutList());
        Assert.Empty(Web.GetServerList());
        Assert.Null(Web.GetKeyList(1));
        Assert.Equal("http://www.", WebPrefix.Get_Prefix("demo-site.com"));
        Assert.Equal("https://", WebPrefix.Get_Prefix("blog.demo-site.com"));
        // A domain that is not known keeps the prefix it already had.
        Assert.Equal("https://www.", WebPrefix.Get_Prefix("https://www.unknown.org"));
        AppConfig.Token = "WRONG";
        try
        {
            // 令牌无效时回答是 JSON，客户端退回 http://
            Assert.Equal("http://", WebPrefix.Get_Prefix("https://www.unknown.org"));
            // With a wrong token, GetList gives an empty list rather than throwing.
            Assert.Empty(Web.GetList(1));
        }
        finally
        {
            AppConfig.Token = "TOKEN";
        }
    }

    [Fact]
    public void IsF5IsTrueOnlyWhenAListedFileIsNewerAndServersAreListed()
    {
        // sample.json 列出 LinkArtifact.exe 1001，本地为 0.0.0.0
        Assert.True(IsF5.Go());
        // 另起一个替身：列出的版本不比本地新，并列出一个检测服务器
        string data = Path.Combine(Application.StartupPath, "upfiles-old.json");
        File.WriteAllText(data, "{\"Users\":[],\"UpFiles\":[{\"Name\":\"LinkArtifact.exe\",\"Ver\":0},{\"Name\":\"xunit.core.dll\",\"Ver\":293}],\"Servers\":[{\"ID\":1,\"Url\":\"http://check.example.com/\"}]}");
        // The second fixture moves AppConfig.Host, the proxy and the socket config over to its own
        // stub.
        StubFixture old = new StubFixture("upfiles-old.json");
        try
        {
            Assert.False(IsF5.Go());
            Assert.Equal(new[] { "http://check.example.com/" }, Web.GetServerList());
        }
        finally
        {
            old.Dispose();
            // Disposing the second stub does not point the client back at the first, so Host and
            // DefaultWebProxy are set to this class's stub here.
            AppConfig.Host = Stub.Host;
            WebRequest.DefaultWebProxy = new WebProxy(Stub.Host);
            File.Delete(data);
        }
    }
}
