// Stand-in for the licence, trial and telemetry server (Config\TORDARIX.ini [Trial] ServerUrl points here):
// HTTP on 127.0.0.1 that refuses every request (403, "st=error&reason=REFUSED") and keeps what was asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace LicenceServerStandIn
{
    public class LicenceServer
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>Bodies of the requests received so far (form-encoded: a=register|extend|message|event...).</summary>
        public readonly List<string> Requests = new List<string>();

        public LicenceServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        lock (Requests) Requests.Add(body);
                        Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " refused " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + (body.Length > 80 ? body.Substring(0, 80) : body));
                        byte[] answer = Encoding.UTF8.GetBytes("st=error&reason=REFUSED");
                        context.Response.StatusCode = 403;
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }
    }
}
