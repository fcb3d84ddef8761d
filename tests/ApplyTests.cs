using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LinkArtifact.Dal;
using LinkArtifact.Dal.API;
using LinkArtifact.Model;
using Xunit;

// 友链申请：用户 1 的网站 50 与用户 2 的网站 1、2（sample.json）
public class ApplyTests : IClassFixture<StubFixture>
{
    static List<ApplyInfo> List(int Status, int WebID = 50)
    {
        List<Control> pager; int count;
        return Apply.GetList(Status, 1, WebID, out pager, out count);
    }

    [Fact]
    public void PostAndSuperPostAreListedAsApplications()
    {
        Assert.Equal(1, Apply.Post(50, 2, 1, "换首页").Code);
        Assert.Equal(0, Apply.Post(50, 2, 1, "再来").Code);
        Assert.Equal(1, Apply.SuperPost(50, 1, 1, "").Code);
        List<Control> pager; int count;
        List<ApplyInfo> list = Apply.GetList(1, 1, 50, out pager, out count);
        ApplyInfo sent = list.Single(a => a.WebID == 50 && a.ToWebID == 2);
        Assert.Equal(new object[] { "演示关键词", "http://www.demo-site.com", "http://www.example-two.com", "10001", "10002", "换首页", 0, 2 },
            new object[] { sent.Key, sent.Url, sent.ToUrl, sent.QQ, sent.ToQQ, sent.UserData, sent.Sort, sent.ToUserID });
        Assert.Equal(1, list.Single(a => a.ToWebID == 1).Sort);
        Assert.Equal(list.Count, count);
        Assert.Equal("控件面板", pager[1].Name);
        Assert.DoesNotContain(List(1, 2), a => a.WebID == 1);
        // 别人的网站、不存在的网站、别的网站的关键词
        Assert.Equal(0, Apply.Post(1, 2, 2, "").Code);
        Assert.Equal(0, Apply.Post(50, 999, 1, "").Code);
        Assert.Equal(0, Apply.SuperPost(50, 2, 3, "").Code);
    }

    [Fact]
    public void PassedAndRefusedMoveToTheirLists()
    {
        ReturnData pass = Apply.PassOrNoPass(1, 0, 1);
        Assert.Equal(1, pass.Code);
        Assert.Equal("<a href=\"http://www.example-one.com\" target=\"_blank\">示例关键词</a>", pass.Msg);
        Assert.DoesNotContain(List(1), a => a.ID == 1);
        ApplyInfo passed = List(0).Single(a => a.ID == 1);
        Assert.True(passed.Online);
        Assert.Equal("演示关键词", passed.ToKey);
        Assert.Contains(Apply.GetApplyList(1, 50), w => w.ID == 1 && w.Name == "示例一" && w.Url == "http://www.example-one.com");

        Assert.Equal(1, Apply.PassOrNoPass(2, 1, 0).Code);
        Assert.DoesNotContain(List(1), a => a.ID == 2);
        Assert.False(List(2).Single(a => a.ID == 2).Online);
        // 已处理、不存在
        Assert.Equal(0, Apply.PassOrNoPass(2, 0, 1).Code);
        Assert.Equal(0, Apply.PassOrNoPass(999, 0, 1).Code);
    }

    [Fact]
    public void DelRemovesFromList()
    {
        Assert.Contains(List(0), a => a.ID == 3 && a.Online);
        Assert.Equal(1, Apply.Del(3).Code);
        Assert.DoesNotContain(List(0), a => a.ID == 3);
        Assert.Equal(0, Apply.Del(3).Code);
    }
}
