using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;
using Janus.Windows.TimeLine.Internal;
namespace Janus.Windows.TimeLine
{
	public partial class TimeLine : ScrollableBase, JNSAD, JNSAF, JNSAN, ISupportInitialize, IJanusXmlLayoutsSupport, IJanusControl, IJanusFieldOwner
	{
		/// <summary>
		/// OnItemsEdited() runs after every edit type, including Clear.
		/// </summary>
		internal void OnItemsChanged(object sender, TimeLineItem item, EditType editType)
		{
			switch (editType)
			{
			case EditType.Add:
				// Only edits raised by items touch allItems; edits from other senders go straight to the
				// per-item handlers below.
				if (sender == this.items)
				{
					// An added item rejected by FilterConditionApplied is taken back out of items,
					// but it is still added to allItems.
					if (this.FilterConditionApplied != null && !this.FilterConditionApplied.Matches(item))
					{
						this.items.RemoveWithoutNotify(item);
					}
					this.allItems.AddWithoutNotify(item);
				}
				this.OnItemAdded(item);
				break;
			case EditType.Change:
				this.OnItemChanged(item);
				break;
			case EditType.Remove:
				if (sender == this.items)
				{
					this.allItems.RemoveWithoutNotify(item);
				}
				this.OnItemRemoved(item);
				// index is reset to -1 on removal, and the selection search treats -1 as having no
				// index.
				item.index = -1;
				break;
			case EditType.Clear:
				this.SetSelection(null);
				this.OnItemsCleared();
				break;
			}
			this.OnItemsEdited();
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// While mouseWheelBlocker is set or isMouseWheelBlocked is true, the wheel is ignored completely, including the base
			// handling.
			if (this.mouseWheelBlocker != null || this.isMouseWheelBlocked)
			{
				return;
			}
			base.OnMouseWheel(e);
			if (!this.scrollsOnMouseWheel)
			{
				return;
			}
			// interval equals cellWidth here, so the shift is direction * cellMinutes minutes; with cellMinutes = 60, one
			// notch toward the user moves FirstDate 60 minutes later.
			int interval = this.cellWidth;
			int direction = 0;
			if (e.Delta < 0)
			{
				direction = 1;
			}
			else if (e.Delta > 0)
			{
				direction = -1;
			}
			float minutes = direction * (interval / (float)this.cellWidth * this.cellMinutes);
			// lastHorizontalValue is stored before and after the move so a later ThumbTrack delta is measured from
			// the bar's current value.
			this.lastHorizontalValue = base.GetHorizontalScrollBar().GetValue();
			this.FirstDate = this.firstDate.AddMinutes(minutes);
			base.GetHorizontalScrollBar().Center();
			this.lastHorizontalValue = base.GetHorizontalScrollBar().GetValue();
		}
		public void ScrollUp(int steps)
		{
			// When the bar is hidden these scroll helpers do nothing rather than move a bar the
			// user can't see.
			if (!base.GetVerticalScrollBar().Visible)
			{
				return;
			}
			ScrollBarWrapper scrollBar = base.GetVerticalScrollBar();
			scrollBar.ScrollTo(scrollBar.GetValue() - steps);
		}
		public void ScrollDown(int steps)
		{
			if (!base.GetVerticalScrollBar().Visible)
			{
				return;
			}
			ScrollBarWrapper scrollBar = base.GetVerticalScrollBar();
			scrollBar.ScrollTo(scrollBar.GetValue() + steps);
		}
		public void ScrollRight(int steps)
		{
			if (!base.GetHorizontalScrollBar().Visible)
			{
				return;
			}
			ScrollBarWrapper scrollBar = base.GetHorizontalScrollBar();
			scrollBar.ScrollTo(scrollBar.GetValue() + steps);
		}
		public void ScrollLeft(int steps)
		{
			if (!base.GetHorizontalScrollBar().Visible)
			{
				return;
			}
			ScrollBarWrapper scrollBar = base.GetHorizontalScrollBar();
			scrollBar.ScrollTo(scrollBar.GetValue() - steps);
		}
		protected override void OnScrollBarScroll(int scrollCode)
		{
			try
			{
				// When ApplyPendingChanges() is false, the bars are put back: codes 7, 8 and 12 reset the horizontal
				// bar to lastHorizontalValue, and other codes set the vertical bar to topRow's row, or row 0 when topRow
				// is null.
				if (!this.ApplyPendingChanges())
				{
					if (scrollCode == 7 || scrollCode == 8 || scrollCode == 12)
					{
						base.GetHorizontalScrollBar().SetValue(this.lastHorizontalValue);
					}
					else
					{
						int row = 0;
						if (this.topRow != null)
						{
							row = this.topRow.GetIndex();
						}
						base.GetVerticalScrollBar().SetValue(row);
					}
				}
				else
				{
					// Codes below 7 shift what is already laid out instead of rebuilding it.
					if (scrollCode < 7)
					{
						// The pixel offset is rows moved times (rowHeight - 1); with topRow.GetIndex() = 5, a new
						// value of 3 and rowHeight = 21, everything moves down 40 pixels.
						int offset = this.topRow.GetIndex() - base.GetVerticalScrollBar().GetValue();
						offset *= this.rowHeight - 1;
						this.topRow = (TimeLineRow)this.rows[base.GetVerticalScrollBar().GetValue()];
						if (this.attachedControl != null)
						{
							// attachedControl is hidden while it lies below the client area or above the
							// header bottom GetHeaderHeight().
							if (this.attachedControl.Top + offset > base.ClientRectangle.Bottom || this.attachedControl.Top + offset < base.GetHeaderHeight())
							{
								this.attachedControl.Visible = false;
								this.attachedControl.Top += offset;
							}
							else
							{
								this.attachedControl.Top += offset;
								this.attachedControl.Visible = true;
							}
						}
						if (this.visibleItems != null)
						{
							foreach (TimeLineItem item in this.visibleItems)
							{
								// Cached item rectangles are shifted in place, so GetItemAt stays
								// correct without a relayout.
								item.bounds.Y += offset;
							}
						}
						base.Invalidate();
					}
					else
					{
						switch (scrollCode)
						{
						case 7:
							// At either end of its range, the horizontal bar is pushed one page
							// GetLargeChange() back inside the range so it can keep scrolling.
							if (base.GetHorizontalScrollBar().GetValue() == base.GetHorizontalScrollBar().GetMinimum())
							{
								base.GetHorizontalScrollBar().value = base.GetHorizontalScrollBar().GetMinimum() + base.GetHorizontalScrollBar().GetLargeChange();
								base.GetHorizontalScrollBar().ApplyValue();
							}
							if (base.GetHorizontalScrollBar().GetValue() == base.GetHorizontalScrollBar().GetLastValue())
							{
								base.GetHorizontalScrollBar().value = base.GetHorizontalScrollBar().GetLastValue() - base.GetHorizontalScrollBar().GetLargeChange();
								base.GetHorizontalScrollBar().ApplyValue();
							}
							this.lastHorizontalValue = base.GetHorizontalScrollBar().GetValue();
							break;
						}
					}
				}
			}
			catch
			{
			}
		}
		protected internal override void OnScrollFindNext(EventArgs e)
		{
			TimeLineGroupRow timeLineGroupRow = null;
			// selectedItems is scanned from the end, stopping at a group row whose GetRow().RowGroup.Nodes.GetFirstGroupNode() is null;
			// otherwise the last one kept is the group row nearest the start of selectedItems.
			int index = this.selectedItems.Count - 1;
			while (index >= 0)
			{
				if (this.selectedItems[index].GroupRow != null)
				{
					timeLineGroupRow = this.selectedItems[index].GroupRow;
					if (timeLineGroupRow.GetRow().RowGroup.Nodes.GetFirstGroupNode() == null)
					{
						break;
					}
				}
				index--;
			}
			TimeLineNodeCollection nodes = null;
			TimeLineNode groupNode = null;
			TimeLineNode found = null;
			if (timeLineGroupRow == null)
			{
				groupNode = this.rootNode;
				nodes = this.itemNodes;
			}
			else
			{
				if (timeLineGroupRow.GetRow().RowGroup.Nodes.GetFirstGroupNode() == null)
				{
					nodes = timeLineGroupRow.GetRow().RowGroup.Nodes;
				}
				else
				{
					groupNode = timeLineGroupRow.GetRow().RowGroup;
					nodes = this.itemNodes;
				}
			}
			if (nodes == null)
			{
				return;
			}
			foreach (TimeLineNode node in nodes)
			{
				bool inGroup = true;
				if (groupNode != null)
				{
					// Nodes outside groupNode are skipped, and after a match the first such node
					// ends the search.
					if (node.IsDescendantOf(groupNode))
					{
						inGroup = true;
					}
					else
					{
						if (found != null)
						{
							break;
						}
						inGroup = false;
					}
				}
				else if (found != null)
				{
					// With no group filter the loop stops right after a match, so the first
					// qualifying node in list order wins.
					break;
				}
				if (inGroup && this.lastDate <= node.GetItem().StartTime)
				{
					if (found == null || found.GetItem().StartTime > node.GetItem().StartTime)
					{
						found = node;
					}
				}
			}
			if (found != null)
			{
				this.EnsureVisible(found.GetItem());
			}
		}
		private void SelectPreviousItem(TimeLineRow row, DateTime startTime, int itemIndex, int rowIndex)
		{
			TimeLineNodeCollection nodes = null;
			TimeLineNode groupNode = null;
			TimeLineNode found = null;
			if (row != null)
			{
				if (row.RowGroup.Nodes.GetFirstGroupNode() == null)
				{
					nodes = row.RowGroup.Nodes;
				}
				else
				{
					groupNode = row.RowGroup;
					nodes = this.itemNodes;
				}
			}
			else
			{
				nodes = this.itemNodes;
			}
			if (nodes == null)
			{
				return;
			}
			for (int i = nodes.Count - 1; i >= 0; i--)
			{
				bool inGroup = true;
				TimeLineNode node = nodes.GetNode(i);
				if (groupNode != null)
				{
					if (node.IsDescendantOf(groupNode))
					{
						inGroup = true;
					}
					else
					{
						if (found != null)
						{
							break;
						}
						inGroup = false;
					}
				}
				else if (found != null)
				{
					break;
				}
				if (inGroup)
				{
					TimeLineItem candidate = node.GetItem();
					// A candidate with the same StartTime counts only if its index differs and its
					// lane GetLane() is lower, so the current item is never picked again.
					if (startTime >= candidate.StartTime && (startTime != candidate.StartTime || (candidate.index != itemIndex && candidate.GetLane() < rowIndex)) && (found == null || found.GetItem().StartTime < candidate.StartTime))
					{
						found = node;
					}
				}
			}
			if (found != null)
			{
				this.currentItem = found.GetItem();
				this.SelectItem(this.currentItem);
				this.EnsureNodeVisible(found);
				this.Update();
				this.selectedRow = this.GetRowAt((int)this.currentItem.bounds.Location.X, (int)this.currentItem.bounds.Location.Y);
				return;
			}
			// With nothing earlier, the item selection is cleared and the row from GetRowToSelect() is selected
			// instead.
			this.currentItem = null;
			this.selectedRow = this.GetRowToSelect();
			if (this.selectedRow != null)
			{
				this.SelectRow(this.selectedRow);
				this.EnsureNodeVisible(this.selectedRow.RowGroup);
			}
		}
		private void SelectNextItem(TimeLineRow row, DateTime startTime, int itemIndex, int rowIndex)
		{
			TimeLineNodeCollection nodes = null;
			TimeLineNode groupNode = null;
			TimeLineNode found = null;
			if (row != null)
			{
				if (row.RowGroup.Nodes.GetFirstGroupNode() == null)
				{
					nodes = row.RowGroup.Nodes;
				}
				else
				{
					groupNode = row.RowGroup;
					nodes = this.itemNodes;
				}
			}
			else
			{
				groupNode = this.rootNode;
				nodes = this.itemNodes;
			}
			if (nodes == null)
			{
				return;
			}
			foreach (TimeLineNode node in nodes)
			{
				bool inGroup = true;
				if (groupNode != null)
				{
					if (node.IsDescendantOf(groupNode))
					{
						inGroup = true;
					}
					else
					{
						if (found != null)
						{
							break;
						}
						inGroup = false;
					}
				}
				else if (found != null)
				{
					break;
				}
				if (inGroup)
				{
					TimeLineItem candidate = node.GetItem();
					// Same-time candidates must sit on a higher lane GetLane() than rowIndex.
					if (startTime <= candidate.StartTime && (startTime != candidate.StartTime || (candidate.index != itemIndex && candidate.GetLane() > rowIndex)) && (found == null || found.GetItem().StartTime > candidate.StartTime))
					{
						found = node;
					}
				}
			}
			if (found != null)
			{
				this.currentItem = found.GetItem();
				this.SelectItem(this.currentItem);
				this.EnsureVisible(this.currentItem);
				this.Update();
				this.selectedRow = this.GetRowAt((int)this.currentItem.bounds.Location.X, (int)this.currentItem.bounds.Location.Y);
				return;
			}
			// When itemIndex is -1 and nothing lies ahead, the search falls back to looking
			// backward.
			if (itemIndex == -1)
			{
				this.SelectPreviousItem(row, startTime, itemIndex, rowIndex);
				return;
			}
			this.currentItem = null;
			this.selectedRow = this.GetRowToSelect();
			if (this.selectedRow != null)
			{
				this.SelectRow(this.selectedRow);
				this.EnsureNodeVisible(this.selectedRow.RowGroup);
			}
		}
		public void EnsureVisible(TimeLineItem item)
		{
			this.ApplyPendingChanges();
			if (item == null)
			{
				return;
			}
			// A missing rootNode is built on demand, and treeChanged is cleared so OnPaint does not build it
			// again.
			if (this.rootNode == null)
			{
				this.BuildTree();
				this.treeChanged = false;
			}
			TimeLineNode node = this.FindNode(this.rootNode.Nodes, item);
			if (node != null)
			{
				this.EnsureNodeVisible(node);
			}
		}
		private TimeLineNode FindNode(TimeLineNodeCollection nodes, TimeLineItem item)
		{
			foreach (TimeLineNode node in nodes)
			{
				if (node.Nodes != null)
				{
					TimeLineNode childNode = this.FindNode(node.Nodes, item);
					if (childNode == null)
					{
						continue;
					}
					return childNode;
				}
				else
				{
					if (node.GetItem() == item)
					{
						return node;
					}
				}
			}
			return null;
		}
		private void EnsureNodeVisible(TimeLineNode node)
		{
			if (node.GetItem() == null)
			{
				return;
			}
			bool expanded = false;
			// Every collapsed ancestor is expanded, and the layout is rebuilt only once, after the
			// loop.
			for (TimeLineNode parent = node.Parent; parent != null; parent = parent.Parent)
			{
				if (!parent.IsExpanded)
				{
					parent.IsExpanded = true;
					expanded = true;
				}
			}
			if (expanded)
			{
				this.BuildRows();
				this.UpdateVerticalScrollBar();
				base.Invalidate();
			}
			int rowIndex = node.GetItem().GetFirstLaneRow() + node.GetItem().GetLane();
			// A row below the page becomes its last visible row; with GetValue() = 10, GetLargeChange() = 5 and
			// rowIndex = 17, the value becomes 13.
			if (base.GetVerticalScrollBar().GetValue() + base.GetVerticalScrollBar().GetLargeChange() < rowIndex + 1)
			{
				base.GetVerticalScrollBar().ScrollTo(rowIndex + 1 - base.GetVerticalScrollBar().GetLargeChange());
			}
			else
			{
				if (base.GetVerticalScrollBar().GetValue() > rowIndex)
				{
					base.GetVerticalScrollBar().ScrollTo(rowIndex);
				}
			}
			int indentMinutes = 0;
			if (node.GetItem().GetGroupIndex() > 0)
			{
				// The indent width groupIndent * level is turned into minutes on the scale, plus 1. For
				// example, groupIndent = 20, level 2, cellWidth = 40 and cellMinutes = 60 give 61 minutes.
				indentMinutes = (int)(this.groupIndent * node.GetItem().GetGroupIndex() / (float)this.cellWidth * this.cellMinutes) + 1;
			}
			DateTime startTime = node.GetItem().StartTime;
			// Subtracting minutes from DateTime.MinValue would throw, so that case uses scaleOrigin
			// instead.
			if (startTime > DateTime.MinValue)
			{
				this.FirstDate = startTime.AddMinutes(-indentMinutes);
			}
			else
			{
				this.FirstDate = this.scaleOrigin;
			}
			this.LayoutItem(node.GetItem());
		}
		protected internal override void OnScrollFindPrevious(EventArgs e)
		{
			TimeLineGroupRow timeLineGroupRow = null;
			int index = this.selectedItems.Count - 1;
			while (index >= 0)
			{
				if (this.selectedItems[index].GroupRow != null)
				{
					timeLineGroupRow = this.selectedItems[index].GroupRow;
					if (timeLineGroupRow.GetRow().RowGroup.Nodes.GetFirstGroupNode() == null)
					{
						break;
					}
				}
				index--;
			}
			TimeLineNodeCollection nodes = null;
			TimeLineNode groupNode = null;
			TimeLineNode found = null;
			if (timeLineGroupRow != null)
			{
				if (timeLineGroupRow.GetRow().RowGroup.Nodes.GetFirstGroupNode() == null)
				{
					nodes = timeLineGroupRow.GetRow().RowGroup.Nodes;
				}
				else
				{
					groupNode = timeLineGroupRow.GetRow().RowGroup;
					nodes = this.itemNodes;
				}
			}
			else
			{
				nodes = this.itemNodes;
			}
			if (nodes == null)
			{
				return;
			}
			for (int i = nodes.Count - 1; i >= 0; i--)
			{
				bool inGroup = true;
				TimeLineNode node = nodes.GetNode(i);
				if (groupNode != null)
				{
					if (node.IsDescendantOf(groupNode))
					{
						inGroup = true;
					}
					else
					{
						if (found != null)
						{
							break;
						}
						inGroup = false;
					}
				}
				else if (found != null)
				{
					break;
				}
				// Only items starting before FirstDate qualify; the list is walked backward to
				// find the latest of them.
				if (inGroup && this.firstDate > node.GetItem().StartTime)
				{
					if (found == null || found.GetItem().StartTime < node.GetItem().StartTime)
					{
						found = node;
					}
				}
			}
			if (found != null)
			{
				this.EnsureNodeVisible(found);
			}
		}
		protected internal override void OnHorizontalScroll(ScrollEventType eventType)
		{
			int steps = 0;
			int interval = 0;
			switch (eventType)
			{
			case ScrollEventType.SmallDecrement:
				steps = -1;
				interval = this.cellWidth;
				break;
			case ScrollEventType.SmallIncrement:
				steps = 1;
				interval = this.cellWidth;
				break;
			case ScrollEventType.LargeDecrement:
				// Integer division: a page GetLargeChange() smaller than GetSmallChange() gives a page step of 0.
				steps = -base.GetHorizontalScrollBar().GetLargeChange() / base.GetHorizontalScrollBar().GetSmallChange();
				interval = this.cellWidth;
				break;
			case ScrollEventType.LargeIncrement:
				steps = base.GetHorizontalScrollBar().GetLargeChange() / base.GetHorizontalScrollBar().GetSmallChange();
				interval = this.cellWidth;
				break;
			case ScrollEventType.ThumbPosition:
				interval = this.cellWidth;
				break;
			case ScrollEventType.EndScroll:
				interval = this.cellWidth;
				break;
			case ScrollEventType.ThumbTrack:
				steps = base.GetHorizontalScrollBar().GetValue() - this.lastHorizontalValue;
				// ThumbTrack uses a fixed interval of 8 per bar unit; with cellWidth = 16 and cellMinutes = 60,
				// one unit moves 30 minutes.
				interval = 8;
				break;
			}
			if (this.interval == TimeLineInterval.Year)
			{
				if (eventType == ScrollEventType.ThumbTrack)
				{
					interval = this.cellWidth;
				}
				else
				{
					// In Year mode, button and page steps are scaled by the days in firstDate's month, so
					// in January a small step moves 31 * cellMinutes minutes.
					interval *= DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInMonth(this.firstDate.Year, this.firstDate.Month);
				}
			}
			float minutes = steps * (interval / (float)this.cellWidth * this.cellMinutes);
			this.lastHorizontalValue = base.GetHorizontalScrollBar().GetValue();
			this.FirstDate = this.firstDate.AddMinutes(minutes);
		}
		internal bool UseThemes
		{
			get
			{
				return this.useThemes;
			}
			set
			{
				if (this.useThemes != value)
				{
					this.useThemes = value;
					base.Invalidate();
					// base.InvalidateChildControls() runs only when the themes setting actually changes.
					base.InvalidateChildControls();
				}
			}
		}
		[Description("The Font used to draw the text in the lower header of the TimeLine control.")]
		public Font UpperScaleFont
		{
			get
			{
				return this.upperScaleFont;
			}
			set
			{
				if (this.upperScaleFont != value)
				{
					this.upperScaleFont = value;
					Graphics graphics = base.CreateGraphics();
					this.upperScaleTextMargin = (int)graphics.MeasureString(global::b.a("z"), this.upperScaleFont, 0).Width;
					// The upper header height is the font height plus 14; together with lowerScaleHeight, it
					// sets the total header height passed to base.a.
					this.upperScaleHeight = (int)this.upperScaleFont.GetHeight(graphics) + 14;
					graphics.Dispose();
					graphics = null;
					base.SetHeaderHeight(this.upperScaleHeight + this.lowerScaleHeight);
					this.UpdateScale();
				}
			}
		}
		public bool ShouldSerializeLowerScaleFont()
		{
			// Serialization is skipped only when the font equals the default that
			// ResetLowerScaleFont assigns.
			return !this.lowerScaleFont.Equals(new Font(global::b.a("\u000e;257;"), 8f));
		}
		public void ResetLowerScaleFont()
		{
			this.LowerScaleFont = new Font(global::b.a("\u000e;257;"), 8f);
		}
		public bool ShouldSerializeUpperScaleFont()
		{
			return !this.upperScaleFont.Equals(new Font(global::b.a("\u000e;257;"), 18f));
		}
		public void ResetUpperScaleFont()
		{
			this.UpperScaleFont = new Font(global::b.a("\u000e;257;"), 18f);
		}
		[Description("The Font used to draw the text in the lower header of the TimeLine control.")]
		public Font LowerScaleFont
		{
			get
			{
				return this.lowerScaleFont;
			}
			set
			{
				if (this.lowerScaleFont != value)
				{
					// A null LowerScaleFont is rejected before anything is measured.
					if (value == null)
					{
						throw new ArgumentNullException();
					}
					this.lowerScaleFont = value;
					Graphics graphics = base.CreateGraphics();
					this.MeasureLowerScaleFont(graphics);
					// The lower header pads the font height by 20 rather than 14.
					this.lowerScaleHeight = (int)this.lowerScaleFont.GetHeight(graphics) + 20;
					this.lowerScaleTextMargin = (int)graphics.MeasureString(global::b.a("\r"), this.lowerScaleFont, 0).Width;
					graphics.Dispose();
					graphics = null;
					base.SetHeaderHeight(this.upperScaleHeight + this.lowerScaleHeight);
					this.UpdateScale();
				}
			}
		}
		/// <summary>
		/// Left empty so the default background erase is skipped; OnPaint draws the whole
		/// background.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		internal Pen GetBorderPen()
		{
			// The themed pen is owned by themeRenderer and released in ReleasePaintResources; otherwise a
			// new Pen is created on every call.
			if (this.IsVisualStyles(ThemedArea.Border))
			{
				if (this.themeRenderer == null)
				{
					this.themeRenderer = new ThemeRenderer(this.rendererImages.Images[0], this.rendererImages.Images[1], SystemColors.ControlText);
				}
				return this.themeRenderer.GetPen();
			}
			return new Pen(SystemColors.ControlDarkDark);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				if (this.ThemedAreas != ThemedTimeLineAreas.None && ThemeSupport.IsEnabled())
				{
					this.UseThemes = true;
					if (this.themeRenderer == null)
					{
						this.themeRenderer = new ThemeRenderer(this.rendererImages.Images[0], this.rendererImages.Images[1], SystemColors.ControlText);
					}
				}
				else
				{
					this.UseThemes = false;
				}
				// Pending rebuilds flagged by treeChanged, rowsChanged, itemBoundsChanged and scaleFontsChanged are applied before anything is
				// drawn.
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
				if (this.scaleFontsChanged)
				{
					this.MeasureScaleFonts(e.Graphics);
				}
				this.DrawBackground(e.Graphics, base.ClientRectangle, this.BackgroundImage, e.ClipRectangle);
				StringFormat stringFormat = new StringFormat();
				stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
				stringFormat.FormatFlags |= StringFormatFlags.FitBlackBox;
				stringFormat.LineAlignment = StringAlignment.Center;
				stringFormat.Trimming = StringTrimming.EllipsisCharacter;
				Rectangle rectangle = base.ClientRectangle;
				rectangle.Height = base.GetHeaderHeight() + 1;
				this.DrawRows(e.Graphics, e.ClipRectangle, stringFormat);
				Region clip = e.Graphics.Clip;
				// The first clip covers only the header strip, GetHeaderHeight() + 1 pixels high.
				Region paintClip = new Region(new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height + 1));
				e.Graphics.Clip = paintClip;
				this.DrawUpperHeader(e.Graphics, e.ClipRectangle);
				this.DrawLowerHeader(e.Graphics, e.ClipRectangle);
				paintClip.Dispose();
				paintClip = null;
				// Items are clipped to the right of the group indent; with three groups and
				// groupIndent = 20, they start 41 pixels from the left.
				int left = (this.groups.Count - 1) * this.groupIndent + rectangle.Left + 1;
				paintClip = new Region(new Rectangle(left, base.GetHeaderHeight() + rectangle.Top + 1, base.ClientRectangle.Width - left, base.ClientRectangle.Height - base.GetHeaderHeight()));
				e.Graphics.Clip = paintClip;
				this.DrawItems(e.Graphics, stringFormat, e.ClipRectangle);
				paintClip.Dispose();
				paintClip = null;
				// The caller's clip is restored before the border and base painting.
				e.Graphics.Clip = clip;
				stringFormat.Dispose();
				stringFormat = null;
				base.DrawBorder(e.Graphics, this.themeRenderer);
				// themeRenderer is disposed after every paint and recreated on the next one.
				this.ReleasePaintResources();
			}
			catch
			{
			}
			// base.OnPaint runs even when drawing failed and the exception was swallowed.
			base.OnPaint(e);
		}
		private void ReleasePaintResources()
		{
			if (this.themeRenderer != null)
			{
				this.themeRenderer.Dispose();
				this.themeRenderer = null;
			}
			this.paintResources.DisposeAll();
		}
		protected override void OnClientResize()
		{
			base.OnClientResize();
			this.UpdateScale();
		}
		public TimeLineGroupRow[] GetGroupRows()
		{
			ArrayList rowList = new ArrayList();
			// Without grouping the result is an empty array, and group nodes that give no row are
			// skipped.
			if (this.groups.Count > 0)
			{
				TimeLineGroupRow timeLineGroupRow = null;
				foreach (TimeLineNode node in this.rootNode.Nodes)
				{
					if (node.RowType == RowType.Group)
					{
						timeLineGroupRow = this.GetRow(node.Value, node.Group.Index);
						if (timeLineGroupRow != null)
						{
							rowList.Add(timeLineGroupRow);
						}
					}
				}
			}
			TimeLineGroupRow[] result = new TimeLineGroupRow[rowList.Count];
			for (int i = 0; i < rowList.Count; i++)
			{
				TimeLineGroupRow groupRow = (TimeLineGroupRow)rowList[i];
				result.SetValue(groupRow, i);
			}
			return result;
		}
		public TimeLineGroupRow GetGroupRowAt()
		{
			Point pt = base.PointToClient(Cursor.Position);
			return this.GetGroupRowAt(pt);
		}
		public TimeLineGroupRow GetGroupRowAt(Point pt)
		{
			return this.GetGroupRowAt(pt.X, pt.Y);
		}
		public TimeLineGroupRow GetGroupRowAt(int x, int y)
		{
			try
			{
				TimeLineRow row = this.GetRowAt(x, y);
				if (row != null && row.RowType != RowType.Empty)
				{
					if (row.RowType == RowType.Group)
					{
						return this.GetRow(row.RowGroup.Value, row.GetGroupIndex());
					}
					// From a non-group row, parents are walked up to the nearest group row.
					for (row = row.Parent; row != null; row = row.Parent)
					{
						if (row.RowType == RowType.Group)
						{
							return this.GetRow(row.RowGroup.Value, row.GetGroupIndex());
						}
					}
				}
				return null;
			}
			catch
			{
			}
			return null;
		}
		private TimeLineRow GetRowAt(Point pt)
		{
			return this.GetRowAt(pt.X, pt.Y);
		}
		private TimeLineRow GetRowAt(int x, int y)
		{
			if (this.rows != null)
			{
				// The first row in rows that contains the point wins.
				foreach (TimeLineRow row in this.rows)
				{
					if (row.CaptionBounds.Contains(x, y))
					{
						return row;
					}
				}
			}
			return null;
		}
		private TimeLineRow GetGroupRowOfNode(TimeLineNode node)
		{
			foreach (TimeLineRow row in this.rows)
			{
				if (row.RowType == RowType.Group && row.RowGroup == node)
				{
					return row;
				}
			}
			return null;
		}
		public TimeLineArea HitTest()
		{
			Point point = Cursor.Position;
			point = base.PointToClient(point);
			return this.HitTest(point.X, point.Y);
		}
		public TimeLineArea HitTest(Point pt)
		{
			return this.HitTest(pt.X, pt.Y);
		}
		public TimeLineArea HitTest(int x, int y)
		{
			if (!base.ClientRectangle.Contains(x, y))
			{
				return TimeLineArea.None;
			}
			// Headers are tested before items, items before rows, and GroupIndent is returned for
			// any other point inside the client area.
			if (this.upperScaleBounds.Contains(x, y))
			{
				return TimeLineArea.UpperHeader;
			}
			if (this.lowerScaleBounds.Contains(x, y))
			{
				return TimeLineArea.LowerHeader;
			}
			TimeLineItem itemAt = this.GetItemAt(x, y);
			if (itemAt != null)
			{
				return TimeLineArea.TimeLineItem;
			}
			if (this.rows != null)
			{
				foreach (TimeLineRow row in this.rows)
				{
					if (row.CaptionBounds.Contains(x, y))
					{
						if (row.RowType == RowType.Group)
						{
							if (row.IconBounds.Contains(x, y))
							{
								return TimeLineArea.ExpandBox;
							}
							return TimeLineArea.GroupRow;
						}
						else
						{
							return TimeLineArea.BackGround;
						}
					}
				}
			}
			return TimeLineArea.GroupIndent;
		}
		public void MoveFirst()
		{
			DateTime dateTime = DateTime.MaxValue;
			TimeLineItem firstItem = null;
			foreach (TimeLineItem candidate in this.items)
			{
				// Strict < keeps the first of equal start times, and an item starting at
				// DateTime.MaxValue is never chosen. With items empty, focus still moves but
				// CurrentItem stays the same.
				if (candidate.StartTime < dateTime)
				{
					dateTime = candidate.StartTime;
					firstItem = candidate;
				}
			}
			this.SetFocusZone(FocusZone.Items);
			if (firstItem != null)
			{
				this.CurrentItem = firstItem;
			}
		}
		public void MoveLast()
		{
			DateTime dateTime = DateTime.MinValue;
			TimeLineItem lastItem = null;
			foreach (TimeLineItem candidate in this.items)
			{
				// Strict > means an item starting at DateTime.MinValue is never chosen.
				if (candidate.StartTime > dateTime)
				{
					dateTime = candidate.StartTime;
					lastItem = candidate;
				}
			}
			this.SetFocusZone(FocusZone.Items);
			if (lastItem != null)
			{
				this.CurrentItem = lastItem;
			}
		}
		public void MovePrevious()
		{
			if (this.CurrentItem != null)
			{
				this.MovePrevious(this.CurrentItem);
			}
		}
		public void MovePrevious(TimeLineItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			DateTime startTime = item.StartTime;
			DateTime dateTime = DateTime.MinValue;
			int rowIndex = item.GetLane();
			TimeLineItem previousItem = null;
			foreach (TimeLineItem candidate in this.items)
			{
				DateTime candidateStart = candidate.StartTime;
				// Using >= means later entries in items win ties at the same StartTime; an item with
				// the same time as item counts only on a lower lane GetLane().
				if (candidateStart <= startTime && candidateStart >= dateTime && (candidateStart != startTime || (!item.Equals(candidate) && candidate.GetLane() < rowIndex)))
				{
					dateTime = candidateStart;
					previousItem = candidate;
				}
			}
			this.SetFocusZone(FocusZone.Items);
			if (previousItem != null)
			{
				this.CurrentItem = previousItem;
			}
		}
		public void MovePrevious(TimeLineItem item, bool sameGroup)
		{
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			if (!sameGroup && this.groups.Count > 0)
			{
				this.MovePrevious(item);
				return;
			}
			if (this.groups.Count == 0)
			{
				// Without grouping the row is rows[item.GetLane()]; otherwise it is the group row with GetGroupIndex()
				// equal to item.GetGroupIndex() and GetIndex() one less than item.GetFirstLaneRow().
				this.SelectPreviousItem((TimeLineRow)this.rows[item.GetLane()], item.StartTime, item.index, item.GetLane());
			}
			else
			{
				foreach (TimeLineRow row in this.rows)
				{
					if (row.RowType == RowType.Group && row.GetGroupIndex() == item.GetGroupIndex() && row.GetIndex() == item.GetFirstLaneRow() - 1)
					{
						this.SelectPreviousItem(row, item.StartTime, item.index, item.GetLane());
					}
				}
			}
			this.SetFocusZone(FocusZone.Items);
			// currentItem holds the result of SelectPreviousItem; null means no item was found.
			if (this.currentItem != null)
			{
				this.EnsureVisible(this.currentItem);
				this.SelectItem(this.currentItem);
			}
		}
		public void MoveNext()
		{
			if (this.CurrentItem != null)
			{
				this.MoveNext(this.CurrentItem);
			}
		}
		public void MoveNext(TimeLineItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			DateTime startTime = item.StartTime;
			DateTime dateTime = DateTime.MaxValue;
			TimeLineItem nextItem = null;
			foreach (TimeLineItem candidate in this.items)
			{
				DateTime candidateStart = candidate.StartTime;
				if (candidateStart >= startTime && candidateStart < dateTime && (candidateStart != startTime || (!item.Equals(candidate) && candidate.GetLane() > item.GetLane())))
				{
					dateTime = candidateStart;
					nextItem = candidate;
				}
			}
			this.SetFocusZone(FocusZone.Items);
			if (nextItem != null)
			{
				this.CurrentItem = nextItem;
			}
		}
		public void MoveNext(TimeLineItem item, bool sameGroup)
		{
			if (item == null)
			{
				throw new ArgumentNullException();
			}
			if (!sameGroup && this.groups.Count > 0)
			{
				this.MoveNext(item);
				return;
			}
			if (this.groups.Count == 0)
			{
				this.SelectNextItem((TimeLineRow)this.rows[item.GetLane()], item.StartTime, item.index, item.GetLane());
			}
			else
			{
				foreach (TimeLineRow row in this.rows)
				{
					if (row.RowType == RowType.Group && row.GetGroupIndex() == item.GetGroupIndex() && row.GetIndex() == item.GetFirstLaneRow() - 1)
					{
						this.SelectNextItem(row, item.StartTime, item.index, item.GetLane());
					}
				}
			}
			this.SetFocusZone(FocusZone.Items);
			if (this.currentItem != null)
			{
				this.EnsureVisible(this.currentItem);
				this.SelectItem(this.currentItem);
			}
		}
		public TimeLineItem GetNextItem(TimeLineItem item)
		{
			// Unlike a plain query, this also moves the selection, because SelectNextItem sets currentItem
			// and calls q.
			if (this.groups.Count == 0)
			{
				this.SelectNextItem((TimeLineRow)this.rows[item.GetLane()], item.StartTime, item.index, item.GetLane());
				return this.currentItem;
			}
			foreach (TimeLineRow row in this.rows)
			{
				if (row.RowType == RowType.Group && row.GetGroupIndex() == item.GetGroupIndex() && row.GetIndex() == item.GetFirstLaneRow() - 1)
				{
					this.SelectNextItem(row, item.StartTime, item.index, item.GetLane());
					return this.currentItem;
				}
			}
			// Null when no group row matches item.
			return null;
		}
		public TimeLineItem GetPreviousItem(TimeLineItem item)
		{
			if (this.groups.Count == 0)
			{
				this.SelectPreviousItem((TimeLineRow)this.rows[item.GetLane()], item.StartTime, item.index, item.GetLane());
				return this.currentItem;
			}
			foreach (TimeLineRow row in this.rows)
			{
				if (row.RowType == RowType.Group && row.GetGroupIndex() == item.GetGroupIndex() && row.GetIndex() == item.GetFirstLaneRow() - 1)
				{
					this.SelectPreviousItem(row, item.StartTime, item.index, item.GetLane());
					return this.currentItem;
				}
			}
			return null;
		}
		public TimeLineItem GetItemAt(int x, int y)
		{
			if (this.visibleItems == null)
			{
				return null;
			}
			foreach (TimeLineItem item in this.visibleItems)
			{
				if (item.bounds.Contains(x, y))
				{
					return item;
				}
			}
			return null;
		}
		public TimeLineItem GetItemAt(Point pt)
		{
			return this.GetItemAt(pt.X, pt.Y);
		}
		public TimeLineItem GetItemAt()
		{
			Point point = base.PointToClient(Cursor.Position);
			return this.GetItemAt(point.X, point.Y);
		}
		private TimeLineRow HotGroupRow
		{
			get
			{
				return this.hotGroupRow;
			}
			set
			{
				if (this.hotGroupRow != value)
				{
					if (this.hotGroupRow != null)
					{
						this.hotGroupRow.SetHot(false);
						// Hot-state repaints happen only when group rows are themed.
						if (this.IsVisualStyles(ThemedArea.GroupRows))
						{
							base.Invalidate(this.hotGroupRow.IconBounds);
						}
					}
					this.hotGroupRow = value;
					if (this.hotGroupRow != null)
					{
						this.hotGroupRow.SetHot(true);
						if (this.IsVisualStyles(ThemedArea.GroupRows))
						{
							base.Invalidate(this.hotGroupRow.IconBounds);
						}
					}
				}
			}
		}
		private TimeLineItem ToolTipItem
		{
			get
			{
				return this.toolTipItem;
			}
			set
			{
				if (this.toolTipItem != value)
				{
					// The previous item's tooltip resources are released before the new item is
					// stored.
					if (this.toolTipItem != null)
					{
						if (this.toolTip != null)
						{
							this.toolTip.Dispose();
							this.toolTip = null;
						}
						if (this.toolTipResources != null)
						{
							this.toolTipResources.DisposeAll();
							this.toolTipResources = null;
						}
					}
					this.toolTipItem = value;
					// A tooltip is created only for an item whose ToolTipText is not empty.
					if (this.toolTipItem != null && this.toolTipItem.ToolTipText.Length > 0)
					{
						this.ShowToolTip(this.toolTipItem);
					}
				}
			}
		}
		[Description("Indicates the hour time format for the TimeLine"), DefaultValue(TimeFormat.TwelveHours), Localizable(true)]
		public TimeFormat TimeFormat
		{
			get
			{
				return this.timeFormat;
			}
			set
			{
				if (this.timeFormat != value)
				{
					this.timeFormat = value;
					// Only the Day scale is repainted when the hour format changes.
					if (this.interval == TimeLineInterval.Day)
					{
						this.Invalidate();
					}
				}
			}
		}
	}
}
