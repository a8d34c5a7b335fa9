using System.Collections;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// A saved view of the TimeLine: its Interval and the fields its items are grouped on.
	/// </summary>
	public class TimeLineLayout
	{
		private TimeLineInterval interval;
		private string[] groupFields = new string[0];
		private bool isDefault;
		private bool isCurrent;

		/// <summary>
		/// Gets or sets the Interval the layout shows.
		/// </summary>
		public TimeLineInterval Interval
		{
			get
			{
				return this.interval;
			}
			set
			{
				this.interval = value;
			}
		}

		/// <summary>
		/// Gets or sets the fields the layout groups on, outermost first.
		/// </summary>
		public string[] GroupFields
		{
			get
			{
				return this.groupFields;
			}
			set
			{
				this.groupFields = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the layout is applied when the control's initialization ends.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				return this.isDefault;
			}
			set
			{
				this.isDefault = value;
			}
		}

		/// <summary>
		/// Gets whether the layout is the one applied.
		/// </summary>
		public bool IsCurrent
		{
			get
			{
				return this.isCurrent;
			}
			internal set
			{
				this.isCurrent = value;
			}
		}

		internal void Apply(TimeLine timeLine)
		{
			timeLine.Interval = this.interval;
			timeLine.Groups.Clear();
			foreach (string field in this.groupFields)
			{
				timeLine.Groups.Add(new TimeLineGroup(field));
			}
		}
	}

	/// <summary>
	/// The layouts of a TimeLine control.
	/// </summary>
	public class TimeLineLayoutCollection
	{
		private ArrayList layouts = new ArrayList();

		/// <summary>
		/// Adds a layout.
		/// </summary>
		public void Add(TimeLineLayout layout)
		{
			this.layouts.Add(layout);
		}

		/// <summary>
		/// Returns the first layout marked IsDefault, or null.
		/// </summary>
		public TimeLineLayout GetDefaultLayout()
		{
			foreach (TimeLineLayout layout in this.layouts)
			{
				if (layout.IsDefault)
				{
					return layout;
				}
			}
			return null;
		}
	}
}
