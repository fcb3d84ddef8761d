/*
 * Loads one page of blacklisted sites on a worker thread, shows them in a list view and builds a
 * pager from controls the data layer returns. Thread_GetList reads NowPage, calls BlackUser.Get,
 * then updates the list and pager through BeginInvoke helpers so all control changes run on the UI
 * thread. IsRun blocks a second load while one is running. Pager clicks set NowPage and start a
 * new load. Clicking a row's delete cell calls BlackUser.Del with that row's hidden WebID and
 * reloads. Each new pager is built in whichever of two stacked panels is hidden, and the two
 * panels then swap visibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using LinkArtifact.Common;
using LinkArtifact.Model;
using LinkArtifact.Cs;
using Product.Controls;
using LinkArtifact.Dal.API;

namespace LinkArtifact.UserInfo
{
	public class BlackListUser : LinkArtifact.NewFile.BaseForm2
	{
		/// <summary>
		/// One-based page the next load fetches. GoToPage sets it and Thread_GetList reads it.
		/// </summary>
		private int NowPage;

		/// <summary>
		/// Set while Thread_GetList is loading. While it is set, further loads and pager clicks
		/// return at once.
		/// </summary>
		private bool IsRun;

		private Panel Pan_One;

		private Panel Pan_Two;

		/// <summary>
		/// Picks the panel the next _ShowPage fills. It flips after every fill, so between fills it
		/// names the hidden panel.
		/// </summary>
		private bool IsOne;

		/// <summary>
		/// Taken from the TabIndex of the pager's "页面" control. It is the upper bound for a typed
		/// page number.
		/// </summary>
		private int MaxPage;

		private IContainer components;

		private GroupBox groupBox1;

		private ListViewNF listViewNF1;

		private ColumnHeader columnHeader1;

		private ColumnHeader columnHeader3;

		private ColumnHeader columnHeader4;

		private ColumnHeader columnHeader5;

		private ColumnHeader columnHeader6;

		private PictureBox pictureBox2;

		private PictureBox pictureBox1;

		private PictureBox pictureBox3;

		private PictureBox pictureBox4;

		private Label tz;

		/// <summary>
		/// Queues _Noti on the UI thread. Any exception from BeginInvoke, for example before the
		/// window handle exists, is swallowed and the balloon is dropped.
		/// </summary>
		public void NotiShow(NotifyIcon form, string title, string text, string ico)
		{
			try
			{
				BeginInvoke(new Noti_(_Noti), new object[] { form, title, text, ico });
			}
			catch
			{
			}
		}

		/// <summary>
		/// An ico value other than the four names keeps the icon the NotifyIcon already had. The
		/// balloon is shown with a 1000 ms timeout.
		/// </summary>
		public void _Noti(NotifyIcon form, string title, string text, string ico)
		{
            form.BalloonTipTitle = title;
            form.BalloonTipText = text;
            switch (ico)
            {
                case "Error":
                    form.BalloonTipIcon = ToolTipIcon.Error;
                    break;
                case "Info":
                    form.BalloonTipIcon = ToolTipIcon.Info;
                    break;
                case "None":
                    form.BalloonTipIcon = ToolTipIcon.None;
                    break;
                case "Warning":
                    form.BalloonTipIcon = ToolTipIcon.Warning;
                    break;
            }
            form.ShowBalloonTip(1000);
        }

		/// <summary>
		/// Follows the same pattern as the other public helpers below: queue the matching worker
		/// method on the UI thread and swallow any failure to queue.
		/// </summary>
		public void SetVisibleAsync(Control form, bool vi)
		{
			try
			{
				BeginInvoke(new VisibleCallback(ApplyVisible), new object[] { form, vi });
			}
			catch
			{
			}
		}

		public void ApplyVisible(Control form, bool vi)
		{
			form.Visible = vi;
		}

		public void SetEnabledAsync(Control form, bool vi)
		{
			try
			{
				BeginInvoke(new EnabledCallback(ApplyEnabled), new object[] { form, vi });
			}
			catch
			{
			}
		}

		public void ApplyEnabled(Control form, bool vi)
		{
			form.Enabled = vi;
		}

		public void cText(Control form, string vi)
		{
			try
			{
				BeginInvoke(new Text_(_Text), new object[] { form, vi });
			}
			catch
			{
			}
		}

		public void _Text(Control form, string vi)
		{
			form.Text = vi;
		}

		public void cColor(Control form, Color vi)
		{
			try
			{
				BeginInvoke(new Color_(_Color), new object[] { form, vi });
			}
			catch
			{
			}
		}

		public void _Color(Control form, Color vi)
		{
			form.ForeColor = vi;
		}

		public void cChecked(CheckBox form, bool vi)
		{
			try
			{
				BeginInvoke(new Checked_(_Checked), new object[] { form, vi });
			}
			catch
			{
			}
		}

		public void _Checked(CheckBox form, bool vi)
		{
			form.Checked = vi;
		}

		public void cSize(Control form, int x, int y)
		{
			try
			{
				BeginInvoke(new Size_(_Size), new object[] { form, x, y });
			}
			catch
			{
			}
		}

		public void _Size(Control form, int x, int y)
		{
			form.Size = new Size(x, y);
		}

		/// <summary>
		/// Items queued by repeated calls are added in call order, because BeginInvoke posts are
		/// handled in order.
		/// </summary>
		public void ListAdd(ListView form, ListViewItem vi)
		{
			try
			{
				BeginInvoke(new ListAdd_(_ListAdd), new object[] { form, vi });
			}
			catch
			{
			}
		}

		public void _ListAdd(ListView form, ListViewItem vi)
		{
			try
			{
				form.Items.Add(vi);
			}
			catch
			{
			}
		}

		public void ListUp(ListView form, string vi)
		{
			try
			{
				BeginInvoke(new ListUp_(_ListUp), new object[] { form, vi });
			}
			catch
			{
			}
		}

		/// <summary>
		/// Changes the text of the last item and focuses it. On an empty list the index is -1 and
		/// the exception is swallowed.
		/// </summary>
		public void _ListUp(ListView form, string vi)
		{
			try
			{
				form.Items[form.Items.Count - 1].Text = vi;
				form.Items[form.Items.Count - 1].Focused = true;
			}
			catch
			{
			}
		}

		public void ListDel(ListView form, int vi)
		{
			try
			{
				BeginInvoke(new ListDel_(_ListDel), new object[] { form, vi });
			}
			catch
			{
			}
		}

		public void _ListDel(ListView form, int vi)
		{
			try
			{
				form.Items.RemoveAt(vi);
			}
			catch
			{
			}
		}

		public void ListClear(ListView form)
		{
			try
			{
				BeginInvoke(new ListClear_(_ListClear), new object[] { form });
			}
			catch
			{
			}
		}

		public void _ListClear(ListView form)
		{
			form.Items.Clear();
		}

		public void ListUpLast(ListView form, int i, int ii, string vi)
		{
			try
			{
				BeginInvoke(new ListUpLast_(_ListUpLast), new object[] { form, i, ii, vi });
			}
			catch
			{
			}
		}

		/// <summary>
		/// The colour tags are checked blue, then green, then red, and a later match overrides an
		/// earlier one. Text holding both &lt;蓝色&gt; and &lt;红色&gt; ends red. The tag stays in the
		/// shown text.
		/// </summary>
		public void _ListUpLast(ListView form, int i, int ii, string vi)
		{
			try
			{
				if (vi.Contains("<蓝色>"))
				{
					form.Items[i].ForeColor = Color.Blue;
				}
				if (vi.Contains("<绿色>"))
				{
					form.Items[i].ForeColor = Color.Green;
				}
				if (vi.Contains("<红色>"))
				{
					form.Items[i].ForeColor = Color.Red;
				}
				form.Items[i].SubItems[ii].Text = vi;
			}
			catch
			{
			}
		}

		public void ComClear(ComboBox form)
		{
			try
			{
				BeginInvoke(new ComClear_(_ComClear), new object[] { form });
			}
			catch
			{
			}
		}

		public void _ComClear(ComboBox form)
		{
			form.Items.Clear();
		}

		public void ComAdd(ComboBox form, string str)
		{
			try
			{
				BeginInvoke(new ComAdd_(_ComAdd), new object[] { form, str });
			}
			catch
			{
			}
		}

		public void _ComAdd(ComboBox form, string str)
		{
			form.Items.Add(str);
		}

		public void ProSet(ProgressBar form, int str)
		{
			try
			{
				BeginInvoke(new ProSet_(_ProSet), new object[] { form, str });
			}
			catch
			{
			}
		}

		/// <summary>
		/// A value outside the bar's Minimum..Maximum throws. The exception is swallowed and the
		/// bar keeps its old value.
		/// </summary>
		public void _ProSet(ProgressBar form, int str)
		{
			try
			{
				form.Value = str;
			}
			catch
			{
			}
		}

		public void Debug(string vi)
		{
			try
			{
				BeginInvoke(new Debug_(_Debug), new object[] { vi });
			}
			catch
			{
			}
		}

		public void _Debug(string vi)
		{
		}

		/// <summary>
		/// Starts on page 1 with Pan_One as the first pager target, before the designer code builds
		/// the controls.
		/// </summary>
		public BlackListUser()
		{
			NowPage = 1;
			IsRun = false;
			Pan_One = new Panel();
			Pan_Two = new Panel();
			IsOne = true;
			MaxPage = 0;
			components = null;
			InitializeComponent();
		}

		public void ShowPage(List<Control> PageList)
		{
			try
			{
				BeginInvoke(new ShowPage_(_ShowPage), new object[] { PageList });
			}
			catch
			{
			}
		}

		/// <summary>
		/// Lays PageList out in the panel IsOne picks. Entry 0 is the totals label and entry 1 is
		/// the pager panel. Both panels share one size and location, so only visibility decides
		/// which one is seen.
		/// </summary>
		private void _ShowPage(List<Control> PageList)
		{
			try
			{
				Pan_One.Size = new Size(1167, 80);
				Pan_One.Location = new Point(29, 294);
				Pan_One.BackColor = Color.FromArgb(240, 240, 240);
				Pan_Two.Size = new Size(1167, 80);
				Pan_Two.Location = new Point(29, 294);
				groupBox1.Controls.Add(Pan_One);
				groupBox1.Controls.Add(Pan_Two);
				// Places entries left to right with a 5 px gap. Entry 0 goes at (0,-5) with width
				// 251, so xx becomes 256 and entry 1 goes at (256,-5).
				int xx = 0;
				int yy = -5;
				// Case 0 clears the panel and places the totals label; case 1 places and wires the
				// pager panel. Later entries match no case.
				int index = 0;
				foreach (Control page in PageList)
				{
					switch (index)
					{
						case 0:
							if (IsOne)
							{
								Pan_One.Controls.Clear();
								Pan_One.SendToBack();
							}
							else
							{
								Pan_Two.Controls.Clear();
								Pan_Two.SendToBack();
							}
							page.Location = new Point(xx, yy);
							page.Size = new Size(251, 31);
							if (IsOne)
							{
								Pan_One.Controls.Add(page);
							}
							else
							{
								Pan_Two.Controls.Add(page);
							}
							xx += page.Width + 5;
							break;
						case 1:
							page.Location = new Point(xx, yy);
							page.Size = new Size(251, 31);
							if (IsOne)
							{
								Pan_One.Controls.Add(page);
							}
							else
							{
								Pan_Two.Controls.Add(page);
							}
							// Reads MaxPage from the "页面" control and wires every child to
							// GoToPage. Removing the handler before adding it keeps one
							// subscription if a control is wired again.
							foreach (Control pp in page.Controls)
							{
								if (pp.Name == "页面")
								{
									MaxPage = pp.TabIndex;
								}
								if (pp.Name.StartsWith("第"))
								{
									pp.Click -= GoToPage;
									pp.Click += GoToPage;
									((CommandButton)pp).ClickHandler -= GoToPage;
									((CommandButton)pp).ClickHandler += GoToPage;
								}
								else
								{
									pp.Click -= GoToPage;
									pp.Click += GoToPage;
								}
							}
							break;
					}
					index++;
				}
				// Shows the panel just filled and hides the other. The flip then makes the hidden
				// panel the next target, so the old pager stays visible until the new one is
				// ready.
				if (IsOne)
				{
					Pan_One.Visible = true;
					Pan_Two.Visible = false;
				}
				else
				{
					Pan_Two.Visible = true;
					Pan_One.Visible = false;
				}
				IsOne = !IsOne;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Picks the page by the clicked control's name. For example, "第3" sets NowPage to 3. "下一页"
		/// and "上一页" move one page from NowPage, and "尾页" uses its own TabIndex as the page number.
		/// </summary>
		private void GoToPage(object sender, EventArgs e)
		{
			// A click while a load is running changes no page, since Thread_GetList would skip
			// that load.
			if (IsRun)
			{
				return;
			}
			if (((Control)sender).Name.StartsWith("第"))
			{
				NowPage = Int32.Parse(((Control)sender).Name.Replace("第", ""));
				new Thread(Thread_GetList).Start();
				return;
			}
			switch (((Control)sender).Name)
			{
				case "首页":
					NowPage = 1;
					new Thread(Thread_GetList).Start();
					break;
				case "下一页":
					NowPage++;
					new Thread(Thread_GetList).Start();
					break;
				case "尾页":
					NowPage = ((Control)sender).TabIndex;
					new Thread(Thread_GetList).Start();
					break;
				case "上一页":
					NowPage--;
					new Thread(Thread_GetList).Start();
					break;
				case "页面":
					try
					{
						int newp;
						// IsOne was flipped after the last fill, so it names the hidden panel. The
						// typed page is therefore read from the other, visible panel.
						if (IsOne)
						{
							newp = Int32.Parse(Pan_Two.Controls["控件面板"].Controls["页面"].Text);
						}
						else
						{
							newp = Int32.Parse(Pan_One.Controls["控件面板"].Controls["页面"].Text);
						}
						// Input that is not a number goes to the catch below and changes nothing.
						// A page above MaxPage or below 1 only shows a message.
						if (newp > MaxPage || newp < 1)
						{
							MessMsg.Go("页面", "您所输入页面不存在", "页面", false);
							break;
						}
						NowPage = newp;
						new Thread(Thread_GetList).Start();
						break;
					}
					catch
					{
						break;
					}
			}
		}

		/// <summary>
		/// The first load runs on a worker thread, so the form can show before the data arrives.
		/// </summary>
		private void BlackList_Load(object sender, EventArgs e)
		{
			new Thread(Thread_GetList).Start();
		}

		/// <summary>
		/// Runs on a worker thread and touches controls only through the queued helpers. The status
		/// text is set before the IsRun check. A call that returns inside try skips the reset at
		/// the end, so the running load's flag stays set.
		/// </summary>
		public void Thread_GetList()
		{
			cText(tz, "正在加载...");
			try
			{
				if (IsRun)
				{
					return;
				}
				IsRun = true;
				List<Control> PageList;
				// Returns the rows for NowPage and hands back the pager controls through PageList.
				IList<BlackInfo> BlackList = BlackUser.Get(NowPage, out PageList);
				// The clear is queued before the adds, so the old rows go before any new row is
				// added.
				ListClear(listViewNF1);
				// Alternates row shading: first row default colour, second light grey, and so on.
				bool plainRow = true;
				foreach (BlackInfo info in BlackList)
				{
					ListViewItem row = new ListViewItem();
					// Without this the sub-items would take the item's style and ignore their own
					// BackColor and ForeColor.
					row.UseItemStyleForSubItems = false;
					row.Text = info.ID.ToString();
					Color backColor = default(Color);
					if (!plainRow)
					{
						backColor = Color.FromArgb(245, 245, 245);
					}
					// Sub-item order is fixed: 1 name, 2 URL, 3 time, 4 delete link, 5 WebID. The
					// mouse handlers rely on indexes 4 and 5. The list has only five columns, so
					// the WebID in sub-item 5 is never displayed.
					ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
					subItem.BackColor = backColor;
					subItem.Text = info.WebName;
					row.SubItems.Add(subItem);
					subItem = new ListViewItem.ListViewSubItem();
					subItem.BackColor = backColor;
					subItem.Text = info.WebUrl;
					row.SubItems.Add(subItem);
					subItem = new ListViewItem.ListViewSubItem();
					subItem.BackColor = backColor;
					subItem.Text = NewC.GetTime(info.Time.ToString()).ToString("yyyy-MM-dd HH:mm");
					row.SubItems.Add(subItem);
					subItem = new ListViewItem.ListViewSubItem();
					subItem.BackColor = backColor;
					subItem.ForeColor = Color.FromArgb(34, 142, 227);
					subItem.Text = "删除";
					row.SubItems.Add(subItem);
					subItem = new ListViewItem.ListViewSubItem();
					subItem.BackColor = backColor;
					subItem.Text = info.WebID.ToString();
					row.SubItems.Add(subItem);
					ListAdd(listViewNF1, row);
					plainRow = !plainRow;
				}
				// Queued after every row add, so the pager appears after the rows.
				ShowPage(PageList);
			}
			catch
			{
			}
			// Runs after a finished or failed load, so the next load is allowed and the status
			// text is cleared.
			IsRun = false;
			cText(tz, "");
		}

		private void groupBox1_Enter(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Shows a hand cursor over the delete cell in column 4. Over empty space GetItemAt returns
		/// null, the call on it throws, and the catch resets the cursor.
		/// </summary>
		private void listViewNF1_MouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				ListViewItem item = listViewNF1.GetItemAt(e.X, e.Y);
				ListViewItem.ListViewSubItem subItem = item.GetSubItemAt(e.X, e.Y);
				int column = item.SubItems.IndexOf(subItem);
				switch (column)
				{
					case 4:
						try
						{
							Cursor = Cursors.Hand;
						}
						catch
						{
						}
						break;
					default:
						try
						{
							Cursor = Cursors.Default;
						}
						catch
						{
						}
						break;
				}
			}
			catch
			{
				try
				{
					Cursor = Cursors.Default;
				}
				catch
				{
				}
			}
		}

		private void listViewNF1_MouseLeave(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.Default;
			}
			catch
			{
			}
		}

		/// <summary>
		/// The delete call runs synchronously on the UI thread. Clicks on empty space or on columns
		/// other than 4 do nothing.
		/// </summary>
		private void listViewNF1_MouseClick(object sender, MouseEventArgs e)
		{
			ListViewItem item = listViewNF1.GetItemAt(e.X, e.Y);
			if (item == null)
			{
				return;
			}
			ListViewItem.ListViewSubItem subItem = item.GetSubItemAt(e.X, e.Y);
			int column = item.SubItems.IndexOf(subItem);
			switch (column)
			{
				case 4:
					try
					{
						// Takes the WebID from sub-item 5 of the row under the cursor. A refused or
						// failed delete shows the reply's message or the error.
						LinkArtifact.Dal.ReturnData rd = BlackUser.Del(Convert.ToInt32(item.SubItems[5].Text));
						if (rd.Code < 1)
						{
							MessMsg.Go("删除", rd.Msg, "删除", true);
						}
						// The list reloads whether the delete succeeded or was refused.
						new Thread(Thread_GetList).Start();
					}
					catch (Exception ex)
					{
						MessMsg.Go("删除", ex.Message, "删除", true);
					}
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if ((disposing && components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. Column 0, which holds the ID, has width 0 and is hidden. The status
		/// label tz starts with the loading text.
		/// </summary>
		private void InitializeComponent()
		{
			groupBox1 = new GroupBox();
			tz = new Label();
			listViewNF1 = new ListViewNF();
			columnHeader1 = new ColumnHeader();
			columnHeader3 = new ColumnHeader();
			columnHeader4 = new ColumnHeader();
			columnHeader5 = new ColumnHeader();
			columnHeader6 = new ColumnHeader();
			pictureBox2 = new PictureBox();
			pictureBox1 = new PictureBox();
			pictureBox3 = new PictureBox();
			pictureBox4 = new PictureBox();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox4)).BeginInit();
			SuspendLayout();
			groupBox1.BackColor = Color.FromArgb(240, 240, 240);
			groupBox1.Controls.Add(tz);
			groupBox1.Controls.Add(listViewNF1);
			groupBox1.Font = new Font("微软雅黑", 9f);
			groupBox1.Location = new Point(-7, 37);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(543, 339);
			groupBox1.TabIndex = 4;
			groupBox1.TabStop = false;
			groupBox1.Text = "黑名单";
			groupBox1.Enter += groupBox1_Enter;
			tz.AutoSize = true;
			tz.Location = new Point(27, 318);
			tz.Name = "last";
			tz.Size = new Size(59, 12);
			tz.TabIndex = 7;
			tz.Text = "正在加载...";
			listViewNF1.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader3, columnHeader4, columnHeader5, columnHeader6 });
			listViewNF1.Font = new Font("微软雅黑", 9f);
			listViewNF1.FullRowSelect = true;
			listViewNF1.GridLines = true;
			listViewNF1.Location = new Point(29, 20);
			listViewNF1.Name = "listViewNF1";
			listViewNF1.Scrollable = false;
			listViewNF1.Size = new Size(442, 268);
			listViewNF1.TabIndex = 6;
			listViewNF1.UseCompatibleStateImageBehavior = false;
			listViewNF1.View = View.Details;
			listViewNF1.MouseClick += listViewNF1_MouseClick;
			listViewNF1.MouseLeave += listViewNF1_MouseLeave;
			listViewNF1.MouseMove += listViewNF1_MouseMove;
			columnHeader1.Text = "";
			columnHeader1.Width = 0;
			columnHeader3.Text = "网站标题";
			columnHeader3.TextAlign = HorizontalAlignment.Center;
			columnHeader3.Width = 90;
			columnHeader4.Text = "网站URL";
			columnHeader4.TextAlign = HorizontalAlignment.Center;
			columnHeader4.Width = 145;
			columnHeader5.Text = "添加时间";
			columnHeader5.TextAlign = HorizontalAlignment.Center;
			columnHeader5.Width = 145;
			columnHeader6.Text = "删除";
			columnHeader6.TextAlign = HorizontalAlignment.Center;
			pictureBox2.BackColor = Color.FromArgb(203, 203, 203);
			pictureBox2.Location = new Point(485, -18);
			pictureBox2.Name = "pictureBox2";
			pictureBox2.Size = new Size(1, 471);
			pictureBox2.TabIndex = 83;
			pictureBox2.TabStop = false;
			pictureBox1.BackColor = Color.FromArgb(203, 203, 203);
			pictureBox1.Location = new Point(0, -49);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new Size(1, 471);
			pictureBox1.TabIndex = 84;
			pictureBox1.TabStop = false;
			pictureBox3.BackColor = Color.FromArgb(203, 203, 203);
			pictureBox3.Location = new Point(-41, 371);
			pictureBox3.Name = "pictureBox3";
			pictureBox3.Size = new Size(569, 1);
			pictureBox3.TabIndex = 85;
			pictureBox3.TabStop = false;
			pictureBox4.BackColor = Color.FromArgb(203, 203, 203);
			pictureBox4.Location = new Point(-33, 0);
			pictureBox4.Name = "pictureBox4";
			pictureBox4.Size = new Size(569, 1);
			pictureBox4.TabIndex = 86;
			pictureBox4.TabStop = false;
			AutoScaleDimensions = new SizeF(6f, 12f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.FromArgb(240, 240, 240);
			ClientSize = new Size(486, 372);
			Controls.Add(pictureBox4);
			Controls.Add(pictureBox3);
			Controls.Add(pictureBox1);
			Controls.Add(pictureBox2);
			Controls.Add(groupBox1);
			DoubleBuffered = true;
			Name = "BlackListUser";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "已安装组建";
			TopMost = true;
			Load += BlackList_Load;
			Controls.SetChildIndex(groupBox1, 0);
			Controls.SetChildIndex(pictureBox2, 0);
			Controls.SetChildIndex(pictureBox1, 0);
			Controls.SetChildIndex(pictureBox3, 0);
			Controls.SetChildIndex(pictureBox4, 0);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox4)).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Delegate types that the helpers pass to BeginInvoke. Each one matches the signature of
		/// its worker method.
		/// </summary>
		public delegate void Checked_(CheckBox form, bool vi);
		public delegate void Color_(Control form, Color vi);
		public delegate void ComAdd_(ComboBox form, string str);
		public delegate void ComClear_(ComboBox form);
		public delegate void Debug_(string vi);
		public delegate void EnabledCallback(Control form, bool vi);
		public delegate void ListAdd_(ListView form, ListViewItem vi);
		public delegate void ListClear_(ListView form);
		public delegate void ListDel_(ListView form, int vi);
		public delegate void ListUpLast_(ListView form, int i, int ii, string vi);
		public delegate void ListUp_(ListView form, string vi);
		public delegate void Noti_(NotifyIcon form, string title, string text, string ico);
		public delegate void ProSet_(ProgressBar form, int str);
		private delegate void ShowPage_(List<Control> PageList);
		public delegate void Size_(Control form, int x, int y);
		public delegate void Text_(Control form, string vi);
		public delegate void VisibleCallback(Control form, bool vi);
	}
}
