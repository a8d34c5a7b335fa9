/*
 * Holds the control's small drawing helpers. Boxes and markers are drawn straight onto a Graphics.
 * A renderer builds a pen and a texture brush from a theme colour and images and keeps them until
 * disposed. The rest are a visual-styles check, colour blending, and a list that disposes
 * everything added to it in one call.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine.Internal
{
	/// <summary>
	/// Draws the expand boxes of the group rows and the marks after the upper scale's labels.
	/// </summary>
	internal class PaintHelper
	{
		/// <summary>
		/// A flat box gets a one-pixel outline, in the highlight colour while hot; a raised box
		/// gets a 3D border, sunken while pushed. The fill comes first so the border stays on top.
		/// </summary>
		internal static void DrawBox(Graphics g, Rectangle bounds, bool hot, bool pushed, Appearance appearance, Color backColor, Brush backBrush)
		{
			if (backBrush != null)
			{
				g.FillRectangle(backBrush, bounds);
			}
			if (appearance == Appearance.Flat)
			{
				using (Pen pen = new Pen(hot ? SystemColors.Highlight : ControlPaint.Dark(backColor)))
				{
					// Width and height less one, because DrawRectangle covers one pixel more than
					// its size on the right and bottom.
					g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
				}
			}
			else
			{
				ControlPaint.DrawBorder3D(g, bounds, pushed ? Border3DStyle.Sunken : Border3DStyle.Raised);
			}
		}

		internal static void DrawMarker(Graphics g, Rectangle bounds, Brush brush)
		{
			if (brush != null)
			{
				// A downward triangle 6 pixels wide and 4 high, its top edge starting at the
				// bounds' top-left corner.
				g.FillPolygon(brush, new Point[] { new Point(bounds.Left, bounds.Top), new Point(bounds.Left + 6, bounds.Top), new Point(bounds.Left + 3, bounds.Top + 4) });
			}
		}
	}

	/// <summary>
	/// The renderer of the themed parts, made from a background image, a button image and a colour.
	/// </summary>
	internal class ThemeRenderer : IDisposable
	{
		private Image backImage;
		private Image buttonImage;
		private Color color;
		private Pen pen;
		private Brush brush;

		internal ThemeRenderer(Image backImage, Image buttonImage, Color color)
		{
			this.backImage = backImage;
			this.buttonImage = buttonImage;
			this.color = color;
		}

		internal Color BackColor
		{
			get
			{
				return this.color;
			}
		}

		/// <summary>
		/// Made once and kept, so every call returns the same pen until Dispose.
		/// </summary>
		internal Pen GetPen()
		{
			if (this.pen == null)
			{
				this.pen = new Pen(this.color);
			}
			return this.pen;
		}

		/// <summary>
		/// Each call disposes the previous brush, so a returned brush is valid only until the next
		/// call. The image is scaled to cover the bounds once: a 16 by 16 image on 160 by 32 bounds
		/// scales by 10 and 2.
		/// </summary>
		internal Brush GetBrush(Rectangle bounds)
		{
			if (this.brush != null)
			{
				this.brush.Dispose();
			}
			TextureBrush textureBrush = new TextureBrush(this.backImage, WrapMode.TileFlipXY);
			textureBrush.TranslateTransform(bounds.X, bounds.Y);
			textureBrush.ScaleTransform((float)bounds.Width / this.backImage.Width, (float)bounds.Height / this.backImage.Height);
			this.brush = textureBrush;
			return this.brush;
		}

		internal void DrawButton(Graphics g, Rectangle bounds, Image image, string text, bool hot, bool pushed, Font font, bool focused, StringFormat format)
		{
			g.DrawImage(hot || pushed ? this.buttonImage : this.backImage, bounds);
			if (image != null)
			{
				g.DrawImage(image, bounds.X + (bounds.Width - image.Width) / 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
			}
			if (text.Length > 0)
			{
				g.DrawString(text, font, SystemBrushes.ControlText, bounds, format);
			}
			if (focused)
			{
				ControlPaint.DrawFocusRectangle(g, bounds);
			}
		}

		/// <summary>
		/// Releases only the pen and brush made here; the two images stay with whoever passed them
		/// in.
		/// </summary>
		public void Dispose()
		{
			if (this.pen != null)
			{
				this.pen.Dispose();
				this.pen = null;
			}
			if (this.brush != null)
			{
				this.brush.Dispose();
				this.brush = null;
			}
		}
	}

	/// <summary>
	/// Tells whether visual styles are on.
	/// </summary>
	internal class ThemeSupport
	{
		internal static bool IsEnabled()
		{
			return Application.RenderWithVisualStyles;
		}
	}

	/// <summary>
	/// Colour arithmetic.
	/// </summary>
	internal class ColorHelper
	{
		/// <summary>
		/// Moves each channel the fraction amount of the way to blendColor: red 100 towards 200 at
		/// 0.25 gives 125. The result is opaque, and amount must keep every channel within 0 to 255
		/// or FromArgb throws.
		/// </summary>
		internal static Color BlendColors(Color color, Color blendColor, float amount)
		{
			return Color.FromArgb((int)(color.R + (blendColor.R - color.R) * amount), (int)(color.G + (blendColor.G - color.G) * amount), (int)(color.B + (blendColor.B - color.B) * amount));
		}
	}

	/// <summary>
	/// Pens, brushes and windows made while painting or showing a tip, disposed together by DisposeAll().
	/// </summary>
	internal class DisposableCache
	{
		private ArrayList items = new ArrayList();

		internal void Add(IDisposable item)
		{
			this.items.Add(item);
		}

		/// <summary>
		/// Disposes in the order added, then empties the list so it can be filled again.
		/// </summary>
		internal void DisposeAll()
		{
			foreach (IDisposable item in this.items)
			{
				item.Dispose();
			}
			this.items.Clear();
		}
	}
}
