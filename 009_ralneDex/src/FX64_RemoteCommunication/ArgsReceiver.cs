/*
 * SetNewArgs forwards a string array to RemoteControlled, which parses the first two entries into
 * static latitude and longitude fields and keeps an optional third as timestamp.
 */
using System;

namespace FX64_RemoteCommunication
{
	// MarshalByRefObject needed for passing Data over AppDomain Boundaries
	public class ArgsReceiver : MarshalByRefObject
	{
		public void SetNewArgs(string[] Args)
		{ RemoteControlled.SetData(Args); }
	}

	public static class RemoteControlled
	{
		public static void SetData(string[] args)
		{
			// Commas become dots, so "47,5" parses as 47.5.
			latitude = Convert.ToDouble(args[0].Replace(",","."), System.Globalization.NumberFormatInfo.InvariantInfo);
			longitude = Convert.ToDouble(args[1].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
            if(args.Length > 2)
				timestamp = args[2];
		}

		public static double latitude = 0.0;
		public static double longitude = 0.0;
		public static string timestamp = "";

	}
}
