using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using ralneDex;
using Xunit;

namespace Tests.RalneDexModules
{
    public class HttpServerTests
    {
        /// <summary>Sends one request to the server on 127.0.0.1 while this thread pumps the
        /// messages through which the server reaches the add-in's main thread.</summary>
        static (HttpStatusCode Status, string Json) Send(HttpRequestMessage request)
        {
            using (var server = new LambdaSpectHttpServer())
            using (var client = new HttpClient())
            {
                server.Start();
                Task<HttpResponseMessage> reply = client.SendAsync(request);
                var until = DateTime.UtcNow.AddSeconds(30);
                while (!reply.IsCompleted && DateTime.UtcNow < until)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(5);
                }
                Assert.True(reply.IsCompleted, "no answer");
                return (reply.Result.StatusCode, reply.Result.Content.ReadAsStringAsync().Result);
            }
        }

        static string Url(string path) => "http://127.0.0.1:" + LambdaSpectHttpServer.Port + path;

        [Fact]
        public void AnUnknownRouteIsNotFound()
        {
            var (status, json) = Send(new HttpRequestMessage(HttpMethod.Get, Url("/no/such/route")));
            Assert.Equal(HttpStatusCode.NotFound, status);
            Assert.Contains("not found", json);
        }

        [Fact]
        public void ABrowserOriginIsRefused()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, Url("/optical/axes"));
            request.Headers.Add("Origin", "http://example.org");
            Assert.Equal(HttpStatusCode.Forbidden, Send(request).Status);
        }

        // A route reaches its command on the main thread; a body that is no JSON object comes
        // back as an error answer instead of breaking the server.
        [Fact]
        public void ABadBodyIsAnsweredWithAnError()
        {
            var request = new HttpRequestMessage(HttpMethod.Post, Url("/analysis"))
            { Content = new StringContent("[1,2]", Encoding.UTF8, "application/json") };
            var (status, json) = Send(request);
            Assert.Contains("\"error\"", json);
        }
    }
}
