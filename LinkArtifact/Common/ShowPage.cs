/*
 * 分页按键：返回 [合计标签, 名为“控件面板”的面板]。面板内有 首页、上一页、第N 页码按钮、
 * 下一页、尾页（TabIndex 为末页）与输入页码的“页面”文本框（TabIndex 为总页数），
 * 都放在 251x31 之内。每页条数为 0 时按 10 条计。
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Product.Controls;

namespace LinkArtifact.Common
{
    public class ShowPage
    {
        /// <summary>
        /// MaxPage is a ceiling division with a floor of 1: Count 25 and PageSize 10 give (25+9)/10
        /// = 3, and Count 0 gives 1. Page is not clamped to MaxPage.
        /// </summary>
        public List<Control> Show(int Page, int Count, int PageSize)
        {
            if (PageSize == 0)
            {
                PageSize = 10;
            }
            int MaxPage = Math.Max(1, (Count + PageSize - 1) / PageSize);
            Label Total = new Label();
            Total.Name = "合计";
            Total.Text = string.Format("共{0}条 第{1}/{2}页", Count, Page, MaxPage);
            Total.TextAlign = ContentAlignment.MiddleLeft;
            Panel Pan = new Panel();
            Pan.Name = "控件面板";
            Pan.Size = new Size(251, 31);
            int x = 0;
            // x advances by each control's width plus one pixel: 26+1 and then 36+1 bring it to 64
            // before the page buttons. First and previous are enabled only after page 1.
            x = Add(Pan, new Label(), "首页", "首页", x, 26, 0, Page > 1);
            x = Add(Pan, new Label(), "上一页", "上一页", x, 36, 0, Page > 1);
            // 当前页与前后各一页，页码框在窗口可见的约 208 像素之内
            for (int i = Math.Max(1, Page - 1); i <= Math.Min(MaxPage, Page + 1); i++)
            {
                // Adds up to three 18-pixel buttons, with the current page in red. On page 1 of 3,
                // only pages 1 and 2 appear.
                CommandButton Number = new CommandButton();
                Number.ForeColor = i == Page ? Color.Red : Color.FromArgb(34, 142, 227);
                x = Add(Pan, Number, "第" + i, i.ToString(), x, 18, 0, true);
            }
            x = Add(Pan, new Label(), "下一页", "下一页", x, 36, 0, Page < MaxPage);
            x = Add(Pan, new Label(), "尾页", "尾页", x, 26, MaxPage, Page < MaxPage);
            // The text box takes whatever width is left. With three page buttons, x reaches 185,
            // so the box is 66 wide; fewer buttons make it wider.
            Add(Pan, new TextBox(), "页面", "", x, 251 - x, MaxPage, true);
            return new List<Control> { Total, Pan };
        }

        /// <summary>
        /// Returns the same result as Show and adds no behavior of its own.
        /// </summary>
        public List<Control> Show2(int Page, int Count, int PageSize)
        {
            return Show(Page, Count, PageSize);
        }

        /// <summary>
        /// Returns the x position for the next control. Only controls that are Labels get centered
        /// text and a hand cursor. A y of 6 with a height of 20 keeps each control inside the
        /// 31-pixel panel.
        /// </summary>
        private static int Add(Panel Pan, Control Item, string Name, string Text, int x, int Width, int TabIndex, bool Enabled)
        {
            Item.Name = Name;
            Item.Text = Text;
            Item.TabIndex = TabIndex;
            Item.Enabled = Enabled;
            Item.Location = new Point(x, 6);
            Item.Size = new Size(Width, 20);
            if (Item is Label)
            {
                ((Label)Item).TextAlign = ContentAlignment.MiddleCenter;
                Item.Cursor = Cursors.Hand;
            }
            Pan.Controls.Add(Item);
            return x + Width + 1;
        }
    }
}
