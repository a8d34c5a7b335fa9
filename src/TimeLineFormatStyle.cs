using System;
using System.Drawing;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// The colours, font and background image of a part of the TimeLine control. A value left unset
	/// is taken from the style this one is merged into.
	/// </summary>
	public class TimeLineFormatStyle
	{
		private Color backColor = Color.Empty;
		private Color foreColor = Color.Empty;
		private Font font;
		private Image backgroundImage;
		private BackgroundImageDrawMode backgroundImageDrawMode;
		private Brush backBrush;
		private Brush foreBrush;

		/// <summary>
		/// Initializes a new instance of the TimeLineFormatStyle class with no value set.
		/// </summary>
		public TimeLineFormatStyle()
		{
		}

		/// <summary>
		/// Initializes a new instance of the TimeLineFormatStyle class with the values of style, where
		/// the colours and font it leaves unset are the given ones.
		/// </summary>
		public TimeLineFormatStyle(TimeLineFormatStyle style, Color backColor, Font font, Color foreColor)
		{
			if (style != null)
			{
				this.backColor = style.backColor;
				this.foreColor = style.foreColor;
				this.font = style.font;
				this.backgroundImage = style.backgroundImage;
				this.backgroundImageDrawMode = style.backgroundImageDrawMode;
			}
			if (this.backColor.IsEmpty)
			{
				this.backColor = backColor;
			}
			if (this.foreColor.IsEmpty)
			{
				this.foreColor = foreColor;
			}
			if (this.font == null)
			{
				this.font = font;
			}
		}

		/// <summary>
		/// Gets or sets the background colour.
		/// </summary>
		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				this.backColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the text colour.
		/// </summary>
		public Color ForeColor
		{
			get
			{
				return this.foreColor;
			}
			set
			{
				this.foreColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the font of the text.
		/// </summary>
		public Font Font
		{
			get
			{
				return this.font;
			}
			set
			{
				this.font = value;
			}
		}

		/// <summary>
		/// Gets or sets the image drawn over the background colour.
		/// </summary>
		public Image BackgroundImage
		{
			get
			{
				return this.backgroundImage;
			}
			set
			{
				this.backgroundImage = value;
			}
		}

		/// <summary>
		/// Gets or sets how the background image fills its area.
		/// </summary>
		public BackgroundImageDrawMode BackgroundImageDrawMode
		{
			get
			{
				return this.backgroundImageDrawMode;
			}
			set
			{
				this.backgroundImageDrawMode = value;
			}
		}

		/// <summary>
		/// Gets whether no value of the style is set.
		/// </summary>
		public bool HasDefaultValues
		{
			get
			{
				return this.backColor.IsEmpty && this.foreColor.IsEmpty && this.font == null && this.backgroundImage == null;
			}
		}

		/// <summary>
		/// Returns a new style with the values set in style, and this style's values where style leaves them unset.
		/// </summary>
		public TimeLineFormatStyle MergeWith(TimeLineFormatStyle style)
		{
			TimeLineFormatStyle merged = new TimeLineFormatStyle(style, this.backColor, this.font, this.foreColor);
			if (merged.backgroundImage == null)
			{
				merged.backgroundImage = this.backgroundImage;
				merged.backgroundImageDrawMode = this.backgroundImageDrawMode;
			}
			return merged;
		}

		internal Brush GetRenderer(Rectangle bounds)
		{
			if (this.backColor.IsEmpty)
			{
				return null;
			}
			if (this.backBrush == null)
			{
				this.backBrush = new SolidBrush(this.backColor);
			}
			return this.backBrush;
		}

		internal void UnloadRenderer()
		{
			if (this.backBrush != null)
			{
				this.backBrush.Dispose();
				this.backBrush = null;
			}
			if (this.foreBrush != null)
			{
				this.foreBrush.Dispose();
				this.foreBrush = null;
			}
		}

		internal Brush GetForeBrush(Color defaultColor)
		{
			if (this.foreBrush == null)
			{
				this.foreBrush = new SolidBrush(this.foreColor.IsEmpty ? defaultColor : this.foreColor);
			}
			return this.foreBrush;
		}

		internal Brush GetMarkerBrush(Color defaultColor)
		{
			return this.GetForeBrush(defaultColor);
		}

		internal Font SetFontFor(Font defaultFont)
		{
			if (this.font == null)
			{
				this.font = defaultFont;
			}
			return this.font;
		}
	}
}
