using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;
using Janus.Windows.TimeLine.Internal;
namespace Janus.Windows.TimeLine
{
	public partial class TimeLine : ScrollableBase, JNSAD, JNSAF, JNSAN, ISupportInitialize, IJanusXmlLayoutsSupport, IJanusControl, IJanusFieldOwner
	{
		/// <summary>
		/// E() runs after every edit type, including Clear.
		/// </summary>
		internal void OnItemsChanged(object sender, TimeLineItem item, EditType editType)
		{
			switch (editType)
			{
			case EditType.Add:
				// Only edits raised by zi touch zj; edits from other senders go straight to the
				// per-item handlers below.
				if (sender == this.zi)
				{
					// An added item rejected by FilterConditionApplied is taken back out of zi,
					// but it is still added to zj.
					if (this.FilterConditionApplied != null && !this.FilterConditionApplied.b(item))
					{
						this.zi.d(item);
					}
					this.zj.c(item);
				}
				this.f(item);
				break;
			case EditType.Change:
				this.g(item);
				break;
			case EditType.Remove:
				if (sender == this.zi)
				{
					this.zj.d(item);
				}
				this.e(item);
				// afy is reset to -1 on removal, and the selection search treats -1 as having no
				// index.
				item.afy = -1;
				break;
			case EditType.Clear:
				this.p(null);
				this.G();
				break;
			}
			this.E();
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// While aaz is set or ww is true, the wheel is ignored completely, including the base
			// handling.
			if (this.aaz != null || this.ww)
			{
				return;
			}
			base.OnMouseWheel(e);
			if (!this.ht)
			{
				return;
			}
			// interval equals wy here, so the shift is direction * aak minutes; with aak = 60, one
			// notch toward the user moves FirstDate 60 minutes later.
			int interval = this.wy;
			int direction = 0;
			if (e.Delta < 0)
			{
				direction = 1;
			}
			else if (e.Delta > 0)
			{
				direction = -1;
			}
			float minutes = (float)(direction * ((float)interval / (float)this.wy * this.aak));
			// he is stored before and after the move so a later ThumbTrack delta is measured from
			// the bar's current value.
			this.he = base.l().h();
			this.FirstDate = this.wx.AddMinutes((double)minutes);
			base.l().p();
			this.he = base.l().h();
		}
		public void ScrollUp(int steps)
		{
			// When the bar is hidden these scroll helpers do nothing rather than move a bar the
			// user can't see.
			if (!base.m().Visible)
			{
				return;
			}
			JNSAM scrollBar = base.m();
			scrollBar.e(scrollBar.h() - steps);
		}
		public void ScrollDown(int steps)
		{
			if (!base.m().Visible)
			{
				return;
			}
			JNSAM scrollBar = base.m();
			scrollBar.e(scrollBar.h() + steps);
		}
		public void ScrollRight(int steps)
		{
			if (!base.l().Visible)
			{
				return;
			}
			JNSAM scrollBar = base.l();
			scrollBar.e(scrollBar.h() + steps);
		}
		public void ScrollLeft(int steps)
		{
			if (!base.l().Visible)
			{
				return;
			}
			JNSAM scrollBar = base.l();
			scrollBar.e(scrollBar.h() - steps);
		}
		protected override void OnScrollBarScroll(int scrollCode)
		{
			try
			{
				// When P() is false, the bars are put back: codes 7, 8 and 12 reset the horizontal
				// bar to he, and other codes set the vertical bar to abv's row, or row 0 when abv
				// is null.
				if (!this.P())
				{
					if (scrollCode == 7 || scrollCode == 8 || scrollCode == 12)
					{
						base.l().f(this.he);
					}
					else
					{
						int row = 0;
						if (this.abv != null)
						{
							row = this.abv.b();
						}
						base.m().f(row);
					}
				}
				else
				{
					// Codes below 7 shift what is already laid out instead of rebuilding it.
					if (scrollCode < 7)
					{
						// The pixel offset is rows moved times (zu - 1); with abv.b() = 5, a new
						// value of 3 and zu = 21, everything moves down 40 pixels.
						int offset = this.abv.b() - base.m().h();
						offset *= this.zu - 1;
						this.abv = (JNSQ)this.yv[base.m().h()];
						if (this.aba != null)
						{
							// aba is hidden while it lies below the client area or above the
							// header bottom h().
							if (this.aba.Top + offset > base.ClientRectangle.Bottom || this.aba.Top + offset < base.h())
							{
								this.aba.Visible = false;
								this.aba.Top += offset;
							}
							else
							{
								this.aba.Top += offset;
								this.aba.Visible = true;
							}
						}
						if (this.zz != null)
						{
							foreach (TimeLineItem item in this.zz)
							{
								// Cached item rectangles are shifted in place, so GetItemAt stays
								// correct without a relayout.
								item.agq.Y += (float)offset;
							}
						}
						base.Invalidate();
					}
					else
					{
						switch (scrollCode)
						{
						case 7:
							// At either end of its range, the horizontal bar is pushed one page
							// d() back inside the range so it can keep scrolling.
							if (base.l().h() == base.l().e())
							{
								base.l().vv = base.l().e() + base.l().d();
								base.l().o();
							}
							if (base.l().h() == base.l().n())
							{
								base.l().vv = base.l().n() - base.l().d();
								base.l().o();
							}
							this.he = base.l().h();
							break;
						}
					}
				}
			}
			catch
			{
			}
		}
		protected internal override void OnScrollFindNext(EventArgs e)
		{
			TimeLineGroupRow timeLineGroupRow = null;
			// zk is scanned from the end, stopping at a group row whose a().RowGroup.Nodes.a() is null;
			// otherwise the last one kept is the group row nearest the start of zk.
			int index = this.zk.Count - 1;
			while (index >= 0)
			{
				if (this.zk[index].GroupRow != null)
				{
					timeLineGroupRow = this.zk[index].GroupRow;
					if (timeLineGroupRow.a().RowGroup.Nodes.a() == null)
					{
						break;
					}
				}
				index--;
			}
			JNSZ nodes = null;
			JNSY groupNode = null;
			JNSY found = null;
			if (timeLineGroupRow == null)
			{
				groupNode = this.yp;
				nodes = this.yw;
			}
			else
			{
				if (timeLineGroupRow.a().RowGroup.Nodes.a() == null)
				{
					nodes = timeLineGroupRow.a().RowGroup.Nodes;
				}
				else
				{
					groupNode = timeLineGroupRow.a().RowGroup;
					nodes = this.yw;
				}
			}
			if (nodes == null)
			{
				return;
			}
			foreach (JNSY node in nodes)
			{
				bool flag = true;
				if (groupNode != null)
				{
					// Nodes outside groupNode are skipped, and after a match the first such node
					// ends the search.
					if (node.a(groupNode))
					{
						flag = true;
					}
					else
					{
						if (found != null)
						{
							break;
						}
						flag = false;
					}
				}
				else if (found != null)
				{
					// With no group filter the loop stops right after a match, so the first
					// qualifying node in list order wins.
					break;
				}
				if (flag && this.aag <= node.a().StartTime)
				{
					if (found == null || found.a().StartTime > node.a().StartTime)
					{
						found = node;
					}
				}
			}
			if (found != null)
			{
				this.EnsureVisible(found.a());
			}
		}
		private void SelectPreviousItem(JNSQ row, DateTime startTime, int itemIndex, int rowIndex)
		{
			JNSZ nodes = null;
			JNSY groupNode = null;
			JNSY found = null;
			if (row != null)
			{
				if (row.RowGroup.Nodes.a() == null)
				{
					nodes = row.RowGroup.Nodes;
				}
				else
				{
					groupNode = row.RowGroup;
					nodes = this.yw;
				}
			}
			else
			{
				nodes = this.yw;
			}
			if (nodes == null)
			{
				return;
			}
			for (int i = nodes.Count - 1; i >= 0; i--)
			{
				bool flag = true;
				JNSY node = nodes.c(i);
				if (groupNode != null)
				{
					if (node.a(groupNode))
					{
						flag = true;
					}
					else
					{
						if (found != null)
						{
							break;
						}
						flag = false;
					}
				}
				else if (found != null)
				{
					break;
				}
				if (flag)
				{
					TimeLineItem candidate = node.a();
					// A candidate with the same StartTime counts only if its afy differs and its
					// row c() is lower, so the current item is never picked again.
					if (startTime >= candidate.StartTime && (startTime != candidate.StartTime || (candidate.afy != itemIndex && candidate.c() < rowIndex)) && (found == null || found.a().StartTime < candidate.StartTime))
					{
						found = node;
					}
				}
			}
			if (found != null)
			{
				this.abc = found.a();
				this.q(this.abc);
				this.EnsureNodeVisible(found);
				this.Update();
				this.abb = this.GetRowAt((int)this.abc.agq.Location.X, (int)this.abc.agq.Location.Y);
				return;
			}
			// With nothing earlier, the item selection is cleared and the row from f() is selected
			// instead.
			this.abc = null;
			this.abb = this.f();
			if (this.abb != null)
			{
				this.b(this.abb);
				this.EnsureNodeVisible(this.abb.RowGroup);
			}
		}
		private void SelectNextItem(JNSQ row, DateTime startTime, int itemIndex, int rowIndex)
		{
			JNSZ nodes = null;
			JNSY groupNode = null;
			JNSY found = null;
			if (row != null)
			{
				if (row.RowGroup.Nodes.a() == null)
				{
					nodes = row.RowGroup.Nodes;
				}
				else
				{
					groupNode = row.RowGroup;
					nodes = this.yw;
				}
			}
			else
			{
				groupNode = this.yp;
				nodes = this.yw;
			}
			if (nodes == null)
			{
				return;
			}
			foreach (JNSY node in nodes)
			{
				bool flag = true;
				if (groupNode != null)
				{
					if (node.a(groupNode))
					{
						flag = true;
					}
					else
					{
						if (found != null)
						{
							break;
						}
						flag = false;
					}
				}
				else if (found != null)
				{
					break;
				}
				if (flag)
				{
					TimeLineItem candidate = node.a();
					// Same-time candidates must sit on a higher row c() than rowIndex.
					if (startTime <= candidate.StartTime && (startTime != candidate.StartTime || (candidate.afy != itemIndex && candidate.c() > rowIndex)) && (found == null || found.a().StartTime > candidate.StartTime))
					{
						found = node;
					}
				}
			}
			if (found != null)
			{
				this.abc = found.a();
				this.q(this.abc);
				this.EnsureVisible(this.abc);
				this.Update();
				this.abb = this.GetRowAt((int)this.abc.agq.Location.X, (int)this.abc.agq.Location.Y);
				return;
			}
			// When itemIndex is -1 and nothing lies ahead, the search falls back to looking
			// backward.
			if (itemIndex == -1)
			{
				this.SelectPreviousItem(row, startTime, itemIndex, rowIndex);
				return;
			}
			this.abc = null;
			this.abb = this.f();
			if (this.abb != null)
			{
				this.b(this.abb);
				this.EnsureNodeVisible(this.abb.RowGroup);
			}
		}
		public void EnsureVisible(TimeLineItem item)
		{
			this.P();
			if (item == null)
			{
				return;
			}
			// A missing yp is built on demand, and aaj is cleared so OnPaint does not build it
			// again.
			if (this.yp == null)
			{
				this.n();
				this.aaj = false;
			}
			JNSY node = this.FindNode(this.yp.Nodes, item);
			if (node != null)
			{
				this.EnsureNodeVisible(node);
			}
		}
		private JNSY FindNode(JNSZ nodes, TimeLineItem item)
		{
			foreach (JNSY node in nodes)
			{
				if (node.Nodes != null)
				{
					JNSY childNode = this.FindNode(node.Nodes, item);
					if (childNode == null)
					{
						continue;
					}
					return childNode;
				}
				else
				{
					if (node.a() == item)
					{
						return node;
					}
				}
			}
			return null;
		}
		private void EnsureNodeVisible(JNSY node)
		{
			if (node.a() == null)
			{
				return;
			}
			bool expanded = false;
			// Every collapsed ancestor is expanded, and the layout is rebuilt only once, after the
			// loop.
			for (JNSY parent = node.Parent; parent != null; parent = parent.Parent)
			{
				if (!parent.IsExpanded)
				{
					parent.IsExpanded = true;
					expanded = true;
				}
			}
			if (expanded)
			{
				this.p();
				this.D();
				base.Invalidate();
			}
			int rowIndex = node.a().b() + node.a().c();
			// A row below the page becomes its last visible row; with h() = 10, d() = 5 and
			// rowIndex = 17, the value becomes 13.
			if (base.m().h() + base.m().d() < rowIndex + 1)
			{
				base.m().e(rowIndex + 1 - base.m().d());
			}
			else
			{
				if (base.m().h() > rowIndex)
				{
					base.m().e(rowIndex);
				}
			}
			int indentMinutes = 0;
			if (node.a().a() > 0)
			{
				// The indent width abs * level is turned into minutes on the scale, plus 1. For
				// example, abs = 20, level 2, wy = 40 and aak = 60 give 61 minutes.
				indentMinutes = (int)((float)(this.abs * node.a().a()) / (float)this.wy * this.aak) + 1;
			}
			DateTime startTime = node.a().StartTime;
			// Subtracting minutes from DateTime.MinValue would throw, so that case uses zx
			// instead.
			if (startTime > DateTime.MinValue)
			{
				this.FirstDate = startTime.AddMinutes((double)(-(double)indentMinutes));
			}
			else
			{
				this.FirstDate = this.zx;
			}
			this.o(node.a());
		}
		protected internal override void OnScrollFindPrevious(EventArgs e)
		{
			TimeLineGroupRow timeLineGroupRow = null;
			int index = this.zk.Count - 1;
			while (index >= 0)
			{
				if (this.zk[index].GroupRow != null)
				{
					timeLineGroupRow = this.zk[index].GroupRow;
					if (timeLineGroupRow.a().RowGroup.Nodes.a() == null)
					{
						break;
					}
				}
				index--;
			}
			JNSZ nodes = null;
			JNSY groupNode = null;
			JNSY found = null;
			if (timeLineGroupRow != null)
			{
				if (timeLineGroupRow.a().RowGroup.Nodes.a() == null)
				{
					nodes = timeLineGroupRow.a().RowGroup.Nodes;
				}
				else
				{
					groupNode = timeLineGroupRow.a().RowGroup;
					nodes = this.yw;
				}
			}
			else
			{
				nodes = this.yw;
			}
			if (nodes == null)
			{
				return;
			}
			for (int i = nodes.Count - 1; i >= 0; i--)
			{
				bool flag = true;
				JNSY node = nodes.c(i);
				if (groupNode != null)
				{
					if (node.a(groupNode))
					{
						flag = true;
					}
					else
					{
						if (found != null)
						{
							break;
						}
						flag = false;
					}
				}
				else if (found != null)
				{
					break;
				}
				// Only items starting before FirstDate wx qualify; the list is walked backward to
				// find the latest of them.
				if (flag && this.wx > node.a().StartTime)
				{
					if (found == null || found.a().StartTime < node.a().StartTime)
					{
						found = node;
					}
				}
			}
			if (found != null)
			{
				this.EnsureNodeVisible(found);
			}
		}
		protected internal override void OnHorizontalScroll(ScrollEventType eventType)
		{
			int steps = 0;
			int interval = 0;
			switch (eventType)
			{
			case ScrollEventType.SmallDecrement:
				steps = -1;
				interval = this.wy;
				break;
			case ScrollEventType.SmallIncrement:
				steps = 1;
				interval = this.wy;
				break;
			case ScrollEventType.LargeDecrement:
				// Integer division: a page d() smaller than f() gives a page step of 0.
				steps = -base.l().d() / base.l().f();
				interval = this.wy;
				break;
			case ScrollEventType.LargeIncrement:
				steps = base.l().d() / base.l().f();
				interval = this.wy;
				break;
			case ScrollEventType.ThumbPosition:
				interval = this.wy;
				break;
			case ScrollEventType.EndScroll:
				interval = this.wy;
				break;
			case ScrollEventType.ThumbTrack:
				steps = base.l().h() - this.he;
				// ThumbTrack uses a fixed interval of 8 per bar unit; with wy = 16 and aak = 60,
				// one unit moves 30 minutes.
				interval = 8;
				break;
			}
			if (this.xm == TimeLineInterval.Year)
			{
				if (eventType == ScrollEventType.ThumbTrack)
				{
					interval = this.wy;
				}
				else
				{
					// In Year mode, button and page steps are scaled by the days in wx's month, so
					// in January a small step moves 31 * aak minutes.
					interval *= DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInMonth(this.wx.Year, this.wx.Month);
				}
			}
			float minutes = (float)steps * ((float)interval / (float)this.wy * this.aak);
			this.he = base.l().h();
			this.FirstDate = this.wx.AddMinutes((double)minutes);
		}
		internal bool UseThemes
		{
			get
			{
				return this.aal;
			}
			set
			{
				if (this.aal != value)
				{
					this.aal = value;
					base.Invalidate();
					// base.i() runs only when the themes setting actually changes.
					base.i();
				}
			}
		}
		[Description("The Font used to draw the text in the lower header of the TimeLine control.")]
		public Font UpperScaleFont
		{
			get
			{
				return this.aam;
			}
			set
			{
				if (this.aam != value)
				{
					this.aam = value;
					Graphics graphics = base.CreateGraphics();
					this.aar = (int)graphics.MeasureString(global::b.a("z"), this.aam, 0).Width;
					// The upper header height is the font height plus 14; together with aao, it
					// sets the total header height passed to base.a.
					this.aan = (int)this.aam.GetHeight(graphics) + 14;
					graphics.Dispose();
					graphics = null;
					base.a(this.aan + this.aao);
					this.H();
				}
			}
		}
		public bool ShouldSerializeLowerScaleFont()
		{
			// Serialization is skipped only when the font equals the default that
			// ResetLowerScaleFont assigns.
			return !this.aap.Equals(new Font(global::b.a("\u000e;257;"), 8f));
		}
		public void ResetLowerScaleFont()
		{
			this.LowerScaleFont = new Font(global::b.a("\u000e;257;"), 8f);
		}
		public bool ShouldSerializeUpperScaleFont()
		{
			return !this.aam.Equals(new Font(global::b.a("\u000e;257;"), 18f));
		}
		public void ResetUpperScaleFont()
		{
			this.UpperScaleFont = new Font(global::b.a("\u000e;257;"), 18f);
		}
		[Description("The Font used to draw the text in the lower header of the TimeLine control.")]
		public Font LowerScaleFont
		{
			get
			{
				return this.aap;
			}
			set
			{
				if (this.aap != value)
				{
					// A null LowerScaleFont is rejected before anything is measured.
					if (value == null)
					{
						throw new ArgumentNullException();
					}
					this.aap = value;
					Graphics graphics = base.CreateGraphics();
					this.a(graphics);
					// The lower header pads the font height by 20 rather than 14.
					this.aao = (int)this.aap.GetHeight(graphics) + 20;
					this.aaq = (int)graphics.MeasureString(global::b.a("\r"), this.aap, 0).Width;
					graphics.Dispose();
					graphics = null;
					base.a(this.aan + this.aao);
					this.H();
				}
			}
		}
		/// <summary>
		/// Left empty so the default background erase is skipped; OnPaint draws the whole
		/// background.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		internal Pen GetBorderPen()
		{
			// The themed pen is owned by aas and released in ReleasePaintResources; otherwise a
			// new Pen is created on every call.
			if (this.IsVisualStyles(ThemedArea.Border))
			{
				if (this.aas == null)
				{
					this.aas = new JNSU(this.xc.Images[0], this.xc.Images[1], SystemColors.ControlText);
				}
				return this.aas.GetPen();
			}
			return new Pen(SystemColors.ControlDarkDark);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				if (this.ThemedAreas != ThemedTimeLineAreas.None && JNSV.a())
				{
					this.UseThemes = true;
					if (this.aas == null)
					{
						this.aas = new JNSU(this.xc.Images[0], this.xc.Images[1], SystemColors.ControlText);
					}
				}
				else
				{
					this.UseThemes = false;
				}
				// Pending rebuilds flagged by aaj, aai, yr and aah are applied before anything is
				// drawn.
				if (this.aaj)
				{
					this.n();
					this.aaj = false;
				}
				if (this.aai)
				{
					this.F();
				}
				if (this.yr)
				{
					this.o();
					this.yr = false;
				}
				if (this.aah)
				{
					this.b(e.Graphics);
				}
				this.a(e.Graphics, base.ClientRectangle, this.BackgroundImage, e.ClipRectangle);
				StringFormat stringFormat = new StringFormat();
				stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
				stringFormat.FormatFlags |= StringFormatFlags.FitBlackBox;
				stringFormat.LineAlignment = StringAlignment.Center;
				stringFormat.Trimming = StringTrimming.EllipsisCharacter;
				Rectangle rectangle = base.ClientRectangle;
				rectangle.Height = base.h() + 1;
				this.a(e.Graphics, e.ClipRectangle, stringFormat);
				Region clip = e.Graphics.Clip;
				// The first clip covers only the header strip, h() + 1 pixels high.
				Region clip2 = new Region(new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height + 1));
				e.Graphics.Clip = clip2;
				this.a(e.Graphics, e.ClipRectangle);
				this.DrawUpperHeader(e.Graphics, e.ClipRectangle);
				clip2.Dispose();
				clip2 = null;
				// Items are clipped to the right of the group indent; with three xr entries and
				// abs = 20, they start 41 pixels from the left.
				int left = (this.xr.Count - 1) * this.abs + rectangle.Left + 1;
				clip2 = new Region(new Rectangle(left, base.h() + rectangle.Top + 1, base.ClientRectangle.Width - left, base.ClientRectangle.Height - base.h()));
				e.Graphics.Clip = clip2;
				this.a(e.Graphics, stringFormat, e.ClipRectangle);
				clip2.Dispose();
				clip2 = null;
				// The caller's clip is restored before the border and base painting.
				e.Graphics.Clip = clip;
				stringFormat.Dispose();
				stringFormat = null;
				base.a(e.Graphics, this.aas);
				// aas is disposed after every paint and recreated on the next one.
				this.ReleasePaintResources();
			}
			catch
			{
			}
			// base.OnPaint runs even when drawing failed and the exception was swallowed.
			base.OnPaint(e);
		}
		private void ReleasePaintResources()
		{
			if (this.aas != null)
			{
				this.aas.Dispose();
				this.aas = null;
			}
			this.hq.m();
		}
		protected override void OnClientResize()
		{
			base.OnClientResize();
			this.H();
		}
		public TimeLineGroupRow[] GetGroupRows()
		{
			ArrayList arrayList = new ArrayList();
			// Without grouping the result is an empty array, and group nodes that give no row are
			// skipped.
			if (this.xr.Count > 0)
			{
				TimeLineGroupRow timeLineGroupRow = null;
				foreach (JNSY node in this.yp.Nodes)
				{
					if (node.RowType == RowType.Group)
					{
						timeLineGroupRow = this.GetRow(node.Value, node.Group.Index);
						if (timeLineGroupRow != null)
						{
							arrayList.Add(timeLineGroupRow);
						}
					}
				}
			}
			TimeLineGroupRow[] array = new TimeLineGroupRow[arrayList.Count];
			for (int i = 0; i < arrayList.Count; i++)
			{
				TimeLineGroupRow groupRow = (TimeLineGroupRow)arrayList[i];
				array.SetValue(groupRow, i);
			}
			return array;
		}
		public TimeLineGroupRow GetGroupRowAt()
		{
			Point pt = base.PointToClient(Cursor.Position);
			return this.GetGroupRowAt(pt);
		}
		public TimeLineGroupRow GetGroupRowAt(Point pt)
		{
			return this.GetGroupRowAt(pt.X, pt.Y);
		}
		public TimeLineGroupRow GetGroupRowAt(int x, int y)
		{
			try
			{
				JNSQ row = this.GetRowAt(x, y);
				if (row != null && row.RowType != RowType.Empty)
				{
					if (row.RowType == RowType.Group)
					{
						return this.GetRow(row.RowGroup.Value, row.c());
					}
					// From a non-group row, parents are walked up to the nearest group row.
					for (row = row.Parent; row != null; row = row.Parent)
					{
						if (row.RowType == RowType.Group)
						{
							return this.GetRow(row.RowGroup.Value, row.c());
						}
					}
				}
				return null;
			}
			catch
			{
			}
			return null;
		}
		private JNSQ GetRowAt(Point pt)
		{
			return this.GetRowAt(pt.X, pt.Y);
		}
		private JNSQ GetRowAt(int x, int y)
		{
			if (this.yv != null)
			{
				// The first row in yv that contains the point wins.
				foreach (JNSQ row in this.yv)
				{
					if (row.CaptionBounds.Contains(x, y))
					{
						return row;
					}
				}
			}
			return null;
		}
		private JNSQ GetGroupRowOfNode(JNSY node)
		{
			foreach (JNSQ row in this.yv)
			{
				if (row.RowType == RowType.Group && row.RowGroup == node)
				{
					return row;
				}
			}
			return null;
		}
		public TimeLineArea HitTest()
		{
			Point point = Cursor.Position;
			point = base.PointToClient(point);
			return this.HitTest(point.X, point.Y);
		}
		public TimeLineArea HitTest(Point pt)
		{
			return this.HitTest(pt.X, pt.Y);
		}
		public TimeLineArea HitTest(int x, int y)
		{
			if (!base.ClientRectangle.Contains(x, y))
			{
				return TimeLineArea.None;
			}
			// Headers are tested before items, items before rows, and GroupIndent is returned for
			// any other point inside the client area.
			if (this.acg.Contains((float)x, (float)y))
			{
				return TimeLineArea.UpperHeader;
			}
			if (this.ach.Contains(x, y))
			{
				return TimeLineArea.LowerHeader;
			}
			TimeLineItem itemAt = this.GetItemAt(x, y);
			if (itemAt != null)
			{
				return TimeLineArea.TimeLineItem;
			}
			if (this.yv != null)
			{
				foreach (JNSQ row in this.yv)
				{
					if (row.CaptionBounds.Contains(x, y))
					{
						if (row.RowType == RowType.Group)
						{
							if (row.IconBounds.Contains(x, y))
							{
								return TimeLineArea.ExpandBox;
							}
							return TimeLineArea.GroupRow;
						}
						else
						{
							return TimeLineArea.BackGround;
						}
					}
				}
			}
			return TimeLineArea.GroupIndent;
		}
		public void MoveFirst()
		{
			DateTime dateTime = DateTime.MaxValue;
			TimeLineItem firstItem = null;
			foreach (TimeLineItem candidate in this.zi)
			{
				// Strict < keeps the first of equal start times, and an item starting at
				// DateTime.MaxValue is never chosen. With zi empty, focus still moves but
				// CurrentItem stays the same.
				if (candidate.StartTime < dateTime)
				{
					dateTime = candidate.StartTime;
					firstItem = candidate;
				}
			}
			this.a(FocusZone.Items);
			if (firstItem != null)
			{
				this.CurrentItem = firstItem;
			}
		}
		public void MoveLast()
		{
			DateTime dateTime = DateTime.MinValue;
			TimeLineItem lastItem = null;
			foreach (TimeLineItem candidate in this.zi)
			{
				// Strict > means an item starting at DateTime.MinValue is never chosen.
				if (candidate.StartTime > dateTime)
				{
					dateTime = candidate.StartTime;
					lastItem = candidate;
				}
			}
			this.a(FocusZone.Items);
			if (lastItem != null)
			{
				this.CurrentItem = lastItem;
			}
		}
		public void MovePrevious()
		{
			if (this.CurrentItem != null)
			{
				this.MovePrevious(this.CurrentItem);
			}
		}
		public void MovePrevious(TimeLineItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			DateTime startTime = item.StartTime;
			DateTime dateTime = DateTime.MinValue;
			int rowIndex = item.c();
			TimeLineItem previousItem = null;
			foreach (TimeLineItem candidate in this.zi)
			{
				DateTime candidateStart = candidate.StartTime;
				// Using >= means later entries in zi win ties at the same StartTime; an item with
				// the same time as item counts only on a lower row c().
				if (candidateStart <= startTime && candidateStart >= dateTime && (candidateStart != startTime || (!item.Equals(candidate) && candidate.c() < rowIndex)))
				{
					dateTime = candidateStart;
					previousItem = candidate;
				}
			}
			this.a(FocusZone.Items);
			if (previousItem != null)
			{
				this.CurrentItem = previousItem;
			}
		}
		public void MovePrevious(TimeLineItem item, bool sameGroup)
		{
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			if (!sameGroup && this.xr.Count > 0)
			{
				this.MovePrevious(item);
				return;
			}
			if (this.xr.Count == 0)
			{
				// Without grouping the row is yv[item.c()]; otherwise it is the group row with c()
				// equal to item.a() and b() one less than item.b().
				this.SelectPreviousItem((JNSQ)this.yv[item.c()], item.StartTime, item.afy, item.c());
			}
			else
			{
				foreach (JNSQ row in this.yv)
				{
					if (row.RowType == RowType.Group && row.c() == item.a() && row.b() == item.b() - 1)
					{
						this.SelectPreviousItem(row, item.StartTime, item.afy, item.c());
					}
				}
			}
			this.a(FocusZone.Items);
			// abc holds the result of SelectPreviousItem; null means no item was found.
			if (this.abc != null)
			{
				this.EnsureVisible(this.abc);
				this.q(this.abc);
			}
		}
		public void MoveNext()
		{
			if (this.CurrentItem != null)
			{
				this.MoveNext(this.CurrentItem);
			}
		}
		public void MoveNext(TimeLineItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			DateTime startTime = item.StartTime;
			DateTime dateTime = DateTime.MaxValue;
			TimeLineItem nextItem = null;
			foreach (TimeLineItem candidate in this.zi)
			{
				DateTime candidateStart = candidate.StartTime;
				if (candidateStart >= startTime && candidateStart < dateTime && (candidateStart != startTime || (!item.Equals(candidate) && candidate.c() > item.c())))
				{
					dateTime = candidateStart;
					nextItem = candidate;
				}
			}
			this.a(FocusZone.Items);
			if (nextItem != null)
			{
				this.CurrentItem = nextItem;
			}
		}
		public void MoveNext(TimeLineItem item, bool sameGroup)
		{
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			if (!sameGroup && this.xr.Count > 0)
			{
				this.MoveNext(item);
				return;
			}
			if (this.xr.Count == 0)
			{
				this.SelectNextItem((JNSQ)this.yv[item.c()], item.StartTime, item.afy, item.c());
			}
			else
			{
				foreach (JNSQ row in this.yv)
				{
					if (row.RowType == RowType.Group && row.c() == item.a() && row.b() == item.b() - 1)
					{
						this.SelectNextItem(row, item.StartTime, item.afy, item.c());
					}
				}
			}
			this.a(FocusZone.Items);
			if (this.abc != null)
			{
				this.EnsureVisible(this.abc);
				this.q(this.abc);
			}
		}
		public TimeLineItem GetNextItem(TimeLineItem item)
		{
			// Unlike a plain query, this also moves the selection, because SelectNextItem sets abc
			// and calls q.
			if (this.xr.Count == 0)
			{
				this.SelectNextItem((JNSQ)this.yv[item.c()], item.StartTime, item.afy, item.c());
				return this.abc;
			}
			foreach (JNSQ row in this.yv)
			{
				if (row.RowType == RowType.Group && row.c() == item.a() && row.b() == item.b() - 1)
				{
					this.SelectNextItem(row, item.StartTime, item.afy, item.c());
					return this.abc;
				}
			}
			// Null when no group row matches item.
			return null;
		}
		public TimeLineItem GetPreviousItem(TimeLineItem item)
		{
			if (this.xr.Count == 0)
			{
				this.SelectPreviousItem((JNSQ)this.yv[item.c()], item.StartTime, item.afy, item.c());
				return this.abc;
			}
			foreach (JNSQ row in this.yv)
			{
				if (row.RowType == RowType.Group && row.c() == item.a() && row.b() == item.b() - 1)
				{
					this.SelectPreviousItem(row, item.StartTime, item.afy, item.c());
					return this.abc;
				}
			}
			return null;
		}
		public TimeLineItem GetItemAt(int x, int y)
		{
			if (this.zz == null)
			{
				return null;
			}
			foreach (TimeLineItem item in this.zz)
			{
				if (item.agq.Contains((float)x, (float)y))
				{
					return item;
				}
			}
			return null;
		}
		public TimeLineItem GetItemAt(Point pt)
		{
			return this.GetItemAt(pt.X, pt.Y);
		}
		public TimeLineItem GetItemAt()
		{
			Point point = base.PointToClient(Cursor.Position);
			return this.GetItemAt(point.X, point.Y);
		}
		private JNSQ HotGroupRow
		{
			get
			{
				return this.aat;
			}
			set
			{
				if (this.aat != value)
				{
					if (this.aat != null)
					{
						this.aat.b(false);
						// Hot-state repaints happen only when group rows are themed.
						if (this.IsVisualStyles(ThemedArea.GroupRows))
						{
							base.Invalidate(this.aat.IconBounds);
						}
					}
					this.aat = value;
					if (this.aat != null)
					{
						this.aat.b(true);
						if (this.IsVisualStyles(ThemedArea.GroupRows))
						{
							base.Invalidate(this.aat.IconBounds);
						}
					}
				}
			}
		}
		private TimeLineItem ToolTipItem
		{
			get
			{
				return this.aaw;
			}
			set
			{
				if (this.aaw != value)
				{
					// The previous item's tooltip resources are released before the new item is
					// stored.
					if (this.aaw != null)
					{
						if (this.aav != null)
						{
							this.aav.Dispose();
							this.aav = null;
						}
						if (this.aau != null)
						{
							this.aau.m();
							this.aau = null;
						}
					}
					this.aaw = value;
					// A tooltip is created only for an item whose ToolTipText is not empty.
					if (this.aaw != null && this.aaw.ToolTipText.Length > 0)
					{
						this.n(this.aaw);
					}
				}
			}
		}
		[Description("Indicates the hour time format for the TimeLine"), DefaultValue(TimeFormat.TwelveHours), Localizable(true)]
		public TimeFormat TimeFormat
		{
			get
			{
				return this.aax;
			}
			set
			{
				if (this.aax != value)
				{
					this.aax = value;
					// Only the Day scale is repainted when the hour format changes.
					if (this.xm == TimeLineInterval.Day)
					{
						this.Invalidate();
					}
				}
			}
		}
	}
}
