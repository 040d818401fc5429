/*
 * Takes coordinate arguments through a MarshalByRefObject, which can be called across application
 * domains, and parses them into static latitude, longitude and timestamp fields.
 */
using System;
using System.Globalization;

// Remote access
using System.Net.NetworkInformation;
using System.Windows.Forms;
using ralneDex;

namespace FX64_RemoteCommunication
{
    public class ArgsReceiver : MarshalByRefObject
    {
        public void SetNewArgs(string[] Args)
        {
            RemoteControlled.SetData(Args);
        }
    }

    public static class RemoteControlled
    {
        public static double latitude = 0;
        public static double longitude = 0;
        public static String timestamp = "";

        public static void SetData(string[] args)
        {
            // Commas become dots before invariant parsing, so "48,5" reads as 48.5; fewer than two
            // entries throws.
            RemoteControlled.latitude = Convert.ToDouble(args[0].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
            RemoteControlled.longitude = Convert.ToDouble(args[1].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
            // Without a third entry the previous timestamp is kept.
            if (args.Length > 2) timestamp = args[2];

        }
    }
}
