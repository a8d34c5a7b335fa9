/*
 * Paints the group rows and the two time scales of the timeline control, and exposes the
 * image-list, initialization and week settings that painting relies on. DrawGroupColumns draws a
 * group row's caption row. It layers the control, group, row and selection styles, fills the
 * indent strip with the parent group's style, and draws the row image through GetImage, the
 * caption and the expand glyph through DrawRowColumnGlyph. DrawGroupIndent paints the same indent
 * strip and level lines for rows below a group. The upper-scale methods walk forward from
 * firstDate one period at a time until the client's right edge is passed, and DrawLowerHeader
 * fills the lower scale, highlights the selected range and hands off by Interval. Style renderers
 * are released with UnloadRenderer after the drawing that uses them; pens created locally are
 * disposed, while theme pens are left to the theme renderer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

using Janus.Windows.TimeLine.Internal;


namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// TimeLine control for .NET
	/// </summary>		
	public partial class TimeLine : Janus.Windows.TimeLine.ScrollableBase, Janus.Windows.TimeLine.JNSAD, Janus.Windows.TimeLine.JNSAF, Janus.Windows.TimeLine.JNSAN, System.ComponentModel.ISupportInitialize, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Janus.Windows.Common.IJanusControl, Janus.Windows.Common.IJanusFieldOwner
	{
		#region Columns drawing

		/// <summary>
		/// Paints the indent strip to the left of a row nested groupIndex levels deep, using the
		/// style of the group one level up (groups[groupIndex - 1]) or the theme brush when
		/// drawColumnsSelected is set, then draws one vertical line per enclosing level.
		/// </summary>
		private void DrawGroupIndent(Graphics g, TimeLineRow row, int y, int groupIndex, bool drawColumnsSelected, TimeLineFormatStyle _lastFormatStyle)
		{
			// The theme pen is owned by the theme renderer, so only the pen built here is disposed
			// at the end of the method.
			Pen _columnPen = null;

			if (drawColumnsSelected)
				_columnPen = this.themeRenderer.GetPen();
			else
				_columnPen = new Pen (ControlPaint.Dark(_lastFormatStyle.BackColor, 0.0f));

			int _bottom = y + this.rowHeight;
			// Example: groupIndent 16 and groupIndex 2 put _left at 32, so the strip covers x 0 to
			// 30 and lines are drawn at x 16 and 32.
			int _left = this.ClientRectangle.Left + groupIndex * this.groupIndent;

			if (groupIndex > 0)
			{
				Rectangle _backRectangle = new Rectangle (this.ClientRectangle.Left, y + 1, _left - 1, this.rowHeight);

				if (!drawColumnsSelected)
				{
					// The brush and background image are laid out over the full client width, but
					// only the indent strip is filled, so gradients line up with the rows beside
					// the strip.
					Rectangle _backTextRectangle = _backRectangle;
					_backTextRectangle.Width = this.ClientRectangle.Width;

					TimeLineGroup _group = this.groups[groupIndex - 1];
					
					TimeLineFormatStyle _formatStyle = _lastFormatStyle;
				
					if (!_group.FormatStyle.HasDefaultValues)
						_formatStyle = _formatStyle.MergeWith (_group.FormatStyle);

					Brush backBrush = _formatStyle.GetRenderer(_backTextRectangle);

					if (backBrush != null)
						g.FillRectangle(backBrush, _backRectangle);

					if (_formatStyle.BackgroundImage != null)
					{
						// The background image is drawn over the full-width rectangle, so the clip
						// is narrowed to the strip and restored afterwards to keep the rest of the
						// row untouched.
						Region region = new Region (_backRectangle);
						Region regionOld = g.Clip;

						g.Clip = region;
						this.DrawBackgroundImage (g, _backTextRectangle, _formatStyle.BackgroundImage, _formatStyle.BackgroundImageDrawMode, _backRectangle);
						g.Clip = regionOld;

						region.Dispose();
						region = null;
					}

					_formatStyle.UnloadRenderer();
				}
				else
				{
					Rectangle _backTextRectangle = _backRectangle;
					_backTextRectangle.Width = this.ClientRectangle.Width;

					g.FillRectangle(this.themeRenderer.GetBrush(_backTextRectangle), _backRectangle);
				}

				// Draws the lines of the outer levels, from groupIndex - 1 down to 1; level 0 gets
				// no line because it sits at the client's left edge.
				for (int i = groupIndex - 1; i > 0; i--)
				{
					int _backLeft = this.ClientRectangle.Left + i * this.groupIndent;

					g.DrawLine(_columnPen, _backLeft, y, _backLeft, _bottom - 1);
				}
			}

			// The line at _left marks the boundary between the indent strip and the row's own
			// content.
			if (groupIndex > 0)
				g.DrawLine(_columnPen, _left, y + 1, _left, _bottom);

			if (!drawColumnsSelected)
				_columnPen.Dispose();
		}

		/// <summary>
		/// Gets the collection of format conditions of the TimeLine control.
		/// </summary>
		[Browsable(false)]
		public TimeLineFormatConditionCollection FormatConditions
		{
			get
			{
				return this.formatConditions;
			}
		}

		/// <summary>
		/// Draws the expand/collapse box centred in bounds: a horizontal bar always, and a vertical
		/// bar as well when the row is not expanded, giving a plus for collapsed rows and a minus
		/// for expanded ones.
		/// </summary>
		private void DrawRowColumnGlyph(Graphics g, Rectangle bounds, Appearance appearance, TimeLineFormatStyle formatStyle, bool expanded, bool selected, bool hot)
		{
			Rectangle _glyphRectangle;
			Pen _pen = null;

			// The glyph is 11 pixels square for non-flat appearances and 10 for Flat, and the size
			// is then adjusted below depending on selection.
			if (appearance != Appearance.Flat)
				_glyphRectangle = new Rectangle(0, 0, 11, 11);
			else
				_glyphRectangle = new Rectangle(0, 0, 10, 10);

			// Example: a 14x14 bounds with an 11x11 glyph gives an offset of (14 - 11) / 2 = 1
			// pixel on each axis.
			_glyphRectangle.X = bounds.X + (bounds.Width - _glyphRectangle.Width) / 2;
			_glyphRectangle.Y = bounds.Y + (bounds.Height - _glyphRectangle.Height) / 2;

			// Unselected rows get a box painted with the style's back colour and renderer, and the
			// glyph lines use the style's fore colour. Selected rows get a themed button and fall
			// back to the ControlDarkDark pen.
			if (!selected)
			{
				Brush _backBrush = null;

				if (formatStyle != null)
				{
					_backBrush = formatStyle.GetRenderer(bounds);
					_pen = new Pen(formatStyle.ForeColor);
				}

				_glyphRectangle.Width += 1;
				_glyphRectangle.Height += 1;

				PaintHelper.DrawBox(g, bounds, false, false, appearance, formatStyle.BackColor, _backBrush);
			}
			else
			{
				this.themeRenderer.DrawButton(g, bounds, null, "", hot, false, null, false, null);
			}

			if (!selected)
			{
				// Example for the non-flat case: 11 grows to 12, Inflate(-3, -3) leaves 6, and the
				// extra -1 leaves a 5-pixel mark. Flat goes 10, 11, 7. Selected goes 11 to 5.
				if (appearance != Appearance.Flat)
				{
					_glyphRectangle.Inflate(-3, -3);
					_glyphRectangle.Width -= 1;
					_glyphRectangle.Height -= 1;
				}
				else
					_glyphRectangle.Inflate(-2, -2);
			}
			else
				_glyphRectangle.Inflate(-3, -3);

			if (_pen == null)
				_pen = new Pen(SystemColors.ControlDarkDark);

			// Each bar runs across the middle of the shrunk rectangle and stops one pixel short of
			// Right or Bottom, because those edges lie outside the rectangle.
			g.DrawLine(_pen, _glyphRectangle.Left, _glyphRectangle.Top + _glyphRectangle.Height / 2, _glyphRectangle.Right - 1, _glyphRectangle.Top + _glyphRectangle.Height / 2);

			if (!expanded)
				g.DrawLine(_pen, _glyphRectangle.Left + _glyphRectangle.Width / 2, _glyphRectangle.Top, _glyphRectangle.Left + _glyphRectangle.Width / 2, _glyphRectangle.Bottom - 1);

			_pen.Dispose();
			_pen = null;
		}

		/// <summary>
		/// Linear search of groupRows for the row with this group index and value. It returns null
		/// when none matches. Value is compared with == on object, which is reference equality, so
		/// a boxed value matches only the same box.
		/// </summary>
		internal TimeLineGroupRow GetRow(object value, int groupIndex)
		{
			foreach (TimeLineGroupRow _row in this.groupRows)
			{
				if (_row.Value == value && _row.Group.Index == groupIndex)
					return _row;
			}

			return null;
		}

		/// <summary>
		/// Gets or sets whether an external or the internal image list is used.
		/// </summary>
		[Description("Indicates whether an external or the internal image list should be used.")]
		[DefaultValue(ImageSource.ExternalImageList)]
		public ImageSource ImageSource
		{
			get
			{
				return this.imageSource;
			}
			set
			{
				this.imageSource = value;
			}
		}

		/// <summary>
		/// Gets the ImageList used when the ImageSource property is equal to InternalImageList.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Represents the ImageList used when the ImageSource property is equal to InternalImageList.")]
		public ImageList InternalImageList
		{
			// The internal list is created on first access, so GetImageList can return null for
			// InternalImageList until this property has been read.
			get
			{
				if (this.internalImageList == null)
					this.internalImageList = new ImageList();

				return this.internalImageList;
			}
		}

		/// <summary>
		/// Gets or sets the ImageList that contains the images used in the control.
		/// </summary>
		[Description("The ImageList that contains the images used in the control.")]
		[DefaultValue(null)]
		public ImageList ExternalImageList
		{
			get
			{
				return this.externalImageList;
			}
			set
			{
				if (this.externalImageList != value)
				{
					this.externalImageList = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Resolves an item's image in order of precedence: its own Image, its ImageIndex in the
		/// active list, the image provider, and finally defaultImageIndex. Any exception, such as a
		/// null list or an index out of range, yields null instead of breaking the paint.
		/// </summary>
		private Image GetItemImage(TimeLineItem item)
		{
			try
			{
				if (item.Image != null)
					return item.Image;

				if (item.ImageIndex != -1)
					return this.GetImageList().Images[item.ImageIndex];

				// A provider returning null falls through to the default image rather than ending
				// the search.
				if (this.GetImageProvider() != null)
				{
					Image _image = this.GetImageProvider().GetImage(item);

					if (_image != null)
						return _image;
				}

				if (this.defaultImageIndex != -1)
					return this.GetImageList().Images[this.defaultImageIndex];

				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Mirrors the precedence of GetItemImage but returns a width. List images report the
		/// list's ImageSize width rather than the bitmap's own, and an out-of-range index falls
		/// through to the next source instead of throwing.
		/// </summary>
		private int GetItemImageWidth(TimeLineItem item)
		{
			try
			{
				if (item.Image != null)
					return item.Image.Width;

				if (item.ImageIndex != -1)
				{
					ImageList _imageList = this.GetImageList();

					if (_imageList != null && item.ImageIndex < _imageList.Images.Count)
						return _imageList.ImageSize.Width;
				}

				if (this.GetImageProvider() != null)
				{
					int _width = this.GetImageProvider().GetImageWidth(item);

					// A provider width of 0 means "no image" and continues to the default index.
					if (_width != 0)
						return _width;
				}

				if (this.defaultImageIndex != -1)
				{
					ImageList _defaultImageList = this.GetImageList();

					if (this.defaultImageIndex < _defaultImageList.Images.Count)
						return _defaultImageList.ImageSize.Width;
				}

				return 0;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Chooses between the external and internal list by ImageSource; either may be null.
		/// </summary>
		internal ImageList GetImageList()
		{
			if (this.imageSource == ImageSource.ExternalImageList)
				return this.externalImageList;

			return this.internalImageList;
		}

		internal bool IsInitializing
		{
			get
			{
				return this.isInitializing;
			}
		}

		void ISupportInitialize.BeginInit()
		{
			this.isInitializing = true;
		}

		void ISupportInitialize.EndInit()
		{
			// Does nothing unless BeginInit ran first, so a stray EndInit neither reapplies a
			// layout nor raises LayoutLoad.
			if (this.isInitializing)
			{
				this.isInitializing = false;
				// The default layout is applied only when it differs by reference from the one
				// already applied, so an applied layout is not applied twice.
				this.currentLayout = this.layouts.GetDefaultLayout();

				if (this.currentLayout != null && !object.ReferenceEquals(this.currentLayout, this.appliedLayout))
				{
					this.currentLayout.IsCurrent = true;
					this.currentLayout.Apply(this);
					this.ApplyLayout();
				}

				// The timeline is rebuilt and LayoutLoad is raised after any layout has been
				// applied, so handlers see the final settings.
				this.UpdateTimeLine();
				this.OnLayoutLoad(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns the group row's explicit Image first, and otherwise the entry at ImageIndex in
		/// the list selected by ImageSource. ImageIndex -1, a missing list or a failing lookup
		/// gives null.
		/// </summary>
		private Image GetImage(TimeLineGroupRow row)
		{
			try
			{
				if (row.Image != null)
					return row.Image;

				if (this.imageSource == ImageSource.ExternalImageList)
				{
					if (this.externalImageList != null && row.ImageIndex != -1)
						return this.externalImageList.Images[row.ImageIndex];
				}
				else if (this.internalImageList != null && row.ImageIndex != -1)
				{
					return this.internalImageList.Images[row.ImageIndex];
				}
			}
			catch
			{
				return null;
			}

			return null;
		}

		/// <summary>
		/// Paints one group-row caption row at y. It works out the caption and icon bounds, builds
		/// the effective style, fills the indent strip and the row, draws the separator lines, and
		/// then draws the image, caption text and expand glyph.
		/// </summary>
		private void DrawGroupColumns(Graphics g, int y, TimeLineRow row, StringFormat format, TimeLineRow previousRow, bool drawColumnsSelected, TimeLineGroup group, TimeLineFormatStyle _lastFormatStyle, Rectangle clipRectangle)
		{
			object _value = row.RowGroup.Value;
			int _groupIndex = row.RowGroup.Group.Index;

			TimeLineGroupRow _row = this.GetRow (_value, _groupIndex);
			
			if (row != null)
			{
				int _left = this.ClientRectangle.Left + this.groupIndent * _groupIndex;

				Rectangle rectangle = new Rectangle(_left, y, this.ClientRectangle.Width + 1, this.rowHeight);
				// The 14x14 icon box is centred in the glyph column and nudged right by one pixel
				// per level. Example: groupIndent 20 at level 1 gives X = 20 + 3 + 1 = 24.
				Rectangle _imageRectangle = new Rectangle(_left + ((this.groupIndent - 14) / 2) + _groupIndex, y + (this.rowHeight - 14) / 2, 14, 14);

				// The computed bounds are stored on the row, so they always match the latest
				// paint.
				row.CaptionBounds = rectangle;
				row.IconBounds = _imageRectangle;

				// Style precedence, from lowest to highest: the incoming style, then the group's
				// style, then the row's style, then selection. Each layer is merged only when it
				// has non-default values.
				TimeLineFormatStyle _lastTimeLineStyle = _lastFormatStyle;
				
				if (!group.FormatStyle.HasDefaultValues)
					_lastTimeLineStyle = _lastTimeLineStyle.MergeWith (group.FormatStyle);

				if (!_row.FormatStyle.HasDefaultValues)
					_lastTimeLineStyle = _lastTimeLineStyle.MergeWith (_row.FormatStyle);

				if (row.IsSelected)
				{
					// When the control has focus, or HideSelection is Highlight, the normal
					// selection style applies. When it is unfocused with HighlightInactive, the
					// inactive style applies; otherwise an unfocused selected row keeps its plain
					// style.
					if (!this.ContainsFocus && this.hideSelection != HideSelection.Highlight)
					{
						if (this.hideSelection == HideSelection.HighlightInactive)
							_lastTimeLineStyle = _lastTimeLineStyle.MergeWith (this.inactiveSelectionFormatStyle);
					}
					else
						_lastTimeLineStyle = _lastTimeLineStyle.MergeWith (this.selectionFormatStyle);
				}
				
				// Text starts 5 pixels past the glyph column, and the row image, when present,
				// takes the start of the text area.
				Rectangle _textRectangle = new Rectangle (_left + this.groupIndent + 5, rectangle.Top, rectangle.Width - _left + 1, this.rowHeight);
				Rectangle _imageTextRectangle = _textRectangle;

				Pen _columnPen = null;
					
				if (drawColumnsSelected)
					_columnPen = this.themeRenderer.GetPen();
				else
					_columnPen = new Pen (ControlPaint.Dark(_lastTimeLineStyle.BackColor, 0.0f));

				if (_groupIndex > 0)
				{
					// For nested rows, the strip left of this row's indent is painted with the
					// parent group's style, as DrawGroupIndent does for ordinary rows.
					Rectangle _backRectangle = new Rectangle (this.ClientRectangle.Left, rectangle.Top, _left, this.rowHeight);

					if (!drawColumnsSelected)
					{
						Rectangle _backTextRectangle = _backRectangle;
						_backTextRectangle.Width = this.ClientRectangle.Width;

						TimeLineGroup _group = row.RowGroup.Group.ParentGroup;
							
						TimeLineFormatStyle _formatStyle = _lastFormatStyle;
				
						if (!_group.FormatStyle.HasDefaultValues)
							_formatStyle = _formatStyle.MergeWith (_group.FormatStyle);

						Brush backBrush = _formatStyle.GetRenderer(_backTextRectangle);

						if (backBrush != null)
							g.FillRectangle(backBrush, _backRectangle);

						if (_formatStyle.BackgroundImage != null)
							this.DrawBackgroundImage (g, _backTextRectangle, _formatStyle.BackgroundImage, _formatStyle.BackgroundImageDrawMode, _backRectangle);

						_formatStyle.UnloadRenderer();
					}
					else
					{
						Rectangle _backTextRectangle = _backRectangle;
						_backTextRectangle.Width = this.ClientRectangle.Width;

						g.FillRectangle(this.themeRenderer.GetBrush(_backTextRectangle), _backRectangle);
					}
						
					// Level lines use the same order and positions as in DrawGroupIndent, so the
					// columns stay continuous between group rows and the rows under them.
					for (int i = _groupIndex - 1; i > 0; i--)
					{
						int _backLeft = this.ClientRectangle.Left + i * this.groupIndent;

						g.DrawLine(_columnPen, _backLeft, y, _backLeft, y + this.rowHeight - 1);
					}
				}
				
				Brush backBrushLocal = null;

				// In theme-coloured mode, unselected rows get the theme brush; selected rows, and
				// all rows otherwise, use the merged style's renderer and background image.
				if (drawColumnsSelected && !row.IsSelected)
					g.FillRectangle(this.themeRenderer.GetBrush(rectangle), rectangle);
				else
				{
					backBrushLocal = _lastTimeLineStyle.GetRenderer(rectangle);
					if (backBrushLocal != null)
						g.FillRectangle(_lastTimeLineStyle.GetRenderer(rectangle), rectangle);

					if (_lastTimeLineStyle.BackgroundImage != null)
						this.DrawBackgroundImage(g, rectangle, _lastTimeLineStyle.BackgroundImage, _lastTimeLineStyle.BackgroundImageDrawMode, clipRectangle);
				}
								
				// The top separator is drawn only when a row precedes this one; the bottom
				// separator is always drawn.
				if (previousRow != null)
					g.DrawLine(_columnPen, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Top);

				g.DrawLine (_columnPen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right, rectangle.Bottom - 1);

				if (_groupIndex > 0)
					g.DrawLine(_columnPen, rectangle.Left, rectangle.Top, rectangle.Left, rectangle.Bottom - 1);

				if (!drawColumnsSelected)
					_columnPen.Dispose();

				// A negative width leaves no room for content, so the image, caption and glyph are
				// skipped.
				if (rectangle.Width < 0)
					return;

				Image _image = this.GetImage(_row);
				
				if (_image != null)
				{
					Size _imageSize = _image.Size;
					g.DrawImage(_image, _imageTextRectangle.X, _imageTextRectangle.Y + (_imageTextRectangle.Height - _imageSize.Height) / 2, _imageSize.Width, _imageSize.Height);
				
					// The caption shifts right by the image width plus a 2-pixel gap.
					_textRectangle.X += _imageSize.Width + 2;
				}

				_lastTimeLineStyle.SetFontFor(this.Font);

				Brush foreBrush = _lastTimeLineStyle.GetForeBrush(this.ForeColor);
				
				string _groupCaption = _row.GroupCaption;

				// Caption line breaks are reduced to "\n" before drawing.
				_groupCaption = _groupCaption.Replace("\r\n", "\n");

				if ((_groupCaption.Length > 0) && (foreBrush != null))
				{
					g.DrawString (_groupCaption, _lastTimeLineStyle.SetFontFor(this.Font), foreBrush, (RectangleF)_textRectangle, format);
				}

				// The glyph is drawn in the icon bounds recorded above, and uses the themed button
				// look when drawColumnsSelected is set.
				this.DrawRowColumnGlyph (g, _imageRectangle, this.appearance, _lastTimeLineStyle, row.IsExpanded, drawColumnsSelected, row.IsHot);				
				_lastTimeLineStyle.UnloadRenderer();
			}
		}

		#endregion

		#region WeekNumber

		/// <summary>
		/// Gets or sets the rule used to determine the first calendary week.
		/// </summary>
		[DefaultValue(CalendarWeekRule.FirstDay)]
		[Description("Specifies which rule is used to determine the first calendar week of the year.")]
		public CalendarWeekRule WeekRule
		{
			// Changing the rule repaints, since week numbers in the upper scale depend on it.
			get
			{
				return this.weekRule;
			}
			set
			{
				if (this.weekRule != value)
				{					
					this.weekRule = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the first day of the week.
		/// </summary>
		[DefaultValue(DayOfWeek.Default)]
		[Description("The first day of the week displayed in the DropDownCalendar.")]
		public DayOfWeek FirstDayOfWeek
		{
			get
			{
				return this.firstDayOfWeek;
			}
			set
			{
				if (this.firstDayOfWeek != value)
				{
					this.firstDayOfWeek = value;
				}
			}
		}

		/// <summary>
		/// Maps a day to 1 through 7 with Sunday as 1 and Saturday as 7; any value not listed maps
		/// to 1.
		/// </summary>
		private int ConvertToInt(System.DayOfWeek dayOfWeek)
		{
			switch(dayOfWeek)
			{
				case System.DayOfWeek.Monday:
					return 2;
				case System.DayOfWeek.Tuesday:
					return 3;
				case System.DayOfWeek.Wednesday:
					return 4;
				case System.DayOfWeek.Thursday:
					return 5;
				case System.DayOfWeek.Friday:
					return 6;
				case System.DayOfWeek.Saturday:
					return 7;
				default:
					return 1;
			}
		}

		/// <summary>
		/// Translates the control's own DayOfWeek enum to System.DayOfWeek. Values other than the
		/// seven named days, such as Default, fall back to the current culture's first day of the
		/// week.
		/// </summary>
		private System.DayOfWeek ConvertDayOfWeek(DayOfWeek dayOfWeek)
		{
			switch (dayOfWeek)
			{
				case DayOfWeek.Monday:
					return System.DayOfWeek.Monday;
                case DayOfWeek.Tuesday:
					return System.DayOfWeek.Tuesday;
				case DayOfWeek.Wednesday:
					return System.DayOfWeek.Wednesday;
				case DayOfWeek.Thursday:
					return System.DayOfWeek.Thursday;
				case DayOfWeek.Friday:
					return System.DayOfWeek.Friday;
				case DayOfWeek.Saturday:
					return System.DayOfWeek.Saturday;
				case DayOfWeek.Sunday:
					return System.DayOfWeek.Sunday;
				default:
					return DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
			}
		}

		/// <summary>
		/// Same 1 through 7 numbering as the System.DayOfWeek overload; Default and any unlisted
		/// value map to 1, the Sunday slot.
		/// </summary>
		private int ConvertToInt(DayOfWeek dayOfWeek)
		{
			switch(dayOfWeek)
			{
				case DayOfWeek.Monday:
					return 2;
				case DayOfWeek.Tuesday:
					return 3;
				case DayOfWeek.Wednesday:
					return 4;
				case DayOfWeek.Thursday:
					return 5;
				case DayOfWeek.Friday:
					return 6;
				case DayOfWeek.Saturday:
					return 7;
				default:
					return 1;
			}
		}

		/// <summary>
		/// Returns midnight of the latest day on or before value that falls on FirstDayOfWeek, by
		/// stepping back the number of days between the two weekday numbers.
		/// </summary>
		private DateTime GetFirstInWeek(DateTime value)
		{
			int dayOfWeek = this.ConvertToInt(value.DayOfWeek);

			int firstWeekDay = this.ConvertToInt(this.firstDayOfWeek);
			
			int days = 7;

			// Example: Wednesday (4) with a Monday (2) start steps back 2 days to Monday.
			if (dayOfWeek > firstWeekDay)
			{
				days = dayOfWeek - firstWeekDay;
			}
			else if (dayOfWeek == firstWeekDay)
			{
				days = 0;
			}
			else
			{
				// Example: Sunday (1) with a Monday (2) start steps back 7 - (2 - 1) = 6 days, to
				// the previous Monday.
				days = 7 - (firstWeekDay - dayOfWeek);
			}

			return value.Subtract(new TimeSpan(days, 0, 0, 0)).Date;
		}

		#endregion

		/// <summary>
		/// Draws the upper scale for month-based and week-based layouts. Each loop pass covers one
		/// month or one week, at one cell per day, and draws its label and a marker at the end of
		/// the label.
		/// </summary>
		private void DrawTimeIntervals(Graphics g, StringFormat format, TimeLineFormatStyle formatStyle)
		{			
			RectangleF rectangleF;
			float periodLeft;
			float periodRight;
			
			periodLeft = this.ClientRectangle.Left;
			periodRight = 0f;
			
			DateTime _cday = this.firstDate;

			DateTime _dayStart = new DateTime (_cday.Year, _cday.Month, 1);
			string _dateFormat = "";

			format.FormatFlags |= StringFormatFlags.FitBlackBox;
			
			DateTimeFormatInfo dateTimeFormat = DateTimeFormatInfo.CurrentInfo;
			
			Brush brush = formatStyle.GetForeBrush(this.ForeColor);

			if (this.showWeekNumbers && this.interval == TimeLineInterval.Week)
			{
				// In week mode, labelling starts at the first day of firstDate's week, and the
				// date part of the label uses the long date pattern with the weekday and "'de'"
				// removed.
				_dayStart = this.GetFirstInWeek(_cday);

				string dateTimePattern = dateTimeFormat.LongDatePattern.Replace ("dddd", "");

				dateTimePattern = dateTimePattern.Replace ("'de'", "");

				_dateFormat = dateTimePattern;
			}

			// Month periods are used whenever week numbers are off, or the interval is Month; only
			// the Week interval with week numbers on uses week periods.
			if (!this.showWeekNumbers || this.interval == TimeLineInterval.Month)
			{
				DateTime _dayNext;

				do
				{
					_dayNext = _dayStart.AddMonths (1);

					// The first period runs from firstDate to the start of the next month, so it
					// may be partial. Example: firstDate on the 20th of a 30-day month gives 11
					// days times cellWidth.
					float lengthInDays = (float)(_dayNext.Subtract(_cday).TotalDays);
					
					periodRight = periodLeft + (lengthInDays * this.cellWidth);
					
					string _value = _cday.ToString ("MMMM", Application.CurrentCulture);
					
					if (this.upperScaleDateFormat.Length > 0)
						_value = _cday.ToString (this.upperScaleDateFormat, Application.CurrentCulture);

					_value += " ";
				
					Single _width = g.MeasureString (_value, this.upperScaleFont, 0, format).Width;
				
					// periodRight is an absolute x, so this triggers only near the left edge. It
					// slides the label left so it ends one margin before the period's end.
					// Example: periodRight 40, margin 4 and width 60 give periodLeft -24.
					if (_width >= periodRight - this.upperScaleTextMargin)
						periodLeft = periodRight - _width - this.upperScaleTextMargin;
					
					rectangleF = new RectangleF(periodLeft, this.ClientRectangle.Top, _width, this.upperScaleHeight);

					// The marker sits just after the label's right edge, 13 pixels above the
					// bottom of the upper scale.
					Rectangle markerBounds = new Rectangle((int)rectangleF.Right, this.ClientRectangle.Top + this.upperScaleHeight - 13, 20, 20);
				
					if (brush != null)
					{
						g.DrawString (_value, this.upperScaleFont, brush, rectangleF, format);
					}
					// The do/while draws at least one period and stops once the next period would
					// start at or beyond the client's right edge.
					periodLeft = periodRight;
					_cday = _dayNext;
					_dayStart = _dayNext;
					
					PaintHelper.DrawMarker (g, markerBounds, formatStyle.GetMarkerBrush(this.ForeColor));

				} while ((int)periodLeft < this.ClientRectangle.Right);
			} 
			else
			{
				DateTime _dayNext;
				
				do
				{
					// Each week period is seven days from the week start, measured from _cday, so
					// a first week cut by firstDate or by January 1 is shorter.
					_dayNext = dateTimeFormat.Calendar.AddWeeks(_dayStart, 1);

					float _lengthInDays = (float)(_dayNext.Subtract(_cday).TotalDays);
					
					periodRight = periodLeft + (_lengthInDays * this.cellWidth);
				
					// The label is WeekText, then the week-of-year number under WeekRule and
					// FirstDayOfWeek, then the week's start date in the shortened pattern.
					string _value = this.WeekText + " " + dateTimeFormat.Calendar.GetWeekOfYear(_cday, this.weekRule, this.ConvertDayOfWeek(this.firstDayOfWeek)).ToString(Application.CurrentCulture) + " " + _dayStart.ToString(_dateFormat) + " ";
					
					Single _width = g.MeasureString (_value, this.upperScaleFont, 0, format).Width;
				
					if (_width > periodRight - this.upperScaleTextMargin)
						periodLeft = periodRight - _width - this.upperScaleTextMargin;
					
					rectangleF  = new RectangleF(periodLeft, this.ClientRectangle.Top, _width, this.upperScaleHeight);

					Rectangle markerBounds = new Rectangle((int)rectangleF.Right, this.ClientRectangle.Top + this.upperScaleHeight - 13, 20, 20);
					
					g.DrawString (_value, this.upperScaleFont, brush, rectangleF, format);
					
					periodLeft = periodRight;

					PaintHelper.DrawMarker (g, markerBounds, formatStyle.GetMarkerBrush(this.ForeColor));

					// When the next week starts in a new year, the next period begins on January
					// 1, so week numbering restarts there and later weeks count seven days from
					// that date.
					if (_dayNext.Year > _cday.Year)
						_dayNext = new DateTime(_dayNext.Year, 1, 1);

					_cday = _dayNext;
					_dayStart = _dayNext;
					
				} while ((int)periodLeft < this.ClientRectangle.Right);
			}
		}

		/// <summary>
		/// Draws one upper-scale label per calendar day, at one cell per hour, so a day spans 24
		/// cells.
		/// </summary>
		private void DrawDayHours(Graphics g, StringFormat format, TimeLineFormatStyle formatStyle)
		{
			RectangleF rectangleF;
			float periodLeft;
			float periodRight;
			
			periodLeft = this.ClientRectangle.Left;
			periodRight = 0f;
			
			DateTime currentDate = this.firstDate;
			DateTime nextDate = this.firstDate.Date;

			Brush brush = formatStyle.GetForeBrush (this.ForeColor);

			do
			{
				nextDate = nextDate.AddDays(1d);

				float lengthInDays = (float)(nextDate.Subtract(currentDate).TotalDays);

				// The first day runs from firstDate to the next midnight. Example: a start at
				// 18:00 gives 0.25 days, or 6 cells.
				periodRight = periodLeft + ((lengthInDays * 24) * this.cellWidth);
				
				string _value = currentDate.ToLongDateString() + " ";
				
				// A custom UpperScaleDateFormat replaces the long date text.
				if (this.upperScaleDateFormat.Length > 0)
					_value = currentDate.ToString (this.upperScaleDateFormat, Application.CurrentCulture) + " ";
				
				Single _width = g.MeasureString (_value, this.upperScaleFont, 0, format).Width;
				
				if (_width >= periodRight - this.upperScaleTextMargin)
					periodLeft = periodRight - _width - this.upperScaleTextMargin;
				
				rectangleF = new RectangleF(periodLeft, this.ClientRectangle.Top, _width, this.upperScaleHeight);
				
				Rectangle markerBounds = new Rectangle ((int)rectangleF.Right, this.ClientRectangle.Top + this.upperScaleHeight - 13, 20, 20);
				
				if (brush != null)
				{
					g.DrawString (_value, this.upperScaleFont, brush, rectangleF, format);
				}

				periodLeft = periodRight;
				currentDate = nextDate;

				PaintHelper.DrawMarker (g, markerBounds, formatStyle.GetMarkerBrush (this.ForeColor));

			} while ((int)periodLeft < this.ClientRectangle.Right);			
		}

		/// <summary>
		/// Draws one upper-scale label per year, at one cell per day. The first period runs from
		/// firstDate to the next January 1.
		/// </summary>
		private void DrawYearMonths(Graphics g, StringFormat format, TimeLineFormatStyle formatStyle)
		{			
			RectangleF rectangleF;
			float periodLeft;
			float periodRight;
			
			periodLeft = this.ClientRectangle.Left;
			periodRight = 0f;
			
			DateTime currentDate = this.firstDate.Date;
			DateTime nextDate = new DateTime(currentDate.Year, 1, 1);

			string _value = "";

			Brush brush = formatStyle.GetForeBrush(this.ForeColor);

			do
			{
				nextDate = nextDate.AddYears(1);

				float lengthInDays = (float)(nextDate.Subtract(currentDate).TotalDays);

				periodRight = periodLeft + (lengthInDays * this.cellWidth);
				
				// Label precedence: the custom upper-scale format, then YearText followed by the
				// year, then the year number alone.
				if (this.upperScaleDateFormat.Length > 0)
					_value = currentDate.ToString (this.upperScaleDateFormat, Application.CurrentCulture) + " ";
				else if (this.yearText != string.Empty)
					_value = this.yearText + " " + currentDate.Year.ToString (Application.CurrentCulture) + " ";
				else
					_value = currentDate.Year.ToString (Application.CurrentCulture) + " ";
				
				Single _width = g.MeasureString (_value, this.upperScaleFont, 0, format).Width;
				
				if (_width >= periodRight - this.upperScaleTextMargin)
					periodLeft = periodRight - _width - this.upperScaleTextMargin;
				
				rectangleF = new RectangleF(periodLeft, this.ClientRectangle.Top, _width, this.upperScaleHeight);
				
				Rectangle markerBounds = new Rectangle((int)rectangleF.Right, this.ClientRectangle.Top + this.upperScaleHeight - 13, 20, 20);
				
				if (brush != null)
				{
					g.DrawString (_value, this.upperScaleFont, brush, rectangleF, format);
				}
				
				periodLeft = periodRight;
				currentDate = nextDate;

				PaintHelper.DrawMarker (g, markerBounds, formatStyle.GetMarkerBrush (this.ForeColor));

			} while ((int)periodLeft < this.ClientRectangle.Right);
		}

		/// <summary>
		/// Gets or sets the text used before the week number in the upper header.
		/// </summary>
		[DefaultValue("Week"), Localizable(true)]
		[Description("The text used before the week number in the upper header when the ShowWeekNumbers property is set to true.")]
		public string WeekText		
		{
			get
			{
				return this.weekText;
			}
			set
			{
				if (this.weekText != value)
				{
					this.weekText = value;
					this.Invalidate ();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text used before the year in the upper header.
		/// </summary>
		[DefaultValue("Year")]
		[Description("The text used before the year in the upper header when the Interval property is set to Year.")]
		[Localizable(true)]
		public string YearText
		{
			get
			{
				return this.yearText;
			}
			set
			{
				if (this.yearText != value)
				{
					this.yearText = value;
					this.Invalidate ();
				}
			}
		}

		/// <summary>
		/// Paints the lower scale band just below the upper scale: it fills the background,
		/// highlights the selected range, and then draws the interval-specific labels.
		/// </summary>
		private void DrawLowerHeader(Graphics g, Rectangle rectangle)
		{			
			this.lowerScaleBounds = this.ClientRectangle;
			// The band starts one pixel below the upper scale, and the bounds are kept in
			// lowerScaleBounds for later use.
			this.lowerScaleBounds.Y = this.lowerScaleBounds.Y + this.upperScaleHeight + 1;
			this.lowerScaleBounds.Height = this.lowerScaleHeight;

			Brush brush = null;

			bool _drawingLowerHeaderVisualStyles = this.IsVisualStyles(ThemedArea.LowerHeader);

			TimeLineFormatStyle _formatStyle = new TimeLineFormatStyle(this.headerFormatStyle, this.GetEffectiveBackColor(), this.GetEffectiveFont(), this.GetEffectiveForeColor());
			TimeLineFormatStyle _lastTimeLineStyle = null;

            // With visual styles, a gradient brush is created here and disposed right after
            // filling; otherwise the brush comes from the style's renderer and is released by
            // UnloadRenderer.
            if (_drawingLowerHeaderVisualStyles)
            {
                brush = new LinearGradientBrush(this.lowerScaleBounds, ColorHelper.BlendColors(SystemColors.Window, this.themeRenderer.BackColor, 0.1f), SystemColors.Window, 90f);
            }
            else
            {
                brush = _formatStyle.GetRenderer(this.lowerScaleBounds);
            }

			if (brush != null)
			{
				g.FillRectangle(brush, this.lowerScaleBounds);
			}

			if (_drawingLowerHeaderVisualStyles)
			{
				brush.Dispose();
				brush = null;
			}

			if (_formatStyle.BackgroundImage != null)
				this.DrawBackgroundImage(g, this.lowerScaleBounds, _formatStyle.BackgroundImage, _formatStyle.BackgroundImageDrawMode, rectangle);

			// The range highlight is drawn only when a range has been set (its Start is not
			// DateTime.MinValue) and focus is in the lower header, following the same
			// HideSelection rules as group rows.
			if (this.selectedRange.Start != DateTime.MinValue && this.focusZone == FocusZone.LowerHeader)
			{
                if (!this.ContainsFocus && this.hideSelection != HideSelection.Highlight)
                {
                    if (this.hideSelection == HideSelection.HighlightInactive)
                        _lastTimeLineStyle = _formatStyle.MergeWith (this.inactiveSelectionFormatStyle);
                }
                else
                    _lastTimeLineStyle = _formatStyle.MergeWith (this.selectionFormatStyle);

                // The x offset is the range start in cells relative to the first visible cell,
                // times cellWidth.
                double _x = ((this.GetRelativeCurrentDate(this.scaleOrigin, this.selectedRange.Start) - this.firstDateCells) * this.cellWidth) + this.ClientRectangle.Left;

                // Example: a 180-minute range with cellMinutes 60 and cellWidth 20 is 60 pixels
                // wide.
                double _width = (this.GetSelectedRangeMinutes() / this.cellMinutes) * this.cellWidth;
				
                RectangleF backRectangle = new RectangleF((float)_x, this.lowerScaleBounds.Y, (float)_width, this.lowerScaleBounds.Height);

                if (_lastTimeLineStyle != null)
                    brush = _lastTimeLineStyle.GetRenderer(Rectangle.Ceiling(backRectangle));
					
                if (brush != null)
                    g.FillRectangle(brush, backRectangle);

                if (_lastTimeLineStyle != null && _lastTimeLineStyle.BackgroundImage != null)
					this.DrawBackgroundImage(g, Rectangle.Ceiling(backRectangle), _lastTimeLineStyle.BackgroundImage, _lastTimeLineStyle.BackgroundImageDrawMode, rectangle);

                if (_lastTimeLineStyle != null)
                    _lastTimeLineStyle.UnloadRenderer();				
			}
			
            // Week draws month days, Month draws weekday names, Year draws month names, and any
            // other interval draws day hours.
            if (this.interval == TimeLineInterval.Week)
            {
                this.DrawMonthDays(g, this.lowerScaleBounds, _formatStyle);
            }
            else if (this.interval == TimeLineInterval.Month)
            {
                this.DrawWeekDayNames(g, this.lowerScaleBounds, _formatStyle);
            }
            else if (this.interval == TimeLineInterval.Year)
            {
                this.DrawMonthDayNames(g, this.lowerScaleBounds, _formatStyle);
            }
            else
            {
                this.DrawDayHours(g, this.lowerScaleBounds, _formatStyle);
            }

			// Under visual styles, a light line along the top edge finishes the band.
			if (_drawingLowerHeaderVisualStyles)
			{
				g.DrawLine (SystemPens.ControlLightLight, this.lowerScaleBounds.Left, this.lowerScaleBounds.Top, this.lowerScaleBounds.Right - 1, this.lowerScaleBounds.Top);
			}

			_formatStyle.UnloadRenderer();
		}

		/// <summary>
		/// Draws the lower scale for the Year interval: a bottom-aligned, unwrapped month name per
		/// month, double-width month ticks, a short tick every cell, and a bottom border line.
		/// </summary>
		private void DrawMonthDayNames(Graphics g, Rectangle rectangle, TimeLineFormatStyle formatStyle)
		{
			Brush brush = formatStyle.GetForeBrush(this.ForeColor);

			StringFormat format = new StringFormat();
			format.FormatFlags |= StringFormatFlags.NoWrap;
			format.LineAlignment = StringAlignment.Far;
			format.Alignment = StringAlignment.Near;

			DateTimeFormatInfo dateTimeFormat = DateTimeFormatInfo.CurrentInfo;
			RectangleF textLayoutRect = new RectangleF (this.firstCellLeft, rectangle.Top, this.cellWidth, rectangle.Height - 10);
			float tickLeft = this.firstCellLeft;
			DateTime day = firstDate.Date;

			Pen pen = new Pen(ControlPaint.DarkDark(SystemColors.Window));

			float tickTop = textLayoutRect.Bottom - 1;
            
			string month;
			int monthWidth = 0;
			// dayNext starts at the first day of the month after firstDate, so the first month
			// spans only the days still visible.
			DateTime dayNext = new DateTime (firstDate.Year, firstDate.Month, 1);
			dayNext = dayNext.AddMonths(1);


			float periodLeft;
			float periodRight;

			int _firstDayCount;

			periodLeft = this.ClientRectangle.Left;
			periodRight = 0f;

			_firstDayCount = 0;

			
			do
			{				
				month = dateTimeFormat.GetMonthName(day.Month);
				
				// A full month is its day count times cellWidth, and this amount advances tickLeft
				// to the next month tick.
				monthWidth = dateTimeFormat.Calendar.GetDaysInMonth(day.Year, day.Month) * this.cellWidth;
				
				float lengthInDays = (float)(dayNext.Subtract(day).TotalDays);

				periodRight = periodLeft + ((lengthInDays - _firstDayCount) * this.cellWidth);
				
				float _width = g.MeasureString (month, this.lowerScaleFont, 0, format).Width;
				
				// The same left-edge sliding as in the upper scale keeps a cut-off first month's
				// name ending one margin before its period.
				if (_width >= periodRight - this.lowerScaleTextMargin)
					periodLeft = periodRight - _width - this.lowerScaleTextMargin;
				
				textLayoutRect = new RectangleF (periodLeft, rectangle.Top + 2, _width, rectangle.Height - 12);


				if (brush != null)
				{
					g.DrawString (month, this.lowerScaleFont, brush, textLayoutRect, format);
				}
				// Two adjacent lines make a 2-pixel-wide tick, offset one cell from tickLeft.
				g.DrawLine(pen, tickLeft + this.cellWidth, tickTop, tickLeft + this.cellWidth, tickTop + 9);
				g.DrawLine(pen, tickLeft + 1 + this.cellWidth, tickTop, tickLeft + 1 + this.cellWidth, tickTop + 9);
				tickLeft += monthWidth;

				periodLeft = periodRight;

				// After the first, possibly partial month, day is reset to the 1st, so every later
				// period is a whole month.
				if (day.Day > 1)
					day = new DateTime(day.Year, day.Month, 1);

				day = day.AddMonths (1);
				dayNext = day.AddMonths(1);

				_firstDayCount = 0;

			} while ((int)periodLeft < this.ClientRectangle.Right);


			// Short ticks, 6 pixels high, mark every cell from the client's left edge to its right
			// edge.
			for (tickLeft = ClientRectangle.Left; tickLeft < ClientRectangle.Right; tickLeft += this.cellWidth)
			{
				g.DrawLine(pen, tickLeft, tickTop + 3, tickLeft, tickTop + 9);
			}

			g.DrawLine(pen, rectangle.Left, rectangle.Bottom, rectangle.Right - 1, rectangle.Bottom);

			pen.Dispose();
			format.Dispose();
		}
	}
}
