/*
 * Walks the link-trading flow through UB, an alias for LinkArtifact.Dal.API.UrlBuy. The buyer is
 * user 1 on TOKEN, and AsSeller switches in user 2. A task is added, paid from the buyer's
 * balance, applied for by a seller site, passed by the buyer and confirmed by the seller. The link
 * then shows in the buyer's manage list and in the seller's Get_WZZ list. Balance parses a number
 * out of a reply message, so each charge is checked as an exact difference. The stub is shared
 * across the class, so each test creates its own task on a distinct URL and finds it again by that
 * URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LinkArtifact.Common;
using LinkArtifact.Dal;
using LinkArtifact.Model.UrlBuy.Buy;
using Xunit;
using UB = LinkArtifact.Dal.API.UrlBuy;

// 链接交易：买方 user 1（TOKEN），卖方 user 2（TOKEN2）
public class UrlBuyTests : IClassFixture<StubFixture>
{
    /// <summary>
    /// TOKEN is restored in finally even when an assertion inside Do throws, so a failure never
    /// leaves later tests acting as the seller.
    /// </summary>
    static void AsSeller(Action Do)
    {
        AppConfig.Token = "TOKEN2";
        try { Do(); }
        finally { AppConfig.Token = "TOKEN"; }
    }

    static double Balance()
    {
        // GetPrice carries the balance as text in Msg. A Msg that is not a number makes
        // double.Parse throw.
        return double.Parse(UB.Manage.GetPrice().Msg);
    }

    /// <summary>买方发布一个要求教育类、爱站权重 1 的任务，返回任务ID</summary>
    static int AddTask(string Url, string Keys, int Price, int Number, int Month)
    {
        // Only the URL, keys, price, number and month vary between callers. The other criteria are
        // fixed.
        ManageInfo info = new ManageInfo { Title = "任务" + Url, Desc = "", BaiDuRecord = 100, BR = 1, BRStatus = 1, OutLink = 50, Price = Price, Number = Number, Month = Month };
        Assert.Equal(1, UB.Task.Add(info, Url, Keys, "教育").Code);
        // Add returns only a code, so the ID is looked up by URL. Each URL must therefore be
        // unique within the class.
        return UB.Manage.GetList().Single(t => t.Url == Url).ID;
    }

    [Fact]
    public void CartPutInMakesATaskOfTheCart()
    {
        Assert.Equal(1, UB.Cart.Add("1,2").Code);
        // A site that is already in the cart is refused with Code 0.
        Assert.Equal(0, UB.Cart.Add("1").Code);
        Assert.Equal("示例一", UB.Cart.Get().Single(w => w.WebID == 1).Title);
        Assert.Equal(1, UB.Cart.Del("2").Code);
        Assert.Equal(new[] { 1 }, UB.Cart.Get().Select(w => w.WebID));
        // PutIn turns the one remaining cart site into a task for the given URL and empties the
        // cart. Number and ApplyNumber are both 1, which matches that single site.
        Assert.Equal(1, UB.Cart.PutIn("1", 2, "http://www.cart-buyer.com", "购物").Code);
        Assert.Empty(UB.Cart.Get());
        ManageInfo task = UB.Manage.GetList().Single(t => t.Url == "http://www.cart-buyer.com");
        Assert.Equal("0", task.Status);
        Assert.Equal(1, task.Number);
        Assert.Equal(1, task.ApplyNumber);
        // 卖方接下买方选中的网站（待接 -> 待上链）
        Assert.Equal(1, UB.Task.Pay(task.ID).Code);
        AsSeller(() => Assert.Equal(1, UB.Task.ApplyTask(task.ID, "1").Code));
        int max;
        List<Control> pager;
        // The third argument to GetManageList filters the links. Under 1 the list is empty, while
        // under 0 it holds the seller's site with Status "0".
        Assert.Empty(UB.Manage.GetManageList("http://www.cart-buyer.com", 1, 1, out pager, out max));
        Web link = UB.Manage.GetManageList("http://www.cart-buyer.com", 1, 0, out pager, out max).Single();
        Assert.Equal("0", link.Status);
        Assert.Equal(10002, link.QQ);
    }

    [Fact]
    public void PayChargesTheBalanceAndIsLogged()
    {
        double before = Balance();
        int id = AddTask("http://www.pay-buyer.com", "付费", 10, 2, 3);
        Assert.Equal(1, UB.Task.Pay(id).Code);
        // The charge of 60 equals 10 × 2 × 3, the price, number and months passed to AddTask.
        Assert.Equal(before - 60, Balance());
        // Paying the same task again gives Code 0 and takes no further charge.
        Assert.Equal(0, UB.Task.Pay(id).Code);
        List<Control> pager;
        PriceLog log = UB.Log.PriceList(0, 0, 2, 1, "任务" + id + "】", out pager).Single();
        Assert.Equal(60, log.Price);
        // The balance in the log equals the balance after the charge.
        Assert.Equal(before - 60, log.Balance);
        Assert.Equal("[任务" + id + "]支付", log.Memo);
        Assert.Empty(UB.Log.PriceList(0, 1600000000, 2, 1, "任务" + id + "】", out pager));
        // Even with no rows, pager is filled and keeps its 控件面板 control.
        Assert.Equal("控件面板", pager[1].Name);
        // 余额不足：不扣款，任务仍待支付
        int big = AddTask("http://www.big-buyer.com", "贵", 1000, 5, 1);
        // This task costs 1000 × 5 × 1 = 5000, more than the balance left, so Pay gives Code 0 and
        // the balance stays where it was.
        Assert.Equal(0, UB.Task.Pay(big).Code);
        Assert.Equal(before - 60, Balance());
    }

    [Fact]
    public void SellerAppliesBuyerPassesAndTheLinkGoesLive()
    {
        int id = AddTask("http://www.hall-buyer.com", "大厅", 20, 1, 1);
        List<Control> pager;
        // Before the task is paid, the seller sees nothing to apply for.
        AsSeller(() => Assert.Empty(UB.Task.GetOkApplyList(id)));
        Assert.Equal(1, UB.Task.Pay(id).Code);
        double seller = 0;
        AsSeller(() =>
        {
            seller = Balance();
            Assert.Equal(new[] { id }, UB.Task.GetOkApplyList(id));
            // The task is offered when listing for site 1 but not for site 2, and an application
            // from site 2 is refused below.
            Assert.Contains(UB.Web.GetByWebList(1, 1, 0, 0, 0, 0, 0, 0, 0, out pager), t => t.ID == id);
            Assert.DoesNotContain(UB.Web.GetByWebList(2, 1, 0, 0, 0, 0, 0, 0, 0, out pager), t => t.ID == id);
            Assert.Equal(0, UB.Task.ApplyTask(id, "2").Code);
            Assert.Equal(1, UB.Task.ApplyTask(id, "1").Code);
            // Once site 1 has applied, the task leaves its applicable list. RevocationApply
            // withdraws the application, so the same site can apply again.
            Assert.Empty(UB.Task.GetOkApplyList(id));
            Assert.Equal(1, UB.Task.RevocationApply(id).Code);
            Assert.Equal(1, UB.Task.ApplyTask(id, "1").Code);
        });
        int max;
        // On the buyer's side, the pending application shows with Status "4" under filter 1.
        Assert.Equal("4", UB.Manage.GetManageList("http://www.hall-buyer.com", 1, 1, out pager, out max).Single().Status);
        Assert.Equal(1, UB.Task.Pass(id).Code);
        AsSeller(() =>
        {
            Assert.Equal(1, UB.Task.OkOrNo(id, 0, "").Code);
            Assert.Equal(1, UB.Task.OkOrNo(id, 1, "大厅").Code);
            // After both OkOrNo calls, the seller's balance has risen by the task price of 20.
            Assert.Equal(seller + 20, Balance());
            Assert.Contains(UB.Web.Get_WZZ(2), w => w.ListID == id && w.Key == "大厅");
        });
        // Under filter 2, the live link shows No 1 and Ok 1.
        Web live = UB.Manage.GetManageList("http://www.hall-buyer.com", 1, 2, out pager, out max).Single();
        Assert.Equal(1, live.No);
        Assert.Equal(1, live.Ok);
        // 续费按进行中的投放计价
        double before = Balance();
        Assert.Equal(1, UB.Task.Renewals(id, 2).Code);
        // The renewal of 40 equals 20 × 1 live placement × 2 months. The export then shows Month
        // 3, which is the original 1 plus 2.
        Assert.Equal(before - 40, Balance());
        Assert.Equal(3, UB.Manage.ExportOkList("http://www.hall-buyer.com").Single().Month);
    }

    [Fact]
    public void SellerGivesUpATakenTask()
    {
        int id = AddTask("http://www.refuse-buyer.com", "弃接", 20, 1, 1);
        // Setup only. The codes for this path are already asserted in the test above.
        UB.Task.Pay(id);
        AsSeller(() => UB.Task.ApplyTask(id, "1"));
        UB.Task.Pass(id);
        AsSeller(() =>
        {
            Assert.Equal(1, UB.Task.RefuseTask(id).Code);
            Assert.Equal(0, UB.Task.RefuseTask(id).Code);
            // After the seller gives up, the task is offered to the seller again. A second refusal
            // gives Code 0.
            Assert.Equal(new[] { id }, UB.Task.GetOkApplyList(id));
        });
    }

    [Fact]
    public void LinkCallsChangeWhatTheManageListShows()
    {
        int max;
        List<Control> pager;
        // The link is fetched again on every call, so each assertion sees the state after the
        // preceding call.
        Func<Web> link = () => UB.Manage.GetManageList("http://www.buyer-two.com", 1, 0, out pager, out max).Single(w => w.TKID == 3);
        Assert.Equal(1, UB.Monitor.Go(3, 1).Code);
        Assert.Equal(1, link().Ok);
        Assert.Equal(1, UB.Task.SetUrge(3).Code);
        Assert.True(link().Urge > 0);
        Assert.Equal(1, link().Auto);
        Assert.Equal(1, UB.Task.SetAutoRenewalsStatus(2, 0).Code);
        Assert.Equal(0, link().Auto);
        Assert.Equal(1, UB.Task.ResetDetect(3).Code);
        // ResetDetect clears the Ok flag that Monitor.Go set earlier.
        Assert.Equal(0, link().Ok);
        Assert.Equal(1, UB.Task.EndTask(3).Code);
        Assert.Equal("2", link().Status);
        // Ending a task that has already ended gives Code 0. After that, Monitor.Go on it is
        // refused, yet No reads 1.
        Assert.Equal(0, UB.Task.EndTask(3).Code);
        Assert.Equal(0, UB.Monitor.Go(3, 0).Code);
        Assert.Equal(1, link().No);
        // An unknown ID gives Code 0.
        Assert.Equal(0, UB.Task.F5(99).Code);
        // 卖方不能操作买方的投放
        AsSeller(() => Assert.Equal(0, UB.Task.SetUrge(3).Code));
    }

    [Fact]
    public void EditStopAndDeleteATask()
    {
        int id = AddTask("http://www.edit-buyer.com", "编辑", 20, 1, 1);
        Assert.Equal(1, UB.Task.Edit(id, 10, 2, 2, 40, "医疗", "改", "改后", "描述").Code);
        ManageInfo task = UB.Manage.GetList().Single(t => t.ID == id);
        Assert.Equal("改后", task.Title);
        Assert.Equal("医疗", task.SortList);
        Assert.Equal(2, task.BR);
        // Stopping an unpaid task is refused. After Pay, StopTask sets Status "2" and
        // StopTaskAsString sets Status "3".
        Assert.Equal(0, UB.Task.StopTask(id).Code);
        UB.Task.Pay(id);
        Assert.Equal(1, UB.Task.StopTask(id).Code);
        Assert.Equal("2", UB.Manage.GetList().Single(t => t.ID == id).Status);
        Assert.Equal(1, UB.Task.StopTaskAsString(id).Code);
        Assert.Equal("3", UB.Manage.GetList().Single(t => t.ID == id).Status);
        Assert.Equal(1, UB.Task.DelInfo(id).Code);
        Assert.DoesNotContain(UB.Manage.GetList(), t => t.ID == id);
        // Editing a deleted task gives Code 0.
        Assert.Equal(0, UB.Task.Edit(id, 0, 0, 0, 0, "", "", "", "").Code);
        // The seller cannot delete the buyer's task 1.
        AsSeller(() => Assert.Equal(0, UB.Task.DelInfo(1).Code));
    }

    [Fact]
    public void TaskSitesAndKeysForTheBuyer()
    {
        // A task can be added with empty keys and an empty category.
        Assert.Equal(1, UB.Task.Add(new ManageInfo { Title = "无词", Desc = "", Price = 5, Number = 1, Month = 1 }, "http://www.nokey-buyer.com", "", "").Code);
        UB.Task.GetLinkList();
        List<string> urls = AppConfig.UrlBuyTaskWebList.Rows.Cast<System.Data.DataRow>().Select(d => d["Url"].ToString()).ToList();
        // GetLinkList fills AppConfig.UrlBuyTaskWebList, whose first row is the 所有数据 entry placed
        // ahead of the URLs.
        Assert.Equal("所有数据", urls[0]);
        Assert.Contains("http://www.buyer-demo.com", urls);
        Assert.Contains("http://www.nokey-buyer.com", urls);
        var keys = UB.Task.GetWebUrlAndKey();
        Assert.Equal("示例,演示", keys.First(w => w.Url == "http://www.buyer-demo.com").KeyList);
        // A task without keys gives an empty string, not null.
        Assert.Equal("", keys.Single(w => w.Url == "http://www.nokey-buyer.com").KeyList);
        int max;
        List<Control> pager;
        Assert.Empty(UB.Manage.GetManageList("http://www.nokey-buyer.com", 1, 0, out pager, out max));
        Assert.Equal(0, max);
        // An empty manage list still sets max to 0 and returns a non-null pager.
        Assert.NotNull(pager);
    }

    [Fact]
    public void SellListRewritesFullRangesToNoBound()
    {
        List<Control> pager;
        // 外链 100 即不限：示例二有 160 个外链
        Func<Web_GetShellListMode> all = () => new Web_GetShellListMode { Key = "", SortList = "", MinBR = 0, MaxBR = 10, MinBaiduRecord = 0, Outlink = 100, Page = 1 };
        // The results are sorted before comparing, since the order is not part of the contract. BR
        // 0 to 10 and MinBaiduRecord 0 leave the range open.
        Assert.Equal(new[] { 1, 2, 3 }, UB.Web.GetSellList(all(), out pager).Select(w => w.WebID).OrderBy(i => i));
        Web_GetShellListMode narrow = all();
        narrow.MinBR = 2;
        narrow.MinBaiduRecord = 100;
        narrow.Outlink = 30;
        // Raising MinBR to 2 and MinBaiduRecord to 100 and lowering Outlink to 30 leaves only site
        // one, which has OnTime 365.
        Web one = UB.Web.GetSellList(narrow, out pager).Single();
        Assert.Equal("http://www.example-one.com", one.Url);
        Assert.Equal(365, one.OnTime);
        Web_GetShellListMode gray = all();
        gray.MGKey = 1;
        gray.SortList = "医疗,财经";
        // Setting MGKey 1 with two categories in SortList leaves only site 2.
        Assert.Equal(2, UB.Web.GetSellList(gray, out pager).Single().WebID);
        gray.Key = "没有这个";
        // A key that matches nothing gives an empty list, while pager is still set.
        Assert.Empty(UB.Web.GetSellList(gray, out pager));
        Assert.NotNull(pager);
    }

    [Fact]
    public void SellerSitesPriceWithdrawAndOrders()
    {
        AsSeller(() =>
        {
            Assert.Equal(1, UB.Web.SetUrlBuyPrice(15, 2, 1).Code);
            // Site 3 is not among the seller's sites 1 and 2 listed next, so pricing it gives Code
            // 0. The first argument is the price, as sites[1] shows 15.
            Assert.Equal(0, UB.Web.SetUrlBuyPrice(15, 3, 0).Code);
            var sites = UB.Web.GetWebList();
            Assert.Equal(new[] { 1, 2 }, sites.Select(w => w.ID));
            Assert.Equal(15, sites[1].Price);
            Assert.Equal(0, sites[1].PR);
            Assert.Equal(4, sites[0].PR);
            Assert.Equal(10, sites[1].EarnPrice);
            double before = Balance();
            // A withdrawal larger than the balance is refused. Withdrawing 5 lowers the balance by
            // exactly 5.
            Assert.Equal(0, UB.Web.Withdraw(before + 1, "支付宝").Code);
            Assert.Equal(1, UB.Web.Withdraw(5, "支付宝").Code);
            Assert.Equal(before - 5, Balance());
            List<Control> pager;
            Assert.Equal("[提现]支付宝", UB.Log.PriceList(0, 0, 3, 1, "", out pager).First().Memo);
            Web done = UB.Web.Get_WZZ(4).Single();
            Assert.Equal(2, done.TKID);
            Assert.Equal(10, done.EarnPrice);
            Web all = UB.Web.Get_WZZ(1).Single(w => w.TKID == 1);
            Assert.Equal("示例任务", all.Title);
            Assert.Equal(3, all.Number);
            Assert.Equal(2, all.Pass);
        });
        // This runs as the buyer and its return is not checked. The sell list filtered by Status 2
        // then holds site 2.
        UB.Web.SetStatus_Lost(2);
        List<Control> p;
        Assert.Equal(2, UB.Web.GetSellList(new Web_GetShellListMode { Key = "", SortList = "", MaxBR = 10, Outlink = 100, Page = 1, Status = 2 }, out p).Single().WebID);
    }

    [Fact]
    public void UserNameForUrlAndRepliesWithoutCode()
    {
        Assert.Equal("other", LinkArtifact.Dal.API.User.GetUserNameForUrl("http://www.example-one.com/").Msg);
        // A URL without an owner gives an empty Msg.
        Assert.Equal("", LinkArtifact.Dal.API.User.GetUserNameForUrl("http://www.nobody.com").Msg);
        // 回复不是平台的 JSON：ReturnData 调用给 Code -1，Monitor.Go 没有 try 而抛出
        string host = AppConfig.Host;
        // The extra path segment makes every reply something other than platform JSON. Host is
        // restored in finally.
        AppConfig.Host = host + "/none";
        try
        {
            ReturnData ret = UB.Task.Pay(1);
            Assert.Equal(-1, ret.Code);
            Assert.NotEmpty(ret.Msg);
            Assert.Equal(-1, UB.Cart.Add("1").Code);
            Assert.Empty(UB.Task.GetOkApplyList(1));
            Assert.Throws<KeyNotFoundException>(() => UB.Monitor.Go(1, 0));
        }
        finally
        {
            AppConfig.Host = host;
        }
    }
}
