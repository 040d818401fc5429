/*
 * Runs a small JSON-over-HTTP server on a fixed loopback port so that another local program can
 * build, inspect and simulate optical scenes inside the running Inventor add-in. A background
 * thread accepts connections and queues each one to the thread pool. There HandleRequest filters
 * the request, reads its body, picks a handler by verb and path, and runs that handler through
 * OnMain, which blocks until the handler has finished on the thread that created the hidden
 * dispatcher control. Handlers work on the active document and answer with JSON text built by the
 * helpers at the end of the class, converting between the client's millimetre axes (x, y, z) and
 * Inventor's centimetre axes (Y, Z, X). Start must run before anything is served, and Stop ends
 * the accept loop and disposes the dispatcher. The only instance state shared between requests is
 * the last CPU simulation result, which later detector queries read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Xml.Linq;
using static ralneDex.AddInServer;
using OpenCLTemplate;
using RayStorage;
using InventorGeometry;
using ralneDex.Analysis;
using ralneDex.Browser;
using ralneDex.Catalog;
using ralneDex.Classes;
using ralneDex.Controls;
using ralneDex.Fresnel;
using ralneDex.IES;
using ralneDex.Accessories;
using ralneDex.LightGuide;
using ralneDex.Optics;
using ralneDex.SolarField;
using ralneDex.SolarPv;
using ralneDex.Collimator;
using ralneDex.Polarization;
using Inventor;
using OpticData;


namespace ralneDex
{
    /// <summary>
    /// Embedded HTTP server that exposes LambdaSpect geometry as a REST API for
    /// external clients on the local machine.
    /// </summary>
    internal sealed class LambdaSpectHttpServer : IDisposable
    {
        /// <summary>
        /// Accepts requests for the two loopback prefixes registered in Start. Stopping it makes
        /// the blocking GetContext call in ListenLoop throw, and that exception is what ends the
        /// loop.
        /// </summary>
        private HttpListener _listener;
        /// <summary>
        /// Background thread that only accepts connections; the requests themselves run on
        /// thread-pool threads and then on the dispatcher's thread.
        /// </summary>
        private Thread _listenerThread;
        /// <summary>
        /// Hidden control whose window handle belongs to the thread that called Start. OnMain
        /// marshals every handler onto that thread through its Invoke. While it is null or
        /// disposed, OnMain answers "server shutting down" instead of running anything.
        /// </summary>
        private System.Windows.Forms.Control _dispatcher;
        /// <summary>
        /// Written by Stop on one thread and read by ListenLoop on another, so it is volatile to
        /// make the loop see the change without locks.
        /// </summary>
        private volatile bool _running;
        /// <summary>
        /// Result of the most recent CPU simulation, written by RunSimulationCpu and read by
        /// GetDetectorData. Both run inside OnMain, so all access happens on the dispatcher thread.
        /// A GPU run does not replace it.
        /// </summary>
        private FX64_SimulationResultData _lastResult;

        // ----------------------------------------------------------------------
        // Lifecycle
        // ----------------------------------------------------------------------

        internal const int Port = 7891;

        // Every request and reply is logged so a run can be followed afterwards.
        private static string _mcpLogPath;

        /// <summary>
        /// Must be called on the thread that should run the handlers, normally the add-in's UI
        /// thread, because the dispatcher control takes that thread as its owner. If binding fails,
        /// the dispatcher is disposed and nulled and no listener thread is started.
        /// </summary>
        internal void Start()
        {
            // Created here, on the caller's thread, so that Control.Invoke in OnMain later runs on
            // this same thread; CreateControl makes the handle exist now, because Invoke needs
            // one.
            _dispatcher = new System.Windows.Forms.Control();
            _dispatcher.CreateControl();

            _listener = new HttpListener();
            _listener.Prefixes.Add($"http://localhost:{Port}/");
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            try
            {
                // Throws, for example, when the port is already taken; the catch below then undoes
                // the dispatcher so no half-started state is left behind.
                _listener.Start();
            }
            catch (Exception ex)
            {
                FX64_Utility.Log($"LambdaSpectHttpServer: cannot bind port {Port}: {ex.Message}");
                _dispatcher.Dispose();
                _dispatcher = null;
                return;
            }

            // Set before the thread starts so that the loop's first check of _running already sees
            // true.
            _running = true;
            // IsBackground keeps this thread from holding the process open on exit; the name only
            // labels it in debuggers and dumps.
            _listenerThread = new Thread(ListenLoop) { IsBackground = true, Name = "LS-HTTP" };
            _listenerThread.Start();
            FX64_Utility.Log($"LambdaSpectHttpServer started on http://localhost:{Port}/");
        }

        /// <summary>
        /// Clears the flag first, then stops the listener to unblock GetContext, then disposes the
        /// dispatcher. Requests already queued that reach OnMain afterwards get "server shutting
        /// down". The null-conditional calls let Stop run even after a failed Start.
        /// </summary>
        internal void Stop()
        {
            _running = false;
            // Each shutdown step has its own try so that a failure stopping the listener still
            // lets the dispatcher be disposed.
            try { _listener?.Stop(); } catch (Exception e) { FX64_Utility.LogException(e); }
            try { _dispatcher?.Dispose(); } catch (Exception e) { FX64_Utility.LogException(e); }
            _dispatcher = null;
            FX64_Utility.Log("LambdaSpectHttpServer stopped");
        }

        /// <summary>
        /// Disposing the server is the same as stopping it, so a using block or an owner's Dispose
        /// shuts it down.
        /// </summary>
        public void Dispose() => Stop();

        /// <summary>
        /// Appends one timestamped line per call and reopens the file each time. Any failure, such
        /// as the file being held by another writer, goes to LogException and the message is
        /// dropped, so logging never fails a request.
        /// </summary>
        private static void McpLog(string msg)
        {
            try
            {
                if (_mcpLogPath == null)
                {
                    // The log lives in a "Log" folder under the add-in's system folder, created on
                    // first use.
                    var dir = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Log");
                    if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                    _mcpLogPath = System.IO.Path.Combine(dir, "MCP.log");
                }
                // Only the time of day with milliseconds is written, so entries from different
                // days cannot be told apart by their stamp alone.
                System.IO.File.AppendAllText(_mcpLogPath,
                    $"[{DateTime.Now:HH:mm:ss.fff}] {msg}{System.Environment.NewLine}");
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e);
            }
        }

        // ----------------------------------------------------------------------
        // Listener
        // ----------------------------------------------------------------------

        private void ListenLoop()
        {
            // _running is only checked between requests, because GetContext blocks. After Stop,
            // the loop actually ends through the exception raised by the closed listener.
            while (_running)
            {
                HttpListenerContext ctx;
                // Blocks until a request arrives or the listener is stopped.
                try { ctx = _listener.GetContext(); }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    // Any exception ends the loop for good, not only the one caused by Stop; no
                    // further requests are accepted afterwards.
                    break; // listener was closed
                }
                // Handing each context to the thread pool keeps a slow handler from blocking the
                // next accept. ctx is declared inside the loop, so each work item captures its own
                // context. Handlers still run one at a time, because OnMain serializes them onto
                // the dispatcher thread.
                ThreadPool.QueueUserWorkItem(_ => HandleRequest(ctx));
            }
        }

        /// <summary>
        /// Filters the request, reads its body, logs it, picks one handler by verb and path, and
        /// writes the JSON reply. Handler exceptions are already caught inside OnMain; the catch
        /// here only sees failures in reading, routing or writing.
        /// </summary>
        private void HandleRequest(HttpListenerContext ctx)
        {
            string body;
            string rawPath;
            try
            {
                // AbsolutePath keeps its percent escapes and its case. Routes that carry a
                // component name cut that name from rawPath, so the name keeps its exact spelling
                // and is unescaped afterwards.
                rawPath = ctx.Request.Url.AbsolutePath;
                // Used only for fixed routes: "/Scene/" becomes "/scene", so fixed paths match
                // regardless of case and of a trailing slash.
                var path = rawPath.TrimEnd('/').ToLowerInvariant();
                // The verb is upper-cased, so "get" and "GET" are routed alike.
                var verb = ctx.Request.HttpMethod.ToUpperInvariant();

                // Browsers send Origin on every cross-origin fetch; a plain HttpClient sends
                // neither that nor any CORS preflight, so refusing those two is harmless to the
                // client and closes the cross-origin window.
                var host = ctx.Request.Url.Host;
                // Url.Host comes from the host the request was addressed to. Anything other than
                // these loopback spellings is refused below.
                bool loopback = host == "localhost" || host == "127.0.0.1"
                             || host == "[::1]"   || host == "::1";
                // A CORS preflight, any request carrying an Origin header, or a non-loopback host
                // gets a bare 403 with no body and is not logged.
                if (verb == "OPTIONS" || ctx.Request.Headers["Origin"] != null || !loopback)
                {
                    ctx.Response.StatusCode = 403;
                    ctx.Response.Close();
                    return;
                }

                // With no entity body this stays empty. Handlers that parse it then fail in
                // JsonNode.Parse and answer "invalid JSON body" or a similar error.
                body = "";
                if (ctx.Request.HasEntityBody)
                    using (var reader = new StreamReader(ctx.Request.InputStream, ctx.Request.ContentEncoding))
                        body = reader.ReadToEnd();

                // The full body is logged before routing, so a request that later throws still
                // leaves a trace.
                McpLog($"REQ {verb} {rawPath} body={body}");

                // The status stays 200 even when a handler answers with an error object; only
                // unknown routes get 404 and exceptions escaping to the catch below get 500.
                int status = 200;
                string json;

                // The first matching branch wins. Fixed paths compare the normalized path, while
                // component routes cut the name out of rawPath with substring arithmetic: for
                // "/component/Lens%201/bounds" (26 characters), Substring(11, 26 - 11 - 7) gives
                // "Lens%201", which unescapes to "Lens 1". A bare DELETE "/component/..." takes
                // everything after the prefix as the name.
                if (verb == "GET" && path == "/scene")
                    json = OnMain(GetScene);
                else if (verb == "DELETE" && path == "/scene")
                    json = OnMain(ClearScene);
                else if (verb == "POST" && path == "/document/new")
                    json = OnMain(NewDocument);
                else if (verb == "POST" && path == "/document/close")
                    json = OnMain(CloseDocument);
                else if (verb == "POST" && path == "/document/save")
                    json = OnMain(() => SaveDocument(body));
                else if (verb == "POST" && path == "/document/open")
                    json = OnMain(() => OpenDocument(body));
                else if (verb == "POST" && path == "/part/sketch-appearance")
                    json = OnMain(() => SetSketchAppearance(body));
                else if (verb == "POST" && path == "/component")
                    json = OnMain(() => AddComponent(body));
                else if (verb == "DELETE" && rawPath.StartsWith("/component/", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => RemoveComponent(
                        Uri.UnescapeDataString(rawPath.Substring("/component/".Length))));
                else if (verb == "POST" && rawPath.StartsWith("/component/", StringComparison.OrdinalIgnoreCase)
                         && rawPath.EndsWith("/hide-work-features", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => HideWorkFeatures(
                        Uri.UnescapeDataString(rawPath.Substring("/component/".Length,
                            rawPath.Length - "/component/".Length - "/hide-work-features".Length))));
                else if (verb == "POST" && rawPath.StartsWith("/component/", StringComparison.OrdinalIgnoreCase)
                         && rawPath.EndsWith("/sketches-visible", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => SetSketchesVisible(
                        Uri.UnescapeDataString(rawPath.Substring("/component/".Length,
                            rawPath.Length - "/component/".Length - "/sketches-visible".Length)), body));
                else if (verb == "GET" && rawPath.StartsWith("/component/", StringComparison.OrdinalIgnoreCase)
                         && rawPath.EndsWith("/bounds", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => GetComponentBounds(
                        Uri.UnescapeDataString(rawPath.Substring("/component/".Length,
                            rawPath.Length - "/component/".Length - "/bounds".Length))));
                else if (verb == "GET" && rawPath.StartsWith("/component/", StringComparison.OrdinalIgnoreCase)
                         && rawPath.EndsWith("/axis", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => GetComponentAxis(
                        Uri.UnescapeDataString(rawPath.Substring("/component/".Length,
                            rawPath.Length - "/component/".Length - "/axis".Length))));
                else if (verb == "GET" && rawPath.StartsWith("/component/", StringComparison.OrdinalIgnoreCase)
                         && rawPath.EndsWith("/detector-boundary", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => GetDetectorBoundary(
                        Uri.UnescapeDataString(rawPath.Substring("/component/".Length,
                            rawPath.Length - "/component/".Length - "/detector-boundary".Length))));
                else if (verb == "POST" && rawPath.StartsWith("/component/", StringComparison.OrdinalIgnoreCase)
                         && rawPath.EndsWith("/rotation-rig", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => AddRotationFloatRig(
                        Uri.UnescapeDataString(rawPath.Substring("/component/".Length,
                            rawPath.Length - "/component/".Length - "/rotation-rig".Length)), body));
                else if (verb == "GET" && path == "/optical/axes")
                    json = OnMain(() => PositionCommands.Axes());
                else if (verb == "POST" && path == "/analysis")
                    json = OnMain(() => AnalysisRunner.Command(body));
                else if (verb == "GET" && path == "/optical/system")
                    json = OnMain(() => PositionCommands.SystemTable(null));
                else if (verb == "POST" && path == "/optical/system")
                    json = OnMain(() => PositionCommands.SystemTable(body));
                else if (verb == "POST" && path == "/optical/axis")
                    json = OnMain(() => PositionCommands.Axis(body));
                else if (rawPath.StartsWith("/component/", StringComparison.OrdinalIgnoreCase)
                         && ((verb == "POST" && (rawPath.EndsWith("/dock") || rawPath.EndsWith("/release")
                                                 || rawPath.EndsWith("/place")))
                             || (verb == "GET" && rawPath.EndsWith("/position"))))
                {
                    // This branch serves dock, release, place and position. Unlike the other
                    // component routes, its suffix checks use the default case-sensitive
                    // comparison, so only lower-case suffixes reach it.
                    var middle = rawPath.Substring("/component/".Length);
                    // Splitting at the last slash separates the name from the final segment:
                    // "Laser%201/dock" gives the name "Laser%201" and the action "dock".
                    var slash = middle.LastIndexOf('/');
                    // The name is unescaped only after splitting, so an escaped character in it
                    // cannot shift the split.
                    var component = Uri.UnescapeDataString(middle.Substring(0, slash));
                    // One of "dock", "release", "place" or "position"; the condition above admits
                    // no other endings.
                    var verbOf = middle.Substring(slash + 1);
                    // A single OnMain call picks the command by suffix; GET ".../position" falls
                    // through to Position. Only dock and place pass on the request body.
                    json = OnMain(() => verbOf == "dock" ? PositionCommands.Dock(component, body)
                        : verbOf == "release" ? PositionCommands.Release(component)
                        : verbOf == "place" ? PositionCommands.Place(component, body)
                        : PositionCommands.Position(component));
                }
                else if (verb == "POST" && path == "/assembly/parameter")
                    json = OnMain(() => SetAssemblyParameter(body));
                else if (verb == "POST" && path == "/view/screenshot")
                    json = OnMain(() => SaveViewScreenshot(body));
                else if (verb == "POST" && path == "/view/camera")
                    json = OnMain(() => SetViewCamera(body));
                else if (verb == "POST" && path == "/view/scene-lighting")
                    json = OnMain(AdjustSceneLighting);
                else if (verb == "POST" && rawPath.StartsWith("/component/", StringComparison.OrdinalIgnoreCase)
                         && rawPath.EndsWith("/visible", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => SetComponentVisible(
                        Uri.UnescapeDataString(rawPath.Substring("/component/".Length,
                            rawPath.Length - "/component/".Length - "/visible".Length)), body));
                else if (verb == "POST" && rawPath.StartsWith("/component/", StringComparison.OrdinalIgnoreCase)
                         && rawPath.EndsWith("/rays", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => SetLightRays(
                        Uri.UnescapeDataString(rawPath.Substring("/component/".Length,
                            rawPath.Length - "/component/".Length - "/rays".Length)), body));
                else if (verb == "POST" && path == "/solarpv/build")
                    json = OnMain(() => PvCommands.Build(body));
                else if (verb == "POST" && path == "/solarpv/simulate")
                    json = OnMain(() => PvCommands.Simulate(body));
                else if (verb == "POST" && path == "/solarpv/video")
                    json = OnMain(() => PvCommands.Video(body));
                else if (verb == "POST" && path == "/solarpv/report")
                    json = OnMain(() => PvCommands.Report(body));
                else if (verb == "POST" && path == "/solarfield/build")
                    json = OnMain(() => SolarFieldCommands.Build(body));
                else if (verb == "POST" && path == "/solarfield/simulate")
                    json = OnMain(() => SolarFieldCommands.Simulate(body));
                else if (verb == "POST" && path == "/solarfield/video")
                    json = OnMain(() => SolarFieldCommands.Video(body));
                else if (verb == "POST" && path == "/solarfield/report")
                    json = OnMain(() => SolarFieldCommands.Report(body));
                else if (verb == "POST" && path == "/sun-direction")
                    json = OnMain(() => GetSunDirection(body));
                else if (verb == "POST" && path == "/debug/query-raydb")
                    json = OnMain(() => QueryRayDb(body));
                else if (verb == "POST" && path == "/component/tapered-tower")
                    json = OnMain(() => AddTaperedTower(body));
                else if (verb == "POST" && path == "/scene/clean-sun-arcs")
                    json = OnMain(CleanOrphanedSunArcs);
                else if (verb == "POST" && rawPath.StartsWith("/component/", StringComparison.OrdinalIgnoreCase)
                         && rawPath.EndsWith("/heliostat-aim", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => HeliostatAim(
                        Uri.UnescapeDataString(rawPath.Substring("/component/".Length,
                            rawPath.Length - "/component/".Length - "/heliostat-aim".Length)), body));
                else if (verb == "POST" && path == "/view/display-settings")
                    json = OnMain(() => SetDisplaySettings(body));
                else if (verb == "GET" && path == "/configs")
                    json = OnMain(ListConfigs);
                else if (verb == "GET" && rawPath.StartsWith("/configs/", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => GetConfig(Uri.UnescapeDataString(rawPath.Substring("/configs/".Length))));
                else if (verb == "POST" && path == "/configs/save")
                    json = OnMain(() => SaveConfig(body));
                else if (verb == "POST" && path == "/configs/apply")
                    json = OnMain(() => ApplyConfig(body));
                else if (verb == "POST" && path == "/configs/store-result")
                    json = OnMain(() => StoreConfigResult(body));
                else if (verb == "POST" && path == "/configs/delete")
                    json = OnMain(() => DeleteConfig(body));
                else if (verb == "POST" && path == "/simulate")
                    json = OnMain(() => RunSimulation(body));
                else if (verb == "POST" && path == "/animation/settings")
                    json = OnMain(() => SetAnimationSettings(body));
                else if (verb == "GET" && rawPath.StartsWith("/detector/", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => GetDetectorData(
                        Uri.UnescapeDataString(rawPath.Substring("/detector/".Length))));
                else if (verb == "GET" && rawPath.StartsWith("/gpu_detector/", StringComparison.OrdinalIgnoreCase))
                    json = OnMain(() => GetGpuDetectorData(
                        Uri.UnescapeDataString(rawPath.Substring("/gpu_detector/".Length))));
                else if (verb == "GET" && path == "/glasses")
                    json = OnMain(GetGlasses);
                else if (verb == "GET" && path == "/spectrums")
                    json = OnMain(GetSpectrums);
                else if (verb == "GET" && path == "/coatings")
                    json = OnMain(GetCoatings);
                else if (verb == "GET" && path == "/ui/browser")
                    json = OnMain(GetBrowserRows);
                else if (verb == "POST" && path == "/ui/browser/open")
                    json = OnMain(() => OpenBrowserRow(body));
                else if (verb == "POST" && path == "/ui/browser/menu")
                    json = OnMain(() => BrowserRowMenu(body));
                else if (verb == "POST" && path == "/ui/browser/button")
                    json = OnMain(() =>
                        !OpticalBrowserController.PressButton(
                            (string)JsonNode.Parse(body)!["name"]) ?
                            Err("no browser, button disabled or unknown") : "{\"ok\":true}");
                else if (verb == "POST" && path == "/ui/browser/start")
                    json = OnMain(() =>
                        !OpticalBrowserController.StartRun(
                            (double)JsonNode.Parse(body)!["duration_s"]) ?
                            Err("no browser or no assembly") : "{\"ok\":true}");
                else
                {
                    // Unknown verb and path pairs end here, after every specific route has been
                    // tried.
                    status = 404;
                    json = "{\"error\":\"not found\"}";
                }

                // The full reply is logged before it is sent, so the log shows exactly what the
                // client received.
                McpLog($"RES {status} {json}");
                // WriteJson also closes the response, which finishes this request.
                WriteJson(ctx, status, json);
            }
            catch (Exception ex)
            {
                // Reached for failures outside the handlers, such as reading the body or writing
                // the reply. The full exception goes to both logs.
                McpLog($"EXC {ex}");
                FX64_Utility.Log("LambdaSpectHttpServer.HandleRequest: " + ex.ToString());
                // Writing the 500 reply may itself fail, for example when the response was already
                // closed; that second failure is only logged.
                try { WriteJson(ctx, 500, Err(ex.Message)); } catch (Exception e) { FX64_Utility.LogException(e); }
            }
        }

        /// <summary>
        /// Runs <paramref name="action"/> on Inventor's main thread (where Control.Invoke
        /// marshals it), blocks until it completes, and returns its JSON-reply result.
        /// If the action throws, returns a JSON error.
        /// </summary>
        private string OnMain(Func<string> action)
        {
            // The check comes before Invoke, because Invoke on a disposed control throws; callers
            // then get an ordinary error reply rather than an exception.
            if (_dispatcher == null || _dispatcher.IsDisposed) return Err("server shutting down");

            // Placeholder reply, returned only if the delegate finishes without assigning a
            // result.
            string result = Err("no result");
            // Invoke blocks this pool thread until the dispatcher's thread has run the delegate.
            // Because every handler goes through here, handlers run one after another on that
            // thread and can touch Inventor objects and the add-in's static lists without locks.
            _dispatcher.Invoke((MethodInvoker)(() =>
            {
                // A throwing handler becomes an error reply holding the full exception text, stack
                // trace included, and the HTTP status stays 200.
                try { result = action(); }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    FX64_Utility.Log("LambdaSpectHttpServer.OnMain: " + ex.ToString());
                    result = Err(ex.ToString());
                }
            }));
            return result;
        }

        /// <summary>
        /// Sets the status and JSON content type, writes the body as UTF-8 and closes the response.
        /// </summary>
        private static void WriteJson(HttpListenerContext ctx, int status, string json)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            // The length is taken from the encoded bytes, not from the string: "é" is one
            // character but two UTF-8 bytes.
            var bytes = Encoding.UTF8.GetBytes(json);
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            // Closing sends the reply and releases the connection; nothing can be written to this
            // context afterwards.
            ctx.Response.Close();
        }

        // ----- NEW DOCUMENT ------
        private static string NewDocument()
        {
            // Without a running application there is nothing to create the document in, so the
            // handler stops here.
            if (FX64_Utility.InvApp == null)
                return Err("Inventor application not available");

            try
            {
                // Default assembly template of the installation.
                string template = FX64_Utility.InvApp.FileManager.GetTemplateFile(
                    Inventor.DocumentTypeEnum.kAssemblyDocumentObject,
                    Inventor.SystemOfMeasureEnum.kDefaultSystemOfMeasure,
                    Inventor.DraftingStandardEnum.kDefault_DraftingStandard,
                    System.Type.Missing);

                // The last argument asks for a visible document. The as-cast yields null if Add
                // returns something other than an assembly, and that case is reported below.
                Inventor.AssemblyDocument doc = FX64_Utility.InvApp.Documents.Add(
                    Inventor.DocumentTypeEnum.kAssemblyDocumentObject, template, true) as Inventor.AssemblyDocument;
                if (doc == null)
                    return Err("failed to create assembly document");

                // The new document is saved right away under a temporary .iam name.
                string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(),
                    $"LambdaSpect_MCP_{DateTime.Now:yyyyMMdd_HHmmss}.iam");
                // The name carries the local time to the second, so two calls within the same
                // second would target the same path. SaveAs with false renames the document
                // itself, so it now has a file name, which the configuration routes require.
                doc.SaveAs(path, false);

                // J quotes and escapes the path, so backslashes become "\\" in the JSON reply.
                return "{\"ok\":true,\"path\":" + J(path) + "}";
            }
            catch (Exception ex)
            {
                return Err("NewDocument: " + ex.Message);
            }
        }

        // ------ SAVE DOCUMENT --------
        private static string SaveDocument(string body)
        {
            // Any active document type is accepted, parts and drawings as well as assemblies.
            Inventor.Document doc = FX64_Utility.InvApp?.ActiveDocument;
            if (doc == null) return Err("no active document");

            JsonObject json;
            // The cast fails for JSON that is not an object, such as an array, and gets the same
            // error as unparsable text. A body of "null" parses to null, and S then treats the
            // path as missing.
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            string path = S(json, "path", "");
            if (string.IsNullOrWhiteSpace(path))
                return Err("SaveDocument requires a 'path'");

            try
            {
                // Silent so Inventor shows no prompts; a plain Save() when the path is the
                // document's own file name, otherwise SaveAs().
                FX64_Utility.InvApp.SilentOperation = true;
                try
                {
                    // When the given path equals the document's current file name, ignoring case,
                    // a plain Save is used. A never-saved document has an empty FullFileName and
                    // always goes through SaveAs, which also renames it to the new path.
                    if (!string.IsNullOrEmpty(doc.FullFileName)
                        && string.Equals(doc.FullFileName, path, StringComparison.OrdinalIgnoreCase))
                        doc.Save();
                    else
                        doc.SaveAs(path, false);
                }
                finally
                {
                    // Reset in finally so that later interactive use shows Inventor's dialogs
                    // again even after a failed save.
                    FX64_Utility.InvApp.SilentOperation = false;
                }
                return "{\"ok\":true,\"path\":" + J(path) + "}";
            }
            catch (Exception ex)
            {
                return Err("SaveDocument: " + ex.Message);
            }
        }

        // --------- Sketch Appearance ---------
        private static string SetSketchAppearance(string body)
        {
            // Only a part document qualifies; for an assembly the handler answers with an error.
            PartDocument doc = FX64_Utility.InvApp?.ActiveDocument as PartDocument;
            if (doc == null) return Err("no active part document");

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            string sketchName = S(json, "sketch_name", "");
            if (string.IsNullOrWhiteSpace(sketchName))
                return Err("SetSketchAppearance requires 'sketch_name'");

            PlanarSketch target = null;
            // Takes the first sketch whose name matches ignoring case; the sketches are enumerated
            // as PlanarSketch objects.
            foreach (PlanarSketch s in doc.ComponentDefinition.Sketches)
            {
                if (string.Equals(s.Name, sketchName, StringComparison.OrdinalIgnoreCase))
                {
                    target = s;
                    break;
                }
            }
            if (target == null) return Err("sketch not found: " + sketchName);

            try
            {
                // Without "color_rgb" nothing is changed but the reply is still ok. Each channel
                // is truncated toward zero, so 127.8 becomes 127, and a missing channel becomes 0.
                if (json["color_rgb"] is JsonObject c)
                {
                    byte r = (byte)Num(c, "r", 0);
                    byte g = (byte)Num(c, "g", 0);
                    byte b = (byte)Num(c, "b", 0);
                    // The colour is created fully opaque (1.0) and assigned to the whole sketch.
                    target.Color = FX64_Utility.InvApp.TransientObjects.CreateColor(r, g, b, 1.0);
                }

                // Refreshes the view so the new colour shows without waiting for another redraw.
                FX64_Utility.InvApp.ActiveView?.Update();
                return "{\"ok\":true}";
            }
            catch (Exception ex)
            {
                return Err("SetSketchAppearance: " + ex.Message);
            }
        }

        // ------- OPEN DOCUMENT ---------
        private static string OpenDocument(string body)
        {
            // Checked first so that a missing application gives a clear error instead of a null
            // reference.
            if (FX64_Utility.InvApp == null)
                return Err("Inventor application not available");

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            string path = S(json, "path", "");
            if (string.IsNullOrWhiteSpace(path))
                return Err("OpenDocument requires a 'path'");
            // The file is checked before Open so that a wrong path gets a readable error instead
            // of an exception.
            if (!System.IO.File.Exists(path))
                return Err("file not found: " + path);

            try
            {
                // Opens the file visibly; a null result is reported as failure.
                Inventor.Document doc = FX64_Utility.InvApp.Documents.Open(path, true);
                if (doc == null) return Err("failed to open document");
                return "{\"ok\":true,\"path\":" + J(path) + "}";
            }
            catch (Exception ex)
            {
                return Err("OpenDocument: " + ex.Message);
            }
        }

        // ------ CLOSE DOCUMENT ------
        private static string CloseDocument()
        {
            // Closes whichever document is active, of any type.
            Inventor.Document doc = FX64_Utility.InvApp?.ActiveDocument;
            if (doc == null) return Err("no active document");

            try
            {
                // The display name is read before Close, because the document object cannot be
                // used afterwards.
                string name = doc.DisplayName;
                // The argument skips saving, so unsaved changes in the closed document are lost.
                doc.Close(true);
                return "{\"ok\":true,\"closed\":" + J(name) + "}";
            }
            catch (Exception ex)
            {
                return Err("CloseDocument: " + ex.Message);
            }
        }

        // ------ GET SCENE ------
        private static string GetScene()
        {
            // Without an active assembly the reply is an empty list rather than an error, unlike
            // most other handlers.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return "{\"components\":[]}";

            var comps = new List<string>();
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                // Only occurrences tagged with an FX64_Type attribute are listed; plain parts in
                // the assembly are skipped.
                string type = occ.GetAttribute<string>("FX64_Type", "");
                if (string.IsNullOrEmpty(type)) continue;

                // The material name is trimmed so stray spaces in the stored attribute do not
                // reach the client.
                string glass = occ.GetAttribute<string>("FX64_Material", "").Trim();
                // MCP x = Inventor Y, MCP y = Inventor Z, MCP z = Inventor X; cm -> mm
                Vector trans = occ.Transformation.Translation;
                // Axes are swapped and cm become mm: an Inventor translation of (1.5, 2, -0.3) cm
                // is reported as x = 20, y = -3, z = 15 mm.
                double mcpX = trans.Y * 10;
                double mcpY = trans.Z * 10;
                double mcpZ = trans.X * 10;

                // Numbers use F3 in the invariant culture, so the reply always has a decimal point
                // and three places.
                comps.Add(
                    $"{{\"name\":{J(occ.Name)},\"type\":{J(type)},\"glass\":{J(glass)}," +
                    $"\"position\":{{\"x\":{F(mcpX,"F3")},\"y\":{F(mcpY,"F3")},\"z\":{F(mcpZ,"F3")}}}}}");
            }
            // Only top-level occurrences are visited; parts nested inside sub-assemblies are not
            // reported.
            return "{\"components\":[" + string.Join(",", comps) + "]}";
        }

        private static string ClearScene()
        {
            // Needs an assembly, because only assemblies hold the tagged occurrences this removes.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            // Candidates are collected first, because deleting while enumerating Occurrences would
            // change the collection mid-loop.
            var toDelete = new List<ComponentOccurrence>();
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                // Uses the same FX64_Type test as GetScene, so exactly the listed components are
                // removed.
                if (!string.IsNullOrEmpty(occ.GetAttribute<string>("FX64_Type", "")))
                    toDelete.Add(occ);
            }

            // One transaction makes the whole clear a single undo step. On any failure it is
            // aborted, which puts back what was already deleted, and the exception goes on to
            // OnMain.
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction((_Document)doc, "LS Clear Scene");
            try
            {
                foreach (ComponentOccurrence occ in toDelete)
                    occ.Delete();
                trans.End();
            }
            catch
            {
                trans.Abort();
                throw;
            }
            // Reports how many were collected; every one of them was deleted, since a failure
            // would have thrown above.
            return $"{{\"deleted\":{toDelete.Count}}}";
        }

        // ---------- ADD COMPONENT ------------
        private static string AddComponent(string body)
        {
            // Every type handled here is inserted into the active assembly, so any other document
            // is refused up front.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");
 
            JsonObject json;
            // The parse error is logged before the generic reply, so the exact cause is kept in
            // the add-in log.
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch (Exception ex) { FX64_Utility.LogException(ex); return Err("invalid JSON body"); }
 
            // An empty or missing type passes through every branch to the default case and gets
            // "unknown type ''".
            string type = S(json, "type", "");
            // The material defaults to Air and is trimmed; several types below override it
            // whatever the request says.
            string glass = S(json, "glass", "Air").Trim();
            // When no name is given the type string is used, so a component's part number or name
            // can end up as the type name itself.
            string name = S(json, "name", type);
            // Stored only for round and rectangular light sources; the image light source reads
            // its own value with a different default.
            string directionType = S(json, "direction_type", "ISOTROPIC");
            string spectrum = S(json, "spectrum", "");   // selected by name; empty = default
            // A wavelength above zero selects mono light for the IES and round or rectangular
            // light sources.
            double wavelengthNm = Num(json, "wavelength_nm", 0);   // for mono light
            // A top-level value of zero or less falls back to params:
            // {"params":{"wavelength_nm":532}} yields 532.
            if (wavelengthNm <= 0)
            {
                // The wavelength may also be sent inside params
                if (json["params"] is JsonObject pj && pj["wavelength_nm"] != null)
                    wavelengthNm = (double)pj["wavelength_nm"];
            }
 
            // Position: MCP mm -> Inventor cm (MCP x = Inventor Y, y = Z, z = X)
            JsonObject pos = json["position"] as JsonObject;
            // mm become cm, and a missing position or coordinate counts as 0: x = 125 mm gives
            // 12.5 cm.
            double lsX = Num(pos, "x") / 10.0;
            double lsY = Num(pos, "y") / 10.0;
            double lsZ = Num(pos, "z") / 10.0;
 
            // Rotation: degrees -> radians
            JsonObject rot = json["rotation"] as JsonObject;
            // Degrees become radians, with 0 for a missing value: rx = 90 gives about 1.5708.
            double lsRx = (rot?["rx"] != null ? (double)rot["rx"] : 0) * Math.PI / 180.0;
            double lsRy = (rot?["ry"] != null ? (double)rot["ry"] : 0) * Math.PI / 180.0;
            double lsRz = (rot?["rz"] != null ? (double)rot["rz"] : 0) * Math.PI / 180.0;
 
            // May be null; the ParamNum, ParamD and ParamBool helpers return their defaults in
            // that case.
            JsonObject p = json["params"] as JsonObject;   // type parameters (mm, deg)

            // ---------- Import part
            if (type == "ImportPart")
            {
                // A file_path inside params overrides the top-level one.
                string filePath = S(json, "file_path", "");
                if (p != null && p["file_path"] != null)
                    filePath = (string)p["file_path"];
                if (string.IsNullOrWhiteSpace(filePath))
                    return Err("ImportPart requires a 'file_path' (top-level or in params)");
                // The file must exist before placing it, so a wrong path gets a clear error.
                if (!System.IO.File.Exists(filePath))
                    return Err("file not found: " + filePath);

                // The rotations are composed in a fixed order, the MCP z angle about Inventor X, x
                // about Y and y about Z, the same order every branch and HeliostatAim use.
                TransientGeometry tgI = FX64_Utility.InvApp.TransientGeometry;
                Inventor.Point originI = tgI.CreatePoint(0, 0, 0);
                Matrix mtxI = tgI.CreateMatrix(); mtxI.SetToRotation(lsRz, tgI.CreateVector(1, 0, 0), originI);
                Matrix matYI = tgI.CreateMatrix(); matYI.SetToRotation(lsRx, tgI.CreateVector(0, 1, 0), originI);
                Matrix matZI = tgI.CreateMatrix(); matZI.SetToRotation(lsRy, tgI.CreateVector(0, 0, 1), originI);
                Matrix transformI = tgI.CreateMatrix();
                transformI.MultiplyBy(mtxI);
                transformI.MultiplyBy(matYI);
                transformI.MultiplyBy(matZI);
                // The translation maps MCP back to Inventor axes: position {x: 100, y: 0, z: 50}
                // mm gives (5, 10, 0) cm. false keeps the rotation already in the matrix.
                transformI.SetTranslation(tgI.CreateVector(lsZ, lsX, lsY), false);

                ComponentOccurrence imported;
                try
                {
                    // Places the file at the computed transform; a failure is reported with the
                    // file path.
                    imported = doc.ComponentDefinition.Occurrences.Add(filePath, transformI);
                }
                catch (Exception ex)
                {
                    return Err("failed to place '" + filePath + "': " + ex.Message);
                }

                if (!string.IsNullOrEmpty(name))
                {
                    // A rename that fails, for example because the name is taken, is ignored; the
                    // reply reports whatever name the occurrence actually has.
                    try { imported.Name = name; } catch { }
                }

                // Known glass names are resolved to their catalogue spelling; "Mirror" and unknown
                // names are stored as sent.
                string importGlass = glass != "Mirror"
                    ? FX64_Utility.GetGlassByName(glass)?.Name ?? glass
                    : glass;
                imported.SetAttribute("FX64_Material", importGlass, ValueTypeEnum.kStringType);
                // The type tag makes the part visible to GetScene and removable by ClearScene.
                imported.SetAttribute("FX64_Type", "ImportPart", ValueTypeEnum.kStringType);

                // A named coating is looked up ignoring case, and an unknown name leaves no
                // coating, with no error. Without a name, coating_r at or above zero builds a
                // simple coating from reflectance and absorption.
                string importCoatingName = S(json, "coating", "");
                OpticData.FX64_Coating importCoating = null;
                if (!string.IsNullOrEmpty(importCoatingName))
                {
                    importCoating = FX64_Utility.Coatings?.FirstOrDefault(
                        c => string.Equals(c.CoatingName, importCoatingName, StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    double importReflectance = Num(json, "coating_r", -1);
                    double importAbsorption  = Num(json, "coating_a", 0);
                    if (importReflectance >= 0)
                        importCoating = new OpticData.FX64_Coating(importReflectance, importAbsorption);
                }

                // The document is updated before the faces of the new occurrence are read.
                doc.Update2(true);
                FX64_Utility.InvApp.ActiveView?.Update();

                if (importCoating != null)
                {
                    // The coating goes to every face of every body; the faces are proxies because
                    // they are seen through the occurrence.
                    foreach (SurfaceBody surfaceBody in imported.SurfaceBodies)
                        foreach (FaceProxy face in surfaceBody.Faces)
                            FX64_Utility.SetCoatingToFace(face, importCoating);
                }

                // Fits the view to the whole scene so that the new part is on screen.
                FX64_Utility.InvApp.ActiveView?.Fit(true);
                return $"{{\"name\":{J(imported.Name)},\"type\":{J("ImportPart")}}}";
            }

            // ---------- Iris
            if (type == "Iris")
             {
                // Without an article the catalogue entry "ID25" is looked up. If the lookup fails,
                // art is null and the fields below fall back to params or to 0 and "".
                Accessories.IrisSpec art = Accessories.IrisCatalog.Find(
                    p != null && p["article"] != null ? (string)p["article"] : "ID25");

                // Each dimension comes from params, else from the catalogue entry, else 0. The
                // values stay in mm as sent; only the template types further down divide by ten.
                Accessories.IrisSpec spec = new Accessories.IrisSpec
                {
                    Article      = art?.Article      ?? "",
                    Manufacturer = art?.Manufacturer ?? "",
                    Source       = art?.Source       ?? "",

                    MinAperture  = ParamNum (p, "aperture_min_mm",  art?.MinAperture  ?? 0),
                    MaxAperture  = ParamNum (p, "aperture_max_mm",  art?.MaxAperture  ?? 0),
                    OuterDiameter= ParamNum (p, "outer_diameter_mm",art?.OuterDiameter?? 0),
                    Thickness    = ParamNum (p, "thickness_mm",     art?.Thickness    ?? 0)
                };

                // Same rotation composition and translation as the other branches, built here for
                // the iris.
                TransientGeometry tg0 = FX64_Utility.InvApp.TransientGeometry;
                Inventor.Point origin0 = tg0.CreatePoint(0, 0, 0);
                Matrix mtx0 = tg0.CreateMatrix();
                mtx0.SetToRotation(lsRz, tg0.CreateVector(1, 0, 0), origin0); // Pitch
                Matrix matY0 = tg0.CreateMatrix();
                matY0.SetToRotation(lsRx, tg0.CreateVector(0, 1, 0), origin0); // Rotation
                Matrix matZ0 = tg0.CreateMatrix();
                matZ0.SetToRotation(lsRy, tg0.CreateVector(0, 0, 1), origin0);  // Yaw
 
                Matrix final0 = tg0.CreateMatrix();
                final0.MultiplyBy(mtx0);
                final0.MultiplyBy(matY0);
                final0.MultiplyBy(matZ0);
                final0.SetTranslation(tg0.CreateVector(lsZ, lsX, lsY), false);

                try
                {
                    // The opening defaults to the maximum aperture and the post height to 0.
                    ComponentOccurrence created0 = Accessories.IrisPart.Insert(
                        spec, ParamNum(p, "aperture_mm", spec.MaxAperture),
                        ParamNum(p, "post_height_mm", 0), name, final0);

                    FX64_Utility.InvApp.ActiveView?.Fit(true);

                    // Only the name and the requested type come back; the iris dimensions are not
                    // echoed.
                    return $"{{\"name\":{J(created0.Name)},\"type\":{J(type)}}}";
                }
                catch (Exception ex)
                {
                    // The full exception goes to the add-in log and only its message to the
                    // client.
                    FX64_Utility.LogException(ex);
                    return Err("failed to create iris: " + ex.Message);
                }
            }

            // ---- PolarizationElement ---------
            if (type == "PolarizationElement")
            {
                // The element type defaults to "Polarizer" and the angle to 0 degrees.
                FX64_Polarization.Element spec = new FX64_Polarization.Element
                {
                    Type      = p != null && p["element"] != null
                        ? (string)p["element"] : "Polarizer",
                    Angle     = ParamD (p, "angle_deg", 0),
                    // Retardance defaults to a quarter wave
                    Retardance = ParamD (p, "retardance_deg", 90)
                };

                // Same rotation composition and translation as the other branches.
                TransientGeometry tg = FX64_Utility.InvApp.TransientGeometry;
                Inventor.Point origin = tg.CreatePoint(0, 0, 0);
                Matrix mtx = tg.CreateMatrix();
                mtx.SetToRotation(lsRz, tg.CreateVector(1, 0, 0), origin); // Pitch
                Matrix matY = tg.CreateMatrix();
                matY.SetToRotation(lsRx, tg.CreateVector(0, 1, 0), origin); // Rotation
                Matrix matZ = tg.CreateMatrix();
                matZ.SetToRotation(lsRy, tg.CreateVector(0, 0, 1), origin); // Yaw

                Matrix transform = tg.CreateMatrix();
                transform.MultiplyBy(mtx);
                transform.MultiplyBy(matY);
                transform.MultiplyBy(matZ);
                transform.SetTranslation(tg.CreateVector(lsZ, lsX, lsY), false);

                try
                {
                    // Diameter and thickness default to 25 mm and 1 mm and are passed in mm,
                    // without the cm conversion the template types use.
                    ComponentOccurrence created = PolarizationElementPart.Insert(
                        spec, ParamD(p, "diameter_mm", 25.0),
                        ParamD(p, "thickness_mm", 1.0), name, transform);

                    FX64_Utility.InvApp.ActiveView?.Fit(true);
                    return $"{{\"name\":{J(created.Name)},\"type\":{J(type)}}}";
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    return Err("failed to create polarisation element: " + ex.Message);
                }
            }
 
            // ----- CATALOGUE LASER -------
            if (type == "CatalogLaser")
            {
                // An empty or missing article selects the built-in example laser instead of a
                // catalogue lookup.
                string article = p != null && p["article"] != null
                    ? (string)p["article"] : "";

                // A non-empty article not found in the catalogue ends the request with an error.
                CatalogLaser catalogued = article == ""
                    ? CatalogLaser.Example()
                    : LaserCatalogStore.Find(article);

                if (catalogued == null)
                    return Err("laser '" + article + "' is not in the catalogue");

                // The request can override the optical output of the catalogue entry.
                catalogued.Wavelength = ParamD(p, "wavelength_nm", catalogued.Wavelength);
                // Each optical value keeps the catalogue figure unless params names it.
                catalogued.Power      = ParamD(p, "power_mw",      catalogued.Power);
                catalogued.BeamX      = ParamD(p, "beam_x_mm",     catalogued.BeamX);
                // A given beam_x_mm also becomes the default for beam_y_mm, so a catalogue beam of
                // 1.0 by 2.0 mm with only beam_x_mm = 0.8 turns into 0.8 by 0.8 mm.
                catalogued.BeamY      = ParamD(p, "beam_y_mm",
                    p != null && p["beam_x_mm"] != null ? catalogued.BeamX : catalogued.BeamY);

                // An explicit divergence wins; otherwise a changed wavelength or beam
                // recomputes the diffraction-limited divergence.
                bool outputChanged = p != null && (p["wavelength_nm"] != null
                                                || p["beam_x_mm"]     != null
                                                || p["beam_y_mm"]     != null);
                // An explicit divergence wins. Otherwise the example laser, or a change of
                // wavelength or beam size, recomputes the divergence from wavelength and beam
                // width, and an unchanged catalogue laser keeps its listed divergence.
                catalogued.DivergenceX = ParamD(p, "divergence_x_mrad",
                    article == "" || outputChanged
                        ? CatalogLaser.DiffractionDivergence(catalogued.Wavelength, catalogued.BeamX)
                        : catalogued.DivergenceX);
                catalogued.DivergenceY = ParamD(p, "divergence_y_mrad",
                    article == "" || outputChanged
                        ? CatalogLaser.DiffractionDivergence(catalogued.Wavelength, catalogued.BeamY)
                        : catalogued.DivergenceY);

                // Housing sizes keep the catalogue values unless params names them.
                catalogued.HousingDiameter = ParamD(p, "housing_diameter_mm", catalogued.HousingDiameter);
                catalogued.HousingLength   = ParamD(p, "housing_length_mm",   catalogued.HousingLength);
                // Because name falls back to the type, the part number becomes "CatalogLaser" when
                // the request gives no name.
                if (!string.IsNullOrEmpty(name)) catalogued.PartNumber = name;

                // Same rotation composition and translation as the other branches.
                TransientGeometry tg = FX64_Utility.InvApp.TransientGeometry;
                Inventor.Point origin = tg.CreatePoint(0, 0, 0);
                Matrix mtx = tg.CreateMatrix(); mtx.SetToRotation(lsRz, tg.CreateVector(1, 0, 0), origin);
                Matrix matY = tg.CreateMatrix(); matY.SetToRotation(lsRx, tg.CreateVector(0, 1, 0), origin);
                Matrix matZ = tg.CreateMatrix(); matZ.SetToRotation(lsRy, tg.CreateVector(0, 0, 1), origin);
                Matrix transform = tg.CreateMatrix();
                transform.MultiplyBy(mtx);
                transform.MultiplyBy(matY);
                transform.MultiplyBy(matZ);
                transform.SetTranslation(tg.CreateVector(lsZ, lsX, lsY), false);

                try
                {
                    // The laser part is created from the adjusted entry, and polarization is
                    // applied to the new occurrence afterwards.
                    ComponentOccurrence created = CatalogLaserPart.Insert(catalogued, transform);

                    // Polarization is only applied when the request names one.
                    ApplyPolarization(created, p);

                    // Fits the view so the new laser is visible.
                    FX64_Utility.InvApp.ActiveView?.Fit(true);
                    return $"{{\"name\":{J(created.Name)},\"type\":{J(type)}}}";
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    return Err("failed to create laser: " + ex.Message);
                }
            }

            // ------ CATALOGUE LENS --------
            if (type == "CatalogLens")
            {
                // The catalogue lens is chosen by article number alone; the glass, coating and
                // params sizes of the request play no part here.
                string articleNumber = p != null && p["article"] != null
                    ? (string)p["article"] : "";

                // A missing lens ends the request with an error before any geometry is built.
                CatalogLens catalogued = LensCatalogStore.Find(articleNumber);
                if (catalogued == null)
                    return Err("lens '" + articleNumber + "' is not in the catalogue");

                // Same rotation composition and translation as the other branches.
                TransientGeometry tg = FX64_Utility.InvApp.TransientGeometry;
                Inventor.Point origin = tg.CreatePoint(0, 0, 0);
                Matrix mtx = tg.CreateMatrix(); mtx.SetToRotation(lsRz, tg.CreateVector(1, 0, 0), origin);
                Matrix matY = tg.CreateMatrix(); matY.SetToRotation(lsRx, tg.CreateVector(0, 1, 0), origin);
                Matrix matZ = tg.CreateMatrix(); matZ.SetToRotation(lsRy, tg.CreateVector(0, 0, 1), origin);
                Matrix transform = tg.CreateMatrix();
                transform.MultiplyBy(mtx);
                transform.MultiplyBy(matY);
                transform.MultiplyBy(matZ);
                transform.SetTranslation(tg.CreateVector(lsZ, lsX, lsY), false);

                try
                {
                    // Insert reports remarks about the inserted lens through the out list.
                    ComponentOccurrence created = CatalogLensPart.Insert(
                        catalogued, transform, out List<string> remarks);
                    FX64_Utility.InvApp.ActiveView?.Fit(true);
                    // The remarks are joined with spaces into one string in the reply.
                    return $"{{\"name\":{J(created.Name)},\"type\":{J(type)},\"remarks\":{J(string.Join(" ", remarks))}}}";
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    return Err("failed to create catalogue lens: " + ex.Message);
                }
            }

            // ------ Light guide
            if (type == "LightGuide")
            {
                // Turns an existing component into a light guide or updates it; nothing new is
                // inserted, so the request's position and rotation are not used.
                try
                {
                    AssemblyDocument adoc = (AssemblyDocument)FX64_Utility.InvApp.ActiveDocument;
                    // The target is named in params.component; an empty or unknown name is
                    // reported as not found.
                    string target = p != null && p["component"] != null ? (string)p["component"] : "";
                    ComponentOccurrence com = OpticalPlacement.Find(adoc, target);
                    if (com == null) return Err("component '" + target + "' not found");

                    // Starts from the spec already stored on the component, or from defaults when
                    // it has none.
                    LightGuideSpec spec = LightGuidePart.Read(com) ?? new LightGuideSpec();
                    if (p["diameter_mm"] != null) spec.Diameter = (double)p["diameter_mm"];
                    if (p["glass"] != null) spec.Glass = (string)p["glass"];
                    // A cladding switches the mantle to Cladding and a mirror percentage to
                    // Mirror. An explicit "mantle", parsed ignoring case, is applied last and wins
                    // over both: cladding plus "mantle":"mirror" ends as Mirror.
                    if (p["cladding"] != null)
                    {
                        spec.Cladding = p["cladding"].ToString();
                        spec.Mantle = LightGuideMantle.Cladding;
                    }
                    if (p["mirror_percent"] != null)
                    {
                        spec.Reflectance = (double)p["mirror_percent"];
                        spec.Mantle = LightGuideMantle.Mirror;
                    }
                    if (p["mantle"] != null)
                        spec.Mantle = (LightGuideMantle)Enum.Parse(typeof(LightGuideMantle), (string)p["mantle"], true);
                    // Coatings are named by display name and stored by internal name; see
                    // ParamCoating.
                    spec.EntryCoating = ParamCoating(p, "entry_coating", spec.EntryCoating);
                    spec.ExitCoating  = ParamCoating(p, "exit_coating",  spec.ExitCoating);

                    // If a curve is already chosen, null is passed to keep it; otherwise the
                    // component's first curve is used.
                    object selectedCurve = LightGuidePart.CurrentCurve(com) != null
                        ? null : LightGuidePart.FirstCurve(com);
                    LightGuidePart.Apply(com, selectedCurve, spec);
                    // The path length is measured along the curve that is current after Apply, so
                    // it reflects the guide just built.
                    double pathLen = LightGuidePart.PathLength(com, LightGuidePart.CurrentCurve(com));

                    FX64_Utility.InvApp.ActiveView?.Fit(true);
                    // System.Text.Json writes the anonymous object with its member names as keys;
                    // the path length is rounded to three decimals.
                    return JsonSerializer.Serialize(new
                    {
                        name = com.Name, type,
                        path_mm = Math.Round(pathLen, 3),
                        diameter_mm = spec.Diameter
                    });
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    // The inner exception's message is appended, since the outer message alone may
                    // not name the cause.
                    return Err("failed to create light guide: " + ex.Message + " "
                               + (ex.InnerException?.Message ?? ""));
                }
            }

            // ----- TIR Collimator ------
            if (type == "TirCollimator")
            {
                // Defaults of the spec, overridden by whatever the request names.
                TirSpec spec = new TirSpec();
                // Each value keeps the TirSpec default unless params names it; lengths stay in mm.
                spec.Diameter       = ParamD(p, "diameter_mm",   spec.Diameter);
                spec.CavityDiameter = ParamD(p, "cavity_mm",     spec.CavityDiameter);
                spec.SplitAngle     = ParamD(p, "split_deg",     spec.SplitAngle);
                spec.Draft          = ParamD(p, "draft_deg",     spec.Draft);
                spec.Rim            = ParamD(p, "rim_mm",        spec.Rim);
                spec.Wavelength     = ParamD(p, "wavelength_nm", spec.Wavelength);
                if (p != null && p["glass"] != null) spec.Glass = (string)p["glass"];

                try
                {
                    TransientGeometry tg = FX64_Utility.InvApp.TransientGeometry;
                    AssemblyDocument adoc = (AssemblyDocument)FX64_Utility.InvApp.ActiveDocument;

                    // The profile is computed only for the reply figures; the out value is
                    // discarded.
                    TirProfile profile = TirPart.Profile(spec, out _);

                    ComponentOccurrence com;
                    // "update" names an existing component to rebuild in place. Without it a new
                    // part is inserted at the requested position.
                    string target = p != null && p["update"] != null ? (string)p["update"] : "";
                    if (target != "")
                    {
                        com = OpticalPlacement.Find(adoc, target);
                        if (com == null) return Err("component '" + target + "' not found");
                        // The existing part is rebuilt with the new spec and stays where it is.
                        TirPart.Update(com, spec);
                    }
                    else
                    {
                        // Only the translation is applied to a new collimator; the request's
                        // rotation is not used for this type.
                        Matrix matrix = tg.CreateMatrix();
                        matrix.SetTranslation(tg.CreateVector(lsZ, lsX, lsY), false);
                        com = TirPart.Insert(spec, matrix);
                    }

                    FX64_Utility.InvApp.ActiveView?.Fit(true);

                    // The reply reports the computed profile figures, rounded.
                    return JsonSerializer.Serialize(new
                    {
                        name = com.Name, type,
                        height_mm = Math.Round(profile.Height, 4),
                        vertex_distance_mm = Math.Round(profile.VertexDistance, 4),
                        centre_facets = profile.CentreFacets,
                        mirror_facets = profile.MirrorFacets,
                        critical_angle_deg = Math.Round(profile.CriticalAngle, 6)
                    });
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    return Err("failed to create TIR collimator: " + ex.Message);
                }
            }

            // --- Fresnel Lens ---------
            if (type == "Fresnel")
            {
                // Each field keeps the FresnelSpec default unless params names it; lengths stay in
                // mm.
                FresnelSpec spec = new FresnelSpec();
                spec.FocalLength    = ParamD(p, "focal_length_mm",   spec.FocalLength);
                spec.Diameter       = ParamD(p, "diameter_mm",       spec.Diameter);
                spec.Thickness      = ParamD(p, "thickness_mm",      spec.Thickness);
                spec.ByWidth        = ParamBool(p, "by_width",       spec.ByWidth);
                spec.Groove         = ParamD(p, "groove_mm",         spec.Groove);
                spec.Draft          = ParamD(p, "draft_deg",         spec.Draft);
                spec.GroovesToFocus = ParamBool(p, "grooves_to_focus", spec.GroovesToFocus);
                spec.Wavelength     = ParamD(p, "wavelength_nm",     spec.Wavelength);
                if (p != null && p["glass"] != null) spec.Glass = (string)p["glass"];

                // Create
                try
                {
                    TransientGeometry tg = FX64_Utility.InvApp.TransientGeometry;
                    AssemblyDocument adoc = (AssemblyDocument)FX64_Utility.InvApp.ActiveDocument;
    
                    // The focal length the formula yields for this profile is returned as
                    // focal_mm, so the client can compare it with the requested one.
                    FresnelProfile profile = FresnelPart.Profile(spec, out double focalFromFormula);
    
                    ComponentOccurrence com;
                    // "update" names an existing Fresnel part to rebuild; without it a new part is
                    // inserted.
                    string target = p != null && p["update"] != null ? (string)p["update"] : "";
                    if (target != "")
                    {
                        com = OpticalPlacement.Find(adoc, target);
                        if (com == null) return Err("component '" + target + "' not found");
                        FresnelPart.Update(com, spec);   // part stays where the user put it
                    }
                    else
                    {
                        // As for the collimator, a new lens gets only the translation and the
                        // request's rotation is ignored.
                        Matrix matrix = tg.CreateMatrix();
                        matrix.SetTranslation(tg.CreateVector(lsZ, lsX, lsY), false);
                        com = FresnelPart.Insert(spec, matrix);
                    }
    
                    FX64_Utility.InvApp.ActiveView?.Fit(true);
    
                    // The groove count, maximum depth and slope come from the profile computed
                    // above.
                    return JsonSerializer.Serialize(new
                    {
                        name = com.Name, type,
                        grooves = profile.Grooves,
                        depth_mm = Math.Round(profile.MaximumDepth, 4),
                        slope_deg = Math.Round(profile.MaximumSlope, 3),
                        focal_mm = Math.Round(focalFromFormula, 6)
                    });
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    return Err("failed to create Fresnel lens: " + ex.Message);
                }
            }

            // --- Template based types
            string templateFile, typeId;
            // Parameters handed to the template occurrence. Lengths are divided by ten (mm to cm)
            // and angles converted to radians.
            FX64_ParameterSet controlParams;
            string templatePath;
            // Each case picks the component type id stored with the part, the template file, and
            // its driving parameters with defaults. Some cases also force the material.
            switch (type)
            {
                case "Convex":
                    // With defaults, a convex lens gets radius1 3.0, distance 0.5 and diameter 2.0
                    // cm.
                    typeId = "Convex"; templateFile = "Konvex.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("radius1", ParamNum(p, "radius1_mm", 30) / 10.0),
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 5) / 10.0),
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 20) / 10.0));
                    break;
 
                case "Biconvex":
                    typeId = "Biconvex"; templateFile = "bikonvex.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("radius1", ParamNum(p, "radius1_mm", 30) / 10.0),
                        new FX64_Parameter("radius2", ParamNum(p, "radius2_mm", 30) / 10.0),
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 5) / 10.0),
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 20) / 10.0));
                    break;
 
                case "Concave":
                    typeId = "Concave"; templateFile = "Konkav.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("radius1", ParamNum(p, "radius1_mm", 30) / 10.0),
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 5) / 10.0),
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 20) / 10.0));
                    break;
 
                case "Biconcave":
                    typeId = "Biconcave"; templateFile = "bikonkav.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("radius1", ParamNum(p, "radius1_mm", 30) / 10.0),
                        new FX64_Parameter("radius2", ParamNum(p, "radius2_mm", 30) / 10.0),
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 5) / 10.0),
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 20) / 10.0));
                    break;
 
                case "Meniscus":
                    typeId = "Meniscus"; templateFile = "meniskus.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("radius1", ParamNum(p, "radius1_mm", 30) / 10.0),
                        new FX64_Parameter("radius2", ParamNum(p, "radius2_mm", 40) / 10.0),
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 5) / 10.0),
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 20) / 10.0));
                    break;
 
                // The prism angle is converted to radians: the default 60 degrees becomes about
                // 1.0472.
                case "Prism":
                    typeId = "Prism"; templateFile = "prism.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("length", ParamNum(p, "length_mm", 10) / 10.0),
                        new FX64_Parameter("width", ParamNum(p, "width_mm", 10) / 10.0),
                        new FX64_Parameter("angle", ParamNum(p, "angle_deg", 60) * Math.PI / 180.0));
                    // Resolved here as well as after the switch; unknown names stay as sent.
                    glass = FX64_Utility.GetGlassByName(glass)?.Name ?? glass;
                    break;
 
                case "Parabola":
                    typeId = "Parabola"; templateFile = "Parabel.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("VDia", ParamNum(p, "hole_diameter_mm", 0) / 10.0),
                        new FX64_Parameter("CA", ParamNum(p, "aperture_mm", 20) / 10.0),
                        new FX64_Parameter("Focus", ParamNum(p, "focal_length_mm", 10) / 10.0));
                    // Parabolic reflectors are always mirrors, whatever glass the request named.
                    glass = "Mirror";
                    break;
 
                case "RoundLightSource":
                    typeId = "LS_Template_round"; templateFile = "CustomLightSource_round.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 1) / 10.0),
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 0.5) / 10.0));
                    // Light sources are made of Air regardless of the request.
                    glass = "Air";
                    break;
 
                case "RectLightSource":
                    typeId = "LS_Template_rect"; templateFile = "CustomLightSource_rect.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("depth", ParamNum(p, "thickness_mm", 0.5) / 10.0),
                        new FX64_Parameter("width",  ParamNum(p, "width_mm",  1) / 10.0),
                        new FX64_Parameter("height", ParamNum(p, "height_mm", 1) / 10.0));
                    glass = "Air";
                    break;

                case "Detector":
                    // Width and height come first in the set; the detector adjustment after
                    // creation reads them by position.
                    typeId = "LS_DetectorPlanar"; templateFile = "Detector.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("width", ParamNum(p, "width_mm", 20) / 10.0),
                        new FX64_Parameter("height", ParamNum(p, "height_mm", 20) / 10.0));
                    // Detectors are Air regardless of the request.
                    glass = "Air";
                    break;
 
                case "Convex_Cylinder":
                    typeId = "Convex_Cylinder"; templateFile = "Konvex_zylinder.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("radius1", ParamNum(p, "radius1_mm", 30) / 10.0),
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 5) / 10.0),
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 20) / 10.0),
                        new FX64_Parameter("width", ParamNum(p, "width_mm", 20) / 10.0));
                    break;
 
                case "Biconvex_Cylinder":
                    typeId = "Biconvex_Cylinder"; templateFile = "bikonvex_zylinder.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("radius1", ParamNum(p, "radius1_mm", 30) / 10.0),
                        new FX64_Parameter("radius2", ParamNum(p, "radius2_mm", 30) / 10.0),
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 5) / 10.0),
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 20) / 10.0),
                        new FX64_Parameter("width", ParamNum(p, "width_mm", 20) / 10.0));
                    break;
 
                case "Concave_Cylinder":
                    typeId = "Concave_Cylinder"; templateFile = "Konkav_zylinder.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("radius1", ParamNum(p, "radius1_mm", 30) / 10.0),
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 5) / 10.0),
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 20) / 10.0),
                        new FX64_Parameter("width", ParamNum(p, "width_mm", 20) / 10.0));
                    break;
 
                case "Biconcave_Cylinder":
                    typeId = "Biconcave_Cylinder"; templateFile = "bikonkav_zylinder.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("radius1", ParamNum(p, "radius1_mm", 30) / 10.0),
                        new FX64_Parameter("radius2", ParamNum(p, "radius2_mm", 30) / 10.0),
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 5) / 10.0),
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 20) / 10.0),
                        new FX64_Parameter("width", ParamNum(p, "width_mm", 20) / 10.0));
                    break;
 
                case "Meniscus_Cylinder":
                    typeId = "Meniscus_Cylinder"; templateFile = "meniskus_zylinder.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("radius1", ParamNum(p, "radius1_mm", 30) / 10.0),
                        new FX64_Parameter("radius2", ParamNum(p, "radius2_mm", 40) / 10.0),
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 5) / 10.0),
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 20) / 10.0),
                        new FX64_Parameter("width", ParamNum(p, "width_mm", 20) / 10.0));
                    break;
 
                case "Plate":
                    typeId = "Plate"; templateFile = "Plate.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("distance", ParamNum(p, "thickness_mm", 3) / 10.0),
                        new FX64_Parameter("diameter", ParamNum(p, "diameter_mm", 20) / 10.0));
                    break;
 
                case "Block":
                    typeId = "Block"; templateFile = "Block.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("depth", ParamNum(p, "depth_mm", 10) / 10.0),
                        new FX64_Parameter("width", ParamNum(p, "width_mm", 10) / 10.0),
                        new FX64_Parameter("height", ParamNum(p, "height_mm", 10) / 10.0));
                    break;
 
                case "Pentaprism":
                    typeId = "Pentaprism"; templateFile = "pentaprism.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("depth", ParamNum(p, "depth_mm", 10) / 10.0),
                        new FX64_Parameter("edge", ParamNum(p, "edge_mm", 10) / 10.0));
                    // An empty or Air material is replaced by N-BK7, because a pentaprism made of
                    // air would not refract.
                    if (string.IsNullOrWhiteSpace(glass) || string.Equals(glass, "Air", StringComparison.OrdinalIgnoreCase))
                        glass = "N-BK7";

                    glass = FX64_Utility.GetGlassByName(glass)?.Name ?? glass;
                    break;
 
                case "Ellipse":
                    // The ellipse parameters in cm are D1, D2, hole diameter, clear aperture,
                    // focal length and thickness; D1, D2 and the focal length default to 50, 50
                    // and 40 mm.
                    typeId = "Ellipse"; templateFile = "ellipsoid.ipt";
                    // Either D2 or the aperture is given; the other one is derived.
                    double focalLength = ParamNum(p, "focal_length_mm", 40) / 10.0;
                    double d1 = ParamNum(p, "D1_mm", 50) / 10.0;
                    double d2 = ParamNum(p, "D2_mm", 50) / 10.0;
                    double aperture;
                    // An aperture given without D2 solves for D2. Otherwise D2 is used and the
                    // aperture derived, and if both are given they must agree.
                    bool hasAperture = p != null && p["aperture_mm"] != null;
                    if (hasAperture && p["D2_mm"] == null)
                    {
                        aperture = ParamNum(p, "aperture_mm", 0) / 10.0;
                        // When no D2 fits the aperture, the error gives the allowed aperture range
                        // converted back to mm.
                        if (!FX64_EllipseMirror.TryCenterDistance(focalLength, d1, aperture, out d2))
                        {
                            FX64_EllipseMirror.ApertureRange(focalLength, d1, out double minA, out double maxA);
                            return Err(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                "no ellipse for this aperture: aperture_mm from {0:0.###} to below {1:0.###}",
                                minA * 10.0, maxA * 10.0));
                        }
                    }
                    else
                    {
                        // With D2 known, the aperture follows from the lengths.
                        aperture = FX64_EllipseMirror.Aperture(focalLength, d1, d2);
                        // A given aperture that differs from the derived one by more than 1e-4 cm
                        // (0.001 mm) is refused as contradictory.
                        if (hasAperture
                            && Math.Abs(ParamNum(p, "aperture_mm", 0) / 10.0 - aperture) > 1e-4)
                            return Err(string.Format(
                                System.Globalization.CultureInfo.InvariantCulture,
                                "aperture_mm and D2_mm contradict each other: with these "
                                + "lengths the aperture is {0:0.####} mm; give only one of them",
                                aperture * 10.0));
                    }
                    // Every value here is already in cm, including the aperture solved above.
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("D1", d1),
                        new FX64_Parameter("D2", d2),
                        new FX64_Parameter("VDia", ParamNum(p, "hole_diameter_mm", 0) / 10.0),
                        new FX64_Parameter("CA", aperture),
                        new FX64_Parameter("F1", focalLength),
                        new FX64_Parameter("Thickness", ParamNum(p, "thickness_mm", 3) / 10.0));
                    // Elliptical reflectors are always mirrors.
                    glass = "Mirror";
                    break;
 
                case "OffAxisParabola":
                    typeId = "OffAxisParabola"; templateFile = "OffAxisReflector.ipt";
                    // The tilt defaults to 45 degrees, about 0.7854 rad.
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("A_", ParamNum(p, "parabola_param_mm", 10) / 10.0),
                        new FX64_Parameter("PFL", ParamNum(p, "parent_focal_length_mm", 50) / 10.0),
                        new FX64_Parameter("Y_Offset", ParamNum(p, "y_offset_mm", 0) / 10.0),
                        new FX64_Parameter("Diameter", ParamNum(p, "diameter_mm", 20) / 10.0),
                        new FX64_Parameter("Angle", ParamNum(p, "tilt_deg", 45) * Math.PI / 180.0));
                    glass = "Mirror";
                    break;
 
                case "Grating":
                    typeId = "Grating"; templateFile = "Grating.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("width", ParamNum(p, "width_mm", 20) / 10.0),
                        new FX64_Parameter("height", ParamNum(p, "height_mm", 20) / 10.0));
                    break;

                case "XCube":
                    // This template is an assembly, so the creation step below builds it as a
                    // sub-assembly.
                    typeId = "XCube"; templateFile = @"XCube\XCube.iam";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("edgelength", ParamNum(p, "edgelength_mm", 10) / 10.0),
                        new FX64_Parameter("height", ParamNum(p, "height_mm", 10) / 10.0));
                    break;
 
                case "AsphericConvex":
                    typeId = "Asphere_simple_convex"; templateFile = "Simple Asphere.ipt";
                    // The refractive index is a plain number, so it is not scaled; it defaults to
                    // 1.5.
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("RefractiveIndex",
                            p != null && p["refractive_index"] != null ? (double)p["refractive_index"] : 1.5),
                        new FX64_Parameter("BFL", ParamNum(p, "bfl_mm", 50) / 10.0),
                        new FX64_Parameter("Aperture", ParamNum(p, "aperture_mm", 20) / 10.0));
                    break;

                case "AsphericBiconvex":
                    typeId = "Asphere_simple_biconvex"; templateFile = "Biconvex Asphere.ipt";
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("RefractiveIndex",
                            p != null && p["refractive_index"] != null ? (double)p["refractive_index"] : 1.5),
                        new FX64_Parameter("BFL", ParamNum(p, "bfl_mm", 50) / 10.0),
                        new FX64_Parameter("Aperture", ParamNum(p, "aperture_mm", 20) / 10.0));
                    break;

                case "LensArray":
                {
                    // One cell size drives both the column and the row spacing, so the lens grid
                    // is square.
                    typeId = "LensArray_Rect"; templateFile = "LensArray_Rect.ipt";
                    double cell = ParamNum(p, "cell_size_mm", 3) / 10.0;
                    controlParams = new FX64_ParameterSet(
                        new FX64_Parameter("depth", ParamNum(p, "depth_mm", 3) / 10.0),
                        new FX64_Parameter("width", ParamNum(p, "width_mm", 20) / 10.0),
                        new FX64_Parameter("height", ParamNum(p, "height_mm", 20) / 10.0),
                        new FX64_Parameter("LensColumnOffset", cell),
                        new FX64_Parameter("LensRowOffset", cell),
                        new FX64_Parameter("LensRadius", ParamNum(p, "lens_radius_mm", 5) / 10.0));
                    break;
                }

                case "DetectorSpherical":
                    typeId = "LS_DetectorSpherical"; templateFile = "DetectorSpherical.ipt";
                    // This template has no driving parameters.
                    controlParams = new FX64_ParameterSet(); // no params
                    glass = "Air";
                    break;
 
                case "SunLightSource":
                    typeId = "SunLightSource"; templateFile = "Sun_Basefile.ipt";
                    controlParams = new FX64_ParameterSet(); // no params - sun parameters are attributes
                    // "-" marks a component without optical material.
                    glass = "-";
                    break;

                case "ImageLightSource":
                    typeId = "ImageSource"; templateFile = "ImageLightSource.ipt";
                    // Replaced below by the image light source settings.
                    controlParams = new FX64_ParameterSet();  // replaced by the image settings below
                    glass = "Air";
                    break;

                case "IESLightSource":
                    typeId = "IESLightSource"; templateFile = "IES_Basefile.ipt";
                    // Shape and divergence come from the .ies file itself.
                    controlParams = new FX64_ParameterSet();
                    glass = "Air";
                    break;
 
                default:
                    // Unknown types end the request here, before any template file is touched.
                    return Err("unknown type '" + type +
                               "'. Valid: Convex, Biconvex, Concave, Biconcave, Meniscus, Prism, " +
                               "Parabola, Convex_Cylinder, Biconvex_Cylinder, Concave_Cylinder, " +
                               "Biconcave_Cylinder, Meniscus_Cylinder, Plate, Block, Pentaprism, Ellipse, " +
                               "OffAxisParabola, Grating, XCube, AsphericConvex, AsphericBiconvex, LensArray, RoundLightSource, RectLightSource, ImageLightSource, IESLightSource, Detector, DetectorSpherical, SunLightSource, Iris");
            }

            // Normally the plain parameter set; the image light source swaps in its own settings
            // object.
            FX64_IControlParameters occurrenceParams = controlParams;
            if (type == "ImageLightSource")
            {
                // Here the top-level image_path wins, and params is consulted only when it is
                // empty.
                string imagePath = S(json, "image_path", "");
                if (string.IsNullOrEmpty(imagePath) && p != null && p["image_path"] != null)
                    imagePath = (string)p["image_path"];

                // The image must exist before the light source is created.
                if (string.IsNullOrWhiteSpace(imagePath) || !System.IO.File.Exists(imagePath))
                    return Err("ImageLightSource requires an existing 'image_path' (top-level or in params)");

                // The nested initializers set Value on the existing width and height members
                // instead of replacing them; the sizes default to 20 mm, passed as 2.0 cm.
                occurrenceParams = new FX64_ImageLightSource
                {
                    txtWidth  = { Value = ParamNum(p, "width_mm",  20) / 10.0 },
                    txtHeight = { Value = ParamNum(p, "height_mm", 20) / 10.0 },
                    SelectedImagePath = imagePath
                };
            }
 
            // The template must exist in the add-in's template folder; otherwise the request ends
            // before anything is created.
            templatePath = System.IO.Path.Combine(FX64_Utility.TemplateFolder, templateFile);
            if (!System.IO.File.Exists(templatePath))
                return Err("template not found: " + templateFile);
 
            // Resolve glass name to its exact case; "Mirror" or unknown names stay as they are.
            if (glass != "Mirror")
                glass = FX64_Utility.GetGlassByName(glass)?.Name ?? glass;
 
            // ----- COATING -----
            OpticData.FX64_Coating coating = null;
            // Same coating rules as for imported parts: a named catalogue coating, else a simple
            // one from coating_r and coating_a. Only CreateNewOccurrence receives it, so XCube and
            // IES light sources get none.
            string coatingName = S(json, "coating", "");
            if (!string.IsNullOrEmpty(coatingName))
            {
                coating = FX64_Utility.Coatings?.FirstOrDefault(
                    c => string.Equals(c.CoatingName, coatingName, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                // Simple coating from reflectance and absorption
                double reflectance = Num(json, "coating_r", -1);
                double absorption  = Num(json, "coating_a", 0);
                if (reflectance >= 0)
                    coating = new OpticData.FX64_Coating(reflectance, absorption);
            }
 
            // Same rotation composition and translation as the other branches, shared by every
            // template type and the IES light source.
            TransientGeometry tgMain = FX64_Utility.InvApp.TransientGeometry;
            Inventor.Point origin2 = tgMain.CreatePoint(0, 0, 0);
            Matrix mtx2 = tgMain.CreateMatrix(); mtx2.SetToRotation(lsRz, tgMain.CreateVector(1, 0, 0), origin2);
            Matrix matY2 = tgMain.CreateMatrix(); matY2.SetToRotation(lsRx, tgMain.CreateVector(0, 1, 0), origin2); // Rotation
            Matrix matZ2 = tgMain.CreateMatrix(); matZ2.SetToRotation(lsRy, tgMain.CreateVector(0, 0, 1), origin2);  // Yaw
            Matrix transform2 = tgMain.CreateMatrix();
            transform2.MultiplyBy(mtx2);
            transform2.MultiplyBy(matY2);
            transform2.MultiplyBy(matZ2);
            transform2.SetTranslation(tgMain.CreateVector(lsZ, lsX, lsY), false);
 
            // ----- IES LIGHT SOURCE -----
            ComponentOccurrence created2 = null;
            // IES light sources are created by the IES reader rather than by CreateNewOccurrence,
            // and then get a ray count attribute.
            if (type == "IESLightSource")
            {
                // The top-level ies_file wins; params is consulted only when it is empty.
                string iesRef = S(json, "ies_file", "");
                if (string.IsNullOrEmpty(iesRef) && p != null && p["ies_file"] != null)
                    iesRef = (string)p["ies_file"];
                if (string.IsNullOrWhiteSpace(iesRef))
                    return Err("IESLightSource requires 'ies_file' (file name in the IES folder or full path)");
 
                // Resolve full path
                string iesPath = iesRef;
                // Relative names are resolved against the configured IES folder, or "Data\IES"
                // beside the add-in when that setting is empty or missing. ".ies" is appended only
                // when the bare name does not exist and lacks the extension: "lamp1" becomes
                // "<folder>\lamp1.ies".
                if (!System.IO.Path.IsPathRooted(iesPath))
                {
                    string iesFolder = new AppSettings().Settings.IESFolder;
                    if (string.IsNullOrEmpty(iesFolder) || !Directory.Exists(iesFolder))
                        iesFolder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(
                            System.Reflection.Assembly.GetExecutingAssembly().Location), @"Data\IES");
                    iesPath = System.IO.Path.Combine(iesFolder, iesRef);
                    if (!System.IO.File.Exists(iesPath) && !iesRef.EndsWith(".ies", StringComparison.OrdinalIgnoreCase))
                        iesPath += ".ies";
                }
                if (!System.IO.File.Exists(iesPath))
                    return Err("IES file not found: " + iesPath);
 
                FX64_Spectrum iesSpectrum;
                // Mono light gets a one-line spectrum named after the wavelength, "532 nm" for
                // 532. Any earlier entry of that name is replaced so the list does not collect
                // duplicates.
                if (wavelengthNm > 0)
                {
                    // Mono light: a one-line spectrum for the requested wavelength.
                    string iesSpecName = $"{wavelengthNm} nm";
                    iesSpectrum = new FX64_Spectrum(wavelengthNm, iesSpecName);
                    FX64_Utility.MonoSpectrums.RemoveAll(s => s.Name == iesSpecName);
                    FX64_Utility.MonoSpectrums.Add(iesSpectrum);
                }
                else
                {
                    // A named spectrum is looked up ignoring case; a missing or unknown name
                    // silently falls back to the first loaded spectrum.
                    iesSpectrum = FX64_Utility.Spectrums?.FirstOrDefault(s =>
                        !string.IsNullOrEmpty(spectrum) &&
                        string.Equals(s.Name, spectrum, StringComparison.OrdinalIgnoreCase))
                        ?? FX64_Utility.Spectrums?.FirstOrDefault();
                }
                if (iesSpectrum == null)
                    return Err("no spectrum available for the IES light source");
 
                frmIES ies = new frmIES();
                // The file is read before creation so that its horizontal angles are known for the
                // plane list.
                ies.ReadIES_File(iesPath);
 
                int[] planes;
                // Explicit plane indices come from params; otherwise every horizontal angle of the
                // file is used, 0 to n - 1.
                if (p != null && p["planes"] is JsonArray pa)
                    planes = pa.Select(x => (int)x).ToArray();
                else
                    planes = Enumerable.Range(0, ies.Data.HorizontalAngles.Count).ToArray();
 
                created2 = ies.CreateLightSource(name, iesSpectrum,
                    doc.ComponentDefinition, transform2, planes, false, templatePath);
                if (created2 == null)
                    return Err("IES light source creation failed");
 
                // total_rays is read top-level first, then from params. Zero, negative or missing
                // values store 10000.
                double iesRays = Num(json, "total_rays", -1);
                if (iesRays < 0 && p != null && p["total_rays"] != null)
                    iesRays = (double)p["total_rays"];
                created2.SetAttribute("FX64_IESLightSource_RayCount", iesRays > 0 ? iesRays : 10000.0, ValueTypeEnum.kDoubleType);
            }
 
            // The IES source already exists at this point. XCube is built as a sub-assembly from
            // the plain parameter set without a coating, and every other type goes through
            // CreateNewOccurrence with its parameters and coating.
            ComponentOccurrence oComponentOcc2 = (created2 != null) ? created2
                           : (type == "XCube")
                               ? FX64_Utility.CreateNewSubAssembly(controlParams, glass, templatePath, typeId, name, transform2)
                               : FX64_Utility.CreateNewOccurrence(occurrenceParams, glass, templatePath, typeId, name, transform2, coating);

            if (oComponentOcc2 == null)
                return Err("CreateNewOccurrence returned null");

            // ----- IMAGE LIGHT SOURCE -----
            if (type == "ImageLightSource")
            {
                // Each value is read top-level first, then from params. The defaults are intensity
                // 100, no deviation and a ray multiplier of 1.
                oComponentOcc2.SetAttribute("FX64_LightSource_Intensity",
                    TopOrParam(json, p, "intensity", 100.0), ValueTypeEnum.kDoubleType);
                oComponentOcc2.SetAttribute("FX64_LightSource_DeviationX",
                    TopOrParam(json, p, "deviation_x_deg", 0.0), ValueTypeEnum.kDoubleType);
                oComponentOcc2.SetAttribute("FX64_LightSource_DeviationY",
                    TopOrParam(json, p, "deviation_y_deg", 0.0), ValueTypeEnum.kDoubleType);
                oComponentOcc2.SetAttribute("FX64_LightSource_RayMultiplier",
                    TopOrParam(json, p, "ray_multiplier", 1.0), ValueTypeEnum.kDoubleType);

                // The image source defaults to LAMBERTIAN, and anything other than LAMBERTIAN,
                // ISOTROPIC or GAUSSIAN falls back to it after upper-casing.
                string imgDirType = S(json, "direction_type", "LAMBERTIAN").ToUpperInvariant();
                if (imgDirType != "LAMBERTIAN" && imgDirType != "ISOTROPIC" && imgDirType != "GAUSSIAN")
                    imgDirType = "LAMBERTIAN";
                oComponentOcc2.SetAttribute("FX64_LightSource_DirType", imgDirType, ValueTypeEnum.kStringType);
            }

            // ----- ASPHERE CONVEX -----
            if (type == "AsphericConvex")
            {
                // Asphere geometry is regenerated after creation, from the parameters just stored
                // on the occurrence.
                FX64_AsphericConvex.RegenerateAsphere(oComponentOcc2);
            }
            // ----- ASPHERE BICONVEX -----
            else if (type == "AsphericBiconvex")
            {
                FX64_AsphericBiconvex.RegenerateAsphere(oComponentOcc2);
            }

            // ----- LIGHT SOURCE POST-CONFIGURATION -----
            if (type == "RoundLightSource" || type == "RectLightSource")
            {
                // Stored as sent, without the check the image light source applies.
                oComponentOcc2.SetAttribute("FX64_LightSource_DirType", directionType, ValueTypeEnum.kStringType);
                // Polarization is written only when params names one; see ApplyPolarization.
                ApplyPolarization(oComponentOcc2, p);

                // Cone half-angle
                double deviationDeg = Num(json, "deviation_deg", -1);
                // -1 marks "not given", so an explicit 0 is kept as a valid cone angle.
                if (deviationDeg < 0 && p != null && p["deviation_deg"] != null)
                    deviationDeg = (double)p["deviation_deg"];
                if (deviationDeg >= 0)
                {
                    // The one angle is written as the radial and both square deviations, so
                    // switching the deviation type later keeps the same cone.
                    oComponentOcc2.SetAttribute("FX64_LightSource_RadialDeviation", deviationDeg, ValueTypeEnum.kDoubleType);
                    oComponentOcc2.SetAttribute("FX64_LightSource_SquareDeviationX", deviationDeg, ValueTypeEnum.kDoubleType);
                    oComponentOcc2.SetAttribute("FX64_LightSource_SquareDeviationY", deviationDeg, ValueTypeEnum.kDoubleType);
                    oComponentOcc2.SetAttribute("FX64_LightSource_DeviationType", 1, ValueTypeEnum.kIntegerType); // radial
                    McpLog($"LightSource deviation: {deviationDeg}° (radial)");
                }
                else
                {
                    // Default: 45° radial
                    oComponentOcc2.SetAttribute("FX64_LightSource_RadialDeviation", 45.0, ValueTypeEnum.kDoubleType);
                    oComponentOcc2.SetAttribute("FX64_LightSource_SquareDeviationX", 45.0, ValueTypeEnum.kDoubleType);
                    oComponentOcc2.SetAttribute("FX64_LightSource_SquareDeviationY", 45.0, ValueTypeEnum.kDoubleType);
                    oComponentOcc2.SetAttribute("FX64_LightSource_DeviationType", 1, ValueTypeEnum.kIntegerType);
                }

                // Total ray count:
                double totalRays = Num(json, "total_rays", -1);
                if (totalRays < 0 && p != null && p["total_rays"] != null)
                    totalRays = (double)p["total_rays"];
                if (totalRays > 0)
                {
                    // The total ray count and the number of points always get the same value, here
                    // and in SetLightRays.
                    oComponentOcc2.SetAttribute("FX64_LightSource_TotalRays", totalRays, ValueTypeEnum.kDoubleType);
                    oComponentOcc2.SetAttribute("FX64_LightSource_NumberOfPoints", totalRays, ValueTypeEnum.kDoubleType);
                }
                else
                {
                    // 500 rays are stored when the request gives no positive count.
                    oComponentOcc2.SetAttribute("FX64_LightSource_TotalRays", 500.0, ValueTypeEnum.kDoubleType);
                    oComponentOcc2.SetAttribute("FX64_LightSource_NumberOfPoints", 500.0, ValueTypeEnum.kDoubleType);
                }

                // Spectrum Name
                string specName;
                // Mono light wins over a named spectrum, and a named spectrum over the first
                // loaded one. An unknown name is stored as given.
                if (wavelengthNm > 0)
                {
                    // Mono light by wavelength: a one-line spectrum named "... nm",
                    // replacing any earlier one of the same name.
                    specName = $"{wavelengthNm} nm";
                    // The earlier mono entry of the same name is removed first, so repeated calls
                    // with one wavelength leave a single entry.
                    OpticData.FX64_Spectrum monoSpec = new OpticData.FX64_Spectrum(wavelengthNm, specName);
                    FX64_Utility.MonoSpectrums.RemoveAll(s => s.Name == specName);
                    FX64_Utility.MonoSpectrums.Add(monoSpec);
                    McpLog($"Mono spectrum registered: '{specName}' ({wavelengthNm} nm), MonoSpectrums.Count={FX64_Utility.MonoSpectrums.Count}");
                }
                // Spectrum picked by name, otherwise the first available one.
                else if (!string.IsNullOrEmpty(spectrum))
                    specName = spectrum;
                else
                    specName = FX64_Utility.Spectrums?.Count > 0
                        ? FX64_Utility.Spectrums[0].Name : "";

                McpLog($"LightSource specName='{specName}' wavelengthNm={wavelengthNm}");

                // When no spectrum is loaded the name is empty and the attribute is not set.
                if (!string.IsNullOrEmpty(specName))
                    oComponentOcc2.SetAttribute("FX64_LightSource_SpectrumName", specName, ValueTypeEnum.kStringType);
            }

            // ----- SUN LIGHT SOURCE CONFIGURATION -----
            else if (type == "SunLightSource")
            {
                // NaN marks "not given", so a latitude or longitude of 0 is accepted.
                double lat = Num(json, "latitude", Double.NaN);
                if (Double.IsNaN(lat) && p != null && p["latitude"] != null)
                    lat = (double)p["latitude"];
                double lon = Num(json, "longitude", Double.NaN);
                if (Double.IsNaN(lon) && p != null && p["longitude"] != null)
                    lon = (double)p["longitude"];
                if (Double.IsNaN(lat) || Double.IsNaN(lon))
                    return Err("SunLightSource requires 'latitude' and 'longitude' (top-level or in params)");
 
                string tzId = S(json, "timezone_id", "");
                if (string.IsNullOrEmpty(tzId) && p != null && p["timezone_id"] != null)
                    tzId = (string)p["timezone_id"];
                TimeZoneInfo tz;
                // An empty or unknown time-zone id silently becomes UTC.
                try { tz = string.IsNullOrEmpty(tzId) ? TimeZoneInfo.Utc : TimeZoneInfo.FindSystemTimeZoneById(tzId); }
                catch { tz = TimeZoneInfo.Utc; }
 
                string dateStr = S(json, "date", "");
                if (string.IsNullOrEmpty(dateStr) && p != null && p["date"] != null)
                    dateStr = (string)p["date"];
                // Parsed with the invariant culture; a missing or unreadable date becomes the
                // current local time.
                DateTime date = DateTime.TryParse(dateStr, System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out DateTime d) ? d : DateTime.Now;
 
                // Unlike latitude and longitude, these values let params override the top level.
                double power = Num(json, "power_wm2", 1000.0);
                if (p != null && p["power_wm2"] != null) power = (double)p["power_wm2"];
                double interval = Num(json, "interval", 100.0);
                if (p != null && p["interval"] != null) interval = (double)p["interval"];
                double rayCountGpu = Num(json, "ray_count_gpu", 10000.0);
                if (p != null && p["ray_count_gpu"] != null) rayCountGpu = (double)p["ray_count_gpu"];
                // Read only from the top level; a missing value means no light rendering.
                bool lightRendering = json["light_rendering"] != null && (bool)json["light_rendering"];
                // The default spectrum name applies unless the top level or params names another;
                // params wins.
                string spectrumName = S(json, "spectrum", "CIE ralnedexnt D65");
                if (p != null && p["spectrum"] != null) spectrumName = (string)p["spectrum"];

                // A fresh id per sun source; RemoveComponent later reads it to delete the
                // sun-course graphics that carry it in their name.
                oComponentOcc2.SetAttribute("FX64_LightSource_GUID", Guid.NewGuid().ToString(), ValueTypeEnum.kStringType);
                // Numbers are stored as invariant-culture strings so that a locale with decimal
                // commas does not change how they read back; the GPU ray count is stored as a
                // double.
                oComponentOcc2.SetAttribute("Power", power.ToString(System.Globalization.CultureInfo.InvariantCulture), ValueTypeEnum.kStringType);
                oComponentOcc2.SetAttribute("Interval", interval.ToString(System.Globalization.CultureInfo.InvariantCulture), ValueTypeEnum.kStringType);
                oComponentOcc2.SetAttribute("RayCountGPU", rayCountGpu, ValueTypeEnum.kDoubleType);
                oComponentOcc2.SetAttribute("Latitude", lat.ToString(System.Globalization.CultureInfo.InvariantCulture), ValueTypeEnum.kStringType);
                oComponentOcc2.SetAttribute("Longitude", lon.ToString(System.Globalization.CultureInfo.InvariantCulture), ValueTypeEnum.kStringType);
                oComponentOcc2.SetAttribute("TimeZoneId", tz.Id, ValueTypeEnum.kStringType);
                // The date is stored as a ticks string and the time-zone id separately, so both
                // are needed to rebuild the moment.
                oComponentOcc2.SetAttribute("Date", date.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture), ValueTypeEnum.kStringType);
                oComponentOcc2.SetAttribute("LightRendering", lightRendering.ToString(), ValueTypeEnum.kStringType);
                oComponentOcc2.SetAttribute("FX64_LightSource_SpectrumName", spectrumName, ValueTypeEnum.kStringType);
                oComponentOcc2.SetAttribute("FX64_LightSource_Type", "Sun", ValueTypeEnum.kStringType);

                // The sun angles for this moment become the assembly user parameters Azimuth and
                // Inclination. Value and AddByValue take radians while the units argument sets
                // degrees for display, so an azimuth of 180 is stored as pi.
                FX64_LightSourceSun.CalculateSunAngles(date, tz, lat, lon, out double azimuth, out double inclination);
                UserParameters up = doc.ComponentDefinition.Parameters.UserParameters;
                bool hasAz = false, hasIn = false;
                // Scans for the two parameters ignoring case, so existing ones are updated instead
                // of added a second time.
                foreach (UserParameter upParam in up)
                {
                    if (string.Equals(upParam.Name, "Azimuth", StringComparison.OrdinalIgnoreCase)) hasAz = true;
                    else if (string.Equals(upParam.Name, "Inclination", StringComparison.OrdinalIgnoreCase)) hasIn = true;
                }
                if (hasAz) up["Azimuth"].Value = azimuth * (Math.PI / 180.0);
                else up.AddByValue("Azimuth", azimuth * (Math.PI / 180.0), UnitsTypeEnum.kDegreeAngleUnits);
                if (hasIn) up["Inclination"].Value = inclination * (Math.PI / 180.0);
                else up.AddByValue("Inclination", inclination * (Math.PI / 180.0), UnitsTypeEnum.kDegreeAngleUnits);

                McpLog($"SunLightSource: lat={lat} long={lon} tz={tz.Id} date={date:O} rays={rayCountGpu} azimuth={azimuth:F2} inclination={inclination:F2}");
            }
            // -- Detector --
            if (type == "Detector" && controlParams.ControlParameters.Count >= 2)
                FX64_DetectorPlanar.AdjustImage(oComponentOcc2,
                    controlParams.ControlParameters[0], controlParams.ControlParameters[1]);
 
            // Updating and fitting happens once for every template type, after the type-specific
            // attributes above are written.
            doc.Update2(true);
            FX64_Utility.InvApp.ActiveView?.Update();
            // Fit the view to ALL components, not just the new one.
            FX64_Utility.InvApp.ActiveView?.Fit(true);
 
            // The reply carries the internal type id, not the requested type: "Detector" comes
            // back as "LS_DetectorPlanar".
            return $"{{\"name\":{J(oComponentOcc2.Name)},\"type\":{J(typeId)}}}";
        }

        // ---------------------------- Remove Component ------------------------------------
        private static string RemoveComponent(string occName)
        {
            // Removal works by name within the active assembly's top-level occurrences.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            // Only the first occurrence whose name matches, ignoring case, is removed.
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                if (!string.Equals(occ.Name, occName, StringComparison.OrdinalIgnoreCase))
                    continue;

                // A sun light source owns a 'FX64_LambdaSpectSunLightCourse_<GUID>' graphics set
                // that is not deleted with the component. Read the GUID before deleting.
                string openedCourseGuid = null;
                try
                {
                    // Any failure while reading the attribute is ignored and leaves no id, so an
                    // ordinary component is simply deleted.
                    if (occ.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes")
                        && ((AttributeSet)occ.AttributeSets["FX64_Optic_Attributes"])
                            .get_NameIsUsed("FX64_LightSource_GUID"))
                        openedCourseGuid = ((AttributeSet)occ.AttributeSets["FX64_Optic_Attributes"])
                            .get_Item("FX64_LightSource_GUID").Value.ToString();
                }
                catch { }

                // The deletion is one undo step; a failure aborts it and goes on to OnMain.
                Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction((_Document)doc, "LS Remove Component");
                try
                {
                    occ.Delete();
                    trans.End();
                }
                catch
                {
                    trans.Abort();
                    throw;
                }

                // Both the graphics data set and the client graphics carry the same name; each
                // deletion is tried on its own and ignored if missing.
                if (!string.IsNullOrEmpty(openedCourseGuid))
                {
                    string graphicsName = "FX64_LambdaSpectSunLightCourse_" + openedCourseGuid;
                    try { doc.GraphicsDataSetsCollection[graphicsName].Delete(); } catch { }
                    try { doc.ComponentDefinition.ClientGraphicsCollection[graphicsName].Delete(); } catch { }
                    FX64_Utility.InvApp.ActiveView?.Update();
                }

                // The loop returns after the first match, so the remaining occurrences are not
                // examined.
                return "{\"deleted\":true}";
            }

            // A name that is not found still gets status 200, with deleted false and an error
            // text.
            return "{\"deleted\":false,\"error\":\"component not found\"}";
        }

        // Delete every FX64_LambdaSpectSunLightCourse_<GUID> graphics set, with or without an attached component.
        // Returns the number removed.

        private static string CleanOrphanedSunArcs()
        {
            // Works on the assembly's own client graphics, so other documents are refused.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) 
                return Err("no active assembly");

            int removed = 0;
            try
            {
                // The ids are collected first, because deleting inside the enumeration would
                // change the collection being walked.
                List<string> ids = new List<string>();
                foreach (ClientGraphics cg in doc.ComponentDefinition.ClientGraphicsCollection)
                {
                    if (cg.ClientId.StartsWith("FX64_LambdaSpectSunLightCourse_", StringComparison.OrdinalIgnoreCase))
                        ids.Add(cg.ClientId);
                }

                foreach (string id in ids)
                {
                    try
                    {
                        // Only removed client graphics are counted; the matching data sets are
                        // deleted separately and not counted.
                        doc.ComponentDefinition.ClientGraphicsCollection[id].Delete();
                        removed++;
                    }
                    catch { }
                    try
                    {
                        doc.GraphicsDataSetsCollection[id].Delete();
                    }
                    catch { }
                }

                FX64_Utility.InvApp.ActiveView?.Update();
            }
            catch (Exception ex)
            {
                // The full exception text is returned, stack trace included.
                return Err("CleanOrphanedSunArcs: " + ex.ToString());
            }

            return $"{{\"removed\":{removed}}}";
        }

        // ---------- HIDE WORK FEATURES -----------
        // Hides (does not delete) the work planes, axes, points and sketches of a part.
        private static string HideWorkFeatures(string occName)
        {
            // The part is found through the active assembly, so an assembly must be open.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) 
                return Err("no active assembly");

            ComponentOccurrence target = null;
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                if (string.Equals(occ.Name, occName, StringComparison.OrdinalIgnoreCase))
                {
                    target = occ; break; 
                }
            }
            if (target == null) return Err("component not found: " + occName);

            // Work features belong to a part definition; sub-assemblies are refused.
            PartComponentDefinition def = target.Definition as PartComponentDefinition;
            if (def == null)
                return Err("target is not a part occurrence - work-feature hiding only supports parts");

            // Only items that were visible are counted, so a second call right after the first
            // returns 0.
            int hidden = 0;
            foreach (WorkPlane wp in def.WorkPlanes)
            { 
                if (wp.Visible) { wp.Visible = false; hidden++; } 
            }
            foreach (WorkAxis wa in def.WorkAxes)
            { 
                if (wa.Visible) { wa.Visible = false; hidden++; } 
            }
            foreach (WorkPoint wpt in def.WorkPoints)
            { 
                if (wpt.Visible) { wpt.Visible = false; hidden++; } 
            }
            // Sketches carrying images stay visible.
            foreach (PlanarSketch ps in def.Sketches)
            {
                if (ps.Visible && ps.SketchImages.Count == 0)
                {
                    ps.Visible = false;
                    hidden++;
                }
            }
            // 3D sketches are hidden as well, with no image exception.
            foreach (Sketch3D s3 in def.Sketches3D)
            {
                if (s3.Visible) { 
                    s3.Visible = false; 
                    hidden++; 
                }
            }
            FX64_Utility.InvApp.ActiveView?.Update();

            return $"{{\"hidden\":{hidden}}}";
        }

        /// <summary>
        /// Shows or hides every 2D and 3D sketch of one part occurrence. Unlike HideWorkFeatures,
        /// sketches holding images are switched too.
        /// </summary>
        private static string SetSketchesVisible(string occName, string body)
        {
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            ComponentOccurrence target = null;
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                if (string.Equals(occ.Name, occName, StringComparison.OrdinalIgnoreCase))
                {
                    target = occ;
                    break;
                }        
            }
            if (target == null) return Err("component not found: " + occName);

            PartComponentDefinition def = target.Definition as PartComponentDefinition;
            if (def == null)
                return Err("target is not a part occurrence");

            // The body is parsed only after the lookups, so a missing component is reported before
            // a bad body.
            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            // A missing "visible" means true.
            bool visible = json["visible"] != null ? (bool)json["visible"] : true;

            // Counts only sketches whose visibility actually changed.
            int changed = 0;
            foreach (PlanarSketch ps in def.Sketches)
            {
                if (ps.Visible != visible) 
                { 
                    ps.Visible = visible; 
                    changed++; 
                }
            } 
            foreach (Sketch3D s3 in def.Sketches3D)
            { 
                if (s3.Visible != visible) 
                { 
                    s3.Visible = visible; 
                    changed++; 
                }
            }
            FX64_Utility.InvApp.ActiveView?.Update();

            return $"{{\"changed\":{changed},\"visible\":{(visible ? "true" : "false")}}}";
        }

        // ------ COMPONENT BOUNDS -------
        private static string GetComponentBounds(string occName)
        {
            // The component is looked up in the active assembly.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            ComponentOccurrence target = null;
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                if (string.Equals(occ.Name, occName, StringComparison.OrdinalIgnoreCase))
                { 
                    target = occ; 
                    break; 
                }
            }
            if (target == null) return Err("component not found: " + occName);

            // Range box is Inventor's own bounding box of the whole occurrence, in cm.
            Box box = target.RangeBox;
            Inventor.Point min = box.MinPoint;
            Inventor.Point max = box.MaxPoint;

            // Axes are swapped and cm become mm. A box from (0, 1, 2) to (1, 3, 5) cm gives min x
            // = 10, y = 20, z = 0 and max 30, 50, 10 mm, and sizes 20, 30, 10.
            double mcpMinX = min.Y * 10, mcpMinY = min.Z * 10, mcpMinZ = min.X * 10;
            double mcpMaxX = max.Y * 10, mcpMaxY = max.Z * 10, mcpMaxZ = max.X * 10;

            // Min and Max keep each axis in order whatever corner order the box reports.
            return "{" +
                $"\"min\":{{\"x\":{F(Math.Min(mcpMinX,mcpMaxX),"F3")},\"y\":{F(Math.Min(mcpMinY,mcpMaxY),"F3")},\"z\":{F(Math.Min(mcpMinZ,mcpMaxZ),"F3")}}}," +
                $"\"max\":{{\"x\":{F(Math.Max(mcpMinX,mcpMaxX),"F3")},\"y\":{F(Math.Max(mcpMinY,mcpMaxY),"F3")},\"z\":{F(Math.Max(mcpMinZ,mcpMaxZ),"F3")}}}," +
                $"\"size\":{{\"x\":{F(Math.Abs(mcpMaxX-mcpMinX),"F3")},\"y\":{F(Math.Abs(mcpMaxY-mcpMinY),"F3")},\"z\":{F(Math.Abs(mcpMaxZ-mcpMinZ),"F3")}}}" +
            "}";
        }

        /// <summary>
        /// Reports the direction of the part's local +X axis in both axis conventions.
        /// </summary>
        private static string GetComponentAxis(string occName)
        {
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            ComponentOccurrence target = null;
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                if (string.Equals(occ.Name, occName, StringComparison.OrdinalIgnoreCase))
                {
                    target = occ;
                    break;
                }
            }
            if (target == null) return Err("component not found: " + occName);

            // First column of the 4x4 transform: the component's local +X axis in world coordinates.
            double[] data = new double[16];
            // The data comes row by row, so indices 0, 4 and 8 are the first column and 3, 7 and
            // 11 the translation, which HeliostatAim reads the same way.
            target.Transformation.GetMatrixData(ref data);
            // For an unrotated part this is (1, 0, 0), which the MCP swap reports as (0, 0, 1).
            double invX = data[0], invY = data[4], invZ = data[8];
            // MCP X = Inventor Y, MCP Y = Inventor Z, MCP Z = Inventor X.
            double mcpX = invY, mcpY = invZ, mcpZ = invX;

            // Six decimals, because these are unit-vector components rather than positions.
            return "{" +
                $"\"inventor_axis\":{{\"x\":{F(invX,"F6")},\"y\":{F(invY,"F6")},\"z\":{F(invZ,"F6")}}}," +
                $"\"mcp_axis\":{{\"x\":{F(mcpX,"F6")},\"y\":{F(mcpY,"F6")},\"z\":{F(mcpZ,"F6")}}}"
            + "}";
        }

        /// <summary>
        /// Constrains a part to rotate about its Z axis (user parameter dRotation) while
        /// floating along Z by dFloatAmplitude * sin(dRotation * dFloatCycles).
        /// </summary>
        private static string AddRotationFloatRig(string occName, string body)
        {
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            ComponentOccurrence target = null;
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                if (string.Equals(occ.Name, occName, StringComparison.OrdinalIgnoreCase))
                {
                    target = occ; break;
                }
            }
            if (target == null) return Err("component not found: " + occName);
            PartComponentDefinition def = target.Definition as PartComponentDefinition;
            if (def == null)
                return Err("target is not a part occurrence");

            // The body is optional; an empty one uses the defaults of 15 mm amplitude and 1 cycle.
            JsonObject json = null;
            if (!string.IsNullOrWhiteSpace(body))
            {
                try { json = (JsonObject)JsonNode.Parse(body); }
                catch { return Err("invalid JSON body"); }
            }

            double amplitudeMm = Num(json, "amplitude_mm", 15.0);
            double cycles = Num(json, "cycles", 1.0);

            AssemblyComponentDefinition compDef = doc.ComponentDefinition;
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(
                (_Document)doc, "LS Rotation/Float Rig");
            // Names the stage in progress, so a failure reply says which step broke.
            string step = "start";
            try
            {
                // Ungrounded so that the constraints added below can move the part.
                step = "ground";    target.Grounded = false;
                // Proxies give the part's own Z axis and XZ and XY planes in assembly space, as
                // the constraints need.
                step = "proxy-zaxis"; target.CreateGeometryProxy(def.WorkAxes["Z Axis"], out object axProxy);
                step = "proxy-xzplane"; target.CreateGeometryProxy(def.WorkPlanes["XZ Plane"], out object xzProxy);
                step = "proxy-xyplane"; target.CreateGeometryProxy(def.WorkPlanes["XY Plane"], out object xyProxy);
                UserParameters up = compDef.Parameters.UserParameters;
                // Returns an existing parameter unchanged. A repeated call therefore keeps the
                // earlier amplitude and cycles; amplitude_mm and cycles only seed new parameters.
                UserParameter GetOrAdd(string name, string expr, UnitsTypeEnum units)
                {
                    foreach (UserParameter existing in up)
                        if (string.Equals(existing.Name, name, StringComparison.OrdinalIgnoreCase))
                            return existing;
                    return up.AddByExpression(name, expr, units);
                }
                step = "param-dRotation";    GetOrAdd("dRotation", "0 deg", UnitsTypeEnum.kDegreeAngleUnits);
                // F3 in the invariant culture keeps the decimal point: 15 becomes "15.000 mm".
                step = "param-dFloatAmplitude"; GetOrAdd("dFloatAmplitude", F(amplitudeMm, "F3") + " mm", UnitsTypeEnum.kMillimeterLengthUnits);
                step = "param-dFloatCycles"; GetOrAdd("dFloatCycles", F(cycles, "F3") + " ul", UnitsTypeEnum.kUnitlessUnits);
                // With 15 mm and 1 cycle, dRotation 90 deg gives an offset of 15 mm and 180 deg
                // gives 0.
                step = "param-dFloatOffset"; UserParameter floatParam = GetOrAdd("dFloatOffset", "dFloatAmplitude * sin(dRotation * dFloatCycles)", UnitsTypeEnum.kMillimeterLengthUnits);
                // The formula is assigned again so that an existing dFloatOffset is also driven by
                // it.
                step = "param-dFloatOffset-expr";   floatParam.Expression = "dFloatAmplitude * sin(dRotation * dFloatCycles)";

                // Z-axis/Z-axis Mate - axis lock
                step = "mate-zaxis";
                // Mating the part's Z axis to the assembly's Z axis leaves rotation about it and
                // sliding along it free.
                compDef.Constraints.AddMateConstraint(
                    axProxy, compDef.WorkAxes["Z Axis"], 0.0,
                    InferredTypeEnum.kNoInference,
                    InferredTypeEnum.kNoInference);

                step = "angle-constraint";
                // The directed angle between the XZ planes is tied to dRotation, which turns the
                // part about the locked axis.
                AngleConstraint angleConstraint = compDef.Constraints.AddAngleConstraint(
                    xzProxy, compDef.WorkPlanes["XZ Plane"], 0.0,
                    AngleConstraintSolutionTypeEnum.kDirectedSolution);
                step = "angle-expr";    angleConstraint.Angle.Expression = "dRotation";

                step = "flush-constraint";
                // The offset between the XY planes is tied to dFloatOffset, which lifts the part
                // along the axis as it turns.
                FlushConstraint flushConstraint = compDef.Constraints.AddFlushConstraint(
                    xyProxy, compDef.WorkPlanes["XY Plane"], 0.0);

                step = "flush-expr";    flushConstraint.Offset.Expression = "dFloatOffset";

                // The update runs before the commit, so a failing rebuild is rolled back together
                // with the parameters, the constraints and the ungrounding.
                step = "update";    doc.Update2(true);
                step = "commit";   trans.End();
            }
            catch (Exception ex)
            {
                trans.Abort();
                return Err($"AddRotationFloatRig[{step}]: {ex.ToString()}");
            }

            FX64_Utility.InvApp.ActiveView?.Update();

            // The reply names the parameters, which clients then drive with POST
            // /assembly/parameter.
            return "{\"ok\":true,\"rotation_param\":\"dRotation\",\"float_param\":\"dFloatOffset\"," +
                   "\"amplitude_param\":\"dFloatAmplitude\",\"cycles_param\":\"dFloatCycles\"}";
        }

        // ---------- SET PARAMETER ------------
        private static string SetAssemblyParameter(string body)
        {
            // Changes a user parameter of the active assembly.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            string paramName = S(json, "name", "");
            string expression = S(json, "expression", "");
            if (string.IsNullOrWhiteSpace(paramName) || string.IsNullOrWhiteSpace(expression))
                return Err("SetAssemblyParameter requires 'name' and 'expression'");

            UserParameter target = null;
            // Only user parameters are searched, ignoring case; model and reference parameters
            // cannot be set here.
            foreach (UserParameter up in doc.ComponentDefinition.Parameters.UserParameters)
            {
                if (string.Equals(up.Name, paramName, StringComparison.OrdinalIgnoreCase))
                {
                    target = up; 
                    break; 
                }
            }
            if (target == null)
                return Err("user parameter not found: " + paramName);

            try
            {
                // The expression uses Inventor's syntax with units, such as "45 deg" or "20 mm".
                target.Expression = expression;
                doc.Update2(true);
                FX64_Utility.InvApp.ActiveView?.Update();
                // value_db is the internal value: "45 deg" reads back as about 0.7853981634
                // (radians) and "20 mm" as 2 (cm).
                return $"{{\"ok\":true,\"name\":{J(paramName)},\"value_db\":{F((double)target.Value, "G10")}}}";
            }
            catch (Exception ex)
            {
                return Err("SetAssemblyParameter: " + ex.Message);
            }
        }

        /// <summary>
        /// Apply light polarization from the optional "polarization" /
        /// "polarization_angle_deg" / "polarization_degree" parameters.
        /// A no-op when the request names no polarization.
        /// </summary>
        private static void ApplyPolarization(ComponentOccurrence source, JsonObject p)
        {
            // Without "polarization" in params the source is left as it is.
            if (p == null || p["polarization"] == null) return;
            // The angle defaults to 0 and the degree to 1.0 when params gives only the type.
            FX64_Polarization.WriteSource(source, new FX64_Polarization.Source
            {
                Type   = (string)p["polarization"],
                Angle  = p["polarization_angle_deg"] != null
                    ? (double)p["polarization_angle_deg"] : 0.0,
                Degree = p["polarization_degree"] != null
                    ? (double)p["polarization_degree"] : 1.0
            });
        }

        // ---------- VISUALISATION ----------
        /// <summary>
        /// Saves the active view as a bitmap of the requested size.
        /// </summary>
        private static string SaveViewScreenshot(string body)
        {
            // Needs an active view, which is what gets saved.
            Inventor.View view = FX64_Utility.InvApp?.ActiveView;
            if (view == null) return Err("no active view");

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            string path = S(json, "path", "");
            if (string.IsNullOrWhiteSpace(path))
                return Err("SaveViewScreenshot requires a 'path'");

            // 1280 by 720 pixels unless given; fractional sizes are truncated.
            int width  = (int)Num(json, "width", 1280);
            int height = (int)Num(json, "height", 720);

            try
            {
                // A missing target folder is created first; a bare file name has no folder and
                // skips this.
                string dir = System.IO.Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                view.SaveAsBitmap(path, width, height);
                return "{\"ok\":true,\"path\":" + J(path) + "}";
            }
            catch (Exception ex)
            {
                return Err("SaveViewScreenshot: " + ex.Message);
            }
        }

        // ----- SET VIEW CAMERA -------
        /// <summary>
        /// Sets eye, target, extents (MCP mm) and optionally the perspective angle
        /// (degrees) of the active view's camera.
        /// </summary>
        private static string SetViewCamera(string body)
        {
            Inventor.View view = FX64_Utility.InvApp?.ActiveView;
            if (view == null) return Err("no active view");

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            // MCP-space eye/target -> Inventor points, same axis swap as /scene.
            JsonObject eye    = json["eye"]    as JsonObject;
            JsonObject tgt    = json["target"] as JsonObject;
            if (eye == null || tgt == null) return Err("SetViewCamera requires 'eye' and 'target' ({x,y,z} in MCP mm)");

            // The extents default to 300 mm and are set to the same value in both directions.
            double extentsMm     = Num(json, "extents_mm", 300);
            // Null when no angle is given, so the camera keeps its current perspective angle.
            double? perspectiveDeg = json["perspective_angle_deg"] != null
                ? (double?)(double)json["perspective_angle_deg"] : null;

            double ex = Num(eye,    "z", 0) / 10.0;  // MCP Z -> Inventor X
            double ey = Num(eye,    "x", 0) / 10.0;  // MCP X -> Inventor Y
            double ez = Num(eye,    "y", 0) / 10.0;  // MCP Y -> Inventor Z
            double tx = Num(tgt,    "z", 0) / 10.0;
            double ty = Num(tgt,    "x", 0) / 10.0;
            double tz = Num(tgt,    "y", 0) / 10.0;

            try
            {
                TransientGeometry tg = FX64_Utility.InvApp.TransientGeometry;
                Camera cam = view.Camera;
                cam.Eye    = tg.CreatePoint(ex, ey, ez);
                cam.Target = tg.CreatePoint(tx, ty, tz);
                // Inventor +Z, which is MCP +y, is kept as the up direction.
                cam.UpVector = tg.CreateUnitVector(0, 0, 1);
                // Perspective is switched on whether or not an angle was given.
                cam.Perspective = true;
                if (perspectiveDeg.HasValue)
                    cam.PerspectiveAngle = perspectiveDeg.Value * Math.PI / 180.0;
                cam.SetExtents(extentsMm / 10.0, extentsMm / 10.0);
                // Applied at once, without the animated camera move.
                cam.ApplyWithoutTransition();

                // The angle is read back in degrees, so the reply shows the angle in force even
                // when none was sent.
                return "{\"ok\":true,\"perspective_angle_deg\":" +
                    F(cam.PerspectiveAngle * 180.0 / Math.PI, "F3") + "}";
            }
            catch (Exception err)
            {
                return Err("SetViewCamera: " + err.Message);
            }
        }

        // ----- ADJUST SCENE LIGHTING -------
        /// <summary>
        /// Removes the document's "LS_lighting" style (switching the active lighting style
        /// away from it first) and then applies FX64_Utility.AdjustSceneLighting().
        /// </summary>
        private static string AdjustSceneLighting()
        {
            // Lighting styles belong to the document, so an active assembly is needed.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            try
            {
                // Find LS_lighting and some other style to switch to, so LS_lighting
                // is no longer in use when it is removed.
                Inventor.LightingStyle lsLighting = null;
                Inventor.LightingStyle fallbackStyle = null;
                // The first style not named LS_lighting is kept as the one to switch to.
                foreach (Inventor.LightingStyle s in doc.LightingStyles)
                {
                    if (string.Equals(s.Name, "LS_lighting", StringComparison.OrdinalIgnoreCase))
                        lsLighting = s;
                    else if (fallbackStyle == null)
                        fallbackStyle = s;
                }
                if (lsLighting != null)
                {
                    // With no other style there is nothing to switch to, and Delete then runs
                    // against the style in use; a failure is reported as a cleanup error.
                    if (fallbackStyle != null)
                        doc.ActiveLightingStyle = fallbackStyle;
                    lsLighting.Delete();
                }
            }
            catch (Exception ex) { return Err("AdjustSceneLighting[cleanup]: " + ex.ToString()); }

            try
            {
                // Applied after the old style is gone.
                FX64_Utility.AdjustSceneLighting();
                FX64_Utility.InvApp.ActiveView?.Update();
                return "{\"ok\":true}";
            }
            catch (Exception ex) { return Err("AdjustSceneLighting: " + ex.ToString()); }
        }


        // ----- COMPONENT VISIBLE -----
        private static string SetComponentVisible(string occName, string body)
        {
            // Shows or hides one occurrence of the active assembly.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            ComponentOccurrence target = null;
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                if (string.Equals(occ.Name, occName, StringComparison.OrdinalIgnoreCase))
                {
                    target = occ; break; 
                }
            }

            if (target == null) return Err("component not found: " + occName);

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            // A missing "visible" means true.
            bool visible = json["visible"] != null ? (bool)json["visible"] : true;

            try
            {
                target.Visible = visible;
                FX64_Utility.InvApp.ActiveView?.Update();
                return $"{{\"ok\":true,\"name\":{J(occName)},\"visible\":{(visible ? "true" : "false")}}}";
            }
            catch (Exception ex) { return Err("SetComponentVisible: " + ex.Message); }
        }

        // ---------- SET LIGHT RAYS ------------
        private static string SetLightRays(string occName, string body)
        {
           // Changes the ray count of one named occurrence of the active assembly.
           AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            ComponentOccurrence target = null;
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                if (string.Equals(occ.Name, occName, StringComparison.OrdinalIgnoreCase))
                { 
                    target = occ; 
                    break; 
                }
            }

            if (target == null) return Err("component not found: " + occName);

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            // A missing count becomes -1 and is refused, so the request must give a positive
            // number.
            double totalRays = json["total_rays"] != null ? (double)json["total_rays"] : -1;
            if (totalRays <= 0)
                return Err("total_rays must be > 0");

            try
            {
                // The component's type is not checked: these attributes are written to whatever
                // occurrence matches, as AddComponent writes them for light sources.
                target.SetAttribute("FX64_LightSource_TotalRays", totalRays, ValueTypeEnum.kDoubleType);
                target.SetAttribute("FX64_LightSource_NumberOfPoints", totalRays, ValueTypeEnum.kDoubleType);
                return $"{{\"ok\":true,\"name\":{J(occName)},\"total_rays\":{F(totalRays,"F3")}}}";
            }
            catch (Exception ex) { return Err("SetLightRays: " + ex.Message); }
        }

        /// <summary>
        /// Sun azimuth, zenith and the direction toward the sun in MCP axes.
        /// </summary>
        private static (double azimuth, double zenith, double x, double y, double z) ComputeSunDirectionMcp(
            double latitude, double longitude, string timezoneId, string dateStr)
        {
            TimeZoneInfo tz;
            // An empty or unknown time-zone id becomes UTC.
            try { tz = string.IsNullOrEmpty(timezoneId) ? TimeZoneInfo.Utc : TimeZoneInfo.FindSystemTimeZoneById(timezoneId); }
            catch { tz = TimeZoneInfo.Utc; }

            // A missing or unreadable date becomes the current local time.
            DateTime date = DateTime.TryParse(dateStr, System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out DateTime d) ? d : DateTime.Now;
            // Azimuth and zenith come back in degrees; the vector is built in Inventor axes and
            // then swapped.
            FX64_LightSourceSun.CalculateSunAngles(date, tz, latitude, longitude, out double az, out double zen);
            double[] v = FX64_LightSourceSun.GetCartesianSunVector(zen, az);
            var invX = v[0]; var invY = v[1]; var invZ = v[2];
            // Axis swap as in /scene: MCP X = Inventor Y, MCP Y = Inventor Z, MCP Z = Inventor X
            double mcpX = invY, mcpY = invZ, mcpZ = invX;
            return (az, zen, mcpX, mcpY, mcpZ);
        }

        /// <summary>
        /// Sun position for a place and time, without touching any document.
        /// </summary>
        private static string GetSunDirection(string body)
        {
            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            // Both coordinates are required at the top level; a string value fails in the cast
            // below and reaches OnMain as an error.
            if (json["latitude"] == null || json["longitude"] == null)
                return Err("requires 'latitude' and 'longitude'");

            double lat = (double)json["latitude"];
            double lon = (double)json["longitude"];
            string tzId = json["timezone_id"] != null ? (string)json["timezone_id"] : "";
            string dateStr = json["date"] != null ? (string)json["date"] : "";

            var (az, zenith, x, y, z) = ComputeSunDirectionMcp(lat, lon, tzId, dateStr);

            // Elevation is 90 minus zenith: a zenith of 30 degrees gives 60.
            return $"{{\"azimuth_deg\":{F(az, "F4")},\"zenith_deg\":{F(zenith, "F4")},\"elevation_deg\":{F(90.0 - zenith, "F4")}," +
                   $"\"mcp_direction_to_sun\":{{\"x\":{F(x, "F6")},\"y\":{F(y, "F6")},\"z\":{F(z, "F6")}}}}}";
        }

        /// <summary>
        /// Aims one heliostat occurrence at a target point for the sun position given.
        /// The mirror normal bisects the direction toward the sun and the direction from
        /// the heliostat toward the target; the heliostat keeps its position.
        /// </summary>
        private static string HeliostatAim(string occName, string body)
        {
            // The heliostat is one named occurrence of the active assembly.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) 
                return Err("no active assembly");

            ComponentOccurrence target = null;
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                if (string.Equals(occ.Name, occName, StringComparison.OrdinalIgnoreCase))
                {
                    target = occ;
                    break;
                }
            }
            if (target == null) return Err("component not found: " + occName);

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            JsonObject sun = json["sun"] as JsonObject;
            if (sun == null || sun["latitude"] == null || sun["longitude"] == null)
                return Err("requires 'sun':{latitude, longitude, [timezone_id], [date]}");

            // The sun block needs latitude and longitude; the time zone and date are optional and
            // default as in ComputeSunDirectionMcp.
            double lat = (double)sun["latitude"];
            double lon = (double)sun["longitude"];
            string tz = sun["timezone_id"] != null ? (string)sun["timezone_id"] : "";
            string dateStr = sun["date"] != null ? (string)sun["date"] : "";

            JsonObject tgt = json["target"] as JsonObject;
            if (tgt == null || tgt["x"] == null || tgt["y"] == null || tgt["z"] == null)
                return Err("requires 'target':{x,y,z} (MCP mm)");

            double tx = (double)tgt["x"], ty = (double)tgt["y"], tz3 = (double)tgt["z"];

            // Heliostat position, MCP mm (axis swap as in /scene).
            double[] data = new double[16];
            // Indices 3, 7 and 11 are the Inventor X, Y and Z translation; times ten gives MCP mm
            // with the usual swap.
            target.Transformation.GetMatrixData(ref data);
            double hMcpX = data[7] * 10.0, hMcpY = data[11] * 10.0, hMcpZ = data[3] * 10.0;

            // Sun direction in MCP space.
            var (azimuth, zenith, sunX, sunY, sunZ) =
                ComputeSunDirectionMcp(lat, lon, tz, dateStr);

            // Unit vector from the heliostat toward the target.
            double rx0 = tx - hMcpX, ry0 = ty - hMcpY, rz0 = tz3 - hMcpZ;
            // A target closer than 1e-9 mm gives no direction and is refused.
            double lenR = Math.Sqrt(rx0*rx0 + ry0*ry0 + rz0*rz0);
            if (lenR < 1e-9) return Err("heliostat position and target coincide");
            rx0 /= lenR; ry0 /= lenR; rz0 /= lenR;

            // Both vectors are unit length, so their sum bisects them. Sun straight up (0, 1, 0)
            // and target along (1, 0, 0) give (0.7071, 0.7071, 0) after normalising.
            double nx = sunX + rx0, ny = sunY + ry0, nz = sunZ + rz0;
            double lenN = Math.Sqrt(nx*nx + ny*ny + nz*nz);
            // Opposite directions sum to nearly zero, leaving no mirror normal.
            if (lenN < 1e-9)
                return Err("sun and target directions cancel out - no valid mirror orientation (sun directly behind target)");
            nx /= lenN; ny /= lenN; nz /= lenN;

            // The clamp keeps Asin inside [-1, 1] against rounding. For the normal (0.7071,
            // 0.7071, 0) this gives rx = -45 and ry = Atan2(0.7071, 0) = 90 degrees.
            double rxDeg = -Math.Asin(Math.Max(-1.0, Math.Min(1.0, ny))) * 180.0 / Math.PI;
            double ryDeg = Math.Atan2(nx, nz) * 180.0 / Math.PI;

            // Same rotation composition as AddComponent: rz about Inventor X,
            // rx about Inventor Y, ry about Inventor Z.
            TransientGeometry tg = FX64_Utility.InvApp.TransientGeometry;
            Inventor.Point origin = tg.CreatePoint(0, 0, 0);
            // No rotation about Inventor X; two angles are enough to point the normal.
            double rz = 0.0;
            double rx = rxDeg * Math.PI / 180.0;
            double ry = ryDeg * Math.PI / 180.0;
            Matrix mRz = tg.CreateMatrix(); mRz.SetToRotation(rz, tg.CreateVector(1, 0, 0), origin);
            Matrix mRx = tg.CreateMatrix(); mRx.SetToRotation(rx, tg.CreateVector(0, 1, 0), origin);
            Matrix mRy = tg.CreateMatrix(); mRy.SetToRotation(ry, tg.CreateVector(0, 0, 1), origin);
            Matrix m = tg.CreateMatrix();
            m.MultiplyBy(mRz); m.MultiplyBy(mRx); m.MultiplyBy(mRy);
            // The heliostat position stays where it already was.
            m.SetTranslation(tg.CreateVector(data[3], data[7], data[11]), false);

            // The new orientation is one undo step; a failure aborts it.
            Transaction trans = FX64_Utility.InvApp.TransactionManager.StartTransaction(
                (_Document)doc, "LS Heliostat Aim");
            try
            {
                target.Transformation = m;
                trans.End();
            }
            catch (Exception ex)
            {
                trans.Abort();
                return Err("HeliostatAim: " + ex.Message);
            }

            // The reply repeats the angles, the sun position and the normal so the client can
            // check the aim.
            return $"{{\"ok\":true,\"name\":{J(occName)},\"rx_deg\":{F(rxDeg, "F4")},\"ry_deg\":{F(ryDeg, "F4")}," +
                   $"\"sun_azimuth_deg\":{F(azimuth, "F4")},\"sun_elevation_deg\":{F(90.0 - zenith, "F4")}," +
                   $"\"mirror_normal_mcp\":{{\"x\":{F(nx, "F6")},\"y\":{F(ny, "F6")},\"z\":{F(nz, "F6")}}}}}";
        }

        // ---------- DEBUG: QUERY RAY DATABASE ----------
        private static string QueryRayDb(string body)
        {
            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            // Both the database file and the query text are required.
            string dbPath = json["db_path"] != null ? (string)json["db_path"] : "";
            string sql = json["sql"] != null ? (string)json["sql"] : "";
            if (string.IsNullOrEmpty(dbPath) || string.IsNullOrEmpty(sql))
                return Err("requires 'db_path' and 'sql'");
            if (!System.IO.File.Exists(dbPath))
                return Err("file not found: " + dbPath);

            try
            {
                // The query runs against the given file and its rows are turned into JSON objects.
                DataTable table = new SQLiteRayStorage(dbPath).ExecuteSQL(sql);
                List<string> rows = new List<string>();
                foreach (DataRow row in table.Rows)
                {
                    List<string> fields = new List<string>();
                    foreach (DataColumn column in table.Columns)
                    {
                        object value = row[column];
                        // Null becomes JSON null; double, float, int and long are written as
                        // invariant-culture numbers; any other type becomes a quoted string.
                        if (value == null || value is DBNull)
                            fields.Add(J(column.ColumnName) + ":null");
                        else if (value is double || value is float || value is int || value is long)
                            fields.Add(J(column.ColumnName) + ":" +
                                Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                        else
                            fields.Add(J(column.ColumnName) + ":" + J(value.ToString()));
                    }
                    rows.Add("{" + string.Join(",", fields) + "}");
                }
                return $"{{\"row_count\":{table.Rows.Count},\"rows\":[{string.Join(",", rows)}]}}";
            }
            catch (Exception ex)
            {
                return Err("QueryRayDb: " + ex.ToString());
            }
        }

        // ---------- TAPERED TOWER ----------
        private static string AddTaperedTower(string body)
        {
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            // The name defaults to "TaperedTower" and is also used to find the save path.
            string name = S(json, "name", "TaperedTower");
            // "-" means no material attribute is written.
            string glass = S(json, "glass", "-").Trim();
            JsonObject p = json["params"] as JsonObject;
            // Reads a length in mm from params, or the default, and returns cm.
            double Cm(string key, double defaultMm) =>
                (p != null && p[key] != null ? (double)p[key] : defaultMm) / 10.0;

            // Diameters are halved into radii: the defaults of 2000 and 1000 mm give 100 and 50
            // cm, and the height of 8000 mm gives 800 cm.
            double baseRadius = Cm("base_diameter_mm", 2000) / 2.0;
            double topRadius = Cm("top_diameter_mm", 1000) / 2.0;
            double height = Cm("height_mm", 8000);

            JsonObject pos = json["position"] as JsonObject;
            double lsX = Num(pos, "x") / 10.0;
            double lsY = Num(pos, "y") / 10.0;
            double lsZ = Num(pos, "z") / 10.0;

            JsonObject rot = json["rotation"] as JsonObject;
            double lsRx = (rot?["rx"] != null ? (double)rot["rx"] : 0) * Math.PI / 180.0;
            double lsRy = (rot?["ry"] != null ? (double)rot["ry"] : 0) * Math.PI / 180.0;
            double lsRz = (rot?["rz"] != null ? (double)rot["rz"] : 0) * Math.PI / 180.0;

            try
            {
                TransientGeometry tg = FX64_Utility.InvApp.TransientGeometry;
                // An invisible part is created from the default template to hold the loft.
                PartDocument part = FX64_Utility.InvApp.Documents.Add(
                    DocumentTypeEnum.kPartDocumentObject, "", false) as PartDocument;
                PartComponentDefinition def = part.ComponentDefinition;

                // Loft between the base circle and the top circle.
                WorkPlane basePlane = def.WorkPlanes["XY Plane"];
                PlanarSketch baseSketch = def.Sketches.Add(basePlane, false);
                baseSketch.SketchCircles.AddByCenterRadius(tg.CreatePoint2d(0, 0), baseRadius);
                // Each circle becomes a closed profile for the loft.
                Profile baseProfile = baseSketch.Profiles.AddForSolid(true);

                // The top plane sits at the tower height above the base plane.
                WorkPlane topPlane = def.WorkPlanes.AddByPlaneAndOffset(basePlane, height, false);
                PlanarSketch topSketch = def.Sketches.Add(topPlane, false);
                topSketch.SketchCircles.AddByCenterRadius(tg.CreatePoint2d(0, 0), topRadius);
                Profile topProfile = topSketch.Profiles.AddForSolid(true);

                ObjectCollection sections = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection();
                sections.Add(baseProfile);
                sections.Add(topProfile);
                // Lofting the base circle to the top circle makes a new solid body, a cone
                // frustum.
                LoftDefinition loft = def.Features.LoftFeatures.CreateLoftDefinition(
                    sections, PartFeatureOperationEnum.kNewBodyOperation);
                def.Features.LoftFeatures.Add(loft);

                string partPath = "";
                // The save path comes from the add-in's naming scheme for the given name; without
                // one the tower is not created.
                if (!FX64_Utility.createCurrentOccurrenceName(".ipt", name, ref partPath))
                    return Err("failed to determine save path");

                // Silent so that no dialogs appear during the save, and reset in finally even if
                // it fails.
                FX64_Utility.InvApp.SilentOperation = true;
                try
                {
                    part.SaveAs(partPath, false);
                }
                finally
                {
                    FX64_Utility.InvApp.SilentOperation = false;
                }
                // The part is already saved, so it is closed without saving again and then placed
                // from its file.
                part.Close(true);

                // Same rotation composition and translation as AddComponent.
                Matrix rotX = tg.CreateMatrix(); rotX.SetToRotation(lsRz, tg.CreateVector(1, 0, 0), tg.CreatePoint(0, 0, 0));
                Matrix rotY = tg.CreateMatrix(); rotY.SetToRotation(lsRx, tg.CreateVector(0, 1, 0), tg.CreatePoint(0, 0, 0));
                Matrix rotZ = tg.CreateMatrix(); rotZ.SetToRotation(lsRy, tg.CreateVector(0, 0, 1), tg.CreatePoint(0, 0, 0));
                Matrix transform = tg.CreateMatrix();
                transform.MultiplyBy(rotX);
                transform.MultiplyBy(rotY);
                transform.MultiplyBy(rotZ);
                transform.SetTranslation(tg.CreateVector(lsZ, lsX, lsY), false);

                // The tower gets no FX64_Type tag, so GET /scene does not list it and DELETE
                // /scene leaves it in place.
                ComponentOccurrence occ = doc.ComponentDefinition.Occurrences.Add(partPath, transform);
                if (glass != "-")
                    occ.SetAttribute("FX64_Material", glass, ValueTypeEnum.kStringType);

                return "{\"name\":" + J(occ.Name) + ",\"type\":\"TaperedTower\"}";
            }
            catch (Exception ex)
            {
                return Err("AddTaperedTower: " + ex.ToString());
            }
        }

        // ---------- DISPLAY SETTINGS ----------
        private static string SetDisplaySettings(string body)
        {
            // The display settings changed here belong to the active assembly.
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            try
            {
                // Each key is optional; only the settings named in the body are changed.
                DisplaySettings settings = doc.DisplaySettings;
                // Channels are truncated to bytes like the sketch colour, and missing ones become
                // 0.
                if (json["edge_rgb"] is JsonObject edge)
                {
                    byte r = (byte)Num(edge, "r", 0);
                    byte g = (byte)Num(edge, "g", 0);
                    byte b = (byte)Num(edge, "b", 0);
                    settings.EdgeColor = FX64_Utility.InvApp.TransientObjects.CreateColor(r, g, b, 1.0);
                }
                if (json["display_silhouettes"] != null)
                    settings.DisplaySilhouettes = (bool)json["display_silhouettes"];
                if (json["use_raytracing"] != null)
                {
                    bool raytracing = (bool)json["use_raytracing"];
                    settings.UseRayTracingForRealisticDisplay = raytracing;
                    // The quality is parsed by enum member name, case-sensitive, and defaults to
                    // good quality. An unknown name leaves the quality unchanged.
                    if (raytracing && Enum.TryParse(S(json, "raytracing_quality", "kGoodRayTracingQuality"),
                            out RayTracingQualityEnum quality))
                        settings.RayTracingQuality = quality;
                }

                // The ground flags belong to the view, not the document, so they are skipped when
                // no view is active.
                Inventor.View view = FX64_Utility.InvApp?.ActiveView;
                if (view != null)
                {
                    if (json["show_ground_plane"] != null)
                        view.ShowGroundPlane = (bool)json["show_ground_plane"];
                    if (json["show_ground_reflections"] != null)
                        view.ShowGroundReflections = (bool)json["show_ground_reflections"];
                    if (json["show_ground_shadows"] != null)
                        view.ShowGroundShadows = (bool)json["show_ground_shadows"];
                }

                // One colour is written to the screen, top and bottom colours of the active colour
                // scheme.
                if (json["background_rgb"] is JsonObject background)
                {
                    byte red = (byte)Num(background, "r", 0);
                    byte green = (byte)Num(background, "g", 0);
                    byte blue = (byte)Num(background, "b", 0);
                    void SetRgb(Inventor.Color color)
                    {
                        color.Red = red;
                        color.Green = green;
                        color.Blue = blue;
                    }
                    // The colour scheme belongs to the application, not the document.
                    ColorScheme scheme = FX64_Utility.InvApp.ActiveColorScheme;
                    SetRgb(scheme.ScreenColor);
                    SetRgb(scheme.TopScreenColor);
                    SetRgb(scheme.BottomScreenColor);
                }

                FX64_Utility.InvApp.ActiveView?.Update();
                return "{\"ok\":true}";
            }
            catch (Exception ex)
            {
                return Err("SetDisplaySettings: " + ex.Message);
            }
        }

        // ---------- SIMULATION ----------
        private string RunSimulation(string body)
        {
            // Simulations run on the active assembly.
            if (!(FX64_Utility.InvApp?.ActiveDocument is AssemblyDocument))
                return Err("no active assembly");

            // The add-in's browser is opened first.
            FX64_Utility.LambdaSpectApplication?.OpenBrowser();

            // A quick text check with spaces removed: {"mode": "cpu"} matches, but "CPU" or a tab
            // after the colon does not.
            if (body != null && body.Replace(" ", "").Contains("\"mode\":\"cpu\""))
                return RunSimulationCpu(body);

            // Cleared before the GPU run, so only keys from this run can be queried afterwards.
            InventorInterface.LastGpuDetectorData.Clear();
            AssemblyDocument doc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;

            bool forceCpu = false;
            try
            {
                // "cpu": true in the body also sends the run to the CPU path.
                if (!string.IsNullOrWhiteSpace(body)
                    && JsonNode.Parse(body) is JsonObject request && request["cpu"] != null)
                    forceCpu = (bool)request["cpu"];
            }
            catch (Exception ex)
            {
                return Err("invalid body: " + ex.Message);
            }

            // Without a usable GPU the CPU path is taken even when the GPU was asked for.
            if (forceCpu || !CLCalc.IsGpuAvailable())
                return RunSimulationCpu(body);

            // The settings object is created and kept on the application if it does not exist yet.
            FX64_LightSimSettings settings = FX64_Utility.LambdaSpectApplication.SimulationSettings
                ?? (FX64_Utility.LambdaSpectApplication.SimulationSettings = new FX64_LightSimSettings());
            // The current values are saved so that the finally block below can put them back.
            double oldDuration = settings.SimulationDurationSeconds;
            long oldPreviewRays = settings.PreviewRayCount;
            FX64_GeneralSettings general = FX64_Utility.LambdaSpectApplication.GeneralSettings;
            bool oldTriangles = general.BTriangleRaytracing;
            double oldTolerance = general.DPolygonTolerance;
            bool oldSaveRays = general.BSaveGPURays;
            bool oldPolynomialSolver = general.BLoadPolynomialSolver;

            if (!string.IsNullOrWhiteSpace(body))
            {
                try
                {
                    JsonObject request = JsonNode.Parse(body) as JsonObject;
                    if (request != null)
                    {
                        if (request["duration_s"] != null)
                            settings.SimulationDurationSeconds = (double)request["duration_s"];
                        // The ray count is read as a double and truncated: 1e6 becomes 1000000.
                        if (request["preview_rays"] != null)
                            settings.PreviewRayCount = (long)(double)request["preview_rays"];
                        // triangulate and save_rays can only switch their option on; false leaves
                        // the saved setting as it was.
                        if (request["triangulate"] != null && (bool)request["triangulate"])
                            general.BTriangleRaytracing = true;
                        if (request["polygon_tolerance"] != null)
                            general.DPolygonTolerance = (double)request["polygon_tolerance"];
                        if (request["save_rays"] != null && (bool)request["save_rays"])
                            general.BSaveGPURays = true;
                        if (request["polynomial_solver"] != null)
                            general.BLoadPolynomialSolver = (bool)request["polynomial_solver"];
                    }
                }
                catch (Exception ex)
                {
                    return Err("invalid body: " + ex.Message);
                }
            }

            // Reset before the run, so the pass count in the reply belongs to this run.
            InventorInterface.LastGpuPasses = 0;
            try
            {
                // Runs the GPU calculation on the assembly; any failure returns the full exception
                // text.
                OclInterface.RunCalculation(doc, out List<InventorInterface.BitmapAndId> bitmaps, null, false, false);
            }
            catch (Exception ex)
            {
                return Err("RunCalculation: " + ex.ToString());
            }
            finally
            {
                // The request's settings apply to this run only.
                settings.SimulationDurationSeconds = oldDuration;
                settings.PreviewRayCount = oldPreviewRays;
                general.BTriangleRaytracing = oldTriangles;
                general.DPolygonTolerance = oldTolerance;
                general.BSaveGPURays = oldSaveRays;
                general.BLoadPolynomialSolver = oldPolynomialSolver;
            }

            int totalRays = 0;
            List<string> detectors = new List<string>();
            // These keys are the ones GET /gpu_detector/{key} accepts.
            List<string> gpuDetectors = InventorInterface.LastGpuDetectorData.Keys
                .Select(k => "{\"key\":" + J(k) + "}").ToList();

            McpLog($"Simulation: total_rays={totalRays}, detectors={detectors.Count}, gpu_detectors={gpuDetectors.Count}");
            // The GPU figures come from the values the last GPU calculation left behind.
            return $"{{\"ok\":true,\"total_rays\":{totalRays},\"gpu_rays\":{InventorInterface.LastGpuRays}," +
                   $"\"preview_rays\":{InventorInterface.LastGpuPreviewRays},\"passes\":{F(InventorInterface.LastGpuPasses, "G6")}," +
                   $"\"triangles\":{InventorInterface.LastGpuTriangles},\"detectors\":[{string.Join(",", detectors)}]," +
                   $"\"gpu_detectors\":[{string.Join(",", gpuDetectors)}]}}";
        }

        private string RunSimulationCpu(string body)
        {
            // Without settings no overrides are made and the simulation runs with whatever is
            // configured.
            FX64_LightSimSettings settings = FX64_Utility.LambdaSpectApplication?.SimulationSettings;
            bool oldLambdaSpectSim = settings?.LambdaSpectSim ?? false;
            bool oldOclSim = settings?.OclSim ?? false;
            long oldPreviewRays = settings?.PreviewRayCount ?? 0L;
            if (settings != null)
            {
                // The CPU engine is switched on and the GPU engine off for this run only.
                settings.LambdaSpectSim = true;
                settings.OclSim = false;
            }
            if (settings != null && !string.IsNullOrWhiteSpace(body))
            {
                // This parse has no guard of its own; bad JSON goes to OnMain's error reply.
                JsonObject request = JsonNode.Parse(body) as JsonObject;
                if (request != null && request["preview_rays"] != null)
                    settings.PreviewRayCount = (long)(double)request["preview_rays"];
            }

            try
            {
                // A failing run leaves _lastResult as it was before, since the assignment never
                // happens.
                _lastResult = FX64_Utility.LambdaSpectApplication?.StartSimulation(null, true, -1.0, "", true);
            }
            catch (Exception ex)
            {
                return Err("CPU simulation: " + ex.ToString());
            }
            finally
            {
                if (settings != null)
                {
                    settings.LambdaSpectSim = oldLambdaSpectSim;
                    settings.OclSim = oldOclSim;
                    settings.PreviewRayCount = oldPreviewRays;
                    // Refreshes the settings panel so that it shows the restored values.
                    FX64_Utility.LambdaSpectApplication.BrowserDialog?.ctlSimulationSettings?.ShowCurrentSettings();
                }
            }

            if (_lastResult == null)
                return Err("simulation returned no data");

            AssemblyDocument doc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
            // The result is stored as the assembly's only step, replacing any earlier list.
            if (doc != null)
                FX64_Utility.LambdaSpectApplication.SimulationStepData[doc] =
                    new List<FX64_SimulationResultData> { _lastResult };

            var raytracingData = _lastResult.RaytracingData;
            // Sums the rays of every beam, counting missing beams or ray lists as zero.
            int totalRays = raytracingData == null
                ? 0
                : raytracingData.Values.Sum(beam => beam?.Rays?.Count ?? 0);

            List<string> detectors = new List<string>();
            if (_lastResult.DetectorData != null)
            {
                foreach (KeyValuePair<string, FX64_DetectorData> entry in _lastResult.DetectorData)
                {
                    // Hit counts per detector; the keys are the ones GET /detector/{key} accepts.
                    int hitRays = entry.Value?.DetectorHits?.Hits?.Count ?? 0;
                    detectors.Add($"{{\"key\":{J(entry.Key)},\"hit_rays\":{hitRays}}}");
                }
            }

            McpLog($"CPU simulation: total_rays={totalRays}, detectors={detectors.Count}");
            return $"{{\"ok\":true,\"mode\":\"cpu\",\"total_rays\":{totalRays},\"detectors\":[{string.Join(",", detectors)}]}}";
        }

        /// <summary>
        /// Changes animation settings, saves the per-document part to file, and sets frame size in
        /// the general settings.
        /// </summary>
        private static string SetAnimationSettings(string body)
        {
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            JsonObject json;
            try { json = JsonNode.Parse(body) as JsonObject; }
            catch (Exception ex) { return Err("invalid body: " + ex.Message); }
            if (json == null) return Err("invalid body");

            FX64_LambdaSpectApplication app = FX64_Utility.LambdaSpectApplication;
            // The animation settings are loaded from the document's file, changed and saved back;
            // omitted values keep what was loaded.
            FX64_AnimationSettings animation = app.LoadAnimationSettingsFromFile((Inventor.Document)doc);
            // Frame and impulse counts are truncated to whole numbers.
            animation.FrameCount = (int)Num(json, "frames", animation.FrameCount);
            animation.ImpulsLength = (int)Num(json, "impulse", animation.ImpulsLength);
            app.AnimationSettings = animation;
            app.SaveAnimationSettingsToFile((Inventor.Document)doc, animation);

            FX64_Animation_BaseSettings baseSettings = app.GeneralSettings.AnimationBaseSettings;
            // The frame size lives in the general settings; nothing here writes it to a file.
            baseSettings.MainFrameWidth = (int)Num(json, "width", baseSettings.MainFrameWidth);
            baseSettings.MainFrameHeight = (int)Num(json, "height", baseSettings.MainFrameHeight);

            return $"{{\"ok\":true,\"frames\":{animation.FrameCount},\"impulse\":{animation.ImpulsLength}," +
                   $"\"width\":{baseSettings.MainFrameWidth},\"height\":{baseSettings.MainFrameHeight}}}";
        }

        // ---------- CONFIGURATIONS ----------
        private static AssemblyDocument ConfigAssembly(out string error)
        {
            // Both the null return and the error text tell the caller to stop; error is null on
            // success.
            error = null;
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null)
            {
                error = Err("no active assembly");
                return null;
            }
            // A never-saved assembly has no folder to keep its configurations in, so it is
            // refused.
            if (string.IsNullOrEmpty(doc.FullFileName))
            {
                error = Err("save the assembly first (configurations are stored next to it)");
                return null;
            }
            return doc;
        }

        /// <summary>
        /// Turns the collected warnings into a JSON array of strings; an empty list gives [].
        /// </summary>
        private static JsonArray WarningArray(List<string> warnings)
        {
            return new JsonArray(warnings.Select(x => (JsonNode)JsonValue.Create(x)).ToArray());
        }

        /// <summary>
        /// Lists the stored configurations of the saved active assembly with their metadata.
        /// </summary>
        private static string ListConfigs()
        {
            AssemblyDocument doc = ConfigAssembly(out string error);
            if (doc == null) return error;

            JsonArray configs = new JsonArray();
            foreach (FX64_Configurations.ConfigInfo info in FX64_Configurations.List(doc))
            {
                // has_result is true exactly when a result time is stored.
                configs.Add(new JsonObject
                {
                    ["id"] = info.Id,
                    ["name"] = info.Name,
                    ["description"] = info.Description,
                    ["created"] = info.Created,
                    ["updated"] = info.Updated,
                    ["has_preview"] = info.HasPreview,
                    ["has_result"] = info.ResultStored != null,
                    ["result_stored"] = info.ResultStored,
                    ["matches_current"] = info.MatchesCurrent
                });
            }
            return new JsonObject { ["configs"] = configs }.ToJsonString();
        }

        /// <summary>
        /// Accepts a name or an id and returns that configuration's stored JSON as it is.
        /// </summary>
        private static string GetConfig(string nameOrId)
        {
            AssemblyDocument doc = ConfigAssembly(out string error);
            if (doc == null) return error;

            JsonObject config = FX64_Configurations.Find(FX64_Configurations.Load(doc), nameOrId);
            if (config != null) return config.ToJsonString();
            return Err("configuration not found: " + nameOrId);
        }

        /// <summary>
        /// Saves the assembly's current state as a named configuration and reports what it
        /// captured.
        /// </summary>
        private static string SaveConfig(string body)
        {
            AssemblyDocument doc = ConfigAssembly(out string error);
            if (doc == null) return error;

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            List<string> warnings = new List<string>();
            try
            {
                // Overwriting is off unless asked for; the preview image and the camera are stored
                // unless turned off.
                JsonObject saved = FX64_Configurations.SaveCurrent(doc,
                    S(json, "name", ""),
                    json["description"] != null ? (string)json["description"] : null,
                    json["overwrite"] != null && (bool)json["overwrite"],
                    json["preview"] == null || (bool)json["preview"],
                    json["camera"] == null || (bool)json["camera"],
                    warnings);

                // Counts the assembly parameters plus the parameters of every occurrence: 3
                // assembly parameters and occurrences with 2 and 4 give 9.
                JsonObject values = (JsonObject)saved["values"];
                JsonArray occurrences = (JsonArray)values["occurrences"];
                int parameters = ((JsonArray)values["assemblyParameters"]).Count;
                foreach (JsonNode occurrence in occurrences)
                {
                    if (occurrence["parameters"] is JsonArray occurrenceParameters)
                        parameters += occurrenceParameters.Count;
                }

                return new JsonObject
                {
                    ["ok"] = true,
                    ["id"] = (string)saved["id"],
                    ["name"] = (string)saved["name"],
                    ["occurrences"] = occurrences.Count,
                    ["parameters"] = parameters,
                    ["preview"] = System.IO.File.Exists(FX64_Configurations.PreviewPath(doc, (string)saved["id"])),
                    ["warnings"] = WarningArray(warnings)
                }.ToJsonString();
            }
            catch (Exception ex)
            {
                return Err(ex.Message);
            }
        }

        /// <summary>
        /// Applies a stored configuration by name and reports how much it changed.
        /// </summary>
        private static string ApplyConfig(string body)
        {
            AssemblyDocument doc = ConfigAssembly(out string error);
            if (doc == null) return error;

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            try
            {
                // The camera is restored and a stored result shown unless the request turns them
                // off.
                JsonObject applied = FX64_Configurations.ApplyByName(doc,
                    S(json, "name", ""),
                    json["camera"] == null || (bool)json["camera"],
                    json["show_result"] == null || (bool)json["show_result"],
                    out FX64_Configurations.ApplyResult result,
                    out int resultShown);

                return new JsonObject
                {
                    ["ok"] = true,
                    ["name"] = (string)applied["name"],
                    ["parameters_changed"] = result.Parameters,
                    ["positions_changed"] = result.Transforms,
                    ["visibility_changed"] = result.Visibility,
                    ["attributes_changed"] = result.Attributes,
                    ["result_shown"] = resultShown,
                    ["warnings"] = WarningArray(result.Warnings)
                }.ToJsonString();
            }
            catch (Exception ex)
            {
                return Err(ex.Message);
            }
        }

        /// <summary>
        /// Stores the current simulation result under the named configuration.
        /// </summary>
        private static string StoreConfigResult(string body)
        {
            AssemblyDocument doc = ConfigAssembly(out string error);
            if (doc == null) return error;

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            List<string> warnings = new List<string>();
            try
            {
                // Rays are included only when include_rays is true.
                JsonObject stored = FX64_Configurations.StoreResultByName(doc,
                    S(json, "name", ""),
                    json["include_rays"] != null && (bool)json["include_rays"],
                    warnings);

                return new JsonObject
                {
                    ["ok"] = true,
                    ["name"] = S(json, "name", ""),
                    ["detectors"] = ((JsonArray)stored["detectors"]).Count,
                    ["rays"] = stored["rays"] != null,
                    ["warnings"] = WarningArray(warnings)
                }.ToJsonString();
            }
            catch (Exception ex)
            {
                return Err(ex.Message);
            }
        }

        /// <summary>
        /// Deletes a stored configuration by name; a missing name goes to the error reply.
        /// </summary>
        private static string DeleteConfig(string body)
        {
            AssemblyDocument doc = ConfigAssembly(out string error);
            if (doc == null) return error;

            JsonObject json;
            try { json = (JsonObject)JsonNode.Parse(body); }
            catch { return Err("invalid JSON body"); }

            string name = S(json, "name", "");
            try
            {
                FX64_Configurations.DeleteByName(doc, name);
            }
            catch (Exception ex)
            {
                return Err(ex.Message);
            }
            return "{\"ok\":true,\"deleted\":" + J(name) + "}";
        }

        // ---------- OPTICAL BROWSER ----------
        private static string GetBrowserRows()
        {
            // Each row becomes a JSON object, with its type and kind written as enum names.
            return JsonSerializer.Serialize(OpticalBrowserController.Rows.Select(row => new
            {
                key = row.Key,
                type = row.Type.ToString(),
                kind = row.Kind.ToString(),
                text = row.Text,
                info = row.Info,
                component_type = row.ComponentType,
                path = row.Path
            }));
        }

        /// <summary>
        /// Opens the browser row with the given key.
        /// </summary>
        private static string OpenBrowserRow(string body)
        {
            // The body is parsed without a guard; bad JSON reaches OnMain's error reply.
            string key = (string)((JsonObject)JsonNode.Parse(body))["key"];
            if (!OpticalBrowserController.OpenRow(key))
                return Err("no browser row '" + key + "'");
            return "{\"ok\":true}";
        }

        /// <summary>
        /// Runs or lists the context-menu entries of a browser row.
        /// </summary>
        private static string BrowserRowMenu(string body)
        {
            JsonObject json = (JsonObject)JsonNode.Parse(body);
            string key = (string)json["key"];
            // show defaults to false; a null list means the key matches no row.
            List<string> entries = OpticalBrowserController.RowMenu(key, (string)json["entry"],
                json["show"] != null && (bool)json["show"], out bool shown);
            if (entries != null)
                return JsonSerializer.Serialize(new { ok = true, shown, entries });
            return Err("no browser row '" + key + "'");
        }

        // ---------- DETECTOR RESULTS ----------
        private static string GetGpuDetectorData(string key)
        {
            // Pixel centre in mm, relative to the detector centre
            double Position(int index, int count, double size) =>
                ((index + 0.5) / count - 0.5) * size * 10.0;

            // Only data from the last GPU run is available; a CPU run leaves no GPU data here.
            if (!InventorInterface.LastGpuDetectorData.TryGetValue(key, out RayTracerOpenCL.DetectorData data)
                || data == null)
                return Err("no GPU detector data for key '" + key + "' — call POST /simulate first");

            double totalHits = 0;
            double totalFlux = 0;
            double maxHits = 0;
            int width = data.GridWidth;
            int height = data.GridHeight;
            // Totals the hits and flux of every pixel and keeps the highest single-pixel hit
            // count.
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    totalHits += data.Hits[i, j];
                    totalFlux += data.Flux[i, j];
                    if (data.Hits[i, j] > maxHits) maxHits = data.Hits[i, j];
                }
            }

            double centroidX = 0, centroidY = 0, rmsRadius = 0;
            // The centroid is the flux-weighted mean pixel centre and the rms radius the square
            // root of the flux-weighted mean squared distance from it. All flux in one pixel gives
            // that pixel's centre and a radius of 0. Zero total flux leaves all three at 0.
            if (totalFlux > 0)
            {
                for (int i = 0; i < width; i++)
                {
                    for (int j = 0; j < height; j++)
                    {
                        centroidX += data.Flux[i, j] * Position(i, width, data.DetectorSizeX);
                        centroidY += data.Flux[i, j] * Position(j, height, data.DetectorSizeY);
                    }
                }
                centroidX /= totalFlux;
                centroidY /= totalFlux;
                for (int i = 0; i < width; i++)
                {
                    for (int j = 0; j < height; j++)
                    {
                        rmsRadius += data.Flux[i, j] *
                            (Math.Pow(Position(i, width, data.DetectorSizeX) - centroidX, 2)
                             + Math.Pow(Position(j, height, data.DetectorSizeY) - centroidY, 2));
                    }
                }
                rmsRadius = Math.Sqrt(rmsRadius / totalFlux);
            }

            // Hit counts are written without decimals; the detector sizes come from the data
            // unchanged.
            return $"{{\"key\":{J(key)},\"grid_width\":{width},\"grid_height\":{height}," +
                   $"\"centroid_x_mm\":{F(centroidX, "G8")},\"centroid_y_mm\":{F(centroidY, "G8")},\"rms_radius_mm\":{F(rmsRadius, "G8")}," +
                   $"\"total_hits\":{F(totalHits, "F0")},\"total_flux\":{F(totalFlux, "G10")},\"max_hits_pixel\":{F(maxHits, "F0")}," +
                   $"\"detector_size_x\":{F(data.DetectorSizeX, "G10")},\"detector_size_y\":{F(data.DetectorSizeY, "G10")}," +
                   $"\"polarization\":{PolarizationJson(data)}}}";
        }

        /// <summary>
        /// A null summary is written as JSON null, so the reply stays valid.
        /// </summary>
        private static string PolarizationJson(RayTracerOpenCL.DetectorData data)
        {
            // The summary's description is written in German when the add-in language is set to
            // Deutsch.
            RayTracerOpenCL.PolarizationSummary summary = RayTracerOpenCL.PolarizationSummary.Of(data, null);
            if (summary == null) return "null";
            return $"{{\"degree\":{F(summary.Degree, "G6")},\"angle_deg\":{F(summary.Angle, "G6")},\"ellipticity_deg\":{F(summary.Ellipticity, "G6")}," +
                   $"\"s1\":{F(summary.S1, "G6")},\"s2\":{F(summary.S2, "G6")},\"s3\":{F(summary.S3, "G6")}," +
                   $"\"description\":{J(summary.Describe(FX64_Utility.Language == "Deutsch"))}}}";
        }

        /// <summary>
        /// Reports the boundary geometry of the image on a part's Detector sketch.
        /// </summary>
        private static string GetDetectorBoundary(string occName)
        {
            AssemblyDocument doc = FX64_Utility.InvApp?.ActiveDocument as AssemblyDocument;
            if (doc == null) return Err("no active assembly");

            ComponentOccurrence target = null;
            foreach (ComponentOccurrence occ in doc.ComponentDefinition.Occurrences)
            {
                if (string.Equals(occ.Name, occName, StringComparison.OrdinalIgnoreCase))
                {
                    target = occ;
                    break;
                }
            }
            if (target == null) return Err("component not found: " + occName);

            // Only part occurrences carry a Detector sketch.
            PartDocument part = target.Definition.Document as PartDocument;
            if (part == null) return Err("occurrence is not a part");

            // The exact-name check comes first, so a missing sketch gives a clear error before the
            // indexer below is used.
            if (!part.ComponentDefinition.Sketches.OfType<PlanarSketch>().Any(s => s.Name == "Detector"))
                return Err("no 'Detector' sketch on this part");

            PlanarSketch sketch = part.ComponentDefinition.Sketches["Detector"];
            if (sketch.SketchImages.Count < 1)
                return Err("Detector sketch has no SketchImages");

            // Index 1 is the first image, since Inventor collections count from 1.
            SketchImage image = sketch.SketchImages[1];
            List<string> entries = new List<string>();
            // Lines report their end points in sketch coordinates; any other entry reports only
            // its type name.
            foreach (object entry in image.BoundaryGeometry)
            {
                string entryType = entry.GetType().Name;
                if (entry is SketchLine line)
                {
                    entries.Add($"{{\"type\":\"SketchLine\",\"x1\":{F(line.StartSketchPoint.Geometry.X, "F4")}," +
                                $"\"y1\":{F(line.StartSketchPoint.Geometry.Y, "F4")}," +
                                $"\"x2\":{F(line.EndSketchPoint.Geometry.X, "F4")}," +
                                $"\"y2\":{F(line.EndSketchPoint.Geometry.Y, "F4")}}}");
                }
                else
                {
                    entries.Add("{\"type\":" + J(entryType) + "}");
                }
            }
            return $"{{\"key\":{J(occName)},\"boundary_count\":{entries.Count},\"entries\":[{string.Join(",", entries)}]}}";
        }

        private string GetDetectorData(string key)
        {
            // Needs a CPU result from POST /simulate; a GPU run does not fill it.
            if (_lastResult?.DetectorData == null)
                return Err("no simulation result — call POST /simulate first");

            FX64_DetectorData detector = null;
            // The key is matched ignoring case.
            foreach (KeyValuePair<string, FX64_DetectorData> entry in _lastResult.DetectorData)
            {
                if (string.Equals(entry.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    detector = entry.Value;
                    break;
                }
            }
            if (detector == null)
                return Err("detector key '" + key + "' not found in last result");

            // Each hit is given in cm in Inventor axes and written as MCP mm: a hit at (1, 2, 3)
            // cm becomes x = 20, y = 30, z = 10.
            DetectorHits hits = detector.DetectorHits;
            // Hit positions in MCP mm (axis swap as in /scene)
            IEnumerable<string> points = hits.Hits.Select(h =>
                $"{{\"x\":{F(h.y * 10.0, "F4")},\"y\":{F(h.z * 10.0, "F4")},\"z\":{F(h.x * 10.0, "F4")}}}");
            return $"{{\"key\":{J(key)},\"hit_count\":{hits.Hits.Count},\"hits\":[{string.Join(",", points)}]}}";
        }

        // ---------- CATALOGUES ----------
        private static string GetGlasses()
        {
            // The names of every manufacturer's glasses in one flat list; a manufacturer without a
            // list adds nothing.
            List<OpticData.FX64_Manufacturer> manufacturers = FX64_Utility.GlassData;
            if (manufacturers == null || manufacturers.Count == 0) return "{\"glasses\":[]}";
            IEnumerable<string> names = manufacturers
                .SelectMany(m => m.Glasses ?? new List<Glass>())
                .Select(g => J(g.Name));
            return "{\"glasses\":[" + string.Join(",", names) + "]}";
        }

        private static string GetSpectrums()
        {
            // Lists only the loaded spectra, not the mono spectra that AddComponent registers.
            List<OpticData.FX64_Spectrum> spectrums = FX64_Utility.Spectrums;
            if (spectrums == null || spectrums.Count == 0) return "{\"spectrums\":[]}";
            return "{\"spectrums\":[" + string.Join(",", spectrums.Select(s => J(s.Name))) + "]}";
        }

        private static string GetCoatings()
        {
            // The names listed here are the ones the "coating" field of AddComponent accepts.
            List<OpticData.FX64_Coating> coatings = FX64_Utility.Coatings;
            if (coatings == null || coatings.Count == 0) return "{\"coatings\":[]}";
            return "{\"coatings\":[" + string.Join(",", coatings.Select(c => J(c.CoatingName))) + "]}";
        }

        // ---------- HELPERS ----------
        private static string Err(string msg) => "{\"error\":" + J(msg) + "}";

        private static string J(string s) => s != null ? JsonSerializer.Serialize(s) : "null";

        /// <summary>
        /// A missing object, missing key or JSON null gives the default; a value that is not a
        /// string throws, and OnMain turns that into an error reply.
        /// </summary>
        private static string S(JsonObject o, string k, string def = "")
        {
            if (o?[k] == null) return def;
            return (string)o[k];
        }

        /// <summary>
        /// Same rule as S: an absent or null value gives the default, while a string such as "5"
        /// fails the cast and throws.
        /// </summary>
        private static double Num(JsonObject o, string k, double def = 0)
        {
            if (o?[k] == null) return def;
            return (double)o[k];
        }

        /// <summary>
        /// The invariant culture keeps a decimal point in every locale: F(1.5) gives "1.500".
        /// </summary>
        private static string F(double v, string fmt = "F3") =>
            v.ToString(fmt, System.Globalization.CultureInfo.InvariantCulture);

        // Number from the type parameters, or the default.
        private static double ParamNum(JsonObject p, string key, double def)
        {
            // A null params object counts as absent, so every caller can pass p unchecked.
            if (p == null || p[key] == null) return def;
            return (double)p[key];
        }

        /// <summary>
        /// A second name for ParamNum; it behaves the same.
        /// </summary>
        private static double ParamD(JsonObject p, string key, double fallback) => ParamNum(p, key, fallback);

        /// <summary>
        /// Absent values give the fallback; a value that is not a JSON boolean throws.
        /// </summary>
        private static bool ParamBool(JsonObject p, string key, bool fallback)
        {
            if (p == null || p[key] == null) return fallback;
            return (bool)p[key];
        }

        // Coating given by its display name, stored by its internal name.
        private static string ParamCoating(JsonObject p, string key, string fallback)
        {
            // Takes a display name and returns the internal name of the matching coating, ignoring
            // case; unknown names are returned as given.
            if (p[key] == null) return fallback;
            string wanted = (string)p[key];
            return FX64_Utility.Coatings?.FirstOrDefault(
                       c => string.Equals(c.CoatingName, wanted, StringComparison.OrdinalIgnoreCase))?.InternalName
                   ?? wanted;
        }

        // Number from the top level of the request, else from the type parameters, else the default.
        private static double TopOrParam(JsonObject json, JsonObject p, string key, double def)
        {
            // The top level wins over params, and params over the default.
            if (json[key] != null) return (double)json[key];
            if (p == null || p[key] == null) return def;
            return (double)p[key];
        }
    }
}
