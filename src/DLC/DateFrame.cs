/*
 * Holds an optional date range that serializes to XML as yyyy/MM/dd strings and reports whether
 * the current date falls inside it. A StartDate of MinValue or an EndDate of MaxValue means that
 * end is open.
 */
using System;

using UnityEngine;
using System.Xml.Serialization;

namespace DLC
{
public class DateFrame
{
	[XmlIgnore]   
		public DateTime StartDate = DateTime.MinValue;
	[XmlIgnore]   
		public DateTime EndDate = DateTime.MaxValue;

	public DateFrame() 
	{
		StartDateString = string.Empty;
		EndDateString = string.Empty;
		StartDate = DateTime.MinValue;
		EndDate = DateTime.MaxValue;
	}
    public DateFrame(DateTime start, DateTime end)
    {
        StartDate = start;
        EndDate = end;
    }

    /// <summary>
    /// Field initializers have already set the open-ended defaults, so a null or empty date string
    /// leaves that end open.
    /// </summary>
    public DateFrame(SimpleJSON.JSONNode node)
    {
        this.StartDateString = (string) node["start_date"];
        this.EndDateString = (string) node["end_date"];
    }

    public static DateFrame Expired {
        // Both ends lie a year back, so IsActive is false.
        get { return new DateFrame(DateTime.Now.AddYears(-1), DateTime.Now.AddYears(-1)); }
    }

	[XmlIgnore]
	public bool IsActive {
		get { 
			DateTime currentDate = DateHelper.GetCurrentDateAsDateTime();
			// Both bounds are inclusive.
			return DateTime.Compare (currentDate, StartDate) >= 0 && DateTime.Compare (currentDate, EndDate) <= 0;
		}
	}

	[XmlElement("StartDateString")]
	public string StartDateString
	{
		get { 
			if ( StartDate.Equals(DateTime.MinValue)) 
			{
				return string.Empty;
			}
			else 
			{
				// An open start serializes as an empty string, which the setter ignores on load.
				return StartDate.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
			}
		
		}
		
		set { 
			if ( !string.IsNullOrEmpty( value ) )
			{
				StartDate = DateHelper.ParseStringToDate (value);
            }
		}
	}

	[XmlElement("EndDateString")]
	public string EndDateString
	{
		get { 
			if (EndDate.Equals(DateTime.MaxValue)) 
			{
				return string.Empty;
			}
			else 
			{
				return EndDate.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		
		set { 
			if ( !string.IsNullOrEmpty( value ) )
			{
				EndDate = DateHelper.ParseStringToDate (value);
				
			}
		}
	}

    public void Update(DateFrame dateFrame)
    {
	    // Copies through the strings, so an open end in dateFrame leaves this frame's date
	    // unchanged. The time of day is not part of the string.
	    StartDateString = dateFrame.StartDateString;
	    EndDateString = dateFrame.EndDateString;
    }

}
}
