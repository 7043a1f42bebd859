using System;

namespace BradeNix.Utilities
{
	/// <summary>
	/// Summary description for HSDateTime.
	/// </summary>
	public class HSDateTime
	{
		public HSDateTime()
		{
		}

		/// <summary>
		/// Returns true if the given date is not later than HSDateTime.MinValue (one day after DateTime.MinValue)
		/// </summary>
		/// <param name="testValue"></param>
		/// <returns></returns>
		public static bool IsMinDateTime(DateTime testValue)
		{
			if( testValue > HSDateTime.MinValue )
			{
				return false;
			}
			return true;
		}

		public static DateTime MinValue = DateTime.MinValue.AddDays( 1 );
	}
}
