using System.Collections;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// A condition on a field of the items: an item meets it when its value for the field equals Value.
	/// </summary>
	public class TimeLineFilterCondition
	{
		private string field;
		private object value;

		/// <summary>
		/// Initializes a new instance of the TimeLineFilterCondition class.
		/// </summary>
		public TimeLineFilterCondition(string field, object value)
		{
			this.field = field;
			this.value = value;
		}

		internal bool Matches(TimeLineItem item)
		{
			return object.Equals(item[this.field], this.value);
		}
	}

	/// <summary>
	/// A condition that gives the items meeting it its FormatStyle.
	/// </summary>
	public class TimeLineFormatCondition : TimeLineFilterCondition
	{
		private TimeLineFormatStyle formatStyle = new TimeLineFormatStyle();

		/// <summary>
		/// Initializes a new instance of the TimeLineFormatCondition class.
		/// </summary>
		public TimeLineFormatCondition(string field, object value) : base(field, value)
		{
		}

		/// <summary>
		/// Gets the style merged into the style of the items that meet the condition.
		/// </summary>
		public TimeLineFormatStyle FormatStyle
		{
			get
			{
				return this.formatStyle;
			}
		}
	}

	/// <summary>
	/// The format conditions of a TimeLine control, applied in order.
	/// </summary>
	public class TimeLineFormatConditionCollection : IEnumerable
	{
		private ArrayList conditions = new ArrayList();

		/// <summary>
		/// Adds a format condition.
		/// </summary>
		public void Add(TimeLineFormatCondition condition)
		{
			this.conditions.Add(condition);
		}

		/// <summary>
		/// Returns an enumerator over the format conditions.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this.conditions.GetEnumerator();
		}
	}
}
