/*
 * Adds site 2 to user 1's black list through BlackUser and finds it on page 2, with the site's
 * name and URL joined in. Deleting it removes it from the list, and a second Del of the same site
 * is refused.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LinkArtifact.Common;
using LinkArtifact.Dal.API;
using LinkArtifact.Model;
using Xunit;

public class BlackUserTests : IClassFixture<StubFixture>
{
    [Fact]
    public void AddIsListedWithSiteAndDelRemovesIt()
    {
        List<Control> pager;
        Assert.Equal(1, BlackUser.Add(2).Code);
        // 样例中用户 1 已有 12 行（每页 10 行），新加的一行在第 2 页
        List<BlackInfo> list = BlackUser.Get(2, out pager);
        BlackInfo row = list.Single(b => b.WebID == 2);
        Assert.Equal("示例二", row.WebName);
        Assert.Equal("http://www.example-two.com", row.WebUrl);
        Assert.Equal("控件面板", pager[1].Name);
        Assert.Equal(1, BlackUser.Del(2).Code);
        Assert.DoesNotContain(BlackUser.Get(2, out pager), b => b.WebID == 2);
        Assert.Equal(0, BlackUser.Del(2).Code);
    }
}
