/*
 * Returns the current time as whole seconds since the Unix epoch, either as a number or as a
 * string, and as milliseconds since 1970.
 */
using System;

namespace MITEVEX.Common
{
	public class SWTimeUtil
	{
		public SWTimeUtil(){}

		public static long GetTimeStampNum(){
			return Convert.ToInt64((DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
		}

		public static string GetTimeStamp(){
			return Convert.ToInt64((DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString ();
		}

		public static double GetCurrentMillisecond(){
			// Uses local time, so the result differs from the UTC-based values above by the local
			// offset.
			DateTime now = DateTime.Now;
			DateTime epoch = new DateTime(1970,1,1);
			return now.Subtract(epoch).TotalMilliseconds;
		}
	}
}
