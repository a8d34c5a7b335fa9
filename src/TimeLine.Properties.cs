using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
	public partial class TimeLine
	{
		// Pixels a cell of the lower scale, by Interval: Day (hours), Week, Month and Year (days).
		private static readonly int[] CellWidths = new int[] { 40, 60, 28, 4 };

		private TimeLineItemCollection items;
		private TimeLineItemCollection allItems;
		private List<TimeLineItem> selectedItems;
		private TimeLineGroupCollection groups;
		private TimeLineNode rootNode;
		private TimeLineNodeCollection itemNodes;
		private ArrayList groupRows;
		private ArrayList rows;
		private ArrayList visibleItems;
		private TimeLineRow topRow;
		private TimeLineRow selectedRow;
		private TimeLineRow hotGroupRow;
		private Control attachedControl;
		private TimeLineItem currentItem;
		private TimeLineItem toolTipItem;
		private DateTime firstDate;
		private DateTime scaleOrigin;
		private DateTime lastDate;
		private int cellWidth;
		private int rowHeight;
		private int groupIndent;
		private int upperScaleHeight;
		private int lowerScaleHeight;
		private int lowerScaleTextMargin;
		private int upperScaleTextMargin;
		private int defaultImageIndex;
		private float cellMinutes;
		private float firstCellLeft;
		private double firstDateCells;
		private object mouseWheelBlocker;
		private bool isMouseWheelBlocked;
		private bool scrollsOnMouseWheel;
		private bool treeChanged;
		private bool rowsChanged;
		private bool itemBoundsChanged;
		private bool scaleFontsChanged;
		private bool useThemes;
		private bool isInitializing;
		private bool showWeekNumbers;
		private ImageList rendererImages;
		private ImageList internalImageList;
		private ImageList externalImageList;
		private TimeLineLayout currentLayout;
		private TimeLineLayout appliedLayout;
		private TimeLineLayoutCollection layouts;
		private TimeLineInterval interval;
		private string upperScaleDateFormat;
		private string weekText;
		private string yearText;
		private Font upperScaleFont;
		private Font lowerScaleFont;
		private ThemeRenderer themeRenderer;
		private DisposableCache toolTipResources;
		private IDisposable toolTip;
		private TimeFormat timeFormat;
		private DateRange selectedRange;
		private TimeLineFormatStyle selectionFormatStyle;
		private TimeLineFormatStyle inactiveSelectionFormatStyle;
		private TimeLineFormatStyle headerFormatStyle;
		private HideSelection hideSelection;
		private Appearance appearance;
		private TimeLineFormatConditionCollection formatConditions;
		private ImageSource imageSource;
		private CalendarWeekRule weekRule;
		private DayOfWeek firstDayOfWeek;
		private RectangleF upperScaleBounds;
		private Rectangle lowerScaleBounds;
		private FocusZone focusZone;
		private ThemedTimeLineAreas themedAreas = ThemedTimeLineAreas.Border | ThemedTimeLineAreas.GroupRows | ThemedTimeLineAreas.LowerHeader;
		private TimeLineFilterCondition filterCondition;
		private ITimeLineImageProvider imageProvider;

		/// <summary>
		/// Occurs when the initialization has ended and the default layout, if any, is applied.
		/// </summary>
		public event EventHandler LayoutLoad;

		/// <summary>
		/// Initializes a new instance of the TimeLine class.
		/// </summary>
		public TimeLine()
		{
			this.items = new TimeLineItemCollection(this);
			this.allItems = new TimeLineItemCollection(null);
			this.selectedItems = new List<TimeLineItem>();
			this.groups = new TimeLineGroupCollection(this);
			this.layouts = new TimeLineLayoutCollection();
			this.formatConditions = new TimeLineFormatConditionCollection();
			this.groupRows = new ArrayList();
			this.rows = new ArrayList();
			this.visibleItems = new ArrayList();
			this.rowHeight = 21;
			this.groupIndent = 20;
			this.defaultImageIndex = -1;
			this.upperScaleDateFormat = "";
			this.scrollsOnMouseWheel = true;
			this.weekText = "Week";
			this.yearText = "Year";
			this.cellWidth = TimeLine.CellWidths[0];
			this.cellMinutes = 60f;
			this.selectionFormatStyle = new TimeLineFormatStyle(null, SystemColors.Highlight, null, SystemColors.HighlightText);
			this.inactiveSelectionFormatStyle = new TimeLineFormatStyle(null, SystemColors.Control, null, SystemColors.ControlText);
			this.headerFormatStyle = new TimeLineFormatStyle(null, SystemColors.Control, null, Color.Empty);
			this.rendererImages = new ImageList();
			this.rendererImages.Images.Add(new Bitmap(16, 16));
			this.rendererImages.Images.Add(new Bitmap(16, 16));
			this.upperScaleFont = new Font(global::b.a("\u000e;257;"), 18f);
			this.lowerScaleFont = new Font(global::b.a("\u000e;257;"), 8f);
			this.scaleFontsChanged = true;
			this.BackColor = SystemColors.Window;
			this.BuildTree();
			base.GetHorizontalScrollBar().Center();
			this.lastHorizontalValue = base.GetHorizontalScrollBar().GetValue();
			this.FirstDate = DateTime.Today;
		}

		/// <summary>
		/// Gets the items of the TimeLine that pass FilterConditionApplied.
		/// </summary>
		[Browsable(false)]
		public TimeLineItemCollection Items
		{
			get
			{
				return this.items;
			}
		}

		/// <summary>
		/// Gets the groups the items are grouped by, outermost first.
		/// </summary>
		[Browsable(false)]
		public TimeLineGroupCollection Groups
		{
			get
			{
				return this.groups;
			}
		}

		/// <summary>
		/// Gets the layouts of the TimeLine; the default one is applied when the initialization ends.
		/// </summary>
		[Browsable(false)]
		public TimeLineLayoutCollection Layouts
		{
			get
			{
				return this.layouts;
			}
		}

		/// <summary>
		/// Gets or sets the length of the cells of the lower scale.
		/// </summary>
		[DefaultValue(TimeLineInterval.Day)]
		[Description("The length of the cells of the lower scale.")]
		public TimeLineInterval Interval
		{
			get
			{
				return this.interval;
			}
			set
			{
				if (this.interval != value)
				{
					this.interval = value;
					this.cellWidth = TimeLine.CellWidths[(int)value];
					this.cellMinutes = value == TimeLineInterval.Day ? 60f : 1440f;
					this.rowsChanged = true;
					this.UpdateScale();
				}
			}
		}

		/// <summary>
		/// Gets or sets the date and time at the left edge of the TimeLine.
		/// </summary>
		[Description("The date and time at the left edge of the TimeLine.")]
		public DateTime FirstDate
		{
			get
			{
				return this.firstDate;
			}
			set
			{
				this.firstDate = value;
				this.UpdateScale();
			}
		}

		/// <summary>
		/// Gets or sets the current item; setting it selects the item and scrolls it into view.
		/// </summary>
		[Browsable(false)]
		public TimeLineItem CurrentItem
		{
			get
			{
				return this.currentItem;
			}
			set
			{
				this.SelectItem(value);
				this.EnsureVisible(value);
			}
		}

		/// <summary>
		/// Gets or sets the parts drawn with visual styles when they are on.
		/// </summary>
		[Description("The parts of the control drawn with visual styles when they are on.")]
		public ThemedTimeLineAreas ThemedAreas
		{
			get
			{
				return this.themedAreas;
			}
			set
			{
				this.themedAreas = value;
				base.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the condition the items must meet to be in Items; the others are kept aside until it changes.
		/// </summary>
		[Browsable(false)]
		public TimeLineFilterCondition FilterConditionApplied
		{
			get
			{
				return this.filterCondition;
			}
			set
			{
				this.filterCondition = value;
				foreach (TimeLineItem item in this.allItems)
				{
					bool accepted = value == null || value.Matches(item);
					if (accepted && !this.items.Contains(item))
					{
						this.items.AddWithoutNotify(item);
					}
					else if (!accepted && this.items.Contains(item))
					{
						this.items.RemoveWithoutNotify(item);
						this.OnItemRemoved(item);
					}
				}
				this.treeChanged = true;
				this.OnItemsEdited();
			}
		}

		/// <summary>
		/// Gets or sets whether the upper scale shows week numbers when the Interval is Week.
		/// </summary>
		[DefaultValue(false)]
		[Description("Whether the upper scale shows week numbers, after WeekText, when the Interval is Week.")]
		public bool ShowWeekNumbers
		{
			get
			{
				return this.showWeekNumbers;
			}
			set
			{
				this.showWeekNumbers = value;
				base.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the object that supplies the images of items with neither Image nor ImageIndex.
		/// </summary>
		[Browsable(false)]
		public ITimeLineImageProvider ImageProvider
		{
			get
			{
				return this.imageProvider;
			}
			set
			{
				this.imageProvider = value;
				this.rowsChanged = true;
				base.Invalidate();
			}
		}

		private ITimeLineImageProvider GetImageProvider()
		{
			return this.imageProvider;
		}

		internal Color GetEffectiveBackColor()
		{
			return this.BackColor;
		}

		internal Font GetEffectiveFont()
		{
			return this.Font;
		}

		internal Color GetEffectiveForeColor()
		{
			return this.ForeColor;
		}

		private bool IsVisualStyles(ThemedArea area)
		{
			return this.useThemes && (this.themedAreas & (ThemedTimeLineAreas)area) != ThemedTimeLineAreas.None;
		}

		internal double GetRelativeCurrentDate(DateTime origin, DateTime date)
		{
			return (date - origin).TotalMinutes / this.cellMinutes;
		}

		internal double GetSelectedRangeMinutes()
		{
			return (this.selectedRange.End - this.selectedRange.Start).TotalMinutes;
		}

		private void SetFocusZone(FocusZone focusZone)
		{
			this.focusZone = focusZone;
			base.Invalidate();
		}

		private void ApplyLayout()
		{
			if (this.appliedLayout != null && this.appliedLayout != this.currentLayout)
			{
				this.appliedLayout.IsCurrent = false;
			}
			this.appliedLayout = this.currentLayout;
			this.treeChanged = true;
		}

		private void UpdateTimeLine()
		{
			this.ApplyPendingChanges();
			base.Invalidate();
		}

		/// <summary>
		/// Raises the LayoutLoad event.
		/// </summary>
		protected virtual void OnLayoutLoad(EventArgs e)
		{
			if (this.LayoutLoad != null)
			{
				this.LayoutLoad(this, e);
			}
		}
	}
}
