using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// A control with a border, a header strip, a vertical scroll bar and a horizontal scroll bar with
	/// a find button at each end; the area left inside them is the derived control's client area.
	/// </summary>
	public class ScrollableBase : Control
	{
		private ScrollBarWrapper horizontalScrollBar;
		private ScrollBarWrapper verticalScrollBar;
		private Button findPreviousButton;
		private Button findNextButton;
		private int headerHeight;
		private Rectangle lastClientRectangle;
		internal int lastHorizontalValue;
		internal DisposableCache paintResources = new DisposableCache();

		/// <summary>
		/// Initializes a new instance of the ScrollableBase class.
		/// </summary>
		public ScrollableBase()
		{
			base.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			this.horizontalScrollBar = new ScrollBarWrapper(this, new HScrollBar(), true);
			this.verticalScrollBar = new ScrollBarWrapper(this, new VScrollBar(), false);
			this.findPreviousButton = this.CreateFindButton("<", delegate { this.OnScrollFindPrevious(EventArgs.Empty); });
			this.findNextButton = this.CreateFindButton(">", delegate { this.OnScrollFindNext(EventArgs.Empty); });
		}

		private Button CreateFindButton(string text, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.TabStop = false;
			button.Click += click;
			base.Controls.Add(button);
			return button;
		}

		/// <summary>
		/// Gets the area inside the border that the visible scroll bars leave.
		/// </summary>
		public new Rectangle ClientRectangle
		{
			get
			{
				Rectangle rectangle = base.ClientRectangle;
				rectangle.Inflate(-1, -1);
				if (this.verticalScrollBar.Visible)
				{
					rectangle.Width -= SystemInformation.VerticalScrollBarWidth;
				}
				if (this.horizontalScrollBar.Visible)
				{
					rectangle.Height -= SystemInformation.HorizontalScrollBarHeight;
				}
				return rectangle;
			}
		}

		internal ScrollBarWrapper GetHorizontalScrollBar()
		{
			return this.horizontalScrollBar;
		}

		internal ScrollBarWrapper GetVerticalScrollBar()
		{
			return this.verticalScrollBar;
		}

		internal int GetHeaderHeight()
		{
			return this.headerHeight;
		}

		internal void SetHeaderHeight(int height)
		{
			this.headerHeight = height;
		}

		internal void InvalidateChildControls()
		{
			foreach (Control control in base.Controls)
			{
				control.Invalidate();
			}
		}

		internal void DrawBorder(Graphics g, ThemeRenderer renderer)
		{
			Rectangle border = base.ClientRectangle;
			border.Width -= 1;
			border.Height -= 1;
			if (renderer != null)
			{
				g.DrawRectangle(renderer.GetPen(), border);
				return;
			}
			using (Pen pen = new Pen(SystemColors.ControlDarkDark))
			{
				g.DrawRectangle(pen, border);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.LayoutScrollBars();
		}

		internal void LayoutScrollBars()
		{
			if (this.findNextButton == null)
			{
				return;
			}
			Rectangle bounds = base.ClientRectangle;
			bounds.Inflate(-1, -1);
			int barWidth = SystemInformation.VerticalScrollBarWidth;
			int barHeight = SystemInformation.HorizontalScrollBarHeight;
			bool horizontal = this.horizontalScrollBar.Visible;
			int right = bounds.Right - (this.verticalScrollBar.Visible ? barWidth : 0);
			this.verticalScrollBar.Bar.SetBounds(right, bounds.Top, barWidth, bounds.Height - (horizontal ? barHeight : 0));
			this.findPreviousButton.SetBounds(bounds.Left, bounds.Bottom - barHeight, barHeight, barHeight);
			this.findNextButton.SetBounds(right - barHeight, bounds.Bottom - barHeight, barHeight, barHeight);
			this.horizontalScrollBar.Bar.SetBounds(bounds.Left + barHeight, bounds.Bottom - barHeight, right - bounds.Left - 2 * barHeight, barHeight);
			this.findPreviousButton.Visible = horizontal;
			this.findNextButton.Visible = horizontal;
			if (this.ClientRectangle != this.lastClientRectangle)
			{
				this.lastClientRectangle = this.ClientRectangle;
				this.OnClientResize();
			}
		}

		internal void OnScrollBarMoved(ScrollBarWrapper scrollBar, ScrollEventType type)
		{
			if (scrollBar == this.horizontalScrollBar)
			{
				this.OnHorizontalScroll(type);
				this.OnScrollBarScroll(7);
			}
			else
			{
				this.OnScrollBarScroll((int)type);
			}
		}

		/// <summary>
		/// Called when the client area changes size.
		/// </summary>
		protected virtual void OnClientResize()
		{
		}

		/// <summary>
		/// Called after a scroll bar moved: the vertical bar's ScrollEventType, or 7 for the horizontal bar.
		/// </summary>
		protected virtual void OnScrollBarScroll(int scrollCode)
		{
		}

		/// <summary>
		/// Called when the horizontal scroll bar moves, before OnScrollBarScroll.
		/// </summary>
		protected internal virtual void OnHorizontalScroll(ScrollEventType eventType)
		{
		}

		/// <summary>
		/// Called when the find button at the left end of the horizontal scroll bar is clicked.
		/// </summary>
		protected internal virtual void OnScrollFindPrevious(EventArgs e)
		{
		}

		/// <summary>
		/// Called when the find button at the right end of the horizontal scroll bar is clicked.
		/// </summary>
		protected internal virtual void OnScrollFindNext(EventArgs e)
		{
		}
	}
}

namespace Janus.Windows.TimeLine.Internal
{
	/// <summary>
	/// A scroll bar of ScrollableBase: it keeps its own value and visibility and tells its owner when it moves.
	/// </summary>
	internal class ScrollBarWrapper
	{
		private ScrollableBase owner;
		private ScrollBar bar;
		private bool visible;
		internal int value;

		internal ScrollBarWrapper(ScrollableBase owner, ScrollBar bar, bool visible)
		{
			this.owner = owner;
			this.bar = bar;
			this.visible = visible;
			bar.Visible = visible;
			bar.TabStop = false;
			bar.Scroll += this.OnBarScroll;
			owner.Controls.Add(bar);
		}

		internal ScrollBar Bar
		{
			get
			{
				return this.bar;
			}
		}

		internal bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					this.bar.Visible = value;
					this.owner.LayoutScrollBars();
				}
			}
		}

		internal int GetValue()
		{
			return this.value;
		}

		internal int GetMinimum()
		{
			return this.bar.Minimum;
		}

		internal int GetLastValue()
		{
			return this.bar.Maximum - this.bar.LargeChange + 1;
		}

		internal int GetLargeChange()
		{
			return this.bar.LargeChange;
		}

		internal int GetSmallChange()
		{
			return this.bar.SmallChange;
		}

		internal void ScrollTo(int value)
		{
			this.SetValue(value);
			this.owner.OnScrollBarMoved(this, ScrollEventType.ThumbTrack);
		}

		internal void SetValue(int value)
		{
			this.value = value;
			this.ApplyValue();
		}

		internal void ApplyValue()
		{
			this.value = Math.Max(this.GetMinimum(), Math.Min(this.GetLastValue(), this.value));
			this.bar.Value = this.value;
		}

		internal void Center()
		{
			this.SetValue((this.GetMinimum() + this.GetLastValue()) / 2);
		}

		internal void SetRange(int maximum, int largeChange)
		{
			this.bar.Maximum = maximum;
			this.bar.LargeChange = largeChange;
			this.ApplyValue();
		}

		private void OnBarScroll(object sender, ScrollEventArgs e)
		{
			this.value = e.NewValue;
			this.owner.OnScrollBarMoved(this, e.Type);
			e.NewValue = this.value;
		}
	}
}
