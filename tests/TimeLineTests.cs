/*
 * Tests that drive a TimeLine hosted on a real, shown form and check its behaviour through its
 * public members, hit testing and painted pixels. The constructor builds a fresh form and control
 * for each test, and Dispose closes it. Helpers add items at hour offsets from a fixed start,
 * paint the control into a bitmap, and find where an item or area lies by scanning every pixel.
 * Tests paint before asking where things lie, and paint again after any change that moves items.
 * Mouse input is simulated by calling the control's protected handlers through reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.TimeLine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TimeLineTests : IDisposable
{
	private static readonly DateTime Start = new DateTime(2026, 12, 14, 8, 0, 0);
	private readonly Form form = new Form();
	private readonly TimeLine timeLine = new TimeLine();

	public TimeLineTests()
	{
		this.form.ClientSize = new Size(600, 300);
		this.timeLine.Dock = DockStyle.Fill;
		this.form.Controls.Add(this.timeLine);
		this.form.Show();
		// The first date is set after the form is shown, so every test's view begins at Start.
		this.timeLine.FirstDate = Start;
	}

	public void Dispose()
	{
		this.form.Dispose();
	}

	/// <summary>
	/// The Project field is always written, even when null, so items without a project still have
	/// the field that filters and groups read.
	/// </summary>
	private TimeLineItem Add(string text, double hours, string project = null)
	{
		TimeLineItem item = new TimeLineItem();
		item.Text = text;
		item.StartTime = Start.AddHours(hours);
		item["Project"] = project;
		this.timeLine.Items.Add(item);
		return item;
	}

	private Bitmap Paint()
	{
		Bitmap bitmap = new Bitmap(this.timeLine.Width, this.timeLine.Height);
		this.timeLine.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
		return bitmap;
	}

	// The smallest rectangle holding every point of the control where match holds; empty when none does.
	private Rectangle Area(Func<int, int, bool> match)
	{
		Rectangle area = Rectangle.Empty;
		for (int y = 0; y < this.timeLine.Height; y++)
		{
			for (int x = 0; x < this.timeLine.Width; x++)
			{
				if (match(x, y))
				{
					area = area.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(area, new Rectangle(x, y, 1, 1));
				}
			}
		}
		return area;
	}

	/// <summary>
	/// An empty box means the item is not drawn anywhere on the control, which the tests use as the
	/// check for hidden, filtered or scrolled-off items.
	/// </summary>
	private Rectangle Box(TimeLineItem item)
	{
		return this.Area((x, y) => this.timeLine.GetItemAt(x, y) == item);
	}

	private static Point Middle(Rectangle area)
	{
		return new Point(area.Left + area.Width / 2, area.Top + area.Height / 2);
	}

	private void Raise(string handler, EventArgs e)
	{
		// The method is looked up by the exact runtime type of the arguments, so it only finds
		// handlers whose parameter is that type, such as OnMouseDown with MouseEventArgs.
		typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null).Invoke(this.timeLine, new object[] { e });
	}

	private void Click(Point point)
	{
		this.Raise("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
	}

	[Fact]
	public void ScrollingMovesTheRowsAndTheFirstDate()
	{
		TimeLineItem[] sameTime = Enumerable.Range(0, 15).Select(i => this.Add("Item " + i, 1)).ToArray();
		TimeLineItem far = this.Add("Far", 72);
		this.Paint();
		// Fifteen items at the same hour stack into rows, so scrolling down by two rows is
		// expected to move the sixth item up by 40 pixels.
		Point point = Middle(this.Box(sameTime[5]));
		this.timeLine.ScrollDown(2);
		Assert.Same(sameTime[5], this.timeLine.GetItemAt(point.X, point.Y - 40));

		// Five steps to the right are expected to move the first date by 60 minutes, and one wheel
		// notch with a delta of -120 by another 60.
		this.timeLine.ScrollRight(5);
		Assert.Equal(Start.AddMinutes(60), this.timeLine.FirstDate);
		this.Raise("OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120));
		Assert.Equal(Start.AddMinutes(120), this.timeLine.FirstDate);

		// The ">" button is expected to jump to the next item's start, here the item 72 hours out.
		this.timeLine.Controls.OfType<Button>().Single(button => button.Text == ">").PerformClick();
		Assert.Equal(far.StartTime, this.timeLine.FirstDate);
	}

	[Fact]
	public void FilteredItemsStayOutOfItemsAndOffTheScreen()
	{
		// The filter is set before any item is added, so the B item never enters Items and is
		// never painted.
		this.timeLine.FilterConditionApplied = new TimeLineFilterCondition("Project", "A");
		TimeLineItem first = this.Add("First", 1, "A");
		TimeLineItem rejected = this.Add("Rejected", 1, "B");
		TimeLineItem second = this.Add("Second", 2, "A");
		Assert.Equal(2, this.timeLine.Items.Count);
		this.Paint();
		Assert.True(this.Box(rejected).IsEmpty);
		Assert.False(this.Box(second).IsEmpty);

		// Removing the current item is expected to clear CurrentItem, and Clear is expected to
		// take the remaining item off the screen.
		this.timeLine.CurrentItem = first;
		this.timeLine.Items.Remove(first);
		Assert.Null(this.timeLine.CurrentItem);
		this.Paint();
		Assert.True(this.Box(first).IsEmpty);
		this.timeLine.Items.Clear();
		this.Paint();
		Assert.True(this.Box(second).IsEmpty);
	}

	[Fact]
	public void SettingTheFilterMovesItemsInAndOutOfItems()
	{
		this.Add("A", 1, "A");
		TimeLineItem b = this.Add("B", 2, "B");
		this.Add("A again", 3, "A");
		// Items rejected by a filter are held back and return when the filter is cleared. After
		// Clear, clearing the filter brings nothing back, so Clear drops the held-back items too.
		this.timeLine.FilterConditionApplied = new TimeLineFilterCondition("Project", "B");
		Assert.Equal(new[] { b }, this.timeLine.Items.Cast<TimeLineItem>());
		this.timeLine.FilterConditionApplied = null;
		Assert.Equal(3, this.timeLine.Items.Count);

		this.timeLine.Items.Clear();
		this.timeLine.FilterConditionApplied = null;
		Assert.Equal(0, this.timeLine.Items.Count);
	}

	[Fact]
	public void GroupRowsFollowTheGroupsAndCollapse()
	{
		TimeLineItem a = this.Add("A1", 1, "A");
		a["Kind"] = "Call";
		this.Add("B1", 2, "B")["Kind"] = "Visit";
		this.timeLine.Groups.Add(new TimeLineGroup("Project"));
		this.Paint();
		// With two grouping fields, GetGroupRows is expected to list only the top-level groups,
		// while each item's GroupRow is the innermost group, here "Call".
		Assert.Equal(new[] { "A", "B" }, this.timeLine.GetGroupRows().Select(row => row.GroupCaption));
		this.timeLine.Groups.Add(new TimeLineGroup("Kind"));
		this.Paint();
		Assert.Equal(new[] { "A", "B" }, this.timeLine.GetGroupRows().Select(row => row.GroupCaption));
		Assert.Equal("Call", a.GroupRow.GroupCaption);
		Assert.Same(a.GroupRow, this.timeLine.GetGroupRowAt(Middle(this.Box(a))));

		// The union of all expand boxes has its top-left corner in the first group's box, so a
		// click 5 pixels inside it collapses and then expands group A.
		Rectangle expandBox = this.Area((x, y) => this.timeLine.HitTest(x, y) == TimeLineArea.ExpandBox);
		this.Click(new Point(expandBox.Left + 5, expandBox.Top + 5));
		this.Paint();
		Assert.True(this.Box(a).IsEmpty);
		this.Click(new Point(expandBox.Left + 5, expandBox.Top + 5));
		this.Paint();
		Assert.False(this.Box(a).IsEmpty);
	}

	[Fact]
	public void MoveNextStaysInTheGroupOnlyWhenAsked()
	{
		TimeLineItem a1 = this.Add("A1", 1, "A");
		TimeLineItem b1 = this.Add("B1", 1.5, "B");
		TimeLineItem a2 = this.Add("A2", 2, "A");
		this.timeLine.Groups.Add(new TimeLineGroup("Project"));
		this.Paint();
		// a1, b1 and a2 lie at hours 1, 1.5 and 2. Without the group flag the next item is b1 by
		// time. With it the search skips to a2 in group A, and after a2 there is no later A item,
		// so CurrentItem becomes null.
		this.timeLine.MoveNext(a1);
		Assert.Same(b1, this.timeLine.CurrentItem);
		this.timeLine.MoveNext(a1, true);
		Assert.Same(a2, this.timeLine.CurrentItem);
		this.timeLine.MovePrevious(a2, true);
		Assert.Same(a1, this.timeLine.CurrentItem);
		this.timeLine.MoveNext(a2, true);
		Assert.Null(this.timeLine.CurrentItem);
	}

	[Fact]
	public void ItemsAtTheSameTimeTakeLanesThatMoveNextWalksInOrder()
	{
		TimeLineItem first = this.Add("First", 1);
		TimeLineItem second = this.Add("Second", 1);
		TimeLineItem third = this.Add("Third", 1);
		TimeLineItem later = this.Add("Later", 9);
		this.Paint();
		// Items at the same time are expected to take separate lanes in the order they were added.
		// A later item that overlaps none of them goes back to the first lane, and MoveNext walks
		// the lanes before moving on in time.
		Assert.True(this.Box(first).Bottom < this.Box(second).Top && this.Box(second).Bottom < this.Box(third).Top);
		Assert.Equal(this.Box(first).Top, this.Box(later).Top);
		this.timeLine.MoveNext(first, true);
		Assert.Same(second, this.timeLine.CurrentItem);
		this.timeLine.MoveNext();
		Assert.Same(third, this.timeLine.CurrentItem);
		this.timeLine.MoveNext();
		Assert.Same(later, this.timeLine.CurrentItem);
		this.timeLine.MovePrevious(later, true);
		Assert.Same(third, this.timeLine.CurrentItem);
	}

	[Fact]
	public void EnsureVisibleExpandsTheGroupAndScrollsToTheItem()
	{
		this.Add("Near", 1, "A");
		TimeLineItem far = this.Add("Far", 100, "B");
		this.timeLine.Groups.Add(new TimeLineGroup("Project"));
		this.Paint();
		// Clicking the expand box of B's row collapses it, so even with the view at the far item's
		// time, that item is not drawn until EnsureVisible expands the group and scrolls to it.
		this.Click(Middle(this.Area((x, y) => this.timeLine.HitTest(x, y) == TimeLineArea.ExpandBox && this.timeLine.GetGroupRowAt(x, y) == far.GroupRow)));
		this.timeLine.FirstDate = far.StartTime;
		this.Paint();
		Assert.True(this.Box(far).IsEmpty);
		this.timeLine.FirstDate = Start;
		this.timeLine.EnsureVisible(far);
		Assert.Equal(far.StartTime, this.timeLine.FirstDate);
		this.Paint();
		Assert.False(this.Box(far).IsEmpty);
	}

	[Fact]
	public void PaintingUsesTheGroupRowConditionAndSelectionStyles()
	{
		TimeLineItem plain = this.Add("Plain", 1, "A");
		TimeLineItem flagged = this.Add("Flagged", 4, "B");
		TimeLineItem selected = this.Add("Selected", 7, "A");
		this.timeLine.Groups.Add(new TimeLineGroup("Project"));
		TimeLineFormatCondition condition = new TimeLineFormatCondition("Project", "B");
		condition.FormatStyle.BackColor = Color.LightGreen;
		this.timeLine.FormatConditions.Add(condition);
		this.Paint();
		TimeLineGroupRow groupA = this.timeLine.GetGroupRows()[0];
		groupA.FormatStyle.BackColor = Color.Gold;
		this.timeLine.CurrentItem = selected;
		// The first date is set back to Start after choosing the current item, so all three items
		// are in the painted view.
		this.timeLine.FirstDate = Start;
		Bitmap bitmap = this.Paint();
		// The pixel is read two pixels in from the right edge at half height, where the item's or
		// row's background shows.
		Func<Rectangle, int> rightEdge = box => bitmap.GetPixel(box.Right - 2, box.Top + box.Height / 2).ToArgb();
		Assert.Equal(SystemColors.Window.ToArgb(), rightEdge(this.Box(plain)));
		Assert.Equal(Color.LightGreen.ToArgb(), rightEdge(this.Box(flagged)));
		Assert.Equal(SystemColors.Highlight.ToArgb(), rightEdge(this.Box(selected)));
		// Group A's row takes its own Gold style, while the selected item in that group shows the
		// selection colour, and the condition colours only the B item.
		Rectangle groupRow = this.Area((x, y) => this.timeLine.HitTest(x, y) == TimeLineArea.GroupRow && this.timeLine.GetGroupRowAt(x, y) == groupA);
		Assert.Equal(Color.Gold.ToArgb(), rightEdge(groupRow));
	}

	[Fact]
	public void HitTestNamesTheAreasFromTopToBottom()
	{
		TimeLineItem item = this.Add("Item", 1, "A");
		this.timeLine.Groups.Add(new TimeLineGroup("Project"));
		this.Paint();
		List<TimeLineArea> areas = new List<TimeLineArea>();
		for (int y = 0; y < this.timeLine.Height - 2; y++)
		{
			TimeLineArea area = this.timeLine.HitTest(5, y);
			// An area is recorded only when it holds for three pixels in a row and has not been
			// seen before, so one- or two-pixel lines are skipped and the list keeps the
			// top-to-bottom order of first appearance.
			if (area == this.timeLine.HitTest(5, y + 1) && area == this.timeLine.HitTest(5, y + 2) && !areas.Contains(area))
			{
				areas.Add(area);
			}
		}
		Assert.Equal("UpperHeader LowerHeader GroupRow ExpandBox BackGround GroupIndent None", string.Join(" ", areas));
		Assert.Equal(TimeLineArea.TimeLineItem, this.timeLine.HitTest(Middle(this.Box(item))));
	}

	[Fact]
	public void ClickingAnItemMakesItCurrentAndClickingACellHighlightsIt()
	{
		TimeLineItem item = this.Add("Item", 2);
		this.Paint();
		this.Click(Middle(this.Box(item)));
		Assert.Same(item, this.timeLine.CurrentItem);

		Rectangle lowerHeader = this.Area((x, y) => this.timeLine.HitTest(x, y) == TimeLineArea.LowerHeader);
		// The test expects x offsets 45 and 85 to fall in different lower header cells, so only
		// the clicked cell turns to the highlight colour.
		Assert.NotEqual(SystemColors.Highlight.ToArgb(), this.Paint().GetPixel(lowerHeader.Left + 45, lowerHeader.Top + 2).ToArgb());
		this.Click(new Point(lowerHeader.Left + 45, lowerHeader.Top + 10));
		Bitmap bitmap = this.Paint();
		Assert.Equal(SystemColors.Highlight.ToArgb(), bitmap.GetPixel(lowerHeader.Left + 45, lowerHeader.Top + 2).ToArgb());
		Assert.NotEqual(SystemColors.Highlight.ToArgb(), bitmap.GetPixel(lowerHeader.Left + 85, lowerHeader.Top + 2).ToArgb());
	}

	[Fact]
	public void EndInitAppliesTheDefaultLayoutAndRaisesLayoutLoad()
	{
		int loads = 0;
		this.timeLine.LayoutLoad += delegate { loads++; };
		ISupportInitialize initialize = this.timeLine;
		// Between BeginInit and EndInit, adding layouts does not apply them: no group rows exist,
		// even though the layout already names a group field.
		initialize.BeginInit();
		this.Add("A1", 1, "A");
		this.Add("B1", 2, "B");
		TimeLineLayout layout = new TimeLineLayout();
		layout.Interval = TimeLineInterval.Week;
		layout.GroupFields = new[] { "Project" };
		this.timeLine.Layouts.Add(new TimeLineLayout());
		this.timeLine.Layouts.Add(layout);
		Assert.Empty(this.timeLine.GetGroupRows());
		// IsDefault is set after the layout is in the collection. EndInit is expected to make this
		// second layout current, apply its interval and grouping, and raise LayoutLoad exactly
		// once.
		layout.IsDefault = true;
		initialize.EndInit();
		Assert.Equal(1, loads);
		Assert.True(layout.IsCurrent);
		Assert.Equal(TimeLineInterval.Week, this.timeLine.Interval);
		Assert.Equal(new[] { "A", "B" }, this.timeLine.GetGroupRows().Select(row => row.GroupCaption));

		// A control with no layouts still raises LayoutLoad once on EndInit and keeps the Day
		// interval.
		TimeLine plain = new TimeLine();
		plain.LayoutLoad += delegate { loads++; };
		((ISupportInitialize)plain).BeginInit();
		((ISupportInitialize)plain).EndInit();
		Assert.Equal(2, loads);
		Assert.Equal(TimeLineInterval.Day, plain.Interval);
	}

	[Fact]
	public void MergeWithLetsTheArgumentsSetValuesWin()
	{
		TimeLineFormatStyle baseStyle = new TimeLineFormatStyle();
		baseStyle.BackColor = Color.Red;
		baseStyle.ForeColor = Color.Blue;
		TimeLineFormatStyle style = new TimeLineFormatStyle();
		style.BackColor = Color.Green;
		// MergeWith returns a new style in which the argument's set values win (Green) and the
		// unset ones come from the base (Blue). The base keeps its Red.
		TimeLineFormatStyle merged = baseStyle.MergeWith(style);
		Assert.Equal(Color.Green, merged.BackColor);
		Assert.Equal(Color.Blue, merged.ForeColor);
		Assert.Equal(Color.Red, baseStyle.BackColor);
		Assert.False(merged.HasDefaultValues);
	}
}
