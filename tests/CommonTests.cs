// LinkArtifact.Common 中各接口所依赖的规则：JSON 转字典、截取文本、时间戳、分页按键。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LinkArtifact.Common;
using Xunit;

public class CommonTests
{
    [Fact]
    public void JsonToDictionaryGivesListsOfRowsBoolsAndEmptyForNonJson()
    {
        // Numbers come back as int, true and false as bool, and arrays of objects as lists of row
        // dictionaries.
        Dictionary<string, object> d = new JsonToDictionary().ToDictionary("{\"Code\":1,\"IsVip\":true,\"IsPay\":false,\"List\":[{\"ID\":1},{\"ID\":2}],\"Empty\":[]}");
        Assert.Equal(1, (int)d["Code"]);
        Assert.True((bool)d["IsVip"]);
        Assert.False((bool)d["IsPay"]);
        Assert.Equal(new[] { 1, 2 }, ((List<Dictionary<string, object>>)d["List"]).Select(x => (int)x["ID"]));
        // 空数组同样可按行列表读取（各 Dal 列表在没有数据时如此）
        Assert.Empty((List<Dictionary<string, object>>)d["Empty"]);
        // Text that is not a JSON object gives an empty dictionary instead of an exception; this
        // includes a top-level array and the empty string.
        Assert.Empty(new JsonToDictionary().ToDictionary("www.example.com"));
        Assert.Empty(new JsonToDictionary().ToDictionary("[1,2]"));
        Assert.Empty(new JsonToDictionary().ToDictionary(""));
    }

    [Fact]
    public void GetStringCutsBetweenMarkersAndReadsKeyValue()
    {
        Assert.Equal("标题", NewC.GetString("<title>标题</title>", "<title>", "</title>", false));
        // The last flag true ignores case; with false, an exact-case mismatch gives "".
        Assert.Equal("x", NewC.GetString("<TITLE>x</TITLE>", "<title>", "</title>", true));
        Assert.Equal("", NewC.GetString("<TITLE>x</TITLE>", "<title>", "</title>", false));
        // A missing end marker gives "" rather than the rest of the text.
        Assert.Equal("", NewC.GetString("<title>x", "<title>", "</title>", false));
        // The extra argument 2 takes the text between the second pair of markers.
        Assert.Equal("2", NewC.GetString("[1][2]", "[", "]", false, 2));
        string request = "Token[TOKEN],ID[15],Type[Record],Code[-100]";
        // The two-argument form reads Name[value] pairs; an absent name gives "".
        Assert.Equal("15", NewC.GetString(request, "ID"));
        Assert.Equal("-100", NewC.GetString(request, "Code"));
        Assert.Equal("", NewC.GetString("Token[TOKEN]", "Code"));
    }

    [Fact]
    public void TimeStampIsUnixSecondsAndRoundTrips()
    {
        DateTime t = new DateTime(2023, 11, 15, 8, 30, 5);
        // Converting to seconds and back returns the same local time, to the second.
        Assert.Equal(t, NewC.GetTime(NewC.ConvertDateTimeInt(t).ToString()));
        // 替身以 UTC 秒判断请求是否过期
        Assert.InRange(NewC.ConvertDateTimeInt(DateTime.Now) - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);
    }

    [Fact]
    public void ShowPageGivesTotalsAndPagerPanel()
    {
        // Page 3 of 95 rows gives a total label plus the pager panel.
        List<Control> list = new ShowPage().Show(3, 95, 0);
        Assert.Equal(2, list.Count);
        Assert.IsType<Label>(list[0]);
        Panel pan = Assert.IsType<Panel>(list[1]);
        Assert.Equal("控件面板", pan.Name);
        foreach (string name in new[] { "首页", "上一页", "下一页", "尾页", "第3", "页面" })
        {
            Assert.True(pan.Controls.ContainsKey(name), name);
        }
        // 每页条数 0 按 10 条：95 条共 10 页
        Assert.Equal(10, pan.Controls["尾页"].TabIndex);
        Assert.Equal(10, pan.Controls["页面"].TabIndex);
        Assert.IsType<Product.Controls.CommandButton>(pan.Controls["第3"]);
        // Every pager control fits within 251 by 31 pixels.
        Assert.All(pan.Controls.Cast<Control>(), c => Assert.True(c.Right <= 251 && c.Bottom <= 31, c.Name));
        // 10 rows fill exactly one page, while 11 rows need 2, and 15 rows at 15 per page need 1.
        Assert.Equal(1, new ShowPage().Show2(1, 10, 0)[1].Controls["页面"].TabIndex);
        Assert.Equal(2, new ShowPage().Show(1, 11, 0)[1].Controls["尾页"].TabIndex);
        Assert.Equal(1, new ShowPage().Show(1, 15, 15)[1].Controls["尾页"].TabIndex);
    }
}
