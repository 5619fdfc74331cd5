/*
 * Builds an identifier by joining five parts with hyphens: the system language, the device type,
 * hex seconds since the reference time, hex Time.time in microseconds and a hex random number
 * below one billion.
 */
using System;
using UnityEngine;

namespace MITEVEX.Common
{
	public class  SWUUIDHelper
	{
		public SWUUIDHelper()
		{
		}
		
		public static string NewUUID ()
		{
			System.Random random = new System.Random ();
			// The reference time is 08:00 UTC on 1 January 1970, which is eight hours after the
			// Unix epoch.
			DateTime time1970 = new DateTime (1970, 1, 1, 8, 0, 0, 0, DateTimeKind.Utc);
			double secondsToNow = (DateTime.UtcNow - time1970).TotalSeconds;

			try {
				var uuid = Application.systemLanguage + "-"
					+ SWDeviceInfoUtil.DeviceType () + "-"
					+ string.Format ("{0:X}", Convert.ToInt32 (secondsToNow)) + "-"
					+ string.Format ("{0:X}", Convert.ToInt64 (Time.time * 1000000)) + "-"
					+ string.Format ("{0:X}", random.Next (1000000000));
				SWLogUtil.Debug ("Generated Unique ID: " + uuid);
				return uuid;
			} catch(Exception e){
				SWLogUtil.Error("Generated Unique ID: "+e);
			}

			// Fallback when building the id throws.
			return secondsToNow.ToString();
        }
    }
}
