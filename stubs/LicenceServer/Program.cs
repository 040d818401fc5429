// Stand-in for the licence, trial and telemetry server: LicenceServerStandIn.exe [prefix]
// (default http://127.0.0.1:8780/); refuses every request, runs until ended.
using System;
using System.Threading;

namespace LicenceServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8780/";
            new LicenceServer(prefix).Start();
            Console.WriteLine("Licence server stand-in on " + prefix + ", refusing every request");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
