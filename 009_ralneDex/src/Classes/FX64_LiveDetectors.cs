using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Threading;

namespace ralneDex.Classes
{
    /// <summary>
    /// The live view of a GPU run in the background: after a pass, when the interval has gone by
    /// since the last picture, the detectors' data are read on the simulation thread and handed
    /// to the show action on the user interface thread (the one that created this object). A new
    /// picture is only taken once the last one has been shown.
    /// </summary>
    internal class FX64_LiveDetectors
    {
        internal class Detector
        {
            public int Id;
            public string FaceId;
            public bool ViewKnown;
            public int ViewDegrees;
            public bool ViewMirrored;
        }

        internal class Result
        {
            public Detector Detector;
            public long Hits;
            public RayTracerOpenCL.DetectorData Data;
            /// <summary>Set by a detector window that took this result over.</summary>
            public bool KeptByViewer;
        }

        private readonly List<Detector> _detectors;
        private readonly Func<int, RayTracerOpenCL.DetectorData> _read;
        private readonly Action<List<Result>> _show;
        private readonly double _intervalSeconds;
        private readonly Dispatcher _userInterface;
        private readonly Stopwatch _sinceLast = Stopwatch.StartNew();
        private volatile bool _showing;
        private readonly object _lock = new object();

        public FX64_LiveDetectors(List<Detector> detectors, Func<int, RayTracerOpenCL.DetectorData> read, Action<List<Result>> show, double intervalSeconds)
        {
            _detectors = detectors;
            _read = read;
            _show = show;
            _intervalSeconds = intervalSeconds;
            _userInterface = Dispatcher.CurrentDispatcher;
        }

        /// <summary>True while a picture is on its way to the user interface.</summary>
        public bool IsShowing => _showing;

        /// <summary>
        /// Called after each pass (the argument is the number of passes done).
        /// </summary>
        public void AfterPass(double passes)
        {
            lock (_lock)
            {
                if (_showing || _sinceLast.Elapsed.TotalSeconds < _intervalSeconds) return;
                Post();
            }
        }

        /// <summary>The last picture after the run, whatever the interval.</summary>
        public void Finish()
        {
            lock (_lock)
            {
                Post();
            }
        }

        private void Post()
        {
            List<Result> results = new List<Result>();
            foreach (Detector detector in _detectors)
            {
                try
                {
                    RayTracerOpenCL.DetectorData data = _read(detector.Id);
                    if (data == null) continue;
                    long hits = data.Hits == null ? 0 : (long)data.Hits.Cast<double>().Sum();
                    results.Add(new Result { Detector = detector, Hits = hits, Data = data });
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
            _sinceLast.Restart();
            _showing = true;
            _userInterface.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                try { _show(results); }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
                finally { _showing = false; }
            }));
        }
    }
}
