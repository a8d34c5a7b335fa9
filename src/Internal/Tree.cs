using System;
using System.Collections;
using System.Drawing;

namespace Janus.Windows.TimeLine.Internal
{
	/// <summary>
	/// A node of the item tree: the root, a group value, or an item.
	/// </summary>
	internal class JNSY
	{
		private TimeLineItem item;
		private JNSZ nodes;
		private JNSY parent;
		private TimeLineGroup group;
		private object value;
		internal bool IsExpanded = true;
		internal JNSQ Row;
		internal TimeLineGroupRow GroupRow;

		internal JNSY(JNSY parent, TimeLineGroup group, object value)
		{
			this.parent = parent;
			this.group = group;
			this.value = value;
			this.nodes = new JNSZ();
			if (group != null)
			{
				this.Row = new JNSQ(RowType.Group, this, parent.Row);
				this.GroupRow = new TimeLineGroupRow(this.Row);
			}
		}

		internal JNSY(JNSY parent, TimeLineItem item)
		{
			this.parent = parent;
			this.item = item;
		}

		internal TimeLineItem GetItem()
		{
			return this.item;
		}

		internal JNSZ Nodes
		{
			get
			{
				return this.nodes;
			}
		}

		internal JNSY Parent
		{
			get
			{
				return this.parent;
			}
		}

		internal RowType RowType
		{
			get
			{
				return this.group == null ? RowType.Empty : RowType.Group;
			}
		}

		internal TimeLineGroup Group
		{
			get
			{
				return this.group;
			}
		}

		internal object Value
		{
			get
			{
				return this.value;
			}
		}

		internal bool IsDescendantOf(JNSY node)
		{
			for (JNSY ancestor = this.parent; ancestor != null; ancestor = ancestor.parent)
			{
				if (ancestor == node)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// A list of tree nodes.
	/// </summary>
	internal class JNSZ : ArrayList
	{
		internal JNSY GetNode(int index)
		{
			return (JNSY)this[index];
		}

		internal JNSY GetFirstGroupNode()
		{
			foreach (JNSY node in this)
			{
				if (node.RowType == RowType.Group)
				{
					return node;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// A row on screen: a group row, or one lane of the items of a group.
	/// </summary>
	internal class JNSQ
	{
		private RowType rowType;
		private JNSY rowGroup;
		private JNSQ parent;
		private bool hot;
		internal int index;

		internal JNSQ(RowType rowType, JNSY rowGroup, JNSQ parent)
		{
			this.rowType = rowType;
			this.rowGroup = rowGroup;
			this.parent = parent;
		}

		internal RowType RowType
		{
			get
			{
				return this.rowType;
			}
		}

		internal JNSY RowGroup
		{
			get
			{
				return this.rowGroup;
			}
		}

		internal JNSQ Parent
		{
			get
			{
				return this.parent;
			}
		}

		internal bool IsExpanded
		{
			get
			{
				return this.rowGroup.IsExpanded;
			}
		}

		internal bool HasExpandBounds
		{
			get
			{
				return this.hot;
			}
		}

		internal bool IsSelected { get; set; }

		internal Rectangle CaptionBounds { get; set; }

		internal Rectangle IconBounds { get; set; }

		internal int GetIndex()
		{
			return this.index;
		}

		internal int GetGroupIndex()
		{
			return this.rowGroup.Group == null ? 0 : this.rowGroup.Group.Index;
		}

		internal void SetHot(bool hot)
		{
			this.hot = hot;
		}
	}

	/// <summary>
	/// The span selected on the lower scale.
	/// </summary>
	internal struct DateRange
	{
		internal DateTime Start;
		internal DateTime End;
	}
}
