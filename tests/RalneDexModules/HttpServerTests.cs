using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Text.Json.Nodes;
using Inventor;
using ralneDex;
using Xunit;

namespace Tests.RalneDexModules
{
    public class HttpServerTests
    {
        /// <summary>Sends one request to a server started for it.</summary>
        static (HttpStatusCode Status, string Json) Send(HttpRequestMessage request)
        {
            // A fresh server per request, disposed once the answer has been read; both it and the
            // client share the lifetime of this call.
            using (var server = new LambdaSpectHttpServer())
            using (var client = new HttpClient())
            {
                server.Start();
                return Send(client, request);
            }
        }

        /// <summary>Sends one request to the server on 127.0.0.1 while this thread pumps the
        /// messages through which the server reaches the add-in's main thread.</summary>
        static (HttpStatusCode Status, string Json) Send(HttpClient client, HttpRequestMessage request)
        {
            // Not awaited: blocking on the task here would stop the message pumping the server
            // depends on, so completion is polled below.
            Task<HttpResponseMessage> reply = client.SendAsync(request);
            // After 30 seconds the assertion below fails with "no answer" instead of the test
            // hanging.
            var until = DateTime.UtcNow.AddSeconds(30);
            while (!reply.IsCompleted && DateTime.UtcNow < until)
            {
                System.Windows.Forms.Application.DoEvents();
                // A 5 ms pause between passes keeps the loop from spinning at full load.
                System.Threading.Thread.Sleep(5);
            }
            Assert.True(reply.IsCompleted, "no answer");
            // The reply is complete here, so Result returns at once; reading the body still blocks
            // until its content is read.
            return (reply.Result.StatusCode, reply.Result.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// Port is static, so URLs can be built before any server instance exists.
        /// </summary>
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
            // An Origin header marks the request as coming from a web page; the server answers
            // 403.
            request.Headers.Add("Origin", "http://example.org");
            Assert.Equal(HttpStatusCode.Forbidden, Send(request).Status);
        }

        // A route reaches its command on the main thread; a body that is no JSON object comes
        // back as an error answer instead of breaking the server.
        [Fact]
        public void ABadBodyIsAnsweredWithAnError()
        {
            // "[1,2]" is valid JSON but an array, not an object.
            var request = new HttpRequestMessage(HttpMethod.Post, Url("/analysis"))
            { Content = new StringContent("[1,2]", Encoding.UTF8, "application/json") };
            var (status, json) = Send(request);
            // Only the "error" key in the answer is checked, not the status code.
            Assert.Contains("\"error\"", json);
        }

        // The routes answer from the active assembly: components added by POST /component are
        // docked by POST /optical/system (the lens's 5 mm thickness lies along its X axis, the
        // optical axis), and GET /component/../position and GET /scene report them.
        [Fact]
        public void TheRoutesBuildAndReportAnOpticalSystem()
        {
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            // Set only when null, so an instance left by an earlier test is reused.
            FX64_Utility.LambdaSpectApplication = FX64_Utility.LambdaSpectApplication ?? new FX64_LambdaSpectApplication();
            var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "http-" + Guid.NewGuid().ToString("N"));
            // The try/finally is the body of the inner using: the assembly is closed and the
            // folder deleted before the client and then the server are disposed.
            using (var server = new LambdaSpectHttpServer())
            using (var client = new HttpClient())
            try
            {
                // saved, so the new part files go next to it and not into the working folder
                asm.SaveAs(System.IO.Path.Combine(folder, "Http.iam"), false);
                server.Start();
                // Parses every answer as JSON; a null body sends no content, as for the GET calls.
                JsonNode Call(HttpMethod verb, string path, string body = null) => JsonNode.Parse(Send(client,
                    new HttpRequestMessage(verb, Url(path)) { Content = body == null ? null : new StringContent(body, Encoding.UTF8, "application/json") }).Json);
                // The name returned in the answer is used from here on, not the one in the
                // request.
                string lens = (string)Call(HttpMethod.Post, "/component", "{\"type\":\"Biconvex\",\"name\":\"L1\",\"glass\":\"N-BK7\"}")["name"];
                string det = (string)Call(HttpMethod.Post, "/component", "{\"type\":\"Detector\",\"name\":\"Det\"}")["name"];
                // Gaps are per row: the lens at 20 mm on the axis, the detector 50 mm behind the
                // lens's exit.
                JsonNode system = Call(HttpMethod.Post, "/optical/system",
                    "{\"rows\":[{\"name\":\"" + lens + "\",\"distance_mm\":20},{\"name\":\"" + det + "\",\"distance_mm\":50}]}");
                JsonArray rows = system["rows"].AsArray();
                Assert.Equal(new[] { lens, det }, rows.Select(r => (string)r["name"]));
                // Traced: lens entry 20, exit 20 + 5 = 25, detector entry 25 + 50 = 75.
                Assert.Equal(20, (double)rows[0]["entry"], 6);
                Assert.Equal(5, (double)rows[0]["exit"] - (double)rows[0]["entry"], 6);
                Assert.Equal((double)rows[0]["exit"] + 50, (double)rows[1]["entry"], 6);
                JsonNode position = Call(HttpMethod.Get, "/component/" + Uri.EscapeDataString(lens) + "/position");
                // The lens's own axis reported as the unit X vector, the direction its thickness
                // lies along.
                Assert.Equal(new[] { 1.0, 0, 0 }, position["axis"].AsArray().Select(v => (double)v));
                Assert.True((bool)position["docked"], position.ToJsonString());
                var scene = Call(HttpMethod.Get, "/scene")["components"].AsArray().Select(c => (string)c["name"]);
                // Both name lists are sorted, so the scene may report them in any order but must
                // hold exactly these two.
                Assert.Equal(new[] { lens, det }.OrderBy(n => n), scene.OrderBy(n => n));
            }
            finally { asm.Close(true); try { System.IO.Directory.Delete(folder, true); } catch { } }
        }

        // POST /component of a source or detector: the sizes asked for reach the part's geometry
        // (across the X axis, the optical axis); the planar detector is its one face.
        [Theory]
        [InlineData("RoundLightSource", "\"diameter_mm\":6", 6, 6, 3)]
        [InlineData("RectLightSource", "\"width_mm\":8,\"height_mm\":4", 8, 4, 6)]
        [InlineData("Detector", "\"width_mm\":30,\"height_mm\":10", 30, 10, 1)]
        public void ASourceOrDetectorHasTheSizeAskedFor(string type, string sizes, double width, double height, int faces)
        {
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            FX64_Utility.LambdaSpectApplication = FX64_Utility.LambdaSpectApplication ?? new FX64_LambdaSpectApplication();
            var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "http-" + Guid.NewGuid().ToString("N"));
            using (var server = new LambdaSpectHttpServer())
            using (var client = new HttpClient())
            try
            {
                asm.SaveAs(System.IO.Path.Combine(folder, "Sizes.iam"), false);
                server.Start();
                // The size pairs from InlineData are spliced into the "params" object of the
                // request body.
                string name = (string)JsonNode.Parse(Send(client, new HttpRequestMessage(HttpMethod.Post, Url("/component"))
                    { Content = new StringContent("{\"type\":\"" + type + "\",\"params\":{" + sizes + "}}", Encoding.UTF8, "application/json") }).Json)["name"];
                // The occurrence is looked up by the name the server answered with.
                ComponentOccurrence made = asm.ComponentDefinition.Occurrences.ItemByName[name];
                // Face counts come from InlineData: 3 for the round source, 6 for the rectangular
                // one, 1 for the planar detector.
                Assert.Equal(faces, made.SurfaceBodies[1].Faces.Count);
                Box box = made.RangeBox;
                // Y extent is the width and Z the height, across the X optical axis; the 8 × 4 mm
                // source spans 0.8 cm by 0.4 cm.
                Assert.Equal(width, (box.MaxPoint.Y - box.MinPoint.Y) * 10, 6);
                Assert.Equal(height, (box.MaxPoint.Z - box.MinPoint.Z) * 10, 6);
            }
            finally { asm.Close(true); try { System.IO.Directory.Delete(folder, true); } catch { } }
        }

        // POST /component/tapered-tower: the loft between its base and top circles is a body of
        // the asked diameter and height.
        [Fact]
        public void ATaperedTowerIsABodyOfItsSize()
        {
            // Unlike the other Inventor tests, this one leaves FX64_Utility.LambdaSpectApplication
            // as it is.
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "http-" + Guid.NewGuid().ToString("N"));
            using (var server = new LambdaSpectHttpServer())
            using (var client = new HttpClient())
            try
            {
                asm.SaveAs(System.IO.Path.Combine(folder, "Tower.iam"), false);
                server.Start();
                string name = (string)JsonNode.Parse(Send(client, new HttpRequestMessage(HttpMethod.Post, Url("/component/tapered-tower"))
                    { Content = new StringContent("{\"params\":{\"base_diameter_mm\":200,\"top_diameter_mm\":100,\"height_mm\":800}}", Encoding.UTF8, "application/json") }).Json)["name"];
                Box box = asm.ComponentDefinition.Occurrences.ItemByName[name].RangeBox;
                // Both X and Y spans equal the 200 mm base, the widest circle, not the 100 mm top.
                Assert.Equal(200, (box.MaxPoint.X - box.MinPoint.X) * 10, 6);
                Assert.Equal(200, (box.MaxPoint.Y - box.MinPoint.Y) * 10, 6);
                // The 800 mm height lies along Z, so the tower stands upright.
                Assert.Equal(800, (box.MaxPoint.Z - box.MinPoint.Z) * 10, 6);
            }
            finally { asm.Close(true); try { System.IO.Directory.Delete(folder, true); } catch { } }
        }
    }
}
