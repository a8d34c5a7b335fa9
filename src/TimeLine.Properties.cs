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

		private TimeLineItemCollection zi;
		private TimeLineItemCollection zj;
		private List<TimeLineItem> zk;
		private TimeLineGroupCollection xr;
		private JNSY yp;
		private JNSZ yw;
		private ArrayList yu;
		private ArrayList yv;
		private ArrayList zz;
		private JNSQ abv;
		private JNSQ abb;
		private JNSQ aat;
		private Control aba;
		private TimeLineItem abc;
		private TimeLineItem aaw;
		private DateTime wx;
		private DateTime zx;
		private DateTime aag;
		private int wy;
		private int zu;
		private int abs;
		private int aan;
		private int aao;
		private int aaq;
		private int aar;
		private int zl;
		private float aak;
		private float zv;
		private double aae;
		private object aaz;
		private bool ww;
		private bool ht;
		private bool aaj;
		private bool aai;
		private bool yr;
		private bool aah;
		private bool aal;
		private bool acb;
		private bool abh;
		private ImageList xc;
		private ImageList abz;
		private ImageList aca;
		private TimeLineLayout xd;
		private TimeLineLayout xe;
		private TimeLineLayoutCollection xf;
		private TimeLineInterval xm;
		private string xo;
		private string ace;
		private string acf;
		private Font aam;
		private Font aap;
		private JNSU aas;
		private DisposableCache aau;
		private IDisposable aav;
		private TimeFormat aax;
		private DateRange abe;
		private TimeLineFormatStyle abk;
		private TimeLineFormatStyle abm;
		private TimeLineFormatStyle abp;
		private HideSelection abl;
		private Appearance abt;
		private TimeLineFormatConditionCollection abx;
		private ImageSource aby;
		private CalendarWeekRule acc;
		private DayOfWeek acd;
		private RectangleF acg;
		private Rectangle ach;
		private FocusZone acj;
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
			this.zi = new TimeLineItemCollection(this);
			this.zj = new TimeLineItemCollection(null);
			this.zk = new List<TimeLineItem>();
			this.xr = new TimeLineGroupCollection(this);
			this.xf = new TimeLineLayoutCollection();
			this.abx = new TimeLineFormatConditionCollection();
			this.yu = new ArrayList();
			this.yv = new ArrayList();
			this.zz = new ArrayList();
			this.zu = 21;
			this.abs = 20;
			this.zl = -1;
			this.xo = "";
			this.ht = true;
			this.ace = "Week";
			this.acf = "Year";
			this.wy = TimeLine.CellWidths[0];
			this.aak = 60f;
			this.abk = new TimeLineFormatStyle(null, SystemColors.Highlight, null, SystemColors.HighlightText);
			this.abm = new TimeLineFormatStyle(null, SystemColors.Control, null, SystemColors.ControlText);
			this.abp = new TimeLineFormatStyle(null, SystemColors.Control, null, Color.Empty);
			this.xc = new ImageList();
			this.xc.Images.Add(new Bitmap(16, 16));
			this.xc.Images.Add(new Bitmap(16, 16));
			this.aam = new Font(global::b.a("\u000e;257;"), 18f);
			this.aap = new Font(global::b.a("\u000e;257;"), 8f);
			this.aah = true;
			this.BackColor = SystemColors.Window;
			this.n();
			base.l().p();
			this.he = base.l().h();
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
				return this.zi;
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
				return this.xr;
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
				return this.xf;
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
				return this.xm;
			}
			set
			{
				if (this.xm != value)
				{
					this.xm = value;
					this.wy = TimeLine.CellWidths[(int)value];
					this.aak = value == TimeLineInterval.Day ? 60f : 1440f;
					this.aai = true;
					this.H();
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
				return this.wx;
			}
			set
			{
				this.wx = value;
				this.H();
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
				return this.abc;
			}
			set
			{
				this.q(value);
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
				foreach (TimeLineItem item in this.zj)
				{
					bool accepted = value == null || value.b(item);
					if (accepted && !this.zi.Contains(item))
					{
						this.zi.c(item);
					}
					else if (!accepted && this.zi.Contains(item))
					{
						this.zi.d(item);
						this.e(item);
					}
				}
				this.aaj = true;
				this.E();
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
				return this.abh;
			}
			set
			{
				this.abh = value;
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
				this.aai = true;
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
			return this.aal && (this.themedAreas & (ThemedTimeLineAreas)area) != ThemedTimeLineAreas.None;
		}

		internal double GetRelativeCurrentDate(DateTime origin, DateTime date)
		{
			return (date - origin).TotalMinutes / this.aak;
		}

		internal double GetClientWidth()
		{
			return (this.abe.End - this.abe.Start).TotalMinutes;
		}

		private void a(FocusZone focusZone)
		{
			this.acj = focusZone;
			base.Invalidate();
		}

		private void ApplyLayout()
		{
			if (this.xe != null && this.xe != this.xd)
			{
				this.xe.IsCurrent = false;
			}
			this.xe = this.xd;
			this.aaj = true;
		}

		private void UpdateTimeLine()
		{
			this.P();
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
