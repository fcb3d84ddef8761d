/*
 * A Label docked to fill the control takes the clicks, so its Click is what raises ClickHandler,
 * and nothing is raised while no handler is attached; Text reads and writes the label's text
 * directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Product.Controls
{
    /// <summary>
    /// 文字按钮：点击文字时以自身为 sender 触发 ClickHandler
    /// </summary>
    public class CommandButton : UserControl
    {
        private Label Caption = new Label();

        public event EventHandler ClickHandler;

        public CommandButton()
        {
            Caption.Dock = DockStyle.Fill;
            Caption.TextAlign = ContentAlignment.MiddleCenter;
            Caption.Cursor = Cursors.Hand;
            Caption.Click += (sender, e) => { if (ClickHandler != null) ClickHandler(this, e); };
            Controls.Add(Caption);
        }

        public override string Text
        {
            get { return Caption.Text; }
            set { Caption.Text = value; }
        }
    }
}
