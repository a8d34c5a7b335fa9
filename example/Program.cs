using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.TimeLine;

// Shows a TimeLine with a few items over some days, grouped by their "Project" field.
// Started with an Interval name (Day, Week, Month or Year) as argument, it shows that Interval.
internal static class Program
{
	[STAThread]
	private static void Main(string[] args)
	{
		Form form = new Form();
		form.Text = "TimeLine example";
		form.ClientSize = new Size(900, 420);
		TimeLine timeLine = new TimeLine();
		timeLine.Dock = DockStyle.Fill;
		ImageList images = new ImageList();
		Bitmap flag = new Bitmap(16, 16);
		using (Graphics g = Graphics.FromImage(flag))
		{
			g.FillEllipse(Brushes.OrangeRed, 2, 2, 12, 12);
		}
		images.Images.Add(flag);
		timeLine.ExternalImageList = images;
		timeLine.Groups.Add(new TimeLineGroup("Project"));
		DateTime today = DateTime.Today;
		string[,] entries = { { "Kick-off", "Garden", "9" }, { "Order plants", "Garden", "33" }, { "Plant roses", "Garden", "57" }, { "Call painter", "House", "9" }, { "Paint hall", "House", "9" }, { "Move in", "House", "80" } };
		for (int i = 0; i < entries.GetLength(0); i++)
		{
			TimeLineItem item = new TimeLineItem();
			item.Text = entries[i, 0];
			item["Project"] = entries[i, 1];
			item.StartTime = today.AddHours(int.Parse(entries[i, 2]));
			item.ToolTipText = item.Text + " at " + item.StartTime.ToString("g");
			timeLine.Items.Add(item);
		}
		timeLine.Items[5].ImageIndex = 0;
		if (args.Length > 0)
		{
			timeLine.Interval = (TimeLineInterval)Enum.Parse(typeof(TimeLineInterval), args[0]);
		}
		timeLine.FirstDate = today.AddHours(6);
		form.Controls.Add(timeLine);
		Application.Run(form);
	}
}
