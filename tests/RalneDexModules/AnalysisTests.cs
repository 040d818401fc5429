using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using ralneDex;
using ralneDex.Analysis;
using RayTracerOpenCL;
using RayTracerOpenCL.OCLDouble;
using Xunit;

namespace Tests.RalneDexModules
{
    public class AnalysisTests
    {
        static oclRay Report(oclRayStatus status, int surface, double z) =>
            new oclRay { status = status, objectID = surface, flux = 1, pos = new oclVector { z = z } };

        // Surface by surface: the last report says how a ray ended; a ray stopped by a detector
        // ends there, with its last step on the detector.
        [Theory]
        [InlineData(oclRayStatus.NHitDetector, (int)RayEnd.Detector, 3)]
        [InlineData(oclRayStatus.NRayMissedWorldSize, (int)RayEnd.Left, 2)]
        [InlineData(oclRayStatus.NTraceEvaluatedToBlack, (int)RayEnd.Absorbed, 2)]
        public void ARayEndsAsItsLastReportSays(oclRayStatus last, int end, int steps)
        {
            var recorder = new RayRecorder(o => o, new Dictionary<int, double>());
            recorder.Add(new[] { Report(oclRayStatus.processingStarted, -1, 0), Report(oclRayStatus.hitObject, 0, 0.5) }, 0);
            recorder.Add(new[] { Report(last, 1, 8) }, 1);
            RayRecord ray = recorder.Result(surface => surface == 1).Single();
            Assert.Equal((RayEnd)end, ray.End);
            Assert.Equal(steps, ray.Steps.Count);
        }

        // The kernel reports a ray stopped by a detector on arrival and as ended: one footprint point.
        [Fact]
        public void ARayStoppedByADetectorIsOneStepOnIt()
        {
            var recorder = new RayRecorder(o => o, new Dictionary<int, double>());
            recorder.Add(new[] { Report(oclRayStatus.processingStarted, -1, 0), Report(oclRayStatus.hitObject, 1, 8) }, 0);
            recorder.Add(new[] { Report(oclRayStatus.NHitDetector, 1, 8) }, 1);
            RayRecord ray = recorder.Result(surface => surface == 1).Single();
            Assert.Equal(RayEnd.Detector, ray.End);
            Assert.Equal(1, ray.Steps.Count(step => step.Surface == 1));
        }

        // The analysis asked for over the HTTP API shows no message box (none would be answered):
        // an assembly without a light source and a detector is an error answer at once.
        [Fact]
        public void AnAnalysisOfAnEmptyAssemblyAsksNothing()
        {
            var app = Inventor.Application.Current;
            var addIn = new AddInServer();
            var frame = new Form();
            string boxes = "";
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) => System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => { boxes += f.Text; f.Close(); });
            closer.Start();
            try
            {
                app.MainFrameHWND = (int)frame.Handle;
                addIn.Activate(new ApplicationAddInSite(app), true);
                FX64_Utility.InvApp = app;
                app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
                Assert.Throws<InvalidOperationException>(() => AnalysisRunner.Command("{\"rays\":100}"));
                Assert.Equal("", boxes);
            }
            finally
            {
                closer.Dispose();
                addIn.Deactivate();
                frame.Dispose();
            }
        }
    }
}
