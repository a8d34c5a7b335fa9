using System;
using System.Collections;
using System.Drawing;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// An event on the TimeLine: a box at its StartTime that shows its image and text.
	/// </summary>
	public class TimeLineItem
	{
		private DateTime startTime;
		private string text = "";
		private string toolTipText = "";
		private Image image;
		private int imageIndex = -1;
		private Hashtable values = new Hashtable();
		private TimeLineGroupRow groupRow;
		internal TimeLineItemCollection collection;
		internal int index = -1;
		internal RectangleF bounds;
		internal int groupIndex;
		internal int firstLaneRow;
		internal int lane;

		/// <summary>
		/// Gets or sets the date and time where the item's box starts.
		/// </summary>
		public DateTime StartTime
		{
			get
			{
				return this.startTime;
			}
			set
			{
				this.startTime = value;
				this.OnChanged();
			}
		}

		/// <summary>
		/// Gets or sets the text shown in the item's box.
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
				this.OnChanged();
			}
		}

		/// <summary>
		/// Gets or sets the text of the tip shown while the pointer rests on the item.
		/// </summary>
		public string ToolTipText
		{
			get
			{
				return this.toolTipText;
			}
			set
			{
				this.toolTipText = value == null ? "" : value;
			}
		}

		/// <summary>
		/// Gets or sets the item's image; it wins over ImageIndex.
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
		/// Gets or sets the index of the item's image in the image list that ImageSource picks, or -1.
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
		/// Gets or sets the item's value for a field, read by groups, filter and format conditions.
		/// </summary>
		public object this[string field]
		{
			get
			{
				return this.values[field];
			}
			set
			{
				this.values[field] = value;
				this.OnChanged();
			}
		}

		/// <summary>
		/// Gets the group row of the group the item sits in, or null when the items are not grouped.
		/// </summary>
		public TimeLineGroupRow GroupRow
		{
			get
			{
				return this.groupRow;
			}
			internal set
			{
				this.groupRow = value;
			}
		}

		internal int GetGroupIndex()
		{
			return this.groupIndex;
		}

		internal int GetFirstLaneRow()
		{
			return this.firstLaneRow;
		}

		internal int GetLane()
		{
			return this.lane;
		}

		private void OnChanged()
		{
			if (this.collection != null)
			{
				this.collection.Notify(this, EditType.Change);
			}
		}
	}

	/// <summary>
	/// The items of a TimeLine control.
	/// </summary>
	public class TimeLineItemCollection : IEnumerable
	{
		private ArrayList items = new ArrayList();
		private TimeLine owner;

		internal TimeLineItemCollection(TimeLine owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets the number of items.
		/// </summary>
		public int Count
		{
			get
			{
				return this.items.Count;
			}
		}

		/// <summary>
		/// Gets the item at index.
		/// </summary>
		public TimeLineItem this[int index]
		{
			get
			{
				return (TimeLineItem)this.items[index];
			}
		}

		/// <summary>
		/// Adds an item to the TimeLine.
		/// </summary>
		public void Add(TimeLineItem item)
		{
			this.AddWithoutNotify(item);
			item.collection = this;
			this.Notify(item, EditType.Add);
		}

		/// <summary>
		/// Removes an item from the TimeLine.
		/// </summary>
		public void Remove(TimeLineItem item)
		{
			this.RemoveWithoutNotify(item);
			item.collection = null;
			this.Notify(item, EditType.Remove);
		}

		/// <summary>
		/// Removes every item from the TimeLine.
		/// </summary>
		public void Clear()
		{
			this.items.Clear();
			this.Notify(null, EditType.Clear);
		}

		/// <summary>
		/// Gets whether the item is in the collection.
		/// </summary>
		public bool Contains(TimeLineItem item)
		{
			return this.items.Contains(item);
		}

		/// <summary>
		/// Returns an enumerator over the items.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		internal void AddWithoutNotify(TimeLineItem item)
		{
			this.items.Add(item);
		}

		internal void RemoveWithoutNotify(TimeLineItem item)
		{
			this.items.Remove(item);
		}

		internal void Notify(TimeLineItem item, EditType editType)
		{
			if (this.owner != null)
			{
				this.owner.OnItemsChanged(this, item, editType);
			}
		}
	}
}
