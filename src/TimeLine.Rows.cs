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
		/// the innermost group; yw lists the item nodes in tree order.
		/// </summary>
		private void n()
		{
			this.yp = new JNSY(null, null, null);
			this.yw = new JNSZ();
			this.yu.Clear();
			for (int i = 0; i < this.zi.Count; i++)
			{
				this.zi[i].afy = i;
			}
			foreach (TimeLineItem item in this.zi.Cast<TimeLineItem>().OrderBy(candidate => candidate.StartTime))
			{
				JNSY parent = this.yp;
				for (int i = 0; i < this.xr.Count; i++)
				{
					object value = item[this.xr[i].Field];
					JNSY groupNode = null;
					foreach (JNSY node in parent.Nodes)
					{
						if (object.Equals(node.Value, value))
						{
							groupNode = node;
							break;
						}
					}
					if (groupNode == null)
					{
						groupNode = new JNSY(parent, this.xr[i], value);
						parent.Nodes.Add(groupNode);
						this.yu.Add(groupNode.GroupRow);
					}
					parent = groupNode;
				}
				item.GroupRow = parent.GroupRow;
				parent.Nodes.Add(new JNSY(parent, item));
			}
			this.AddItemNodes(this.yp.Nodes);
			this.aai = true;
		}

		private void AddItemNodes(JNSZ nodes)
		{
			foreach (JNSY node in nodes)
			{
				if (node.Nodes != null)
				{
					this.AddItemNodes(node.Nodes);
				}
				else
				{
					this.yw.Add(node);
				}
			}
		}

		/// <summary>
		/// Rebuilds the rows shown: each group row, and under an expanded innermost group (or the root
		/// when there are no groups) one lane row for each lane its items need; an item whose box would
		/// overlap an earlier one's goes to the next lane.
		/// </summary>
		private void p()
		{
			this.yv.Clear();
			using (Graphics graphics = base.CreateGraphics())
			{
				this.AddRows(graphics, this.yp);
			}
		}

		private void AddRows(Graphics g, JNSY node)
		{
			if (node.Row != null)
			{
				node.Row.index = this.yv.Count;
				this.yv.Add(node.Row);
				if (!node.IsExpanded)
				{
					return;
				}
			}
			if (node.Nodes.a() != null)
			{
				foreach (JNSY child in node.Nodes)
				{
					this.AddRows(g, child);
				}
				return;
			}
			List<double> laneEnds = new List<double>();
			foreach (JNSY itemNode in node.Nodes)
			{
				TimeLineItem item = itemNode.a();
				double left = this.GetRelativeCurrentDate(this.zx, item.StartTime) * this.wy;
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
				item.firstLaneRow = this.yv.Count;
				item.lane = lane;
			}
			for (int lane = 0; lane < laneEnds.Count; lane++)
			{
				JNSQ row = new JNSQ(RowType.Lane, node, node.Row);
				row.index = this.yv.Count;
				this.yv.Add(row);
			}
		}

		private float GetItemWidth(Graphics g, TimeLineItem item)
		{
			return this.GetItemImageWidth(item) + g.MeasureString(item.Text, this.GetEffectiveFont()).Width + 8;
		}

		private int GetRowTop(int rowIndex)
		{
			return this.ClientRectangle.Top + base.h() + 2 + (rowIndex - this.abv.b()) * (this.zu - 1);
		}

		/// <summary>
		/// Lays out the boxes of the items on the rows shown and lists them in zz.
		/// </summary>
		private void o()
		{
			this.zz.Clear();
			if (this.abv == null)
			{
				return;
			}
			using (Graphics graphics = base.CreateGraphics())
			{
				foreach (JNSY node in this.yw)
				{
					TimeLineItem item = node.a();
					int rowIndex = item.b() + item.c();
					if (rowIndex < this.yv.Count && ((JNSQ)this.yv[rowIndex]).RowGroup == node.Parent)
					{
						float x = (float)((this.GetRelativeCurrentDate(this.zx, item.StartTime) - this.aae) * this.wy) + this.ClientRectangle.Left;
						item.agq = new RectangleF(x, this.GetRowTop(rowIndex) + 2, this.GetItemWidth(graphics, item), this.zu - 4);
						this.zz.Add(item);
					}
				}
			}
		}

		private void o(TimeLineItem item)
		{
			this.P();
		}

		private void F()
		{
			this.aai = false;
			this.p();
			this.D();
			this.yr = true;
		}

		/// <summary>
		/// Sets the vertical scroll bar to the rows shown and the rows that fit, and abv to the top row.
		/// </summary>
		private void D()
		{
			int rowsThatFit = Math.Max(1, (this.ClientRectangle.Height - base.h() - 2) / (this.zu - 1));
			JNSAM scrollBar = base.m();
			scrollBar.SetRange(Math.Max(0, this.yv.Count - 1), rowsThatFit);
			scrollBar.Visible = this.yv.Count > rowsThatFit;
			this.abv = this.yv.Count > 0 ? (JNSQ)this.yv[scrollBar.h()] : null;
		}

		private bool P()
		{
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
			return this.yv.Count > 0;
		}

		/// <summary>
		/// After a resize, a font or a FirstDate change: the scale, the bars and the item boxes follow.
		/// </summary>
		private void H()
		{
			this.aae = this.GetRelativeCurrentDate(this.zx, this.wx);
			this.zv = (float)(this.ClientRectangle.Left - (this.aae - Math.Floor(this.aae)) * this.wy);
			this.aag = this.wx.AddMinutes(this.ClientRectangle.Width * (double)this.aak / this.wy);
			this.D();
			this.yr = true;
			base.Invalidate();
		}

		private JNSQ f()
		{
			JNSQ row = this.abb;
			while (row != null && row.RowType != RowType.Group)
			{
				row = row.Parent;
			}
			if (row == null && this.yv.Count > 0)
			{
				row = (JNSQ)this.yv[0];
			}
			return row;
		}

		private void b(JNSQ row)
		{
			this.p(null);
			row.IsSelected = true;
			this.abb = row;
			base.Invalidate();
		}

		private void p(TimeLineItem item)
		{
			this.abc = item;
			this.zk.Clear();
			if (item != null)
			{
				this.zk.Add(item);
			}
			foreach (JNSQ row in this.yv)
			{
				row.IsSelected = false;
			}
		}

		private void q(TimeLineItem item)
		{
			this.p(item);
			base.Invalidate();
		}

		private void f(TimeLineItem item)
		{
			this.aaj = true;
		}

		private void g(TimeLineItem item)
		{
			this.aaj = true;
		}

		private void e(TimeLineItem item)
		{
			if (this.abc == item)
			{
				this.abc = null;
			}
			this.zk.Remove(item);
			if (this.aaw == item)
			{
				this.ToolTipItem = null;
			}
			this.aaj = true;
		}

		private void E()
		{
			base.Invalidate();
		}

		private void G()
		{
			this.zj.Clear();
			this.aaj = true;
		}

		internal void OnGroupsChanged()
		{
			this.aaj = true;
			this.E();
		}
	}
}
