/*
 * Runs the Post, Push, AD and GetVipPrice calls against the stub that StubFixture starts, acting
 * as user 1 on site 50. Each write is checked by reading page 1 again through List. The fixture is
 * shared by the whole class, so rows that one test adds, edits or deletes stay in place for the
 * tests that follow.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LinkArtifact.Common;
using LinkArtifact.Dal.API;
using LinkArtifact.Model;
using Xunit;

// 外推排名项目（用户 1 的网站 50），通知、公告与 VIP 价格
public class PostTests : IClassFixture<StubFixture>
{
    /// <summary>
    /// Discards the pager and count out-values. It is used after a write to re-read page 1 of site
    /// 50.
    /// </summary>
    static List<PassInfo> List()
    {
        List<Control> pager; int count;
        return Post.GetList(50, 1, out pager, out count);
    }

    [Fact]
    public void GetListJoinsSiteAndAddWaiBuLinkIsListed()
    {
        List<Control> pager; int count;
        List<PassInfo> list = Post.GetList(50, 1, out pager, out count);
        Assert.Equal(list.Count, count);
        // The pager holds at least two controls, and the second one is named 控件面板.
        Assert.Equal("控件面板", pager[1].Name);
        PassInfo one = list.Single(p => p.ID == 1);
        Assert.Equal(new object[] { "演示站", "10001", "10002", 2, "http://www.example-one.com", true, true },
            new object[] { one.z_WebList_Name, one.QQ, one.ToQQ, one.UserID, one.ToUrl, one.Online, one.ToOnline });
        // Row 4 exists in the stub data but must not appear in site 50's list.
        Assert.DoesNotContain(list, p => p.ID == 4);

        Assert.Equal(1, Post.AddWaiBuLink(50, "http://www.partner.com", "演示关键词", "合作站").Code);
        // AddWaiBuLink returns only a code, so the new row is found by its target URL.
        PassInfo added = List().Single(p => p.ToUrl == "http://www.partner.com");
        Assert.Equal(new object[] { "演示关键词", "合作站", "http://www.demo-site.com" }, new object[] { added.Key, added.ToKey, added.Url });
        // Adding to site 1 is refused with Code 0. WebTests shows that site 1 is not this token
        // user's site.
        Assert.Equal(0, Post.AddWaiBuLink(1, "http://www.partner.com", "a", "b").Code);
    }

    [Fact]
    public void RevocationAndUpLinkEditTheRow()
    {
        Assert.Equal(1, Post.RevocationLink(2, "对方已加回").Code);
        PassInfo two = List().Single(p => p.ID == 2);
        Assert.True(two.ToOnline);
        Assert.Equal("对方已加回", two.Memo);
        Assert.Equal(1, Post.UpLink(1).Code);
        Assert.True(List().Single(p => p.ID == 1).LastUpTime > 1700000000);
        // 别人的、不存在的
        Assert.Equal(0, Post.UpLink(4).Code);
        // An ID that does not exist gives Code 0 even with an empty memo.
        Assert.Equal(0, Post.RevocationLink(999, "").Code);
    }

    [Fact]
    public void DelRemovesFromList()
    {
        Assert.Equal(1, Post.Del(3).Code);
        Assert.DoesNotContain(List(), p => p.ID == 3);
        // Deleting the same ID a second time gives Code 0, because the row is already gone.
        Assert.Equal(0, Post.Del(3).Code);
    }

    [Fact]
    public void NoticesAdsAndVipPrices()
    {
        // The assertion compares the sequence in order, so ID 2 must come before ID 1.
        Assert.Equal(new[] { 2, 1 }, Push.GetList().Select(p => p.ID));
        Assert.Equal(new[] { "置顶公告", "新手指南" }, AD.GetApplyTask().Select(b => b.Title));
        // Get returns nothing that is checked here. It fills AppConfig.VipPrice, which is read
        // only after the call.
        GetVipPrice.Get();
        VipPrice month = AppConfig.VipPrice.First();
        Assert.Equal(new[] { "月度会员", "30", "20", "200" }, new[] { month.Name, month.OldPrice, month.Price, month.Point });
        Assert.Equal(2, AppConfig.VipPrice.Count);
    }
}
