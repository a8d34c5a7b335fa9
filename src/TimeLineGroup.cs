using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Groups the items of a TimeLine by their values for one field.
	/// </summary>
	public class TimeLineGroup
	{
		private string field;
		private TimeLineFormatStyle formatStyle = new TimeLineFormatStyle();
		internal int index;
		internal TimeLineGroup parentGroup;

		/// <summary>
		/// Initializes a new instance of the TimeLineGroup class grouping on field.
		/// </summary>
		public TimeLineGroup(string field)
		{
			this.field = field;
		}

		/// <summary>
		/// Gets the field whose values make the groups.
		/// </summary>
		public string Field
		{
			get
			{
				return this.field;
			}
		}

		/// <summary>
		/// Gets the group's place in the Groups collection.
		/// </summary>
		public int Index
		{
			get
			{
				return this.index;
			}
		}

		/// <summary>
		/// Gets the group before this one in the Groups collection, or null for the first.
		/// </summary>
		public TimeLineGroup ParentGroup
		{
			get
			{
				return this.parentGroup;
			}
		}

		/// <summary>
		/// Gets the style of the group's rows.
		/// </summary>
		public TimeLineFormatStyle FormatStyle
		{
			get
			{
				return this.formatStyle;
			}
		}
	}

	/// <summary>
	/// The groups of a TimeLine control, outermost first.
	/// </summary>
	public class TimeLineGroupCollection
	{
		private ArrayList groups = new ArrayList();
		private TimeLine owner;

		internal TimeLineGroupCollection(TimeLine owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets the number of groups.
		/// </summary>
		public int Count
		{
			get
			{
				return this.groups.Count;
			}
		}

		/// <summary>
		/// Gets the group at index.
		/// </summary>
		public TimeLineGroup this[int index]
		{
			get
			{
				return (TimeLineGroup)this.groups[index];
			}
		}

		/// <summary>
		/// Adds a group inside the groups already there.
		/// </summary>
		public void Add(TimeLineGroup group)
		{
			group.index = this.groups.Count;
			group.parentGroup = this.groups.Count > 0 ? this[this.groups.Count - 1] : null;
			this.groups.Add(group);
			this.owner.OnGroupsChanged();
		}

		internal void Clear()
		{
			this.groups.Clear();
			this.owner.OnGroupsChanged();
		}
	}

	/// <summary>
	/// The row of one group value in the TimeLine.
	/// </summary>
	public class TimeLineGroupRow
	{
		private TimeLineRow row;
		private Image image;
		private int imageIndex = -1;
		private TimeLineFormatStyle formatStyle = new TimeLineFormatStyle();

		internal TimeLineGroupRow(TimeLineRow row)
		{
			this.row = row;
		}

		/// <summary>
		/// Gets the value the row's items share.
		/// </summary>
		public object Value
		{
			get
			{
				return this.row.RowGroup.Value;
			}
		}

		/// <summary>
		/// Gets the group the row belongs to.
		/// </summary>
		public TimeLineGroup Group
		{
			get
			{
				return this.row.RowGroup.Group;
			}
		}

		/// <summary>
		/// Gets the text shown in the row: its value as text.
		/// </summary>
		public string GroupCaption
		{
			get
			{
				return Convert.ToString(this.Value, CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Gets or sets the row's image; it wins over ImageIndex.
		/// </summary>
		public Image Image
		{
			get
			{
				return this.image;
			}
			set
			{
				this.image = value;
			}
		}

		/// <summary>
		/// Gets or sets the index of the row's image in the image list that ImageSource picks, or -1.
		/// </summary>
		public int ImageIndex
		{
			get
			{
				return this.imageIndex;
			}
			set
			{
				this.imageIndex = value;
			}
		}

		/// <summary>
		/// Gets the style of this row, merged over its group's.
		/// </summary>
		public TimeLineFormatStyle FormatStyle
		{
			get
			{
				return this.formatStyle;
			}
		}

		internal TimeLineRow GetRow()
		{
			return this.row;
		}
	}
}
