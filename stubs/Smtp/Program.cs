// Stand-in for the SMTP server of the support mail: SmtpStandIn.exe [port] [folder]
// (defaults: 2525, the folder Mail beside the program); runs until ended.
using System;
using System.IO;
using System.Threading;

namespace SmtpStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 2525;
            string folder = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Mail");
            new SmtpServer(port, folder).Start();
            Console.WriteLine("SMTP stand-in on 127.0.0.1:" + port + ", mail stored in " + folder);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
