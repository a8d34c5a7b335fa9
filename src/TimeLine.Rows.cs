using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
	public partial class TimeLine
	{
		/// <summary>
		/// Builds the tree from the items and the groups: a group node for each value of each group
		/// under its parent's, in the order the values first come, and the items by StartTime under
		/// the innermost group; itemNodes lists the item nodes in tree order.
		/// </summary>
		private void BuildTree()
		{
			this.rootNode = new TimeLineNode(null, null, null);
			this.itemNodes = new TimeLineNodeCollection();
			this.groupRows.Clear();
			for (int i = 0; i < this.items.Count; i++)
			{
				this.items[i].index = i;
			}
			foreach (TimeLineItem item in this.items.Cast<TimeLineItem>().OrderBy(candidate => candidate.StartTime))
			{
				TimeLineNode parent = this.rootNode;
				for (int i = 0; i < this.groups.Count; i++)
				{
					object value = item[this.groups[i].Field];
					TimeLineNode groupNode = null;
					foreach (TimeLineNode node in parent.Nodes)
					{
						if (object.Equals(node.Value, value))
						{
							groupNode = node;
							break;
						}
					}
					if (groupNode == null)
					{
						groupNode = new TimeLineNode(parent, this.groups[i], value);
						parent.Nodes.Add(groupNode);
						this.groupRows.Add(groupNode.GroupRow);
					}
					parent = groupNode;
				}
				item.GroupRow = parent.GroupRow;
				parent.Nodes.Add(new TimeLineNode(parent, item));
			}
			this.AddItemNodes(this.rootNode.Nodes);
			this.rowsChanged = true;
		}

		private void AddItemNodes(TimeLineNodeCollection nodes)
		{
			foreach (TimeLineNode node in nodes)
			{
				if (node.Nodes != null)
				{
					this.AddItemNodes(node.Nodes);
				}
				else
				{
					this.itemNodes.Add(node);
				}
			}
		}

		/// <summary>
		/// Rebuilds the rows shown: each group row, and under an expanded innermost group (or the root
		/// when there are no groups) one lane row for each lane its items need; an item whose box would
		/// overlap an earlier one's goes to the next lane.
		/// </summary>
		private void BuildRows()
		{
			this.rows.Clear();
			using (Graphics graphics = base.CreateGraphics())
			{
				this.AddRows(graphics, this.rootNode);
			}
		}

		private void AddRows(Graphics g, TimeLineNode node)
		{
			if (node.Row != null)
			{
				node.Row.index = this.rows.Count;
				this.rows.Add(node.Row);
				if (!node.IsExpanded)
				{
					return;
				}
			}
			if (node.Nodes.GetFirstGroupNode() != null)
			{
				foreach (TimeLineNode child in node.Nodes)
				{
					this.AddRows(g, child);
				}
				return;
			}
			List<double> laneEnds = new List<double>();
			foreach (TimeLineNode itemNode in node.Nodes)
			{
				TimeLineItem item = itemNode.GetItem();
				double left = this.GetRelativeCurrentDate(this.scaleOrigin, item.StartTime) * this.cellWidth;
				int lane = 0;
				while (lane < laneEnds.Count && laneEnds[lane] > left)
				{
					lane++;
				}
				if (lane == laneEnds.Count)
				{
					laneEnds.Add(0);
				}
				laneEnds[lane] = left + this.GetItemWidth(g, item);
				item.groupIndex = node.Group == null ? 0 : node.Group.Index;
				item.firstLaneRow = this.rows.Count;
				item.lane = lane;
			}
			for (int lane = 0; lane < laneEnds.Count; lane++)
			{
				TimeLineRow row = new TimeLineRow(RowType.Lane, node, node.Row);
				row.index = this.rows.Count;
				this.rows.Add(row);
			}
		}

		private float GetItemWidth(Graphics g, TimeLineItem item)
		{
			return this.GetItemImageWidth(item) + g.MeasureString(item.Text, this.GetEffectiveFont()).Width + 8;
		}

		private int GetRowTop(int rowIndex)
		{
			return this.ClientRectangle.Top + base.GetHeaderHeight() + 2 + (rowIndex - this.topRow.GetIndex()) * (this.rowHeight - 1);
		}

		/// <summary>
		/// Lays out the boxes of the items on the rows shown and lists them in visibleItems.
		/// </summary>
		private void LayoutItems()
		{
			this.visibleItems.Clear();
			if (this.topRow == null)
			{
				return;
			}
			using (Graphics graphics = base.CreateGraphics())
			{
				foreach (TimeLineNode node in this.itemNodes)
				{
					TimeLineItem item = node.GetItem();
					int rowIndex = item.GetFirstLaneRow() + item.GetLane();
					if (rowIndex < this.rows.Count && ((TimeLineRow)this.rows[rowIndex]).RowGroup == node.Parent)
					{
						float x = (float)((this.GetRelativeCurrentDate(this.scaleOrigin, item.StartTime) - this.firstDateCells) * this.cellWidth) + this.ClientRectangle.Left;
						item.bounds = new RectangleF(x, this.GetRowTop(rowIndex) + 2, this.GetItemWidth(graphics, item), this.rowHeight - 4);
						this.visibleItems.Add(item);
					}
				}
			}
		}

		private void LayoutItem(TimeLineItem item)
		{
			this.ApplyPendingChanges();
		}

		private void RebuildRows()
		{
			this.rowsChanged = false;
			this.BuildRows();
			this.UpdateVerticalScrollBar();
			this.itemBoundsChanged = true;
		}

		/// <summary>
		/// Sets the vertical scroll bar to the rows shown and the rows that fit, and topRow to the top row.
		/// </summary>
		private void UpdateVerticalScrollBar()
		{
			int rowsThatFit = Math.Max(1, (this.ClientRectangle.Height - base.GetHeaderHeight() - 2) / (this.rowHeight - 1));
			ScrollBarWrapper scrollBar = base.GetVerticalScrollBar();
			scrollBar.SetRange(Math.Max(0, this.rows.Count - 1), rowsThatFit);
			scrollBar.Visible = this.rows.Count > rowsThatFit;
			this.topRow = this.rows.Count > 0 ? (TimeLineRow)this.rows[scrollBar.GetValue()] : null;
		}

		private bool ApplyPendingChanges()
		{
			if (this.treeChanged)
			{
				this.BuildTree();
				this.treeChanged = false;
			}
			if (this.rowsChanged)
			{
				this.RebuildRows();
			}
			if (this.itemBoundsChanged)
			{
				this.LayoutItems();
				this.itemBoundsChanged = false;
			}
			return this.rows.Count > 0;
		}

		/// <summary>
		/// After a resize, a font or a FirstDate change: the scale, the bars and the item boxes follow.
		/// </summary>
		private void UpdateScale()
		{
			this.firstDateCells = this.GetRelativeCurrentDate(this.scaleOrigin, this.firstDate);
			this.firstCellLeft = (float)(this.ClientRectangle.Left - (this.firstDateCells - Math.Floor(this.firstDateCells)) * this.cellWidth);
			this.lastDate = this.firstDate.AddMinutes(this.ClientRectangle.Width * (double)this.cellMinutes / this.cellWidth);
			this.UpdateVerticalScrollBar();
			this.itemBoundsChanged = true;
			base.Invalidate();
		}

		private TimeLineRow GetRowToSelect()
		{
			TimeLineRow row = this.selectedRow;
			while (row != null && row.RowType != RowType.Group)
			{
				row = row.Parent;
			}
			if (row == null && this.rows.Count > 0)
			{
				row = (TimeLineRow)this.rows[0];
			}
			return row;
		}

		private void SelectRow(TimeLineRow row)
		{
			this.SetSelection(null);
			row.IsSelected = true;
			this.selectedRow = row;
			base.Invalidate();
		}

		private void SetSelection(TimeLineItem item)
		{
			this.currentItem = item;
			this.selectedItems.Clear();
			if (item != null)
			{
				this.selectedItems.Add(item);
			}
			foreach (TimeLineRow row in this.rows)
			{
				row.IsSelected = false;
			}
		}

		private void SelectItem(TimeLineItem item)
		{
			this.SetSelection(item);
			base.Invalidate();
		}

		private void OnItemAdded(TimeLineItem item)
		{
			this.treeChanged = true;
		}

		private void OnItemChanged(TimeLineItem item)
		{
			this.treeChanged = true;
		}

		private void OnItemRemoved(TimeLineItem item)
		{
			if (this.currentItem == item)
			{
				this.currentItem = null;
			}
			this.selectedItems.Remove(item);
			if (this.toolTipItem == item)
			{
				this.ToolTipItem = null;
			}
			this.treeChanged = true;
		}

		private void OnItemsEdited()
		{
			base.Invalidate();
		}

		private void OnItemsCleared()
		{
			this.allItems.Clear();
			this.treeChanged = true;
		}

		internal void OnGroupsChanged()
		{
			this.treeChanged = true;
			this.OnItemsEdited();
		}
	}
}
