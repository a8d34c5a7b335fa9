using System.Drawing;

namespace Janus.Windows.TimeLine
{
	internal interface JNSAD
	{
	}

	internal interface JNSAF
	{
	}

	internal interface JNSAN
	{
	}

	/// <summary>
	/// Supplies the images of the items that hold neither an Image nor an ImageIndex.
	/// </summary>
	public interface ITimeLineImageProvider
	{
		/// <summary>
		/// Gets the image of the item, or null when it has none.
		/// </summary>
		Image GetImage(TimeLineItem item);

		/// <summary>
		/// Gets the width of the item's image, or 0 when it has none.
		/// </summary>
		int GetImageWidth(TimeLineItem item);
	}
}
