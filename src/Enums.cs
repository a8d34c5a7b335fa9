using System;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// The length of the cells of the lower scale: hours for Day, days for Week, Month and Year.
	/// </summary>
	public enum TimeLineInterval
	{
		Day,
		Week,
		Month,
		Year
	}

	/// <summary>
	/// The hour format of the lower scale when the Interval is Day.
	/// </summary>
	public enum TimeFormat
	{
		TwelveHours,
		TwentyFourHours
	}

	/// <summary>
	/// The part of the TimeLine control found at a point by HitTest.
	/// </summary>
	public enum TimeLineArea
	{
		None,
		UpperHeader,
		LowerHeader,
		TimeLineItem,
		ExpandBox,
		GroupRow,
		GroupIndent,
		BackGround
	}

	/// <summary>
	/// The parts of the TimeLine control drawn with visual styles when they are on.
	/// </summary>
	[Flags]
	public enum ThemedTimeLineAreas
	{
		None = 0,
		Border = 1,
		GroupRows = 2,
		LowerHeader = 4
	}

	/// <summary>
	/// The image list the item and group row image indices refer to.
	/// </summary>
	public enum ImageSource
	{
		ExternalImageList,
		InternalImageList
	}

	/// <summary>
	/// How the selection is drawn while the control does not have the focus.
	/// </summary>
	public enum HideSelection
	{
		Highlight,
		HighlightInactive
	}

	/// <summary>
	/// How the expand boxes of the group rows are drawn.
	/// </summary>
	public enum Appearance
	{
		Raised,
		Flat
	}

	/// <summary>
	/// The first day of the week; Default takes the current culture's.
	/// </summary>
	public enum DayOfWeek
	{
		Default,
		Sunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Saturday
	}

	/// <summary>
	/// How a background image fills its area.
	/// </summary>
	public enum BackgroundImageDrawMode
	{
		Tile,
		Stretch
	}
}

namespace Janus.Windows.TimeLine.Internal
{
	internal enum EditType
	{
		Add,
		Change,
		Remove,
		Clear
	}

	internal enum RowType
	{
		Empty,
		Group,
		Lane
	}

	internal enum ThemedArea
	{
		Border = 1,
		GroupRows = 2,
		LowerHeader = 4
	}

	internal enum FocusZone
	{
		Items,
		LowerHeader
	}
}
