/*
 * Tests friend-link applications through Apply against the fixture server. List reads page 1 of
 * one status for one site. As these tests show, status 1 is pending, 0 is passed and 2 is refused.
 * AddSite changes AppConfig.Token and does not set it back, so its caller must restore "TOKEN",
 * which the first test does in finally.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LinkArtifact.Common;
using LinkArtifact.Dal;
using LinkArtifact.Dal.API;
using LinkArtifact.Model;
using Xunit;

// 友链申请：用户 1 的网站 50 与用户 2 的网站 1、2（sample.json），及测试经 Web.Add 添加的网站
public class ApplyTests : IClassFixture<StubFixture>
{
    static List<ApplyInfo> List(int Status, int WebID = 50)
    {
        List<Control> pager; int count;
        // The pager controls and the total count are thrown away; only the rows are returned.
        return Apply.GetList(Status, 1, WebID, out pager, out count);
    }

    /// <summary>以令牌 Token 的用户经 Web.Add 添加网站，返回它的 ID</summary>
    static int AddSite(string Token, string Url, string Keys)
    {
        AppConfig.Token = Token;
        // The result of Web.Add is not checked. The new site is found afterwards by its URL.
        Web.Add(new WebInfo { Name = "新站", Url = Url, KeyList = Keys, WebPrefix = "http://www.", PP_SortList = "", SortID = 1, LinkTime = 30, Price = 20 });
        List<Control> pager;
        // Single throws unless the URL appears exactly once in page 1 of the acting user's list.
        return Web.GetList_Old(1, out pager).Single(w => w.Url == Url).ID;
    }

    [Fact]
    public void PostBetweenAddedSitesIsListedForBothAndPassedWithTheOthersKey()
    {
        try
        {
            int b = AddSite("TOKEN2", "http://www.travel-b.com", "旅行攻略");
            int bKey = Web.GetKeyList(b).Single().ID;
            int a = AddSite("TOKEN", "http://www.shoes-a.com", "跑步鞋,运动服");
            // Site a has two comma-separated keywords; the first one is used for the application.
            int aKey = Web.GetKeyList(a).First().ID;
            Assert.Equal(1, Apply.Post(a, b, aKey, "换首页").Code);
            // A second Post between the same two sites is refused.
            Assert.Equal(0, Apply.Post(a, b, aKey, "再来").Code);
            Assert.Equal(1, Apply.SuperPost(a, 1, aKey, "").Code);
            List<Control> pager; int count;
            List<ApplyInfo> list = Apply.GetList(1, 1, a, out pager, out count);
            ApplyInfo sent = list.Single(x => x.ToWebID == b);
            // A plain Post has Sort 0; the SuperPost row checked below has Sort 1.
            Assert.Equal(new object[] { "跑步鞋", "http://www.shoes-a.com", "http://www.travel-b.com", "10001", "10002", "换首页", 0, 2 },
                new object[] { sent.Key, sent.Url, sent.ToUrl, sent.QQ, sent.ToQQ, sent.UserData, sent.Sort, sent.ToUserID });
            Assert.Equal(1, list.Single(x => x.ToWebID == 1).Sort);
            // The count output matches the number of rows on the single page returned.
            Assert.Equal(list.Count, count);
            Assert.Equal("控件面板", pager[1].Name);
            // 别人的网站、不存在的网站、别的网站的关键词
            Assert.Equal(0, Apply.Post(1, b, 5, "").Code);
            Assert.Equal(0, Apply.Post(a, 999, aKey, "").Code);
            Assert.Equal(0, Apply.SuperPost(a, 2, bKey, "").Code);

            AppConfig.Token = "TOKEN2";
            // Under site b's owner the same application shows as pending for b.
            Assert.Equal(sent.ID, List(1, b).Single().ID);
            // Passing with the applicant's keyword id is refused; it must be the receiving site's
            // keyword.
            Assert.Equal(0, Apply.PassOrNoPass(sent.ID, 0, aKey).Code);
            // On success Msg is an anchor to the applicant's URL, with the applicant's keyword as
            // its text.
            Assert.Equal("<a href=\"http://www.shoes-a.com\" target=\"_blank\">跑步鞋</a>", Apply.PassOrNoPass(sent.ID, 0, bKey).Msg);
            Assert.Equal("旅行攻略", List(0, b).Single().ToKey);
        }
        finally { AppConfig.Token = "TOKEN"; }
    }

    [Fact]
    public void PassedAndRefusedMoveToTheirLists()
    {
        // Second argument 0 passes application 1, using keyword id 4.
        Assert.Equal(1, Apply.PassOrNoPass(1, 0, 4).Code);
        Assert.DoesNotContain(List(1), a => a.ID == 1);
        ApplyInfo passed = List(0).Single(a => a.ID == 1);
        Assert.True(passed.Online);
        Assert.Equal("演示关键词", passed.ToKey);
        Assert.Contains(Apply.GetApplyList(1, 50), w => w.ID == 1 && w.Name == "示例一" && w.Url == "http://www.example-one.com");

        // Second argument 1 refuses; the application then appears under status 2 and is offline.
        Assert.Equal(1, Apply.PassOrNoPass(2, 1, 0).Code);
        Assert.DoesNotContain(List(1), a => a.ID == 2);
        Assert.False(List(2).Single(a => a.ID == 2).Online);
        // 已处理、不存在
        Assert.Equal(0, Apply.PassOrNoPass(2, 0, 4).Code);
        Assert.Equal(0, Apply.PassOrNoPass(999, 0, 4).Code);
    }

    [Fact]
    public void DelRemovesFromList()
    {
        Assert.Contains(List(0), a => a.ID == 3 && a.Online);
        // A second Del of the same id is refused.
        Assert.Equal(1, Apply.Del(3).Code);
        Assert.DoesNotContain(List(0), a => a.ID == 3);
        Assert.Equal(0, Apply.Del(3).Code);
    }
}
