/*
 * Builds the grouping tree and its on-screen rows. The tree has a root node, group-value nodes,
 * and item nodes beneath them. A node built with a group makes its own row, whose parent is the
 * parent node's row. Rows read their expansion from that node and keep their own hot state,
 * selection and bounds.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Janus.Windows.TimeLine.Internal
{
	/// <summary>
	/// A node of the item tree: the root, a group value, or an item.
	/// </summary>
	internal class TimeLineNode
	{
		private TimeLineItem item;
		private TimeLineNodeCollection nodes;
		private TimeLineNode parent;
		private TimeLineGroup group;
		private object value;
		internal bool IsExpanded = true;
		internal TimeLineRow Row;
		internal TimeLineGroupRow GroupRow;

		/// <summary>
		/// Only a node built with a group gets a Row and GroupRow, and then parent must not be
		/// null, since its Row becomes the new row's parent. Nodes built here always start with an
		/// empty child list.
		/// </summary>
		internal TimeLineNode(TimeLineNode parent, TimeLineGroup group, object value)
		{
			this.parent = parent;
			this.group = group;
			this.value = value;
			this.nodes = new TimeLineNodeCollection();
			if (group != null)
			{
				this.Row = new TimeLineRow(RowType.Group, this, parent.Row);
				this.GroupRow = new TimeLineGroupRow(this.Row);
			}
		}

		/// <summary>
		/// An item node gets no child list, so its Nodes is null.
		/// </summary>
		internal TimeLineNode(TimeLineNode parent, TimeLineItem item)
		{
			this.parent = parent;
			this.item = item;
		}

		internal TimeLineItem GetItem()
		{
			return this.item;
		}

		internal TimeLineNodeCollection Nodes
		{
			get
			{
				return this.nodes;
			}
		}

		internal TimeLineNode Parent
		{
			get
			{
				return this.parent;
			}
		}

		/// <summary>
		/// Empty for any node without a group, which covers item nodes and any node built with a
		/// null group.
		/// </summary>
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

		/// <summary>
		/// Starts at the parent, so a node is never its own descendant; a node with no parent is a
		/// descendant of nothing.
		/// </summary>
		internal bool IsDescendantOf(TimeLineNode node)
		{
			for (TimeLineNode ancestor = this.parent; ancestor != null; ancestor = ancestor.parent)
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
	internal class TimeLineNodeCollection : ArrayList
	{
		internal TimeLineNode GetNode(int index)
		{
			return (TimeLineNode)this[index];
		}

		/// <summary>
		/// Returns the first node in list order that has a group, or null when none has.
		/// </summary>
		internal TimeLineNode GetFirstGroupNode()
		{
			foreach (TimeLineNode node in this)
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
	internal class TimeLineRow
	{
		private RowType rowType;
		private TimeLineNode rowGroup;
		private TimeLineRow parent;
		private bool hot;
		internal int index;

		internal TimeLineRow(RowType rowType, TimeLineNode rowGroup, TimeLineRow parent)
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

		internal TimeLineNode RowGroup
		{
			get
			{
				return this.rowGroup;
			}
		}

		internal TimeLineRow Parent
		{
			get
			{
				return this.parent;
			}
		}

		/// <summary>
		/// Read from the node, so flipping the node's IsExpanded changes it for this row at once.
		/// </summary>
		internal bool IsExpanded
		{
			get
			{
				return this.rowGroup.IsExpanded;
			}
		}

		internal bool IsHot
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

		/// <summary>
		/// Rows whose node has no group count as index 0, which gives them no indent in DrawRows.
		/// </summary>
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
