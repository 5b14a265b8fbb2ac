using System;
using System.Globalization;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Abstraction layer around the SBO Time-datatype. The SBO Time datatype is a string of four characters representing
    /// time. This class provide basic methods to amipulate with the time.
    /// </summary>
	public class B1Time 
	{
        public B1Time(string timeRepresentation)
		{
            // pad to 4 digits
            timeRepresentation = timeRepresentation.PadLeft(4, '0');

		    // Hours come from the first two digits and minutes from the last two, so "930" becomes
		    // "0930", giving 9 and 30. A longer string uses only its first four characters.
		    int hour;
            string hourAsString = timeRepresentation.Substring(0, 2);
            // NumberStyles.None rejects signs and whitespace. A value such as "25" or "99" is not
            // range-checked, so it passes here.
            if (!Int32.TryParse(hourAsString, NumberStyles.None, CultureInfo.InvariantCulture, out hour))
            {
                throw new Exception("Could not convert " + hourAsString + " to hours");
            }

            int minute;
            string minuteAsString = timeRepresentation.Substring(2, 2);
            if (!Int32.TryParse(minuteAsString, NumberStyles.None, CultureInfo.InvariantCulture, out minute))
            {
                throw new Exception("Could not convert " + minuteAsString + " to minutes");
            }

			Hour   = hour;
			Minute = minute;
		}

        /// <summary>
        /// Values are stored without range checks, so later conversions see whatever is passed in.
        /// </summary>
        public B1Time(int hour, int minute)
        {
            Hour = hour;
            Minute = minute;
        }

		public B1Time(DateTime timeAsDateTime)
		{
			Hour = timeAsDateTime.Hour;
			Minute = timeAsDateTime.Minute;
		}

		/// <summary>
		/// Hours in the 24-hour system
		/// </summary>
		public int Hour
		{
			get;
			set;
		}

		public int Minute
		{
			get;
			set;
		}

		/// <summary>
		/// The time is placed on DateTime.MinValue, so only the time part is meaningful. Hour 9,
		/// Minute 30 gives 01.01.0001 09:30.
		/// </summary>
		public DateTime GetAsDateTime()
		{
			DateTime dateTime = DateTime.MinValue;
			return dateTime.AddHours(Hour).AddMinutes(Minute);
		}

		/// <summary>
		/// Both parts are padded to two digits, so 9 and 5 print as "09:05".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}:{1}", Hour.ToString().PadLeft(2, '0'), Minute.ToString().PadLeft(2, '0'));
		}
	}
}
