/*
 * Tests the hall listing of other users' sites, the site black list, complaints, and the refusal
 * of bad requests, all against the fixture server. Ids returns the ids on page 1 for a filter and
 * an optional sort. The black-list test deletes every entry it adds, so the hall lists sites 1 and
 * 6 again for the other tests. The last test builds a signed request by hand with a time one
 * minute old and expects it to be refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using LinkArtifact.Common;
using LinkArtifact.Dal.API;
using LinkArtifact.Model;
using Xunit;

public class HallTests : IClassFixture<StubFixture>
{
    private static int[] Ids(HallCondition Info, int BaiDuSrot = -1)
    {
        List<Control> pager;
        // The fourth argument stays 0, and BaiDuSrot -1 leaves the server's default order.
        return Hall.GetList(Info, 1, out pager, 0, BaiDuSrot).Select(w => w.ID).ToArray();
    }

    [Fact]
    public void HallListsOtherUsersSitesFilteredAndSorted()
    {
        List<Control> pager;
        // 自己的网站（3-5）、暂停的 7、网站黑名单中的 2 都不列出
        List<WebInfo> all = Hall.GetList(new HallCondition(), 1, out pager);
        Assert.Equal(new[] { 1, 6 }, all.Select(w => w.ID).OrderBy(i => i));
        Assert.Equal("综合其他", all.Single(w => w.ID == 1).Sort);
        Assert.StartsWith("共2条", pager[0].Text);
        // Sort 0 lists 6 before 1, and sort 1 reverses that order.
        Assert.Equal(new[] { 6, 1 }, Ids(new HallCondition(), 0));
        Assert.Equal(new[] { 1, 6 }, Ids(new HallCondition(), 1));
        Assert.Equal(new[] { 1 }, Ids(new HallCondition { IsOnline = 1 }));
        Assert.Equal(new[] { 6 }, Ids(new HallCondition { MinPR = 4 }));
        Assert.Equal(new[] { 1 }, Ids(new HallCondition { MaxZZBR = 2 }));
        Assert.Equal(new[] { 6 }, Ids(new HallCondition { Key = "three", SortID = 2 }));
        Assert.Equal(new[] { 1 }, Ids(new HallCondition { OutLink = 20 }));
        // No listed site reaches a record count of 6000, so the result is empty.
        Assert.Empty(Ids(new HallCondition { BaiDuRecord = 6000 }));
        Assert.Equal(new[] { 6 }, Hall.GetList(new HallCondition(), 1, out pager, 6).Select(w => w.ID));
    }

    [Fact]
    public void BlackListAddIsListedAndHiddenFromTheHall()
    {
        List<Control> pager;
        Assert.Equal(1, Black.Add(1).Code);
        // Adding the same site again is refused, and so is unknown site 99.
        Assert.Equal(0, Black.Add(1).Code);
        Assert.Equal(0, Black.Add(99).Code);
        Assert.Equal(1, Black.Add_PostList(6).Code);
        // Add_PostList also hides site 6, so together with site 1 nothing is left in the hall.
        Assert.Empty(Ids(new HallCondition()));
        BlackInfo row = Black.Get(1, out pager).Single(b => b.WebID == 1);
        Assert.Equal("示例一", row.WebName);
        Assert.Equal("http://www.example-one.com", row.WebUrl);
        Assert.Equal(1, Black.Del(1).Code);
        Assert.Equal(0, Black.Del(1).Code);
        // Del(6) also removes the entry made by Add_PostList.
        Assert.Equal(1, Black.Del(6).Code);
        Assert.DoesNotContain(Black.Get(1, out pager), b => b.WebID == 1);
        Assert.Equal(new[] { 1, 6 }, Ids(new HallCondition()).OrderBy(i => i));
    }

    [Fact]
    public void ComplaintNeedsAnExistingTargetAndAText()
    {
        Assert.True(Complaints.Add(1, 0, "链接已撤"));
        Assert.True(Complaints.Add(2, 1, "不守约定"));
        Assert.False(Complaints.Add(99, 0, "链接已撤"));
        // A text of only whitespace is refused.
        Assert.False(Complaints.Add(1, 0, " "));
    }

    [Fact]
    public void WrongTokenAndExpiredTimeAreRefused()
    {
        AppConfig.Token = "WRONG";
        try
        {
            Assert.Equal(-1, Black.Add(1).Code);
        }
        finally
        {
            AppConfig.Token = "TOKEN";
        }
        string html;
        // Page and token are encrypted with the same time that is sent in clear; a time one minute
        // old is refused with Code -1.
        int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(-1));
        string data = "time=" + time + "&page=" + EncryptData.En("1", time) + "&token=" + EncryptData.En(AppConfig.Token, time);
        NewC.POST_SITE_DATA_Cookie(AppConfig.BlackList_Get, AppConfig.BlackList_Get, "", "", false, false, new CookieContainer(), data, true, out html, 30000);
        Assert.Equal("-1", new JsonToDictionary().ToDictionary(html)["Code"].ToString());
    }
}
