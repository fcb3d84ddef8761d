// 黑名单窗口（UserInfo/BlackListUser）：列出用户 1 的黑名单，翻页，删除后重新载入。
// 窗口在 STA 线程上创建，用 Application.DoEvents 处理消息；按键以控件自身的 OnClick / OnMouseClick 触发。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using LinkArtifact.UserInfo;
using Xunit;

public class BlackListWindowTests : IClassFixture<StubFixture>
{
    /// <summary>
    /// Reaches private and protected instance members. Field uses it to read the form's fields, and
    /// Click and the mouse-click call use it to invoke protected event raisers.
    /// </summary>
    private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    [Fact]
    public void ListsPagesAndDeletes()
    {
        // The window is built and driven entirely on an STA thread, because WinForms controls need
        // one.
        OnSta(() =>
        {
            using (BlackListUser form = new BlackListUser())
            {
                // The list field is read through reflection by its designer name; renaming that
                // field breaks the test.
                ListView list = Field<ListView>(form, "listViewNF1");
                form.Show();
                // 第 1 页：样例中用户 1 的前 10 行（用户 2 的行不在其中），网站名称与网址联出
                Loaded(form, "共12条 第1/2页", 1, 100, 101, 102, 103, 104, 105, 106, 107, 108);
                Assert.Equal(new[] { "1", "示例一", "http://www.example-one.com", "删除", "1" }, Texts(list.Items[0], 0, 1, 2, 4, 5));
                Assert.Equal(new[] { "10", "黑名单108", "http://www.black-108.com" }, Texts(list.Items[9], 0, 1, 2));
                // 分页面板在列表之下，不被盖住（窗口不随默认字体缩放）
                Assert.True(list.Bottom <= Pager(form).Parent.Top, list.Bounds + " / " + Pager(form).Parent.Bounds);

                // Pager buttons are found by control name inside whichever pager panel is
                // currently visible.
                Click(Pager(form).Controls["下一页"]);
                Loaded(form, "共12条 第2/2页", 109, 110);
                Click(Pager(form).Controls["上一页"]);
                Loaded(form, "共12条 第1/2页", 1, 100, 101, 102, 103, 104, 105, 106, 107, 108);
                Click(Pager(form).Controls["尾页"]);
                Loaded(form, "共12条 第2/2页", 109, 110);
                Click(Pager(form).Controls["首页"]);
                Loaded(form, "共12条 第1/2页", 1, 100, 101, 102, 103, 104, 105, 106, 107, 108);
                // 页码按钮：点击其中的文字
                Click(Pager(form).Controls["第2"].Controls[0]);
                Loaded(form, "共12条 第2/2页", 109, 110);
                // Typing a page number into the "页面" box and clicking it jumps to that page.
                Pager(form).Controls["页面"].Text = "1";
                Click(Pager(form).Controls["页面"]);
                Loaded(form, "共12条 第1/2页", 1, 100, 101, 102, 103, 104, 105, 106, 107, 108);

                // 超过末页：只提示（MessageBox），页码不变。提示框由计时器读出标题后关闭。
                List<string> shown = new List<string>();
                // A WinForms timer ticks through the message loop of this thread, so it still
                // fires while the modal MessageBox inside Click is showing.
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 };
                closer.Tick += (s, e) =>
                {
                    // Any open form other than the window counts as the message box. ToList takes
                    // a snapshot first, because Close changes OpenForms.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        shown.Add(box.Text);
                        box.Close();
                    }
                };
                closer.Start();
                Pager(form).Controls["页面"].Text = "3";
                Click(Pager(form).Controls["页面"]);
                closer.Stop();
                // Exactly one box appeared, and it carried the kind name "页面" as its title.
                Assert.Equal(new[] { "页面" }, shown);
                Assert.Equal(1, Field<int>(form, "NowPage"));
                // Pumps messages after the box closes, before checking that page 1 is still shown.
                Pump(500);
                Loaded(form, "共12条 第1/2页", 1, 100, 101, 102, 103, 104, 105, 106, 107, 108);

                // 删除：选中 WebID 100 与 101 两行，在后一行的“删除”格上单击，删去的是被单击的行；重新载入后第 11 行补上
                list.Items[1].Selected = true;
                ListViewItem row = list.Items[2];
                row.Selected = true;
                System.Drawing.Rectangle cell = row.SubItems[4].Bounds;
                // Confirms that the centre point of the cell hits column 4, so the simulated click
                // lands on the delete cell.
                Assert.Equal(4, row.SubItems.IndexOf(row.GetSubItemAt(cell.X + cell.Width / 2, cell.Y + cell.Height / 2)));
                typeof(Control).GetMethod("OnMouseClick", Any).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0) });
                // Row 101 is gone, the total falls from 12 to 11, and 109 moves up from page 2.
                Loaded(form, "共11条 第1/2页", 1, 100, 102, 103, 104, 105, 106, 107, 108, 109);
            }
        });
    }

    /// <summary>等到列表为这些 WebID、提示标签为空、显示中的合计为 total</summary>
    private static void Loaded(BlackListUser form, string total, params int[] webIds)
    {
        // The state is "WebIDs|tz text|合计 text", for example "109,110||共12条 第2/2页", so the notice
        // label must be empty. It is polled about every 20 ms for up to 20 seconds, and the final
        // Assert reports the last state seen.
        ListView list = Field<ListView>(form, "listViewNF1");
        Func<string> state = () =>
        {
            Panel pager = Pager(form);
            // Column 5 holds the WebID. With no visible pager the total part is empty.
            return string.Join(",", list.Items.Cast<ListViewItem>().Select(i => i.SubItems[5].Text)) + "|" + Field<Label>(form, "tz").Text + "|" + (pager == null ? "" : pager.Parent.Controls["合计"].Text);
        };
        string want = string.Join(",", webIds) + "||" + total;
        DateTime end = DateTime.Now.AddSeconds(20);
        while (state() != want && DateTime.Now < end)
        {
            Pump(20);
        }
        Assert.Equal(want, state());
    }

    /// <summary>显示中的分页面板（Pan_One 或 Pan_Two 内的“控件面板”）</summary>
    private static Panel Pager(BlackListUser form)
    {
        // Picks the first of Pan_One or Pan_Two that is attached to a parent and visible. If
        // neither is, the result is null.
        Panel shown = new[] { "Pan_One", "Pan_Two" }.Select(n => Field<Panel>(form, n)).FirstOrDefault(p => p.Parent != null && p.Visible);
        return shown == null ? null : (Panel)shown.Controls["控件面板"];
    }

    private static void Click(Control c)
    {
        // Invokes the protected OnClick directly, so the click needs no screen position and no
        // real mouse input.
        typeof(Control).GetMethod("OnClick", Any).Invoke(c, new object[] { EventArgs.Empty });
    }

    private static string[] Texts(ListViewItem item, params int[] cells)
    {
        return cells.Select(i => item.SubItems[i].Text).ToArray();
    }

    private static T Field<T>(object o, string name)
    {
        // Looks up the field on the object's runtime type and casts its value to T; an unknown
        // name makes GetField return null, and the call then throws.
        return (T)o.GetType().GetField(name, Any).GetValue(o);
    }

    private static void Pump(int ms)
    {
        // Processes queued messages both before and after the sleep, so timers and asynchronous
        // reloads get a chance to run.
        Application.DoEvents();
        Thread.Sleep(ms);
        Application.DoEvents();
    }

    private static void OnSta(Action a)
    {
        Exception err = null;
        // An exception on the thread is captured rather than lost, since xUnit sees only the
        // calling thread.
        Thread t = new Thread(() => { try { a(); } catch (Exception e) { err = e; } });
        t.SetApartmentState(ApartmentState.STA);
        t.Start();
        t.Join();
        if (err != null)
        {
            // Rethrows with the original stack, so a failed Assert on the STA thread fails this
            // test.
            ExceptionDispatchInfo.Capture(err).Throw();
        }
    }
}
