using System;
using System.Globalization;

namespace DLC
{
	/// <summary>
	/// Dates of the catalogue's time frames, written as "yyyy/MM/dd".
	/// </summary>
	public static class DateHelper
	{
		public const string DATE_FORMAT = "yyyy/MM/dd";

		/// <summary>
		/// Today at midnight, so a frame ending today is still active all day.
		/// </summary>
		public static DateTime GetCurrentDateAsDateTime()
		{
			return DateTime.Today;
		}

		public static DateTime ParseStringToDate(string date)
		{
			return DateTime.ParseExact(date, DATE_FORMAT, CultureInfo.InvariantCulture);
		}
	}
}
