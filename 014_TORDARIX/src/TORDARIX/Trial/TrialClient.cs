/*
 * Posts a form-encoded request to the trial server and turns the reply into a key/value
 * dictionary, returning null with an error text when anything fails. Send encodes the request
 * through TrialProtocol, checks the st field of the reply and can call Verify. Verify checks an
 * RSA SHA-256 signature over TrialProtocol.Canonical of the fields, using an embedded public key.
 * VerifyState builds such a dictionary from a saved TrialState, so stored state is checked the
 * same way as a live reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace TORDARIX.Trial
{
    /// <summary>
    /// HTTPS-Client fuer den Trial-Server: kurzer Timeout, optionale Pruefung der Antwortsignatur.
    /// </summary>
    internal static class TrialClient
    {
        public const string DefaultUrl = "https://keygen.vendor.example/trialstate.ashx";
        /// <summary>
        /// Used for both the request timeout and the stream read/write timeout, so each stage of a
        /// call waits at most about six seconds.
        /// </summary>
        public const int TimeoutMs = 6000;

        public static Dictionary<string, string> Send(string url, Dictionary<string, string> request, bool expectSignature, out string error)
        {
            error = "";
            try
            {
                // Adds TLS 1.2 to the process-wide protocol set only if it is missing, and keeps
                // any protocols already enabled. A runtime that refuses the change still attempts
                // the request.
                try { if ((ServicePointManager.SecurityProtocol & SecurityProtocolType.Tls12) == 0) ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12; }
                catch { }
                byte[] body = Encoding.UTF8.GetBytes(TrialProtocol.Encode(request));
                HttpWebRequest http = (HttpWebRequest)WebRequest.Create(url);
                http.Method = "POST";
                http.ContentType = "application/x-www-form-urlencoded";
                http.Timeout = TimeoutMs;
                http.ReadWriteTimeout = TimeoutMs;
                http.UserAgent = "TORDARIX-Trial/1";
                http.ContentLength = body.Length;
                using (Stream rs = http.GetRequestStream()) rs.Write(body, 0, body.Length);
                string text;
                using (HttpWebResponse response = (HttpWebResponse)http.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    text = reader.ReadToEnd();
                Dictionary<string, string> res = TrialProtocol.Decode(text);
                string st;
                // A reply without st is treated as malformed, whatever else it contains.
                if (!res.TryGetValue("st", out st)) { error = "bad answer"; return null; }
                // A server-side error passes its reason text back through error. Without a reason,
                // error holds the literal "error".
                if (st == "error") { error = res.ContainsKey("reason") ? res["reason"] : "error"; return null; }
                // Only replies that have passed the st checks reach the signature check. Callers
                // pass false when they only read st.
                if (expectSignature && !Verify(res)) { error = "bad signature"; return null; }
                return res;
            }
            catch (Exception ex) { error = ex.Message; return null; }
        }

        public static bool Verify(Dictionary<string, string> res)
        {
            try
            {
                string sig;
                // A missing or empty sig fails verification instead of throwing.
                if (!res.TryGetValue("sig", out sig) || sig.Length == 0) return false;
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString("<RSAKeyValue><Modulus>zrG1AEz9bufppkGGIJe3wAzfQxipEANCRJN7RGIDDSoIgVKaS2m+Ahzq5FL30S5hxyY7o1dblUuegV+a/RXY+Z2/l9fQrLm/23F7UJ8XUKogk/a3GPUjnKSJeOhwTOWPpYmbBtzKeOQllEklWdsjvZ3F3NsMJk0tfI2A6uORpmaPghkFib1FSUVstwfHgF8+5FXBmBQ5eFbl1PYqH/D7GpRbXaDrMpIHyYY9FZ3ArAmXFk1op4L+93eD0li3W4jH1FNv9vm+8dgP0jpJWyIuu/i0VoPhPA3lRC20vKx0u8lx4JEdSdOZgxFSvVSpbNSfQhB1C6WPpW7ft2G1RHTkMQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");
                    // Any exception here, such as invalid Base64 in sig, is caught below and
                    // reported as false.
                    return rsa.VerifyData(Encoding.UTF8.GetBytes(TrialProtocol.Canonical(res)), "SHA256", Convert.FromBase64String(sig));
                }
            }
            catch { return false; }
        }

        public static bool VerifyState(TrialState s)
        {
            // Takes the saved fields and adds the saved signature, so the same check as for a
            // server reply applies.
            Dictionary<string, string> f = s.CanonicalFields();
            f["sig"] = s.Sig;
            return Verify(f);
        }
    }
}
