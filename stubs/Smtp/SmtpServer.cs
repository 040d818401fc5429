// Stand-in for the SMTP server of the support mail (Config\TORDARIX.ini [Email] Host/Port point here):
// a small SMTP server on 127.0.0.1 with STARTTLS (own certificate SmtpStandIn.pfx: a server certificate
// valid for 127.0.0.1 only, not a certificate authority; trusted for the current user at start, in
// Mono's store) and AUTH, which accepts every mail and stores it in a folder:
// <n>.eml as received, and the attachments decoded in the folder <n>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SmtpStandIn
{
    public class SmtpServer
    {
        private readonly TcpListener listener;
        private readonly string folder;
        private readonly X509Certificate2 certificate;
        private int count;

        public SmtpServer(int port, string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
            string pfx = Path.Combine(Path.GetDirectoryName(typeof(SmtpServer).Assembly.Location), "SmtpStandIn.pfx");
            certificate = new X509Certificate2(pfx, "", X509KeyStorageFlags.Exportable);
            // Mono's TLS checks server certificates against the user's trusted roots ("new-certs" store)
            const string monoSecurity = ", Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756";
            object stores = Type.GetType("Mono.Security.X509.X509StoreManager" + monoSecurity, true).GetProperty("NewCurrentUser").GetValue(null);
            object roots = stores.GetType().GetProperty("TrustedRoot").GetValue(stores);
            Type monoCertificate = Type.GetType("Mono.Security.X509.X509Certificate" + monoSecurity, true);
            roots.GetType().GetMethod("Import", new[] { monoCertificate }).Invoke(roots, new[] { Activator.CreateInstance(monoCertificate, certificate.RawData) });
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>Mail files (.eml) stored so far, oldest first.</summary>
        public string[] Mails
        {
            get { string[] f = Directory.GetFiles(folder, "*.eml"); Array.Sort(f); return f; }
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
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => { try { Serve(client); } catch (IOException) { } }) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                Stream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                bool tls = false;
                writer.WriteLine("220 127.0.0.1 SMTP stand-in");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string cmd = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    if (cmd == "EHLO" || cmd == "HELO")
                    {
                        if (!tls) writer.WriteLine("250-STARTTLS");
                        writer.WriteLine("250-AUTH LOGIN PLAIN");
                        writer.WriteLine("250 127.0.0.1");
                    }
                    else if (line.ToUpperInvariant() == "STARTTLS")
                    {
                        writer.WriteLine("220 Ready to start TLS");
                        SslStream ssl = new SslStream(stream, false);
                        ssl.AuthenticateAsServer(certificate);
                        stream = ssl;
                        reader = new StreamReader(stream, Encoding.ASCII);
                        writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                        tls = true;
                    }
                    else if (cmd == "AUTH")
                    {
                        // any account is accepted: AUTH LOGIN asks for user and password, AUTH PLAIN for the
                        // credentials unless they came with the command
                        string[] words = line.Split(' ');
                        if (words.Length > 1 && words[1].ToUpperInvariant() == "LOGIN")
                        {
                            writer.WriteLine("334 VXNlcm5hbWU6");
                            reader.ReadLine();
                            writer.WriteLine("334 UGFzc3dvcmQ6");
                            reader.ReadLine();
                        }
                        else if (words.Length == 2)
                        {
                            writer.WriteLine("334 ");
                            reader.ReadLine();
                        }
                        writer.WriteLine("235 Authentication successful");
                    }
                    else if (cmd == "DATA")
                    {
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        StringBuilder mail = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                            mail.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                        // If the client disconnects before the closing dot, the text received so
                        // far is still stored, where a standard SMTP server keeps no message that
                        // never ended.
                        Store(mail.ToString());
                        writer.WriteLine("250 OK stored");
                    }
                    else if (cmd == "QUIT")
                    {
                        writer.WriteLine("221 Bye");
                        return;
                    }
                    else
                    {
                        // Every other command, MAIL FROM, RCPT TO, RSET and unknown ones alike,
                        // gets 250 OK with no check of addresses or command order, whereas an SMTP
                        // server as the protocol defines it answers unknown commands with an
                        // error.
                        writer.WriteLine("250 OK");
                    }
                }
            }
        }

        private void Store(string mail)
        {
            string name = DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + Interlocked.Increment(ref count);
            File.WriteAllText(Path.Combine(folder, name + ".eml"), mail);
            Match boundary = Regex.Match(mail, "boundary=\"?([^\";\r\n]+)\"?", RegexOptions.IgnoreCase);
            if (!boundary.Success)
                return;
            foreach (string part in mail.Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None))
            {
                int end = part.IndexOf("\r\n\r\n");
                if (end < 0)
                    continue;
                string headers = Regex.Replace(part.Substring(0, end), "\r\n[ \t]+", " ");
                Match file = Regex.Match(headers, "(?:file)?name=\"?([^\";\r\n]+)\"?", RegexOptions.IgnoreCase);
                if (!file.Success || !Regex.IsMatch(headers, "Content-Transfer-Encoding:\\s*base64", RegexOptions.IgnoreCase))
                    continue;
                Directory.CreateDirectory(Path.Combine(folder, name));
                File.WriteAllBytes(Path.Combine(Path.Combine(folder, name), Path.GetFileName(file.Groups[1].Value)),
                                   Convert.FromBase64String(part.Substring(end + 4).Trim()));
            }
        }
    }
}
