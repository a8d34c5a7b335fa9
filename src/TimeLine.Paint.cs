/*
 * Draws the control and turns mouse input into selection, expansion and tool tips. Font measuring
 * sets the heights of the two scale strips, whose sum is the header height. The lower scale's
 * labels are placed from scaleOrigin, firstDateCells, cellMinutes and cellWidth. OnMouseDown uses
 * the same values to turn a click on the lower scale into a date range. DrawRows records each
 * row's caption bounds as it draws, and DrawItems draws boxes at the bounds already stored on each
 * visible item.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
	public partial class TimeLine
	{
		/// <summary>
		/// Measures the lower scale's font: the strip's height and the label spacing.
		/// </summary>
		private void MeasureLowerScaleFont(Graphics graphics)
		{
			// The strip is the font height plus 20 pixels: a font 13 pixels high gives a 33-pixel
			// strip.
			this.lowerScaleHeight = (int)this.lowerScaleFont.GetHeight(graphics) + 20;
			this.lowerScaleTextMargin = (int)graphics.MeasureString(global::b.a("\r"), this.lowerScaleFont, 0).Width;
		}

		/// <summary>
		/// Measures both scale fonts, sets the header height and lays out again.
		/// </summary>
		private void MeasureScaleFonts(Graphics graphics)
		{
			this.scaleFontsChanged = false;
			this.MeasureLowerScaleFont(graphics);
			this.upperScaleTextMargin = (int)graphics.MeasureString(global::b.a("z"), this.upperScaleFont, 0).Width;
			// The upper strip adds 14 pixels to its font height; with font heights of 27 and 13
			// the header is 41 + 33 = 74 pixels.
			this.upperScaleHeight = (int)this.upperScaleFont.GetHeight(graphics) + 14;
			base.SetHeaderHeight(this.upperScaleHeight + this.lowerScaleHeight);
			this.UpdateScale();
			this.ApplyPendingChanges();
		}

		/// <summary>
		/// Fills the background and draws the control's BackgroundImage over it.
		/// </summary>
		private void DrawBackground(Graphics g, Rectangle bounds, Image image, Rectangle clipRectangle)
		{
			// The background image is always tiled here, whatever mode a format style might ask
			// for.
			using (SolidBrush brush = new SolidBrush(this.GetEffectiveBackColor()))
			{
				g.FillRectangle(brush, bounds);
			}
			if (image != null)
			{
				this.DrawBackgroundImage(g, bounds, image, BackgroundImageDrawMode.Tile, clipRectangle);
			}
		}

		/// <summary>
		/// Only the part of bounds inside clipRectangle is painted. Stretch scales the whole image
		/// to bounds, clips it to that part and restores the previous clip. Tile anchors the
		/// texture at bounds' corner, so the tiles line up the same whatever part is repainted.
		/// </summary>
		internal void DrawBackgroundImage(Graphics g, Rectangle bounds, Image image, BackgroundImageDrawMode drawMode, Rectangle clipRectangle)
		{
			Rectangle area = Rectangle.Intersect(bounds, clipRectangle);
			if (drawMode == BackgroundImageDrawMode.Stretch)
			{
				Region clip = g.Clip;
				g.SetClip(area, CombineMode.Intersect);
				g.DrawImage(image, bounds);
				g.Clip = clip;
				return;
			}
			using (TextureBrush brush = new TextureBrush(image))
			{
				brush.TranslateTransform(bounds.X, bounds.Y);
				g.FillRectangle(brush, area);
			}
		}

		/// <summary>
		/// Draws the upper scale: days over hour cells, months or weeks over day cells, years over months.
		/// </summary>
		private void DrawUpperHeader(Graphics g, Rectangle clipRectangle)
		{
			Rectangle bounds = this.ClientRectangle;
			bounds.Height = this.upperScaleHeight;
			// Kept in upperScaleBounds, with its height from the last font measure.
			this.upperScaleBounds = bounds;
			TimeLineFormatStyle formatStyle = new TimeLineFormatStyle(this.headerFormatStyle, this.GetEffectiveBackColor(), this.GetEffectiveFont(), this.GetEffectiveForeColor());
			Brush brush = formatStyle.GetRenderer(bounds);
			if (brush != null)
			{
				g.FillRectangle(brush, bounds);
			}
			if (formatStyle.BackgroundImage != null)
			{
				this.DrawBackgroundImage(g, bounds, formatStyle.BackgroundImage, formatStyle.BackgroundImageDrawMode, clipRectangle);
			}
			StringFormat format = new StringFormat();
			format.FormatFlags |= StringFormatFlags.NoWrap;
			format.LineAlignment = StringAlignment.Center;
			// Day gets hour labels, Year its own month drawing, and Week and Month share
			// DrawTimeIntervals.
			if (this.interval == TimeLineInterval.Day)
			{
				this.DrawDayHours(g, format, formatStyle);
			}
			else if (this.interval == TimeLineInterval.Year)
			{
				this.DrawYearMonths(g, format, formatStyle);
			}
			else
			{
				this.DrawTimeIntervals(g, format, formatStyle);
			}
			format.Dispose();
			formatStyle.UnloadRenderer();
		}

		private void DrawDayHours(Graphics g, Rectangle rectangle, TimeLineFormatStyle formatStyle)
		{
			// "h tt" gives labels such as 1 PM and "HH:mm" gives 13:00, with the current culture's
			// designators.
			string hourFormat = this.timeFormat == TimeFormat.TwelveHours ? "h tt" : "HH:mm";
			this.DrawCellLabels(g, rectangle, formatStyle, delegate(DateTime cell) { return cell.ToString(hourFormat, Application.CurrentCulture); });
		}

		private void DrawMonthDays(Graphics g, Rectangle rectangle, TimeLineFormatStyle formatStyle)
		{
			this.DrawCellLabels(g, rectangle, formatStyle, delegate(DateTime cell) { return cell.Day.ToString(Application.CurrentCulture); });
		}

		private void DrawWeekDayNames(Graphics g, Rectangle rectangle, TimeLineFormatStyle formatStyle)
		{
			this.DrawCellLabels(g, rectangle, formatStyle, delegate(DateTime cell) { return DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(cell.DayOfWeek); });
		}

		/// <summary>
		/// Draws one label and one tick a cell of the lower scale, from the cell at the left edge.
		/// </summary>
		private void DrawCellLabels(Graphics g, Rectangle rectangle, TimeLineFormatStyle formatStyle, Converter<DateTime, string> label)
		{
			Brush brush = formatStyle.GetForeBrush(this.ForeColor);
			StringFormat format = new StringFormat();
			format.FormatFlags |= StringFormatFlags.NoWrap;
			format.LineAlignment = StringAlignment.Far;
			format.Alignment = StringAlignment.Center;
			Pen pen = new Pen(ControlPaint.DarkDark(SystemColors.Window));
			float tickTop = rectangle.Bottom - 8;
			// Labels start at the whole cell at or before the left edge: with cellMinutes 60 and
			// firstDateCells 6.5 the first label is scaleOrigin plus 6 hours, drawn at
			// firstCellLeft.
			DateTime cell = this.scaleOrigin.AddMinutes(Math.Floor(this.firstDateCells) * this.cellMinutes);
			// One label per cell until the client area's right edge, each centred in its cell
			// above an 8-pixel tick at the cell's left side.
			for (float x = this.firstCellLeft; x < this.ClientRectangle.Right; x += this.cellWidth)
			{
				g.DrawString(label(cell), this.lowerScaleFont, brush, new RectangleF(x, rectangle.Top + 2, this.cellWidth, rectangle.Height - 12), format);
				g.DrawLine(pen, x, tickTop, x, rectangle.Bottom);
				cell = cell.AddMinutes(this.cellMinutes);
			}
			g.DrawLine(pen, rectangle.Left, rectangle.Bottom, rectangle.Right - 1, rectangle.Bottom);
			pen.Dispose();
			format.Dispose();
		}

		/// <summary>
		/// Draws the rows shown from the top row: group rows with their captions and expand boxes, and
		/// the indent of the lane rows; sets the bounds that GetRowAt and HitTest read.
		/// </summary>
		private void DrawRows(Graphics g, Rectangle clipRectangle, StringFormat format)
		{
			foreach (TimeLineRow row in this.rows)
			{
				// Cleared for all rows first, so rows out of view keep no bounds from an earlier
				// paint.
				row.CaptionBounds = Rectangle.Empty;
				row.IconBounds = Rectangle.Empty;
			}
			if (this.topRow == null)
			{
				return;
			}
			bool drawColumnsSelected = this.IsVisualStyles(ThemedArea.GroupRows);
			TimeLineFormatStyle formatStyle = new TimeLineFormatStyle(null, this.GetEffectiveBackColor(), this.GetEffectiveFont(), this.GetEffectiveForeColor());
			TimeLineRow previousRow = null;
			// Stops at the last row or at the first row whose top is at or below the client
			// bottom.
			for (int i = this.topRow.GetIndex(); i < this.rows.Count && this.GetRowTop(i) < this.ClientRectangle.Bottom; i++)
			{
				TimeLineRow row = (TimeLineRow)this.rows[i];
				int y = this.GetRowTop(i);
				if (row.RowType == RowType.Group)
				{
					this.DrawGroupColumns(g, y, row, format, previousRow, drawColumnsSelected, row.RowGroup.Group, formatStyle, clipRectangle);
				}
				else
				{
					this.DrawGroupIndent(g, row, y, row.GetGroupIndex(), drawColumnsSelected, formatStyle);
					// Lane captions start after one indent per group level: group index 2 with a
					// 20-pixel indent starts 40 pixels right of the client left.
					int left = this.ClientRectangle.Left + row.GetGroupIndex() * this.groupIndent;
					row.CaptionBounds = new Rectangle(left + 1, y, this.ClientRectangle.Right - left - 1, this.rowHeight);
				}
				previousRow = row;
			}
		}

		/// <summary>
		/// Draws the item boxes laid out by LayoutItems(): the base style, then each format condition the item
		/// meets, then the selection style; the item's image and its text.
		/// </summary>
		private void DrawItems(Graphics g, StringFormat format, Rectangle clipRectangle)
		{
			TimeLineFormatStyle baseStyle = new TimeLineFormatStyle(null, this.GetEffectiveBackColor(), this.GetEffectiveFont(), this.GetEffectiveForeColor());
			Pen borderPen = new Pen(SystemColors.ControlDark);
			// Kept in paintResources so DisposeAll releases it with the other painting objects.
			this.paintResources.Add(borderPen);
			foreach (TimeLineItem item in this.visibleItems)
			{
				Rectangle box = Rectangle.Round(item.bounds);
				if (!box.IntersectsWith(clipRectangle))
				{
					continue;
				}
				// Styles are merged in a fixed order: the base style, then each matching condition
				// in collection order, then a selection style last.
				TimeLineFormatStyle formatStyle = baseStyle;
				foreach (TimeLineFormatCondition condition in this.formatConditions)
				{
					if (condition.Matches(item))
					{
						formatStyle = formatStyle.MergeWith(condition.FormatStyle);
					}
				}
				if (this.selectedItems.Contains(item))
				{
					// The active selection style applies while the control holds the focus or when
					// HideSelection is Highlight; otherwise the inactive one applies.
					if (this.ContainsFocus || this.hideSelection == HideSelection.Highlight)
					{
						formatStyle = formatStyle.MergeWith(this.selectionFormatStyle);
					}
					else
					{
						formatStyle = formatStyle.MergeWith(this.inactiveSelectionFormatStyle);
					}
				}
				Brush backBrush = formatStyle.GetRenderer(box);
				if (backBrush != null)
				{
					g.FillRectangle(backBrush, box);
				}
				if (formatStyle.BackgroundImage != null)
				{
					this.DrawBackgroundImage(g, box, formatStyle.BackgroundImage, formatStyle.BackgroundImageDrawMode, clipRectangle);
				}
				g.DrawRectangle(borderPen, box.X, box.Y, box.Width - 1, box.Height - 1);
				// Text starts 4 pixels in. An image is drawn 2 pixels in and pushes the text right
				// by its width, so a 16-pixel image starts the text at box.X + 20.
				Rectangle textBounds = new Rectangle(box.X + 4, box.Y, box.Width - 4, box.Height);
				Image image = this.GetItemImage(item);
				if (image != null)
				{
					int imageWidth = this.GetItemImageWidth(item);
					g.DrawImage(image, textBounds.X - 2, box.Y + (box.Height - image.Height) / 2, imageWidth, image.Height);
					textBounds.X += imageWidth;
					textBounds.Width -= imageWidth;
				}
				g.DrawString(item.Text, formatStyle.SetFontFor(this.Font), formatStyle.GetForeBrush(this.ForeColor), textBounds, format);
				formatStyle.UnloadRenderer();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// The focus is taken before the hit test, so what the click selects is drawn with the
			// focused selection style.
			base.Focus();
			switch (this.HitTest(e.X, e.Y))
			{
			case TimeLineArea.TimeLineItem:
				this.SetFocusZone(FocusZone.Items);
				this.SelectItem(this.GetItemAt(e.X, e.Y));
				break;
			case TimeLineArea.ExpandBox:
				TimeLineRow row = this.GetRowAt(e.X, e.Y);
				// Toggles the node's flag, which every row of that node reads, then sets
				// rowsChanged and repaints.
				row.RowGroup.IsExpanded = !row.IsExpanded;
				this.rowsChanged = true;
				base.Invalidate();
				break;
			case TimeLineArea.GroupRow:
				this.SetFocusZone(FocusZone.Items);
				this.SelectRow(this.GetRowAt(e.X, e.Y));
				break;
			case TimeLineArea.LowerHeader:
				// The clicked cell is counted from scaleOrigin. With cellWidth 40, a click 100
				// pixels in and firstDateCells 6.25, 2.5 + 6.25 = 8.75 floors to 8. With 60-minute
				// cells the range is then scaleOrigin plus 8 to 9 hours.
				double cell = Math.Floor((e.X - this.ClientRectangle.Left) / (double)this.cellWidth + this.firstDateCells);
				this.selectedRange.Start = this.scaleOrigin.AddMinutes(cell * this.cellMinutes);
				this.selectedRange.End = this.selectedRange.Start.AddMinutes(this.cellMinutes);
				this.SetFocusZone(FocusZone.LowerHeader);
				break;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			TimeLineRow row = this.GetRowAt(e.X, e.Y);
			// Only group rows become hot; a lane row or empty space clears the hot row.
			this.HotGroupRow = row != null && row.RowType == RowType.Group ? row : null;
			this.ToolTipItem = this.GetItemAt(e.X, e.Y);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.HotGroupRow = null;
			this.ToolTipItem = null;
		}

		/// <summary>
		/// Shows the item's ToolTipText under its box.
		/// </summary>
		private void ShowToolTip(TimeLineItem item)
		{
			ToolTip toolTip = new ToolTip();
			// Placed at the box's left, 2 pixels below it, in the control's coordinates; the new
			// tip is kept in toolTip.
			toolTip.Show(item.ToolTipText, this, (int)item.bounds.Left, (int)item.bounds.Bottom + 2);
			this.toolTip = toolTip;
		}
	}
}
