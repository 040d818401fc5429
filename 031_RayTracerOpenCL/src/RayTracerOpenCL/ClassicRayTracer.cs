/*
 * Runs a GPU ray-tracing pass and shows the results for one selected detector, handing images,
 * profile curves and flux figures to delegates passed to the constructor.
 * SimulateAndShowSingleDetector does all its work under a lock on the instance: it simulates,
 * reports the ray count, raises the run counter, computes the selected detector and then calls
 * ShowResults. ShowResults draws crosshair lines on the detector image, then GetAxisGraphs plots
 * the row and column through the crosshair and reports min, max and total flux divided by the run
 * count. ResetSimulation clears detector data and the counters, so those averages start over.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace RayTracerOpenCL
{
    /**
     * This class is used by the RayTracerOpenCLHost template project
     * and extends BaseRayTracer.
     * 
     * If there are multiple detectors in the system, specify the correct id
     * in the DetectorToUse property.
     **/
    public class ClassicRayTracer : BaseRayTracer
    {
        /// <summary>
        /// Each callback is invoked with no null check, so all six must be set before a simulation
        /// is shown.
        /// </summary>
        DProfiling profileRaysProcessed = null;
        DProfiling profileKernelExecution = null;
        DSimulationDescription reportSimulationDescription = null;
        DShowResult reportResult = null;
        DShowGraphs reportGraphs = null;
        DShowFlux reportFlux = null;

        /// <summary>
        /// Divisor for the per-run flux averages reported by GetAxisGraphs; it goes back to zero in
        /// ResetSimulation.
        /// </summary>
        int countSimulations = 0;
        int countProcessedRays = 0;

        /* Which detector should be used in the following calculations?
         * Set to 0 by default */
        int detectorToUse = 0;
        /// <summary>
        /// Write-only; the index is read by CalculateCurrentDetector, ShowResults, GetAxisGraphs
        /// and GetDetectorData.
        /// </summary>
        public int DetectorToUse
        {
            set { this.detectorToUse = value; }
        }

        // For RayTracerOpenCLHost time measurement
        System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();

        // Is color gray or colored?
        bool heatMap = false;
        public bool DrawHeatMap
        {
            set { this.heatMap = value; }
        }

        /// <summary>
        /// min, max and total start with placeholder values and are overwritten by GetAxisGraphs.
        /// </summary>
        Bitmap spectrum = null; // the colored spectrum graph
        double min = 0;
        double max = 100;
        double total = 1000;
        /// <summary>
        /// Shared by DrawAxis for the crosshair and by GetAxisGraphs for both profile curves.
        /// </summary>
        Pen myPen = new Pen(Brushes.DarkGray);
        Bitmap xAxeGraph;
        Bitmap yAxeGraph;
        /// <summary>
        /// Profile points: myPointsX runs along the crosshair row, and myPointsY is its transpose
        /// for the column.
        /// </summary>
        Point[] myPointsX;
        Point[] myPointsY;
        int xValue;
        int yValue;
        Graphics myGraphics;
        /// <summary>
        /// Crosshair position in detector pixels; GetAxisGraphs uses it as a row and column of a
        /// 512-wide buffer.
        /// </summary>
        int axisCenterX = 255;
        int axisCenterY = 255;

        

        public ClassicRayTracer(DProfiling _profileRaysProcessed,
            DProfiling _profileKernelExecution, 
            DSimulationDescription _reportSimulationDescription,
            DShowResult _reportResult,
            DShowGraphs _reportGraphs,
            DShowFlux _reportFlux)
        {
            this.profileRaysProcessed = _profileRaysProcessed;
            this.profileKernelExecution = _profileKernelExecution;
            this.reportSimulationDescription = _reportSimulationDescription;
            this.reportResult = _reportResult;
            this.reportGraphs = _reportGraphs;
            this.reportFlux = _reportFlux;
        }

        /// <summary>
        /// Clears the counters together with the detector data, so later averages cover only runs
        /// made after the reset.
        /// </summary>
        public void ResetSimulation()
        {
            this.ClearDetectorData();
            this.countSimulations = 0;
            this.countProcessedRays = 0;
        }

        public void SimulateAndShowSingleDetector(SceneDefinition_OpenCL scene, KernelSettings _kernelSettings)
        {
            long dKernelTime;

            lock (this)
            {
                // 1. Simulate and calculate results
                dKernelTime = this.Simulate(scene, _kernelSettings);

                // 2. Calculate profiling results
                this.profileRaysProcessed(this.TotalRaysInSimulation);
                // Raised before ShowResults, so the flux averages include this run and the divisor
                // is at least 1; after three runs the reported max is max/3.
                this.countSimulations++;

                this.CalculateCurrentDetector(); // !!! calculate results for main detector

                // 3. Show the results of the computation
                this.ShowResults();

                // 4. Show profiling on kernel execution
                this.profileKernelExecution(dKernelTime);
            }
        }

        /// <summary>
        /// Values are not clamped here; a coordinate outside the detector throws inside the try
        /// block of GetAxisGraphs, and blank profile bitmaps are then reported.
        /// </summary>
        public void SetAxisCenter(int x, int y)
        {
            this.axisCenterX = x;
            this.axisCenterY = y;
        }
        private void CalculateCurrentDetector()
        {
            // Passing the same index as first and last detector computes only the selected one.
            this.infrastructure.CalculateDetectors_Impl(detectorToUse, detectorToUse, this.heatMap);
        }

        public void CalculateAllDetectors()
        {
            int dDetCnt = this.infrastructure.GetArrDetectorLength();
            // The range is inclusive, so the last index is the count minus one.
            this.infrastructure.CalculateDetectors_Impl(0, dDetCnt - 1, this.heatMap);
        }

        private void ShowResults()
        {
            Bitmap bmp = this.infrastructure.GetDetectorImage(this.detectorToUse);

            bool drawAxisCenter = true;
            if (drawAxisCenter)
            {
                // The lines are drawn into the bitmap that is then reported, so the shown image
                // includes the crosshair.
                DrawAxis(bmp, axisCenterX, axisCenterY);
                // Row index comes first: the Y center selects the row, the X center the column.
                this.GetAxisGraphs(axisCenterY, axisCenterX);
            }

            this.reportResult(bmp);            
        }

        /// <summary>
        /// Scales each value so the array maximum maps to 255 and writes it to all three channels
        /// as gray; with max 40, a value of 10 becomes (10*255)/40 = 63.75, truncated to 63.
        /// </summary>
        private Bitmap Debug_RawToBitmap(double[,] rawData)
        {
            /* 1. find the maximum value in the array */
            double max = rawData[0, 0];
            foreach (double value in rawData)
            {
                if (value > max) max = value;
            }

            /* 2. Write Color data to an bmp array */
            int width = rawData.GetLength(0);
            int height = rawData.GetLength(1);

            int planes = 3;
            byte[] imageRaw = new byte[width * height * planes];

            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                {
                    // Source pixels are packed row by row, so pixel (x, y) sits at x + y*width.
                    int offset = x + y * width;
                    double value = rawData[x, y];

                    /* 3. Normalize the connection matrix */
                    byte normalized = (byte)((value * byte.MaxValue) / max);
                    imageRaw[offset * planes + 0] = normalized;
                    imageRaw[offset * planes + 1] = normalized;
                    imageRaw[offset * planes + 2] = normalized;
                }

            /* 4. Create color bitmap for displaying the results */
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);

            /* 5. Set bitmap's pixels by copying the colors raw data */
                /* a. Lock the whole bmp buffer data in system memory to access it's pixel values directly */
                BitmapData bmd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height),
                    ImageLockMode.WriteOnly, bmp.PixelFormat);

                /* b. Copy the rows */
                int stride = bmd.Stride;
                int rowSize = width * planes;

                for (int y = 0; y < height; y++)
                {
                    int rowStartInArr_bytes = y * width * planes;
                    // Bitmap rows are padded to Stride bytes, so each row is copied separately;
                    // with width 5, rowSize is 15 bytes while the stride is 16.
                    int rowStartInBmp_bytes = y * stride;

                    IntPtr bitmapPointer = new IntPtr(bmd.Scan0.ToInt64() + rowStartInBmp_bytes);
                    Marshal.Copy(imageRaw, rowStartInArr_bytes, bitmapPointer, rowSize);
                }
            /* c. Finally release the locked buffer */
                bmp.UnlockBits(bmd);

            return bmp;
        }

        internal Bitmap GetDetectorResult(int DetectorID)
        {
            return this.infrastructure.GetDetectorImage(DetectorID);
        }

        /// <summary>
        /// Draws a horizontal line across the full width at row axisCenterY and a vertical line
        /// over the full height at column axisCenterX.
        /// </summary>
        private void DrawAxis(Bitmap bmp, int axisCenterX, int axisCenterY)
        {
            myGraphics = Graphics.FromImage(bmp);
            myGraphics.DrawLine(myPen, new Point(0, axisCenterY), new Point(bmp.Width, axisCenterY));
            myGraphics.DrawLine(myPen, new Point(axisCenterX, 0), new Point(axisCenterX, bmp.Height));

        }
        /// <summary>
        /// Treats the detector data as a 512x512 row-major grid: the row profile reads [row*512+i]
        /// and the column profile reads [i*512+col]. Values are scaled so the maximum maps to 255,
        /// clamped to 0..255 and flipped because bitmap y grows downward; with max 1000, a value of
        /// 500 gives 127, which is plotted at y = 128.
        /// </summary>
        private void GetAxisGraphs(int rowIndex, int columnIndex)
        {
            double[] detectorData = this.infrastructure.GetSingleDetectorData(detectorToUse);
            try
            {
                xAxeGraph = new Bitmap(512, 256, PixelFormat.Format24bppRgb);
                yAxeGraph = new Bitmap(256, 512, PixelFormat.Format24bppRgb);
                max = detectorData.Max();
                min = detectorData.Min();
                total = detectorData.Sum();
                // An all-zero or negative maximum skips the scaling, which would divide by it, and
                // reports the freshly created blank bitmaps.
                if (max == 0) goto report;

                myPointsX = new Point[512];
                myPointsY = new Point[512];
                for (int i = 0; i < 512; i++)
                {
                    yValue = (int)(detectorData[rowIndex * 512 + i] / (max / 255.0d));
                    if (yValue < 0) yValue = 0;
                    if (yValue > 255) yValue = 255;

                    xValue = (int)(detectorData[i * 512 + columnIndex] / (max / 255.0d));
                    if (xValue < 0) xValue = 0;
                    if (xValue > 255) xValue = 255;

                    myPointsX[i] = new Point(i, Math.Abs(yValue - 255));
                    myPointsY[i] = new Point(Math.Abs(xValue - 255), i);
                }
                myGraphics = Graphics.FromImage(xAxeGraph);
                myGraphics.DrawCurve(myPen, myPointsX);

                myGraphics = Graphics.FromImage(yAxeGraph);
                myGraphics.DrawCurve(myPen, myPointsY);
            }
            catch (Exception) { }

            // Reached both through the goto and after the try block, so the graphs and flux
            // figures are reported in every case.
            report:
            this.reportGraphs(xAxeGraph, yAxeGraph);

            this.reportFlux((double)min / (double)countSimulations, (double)max / (double)countSimulations, (double)total / (double)countSimulations);

            // Sums the raw flux and hit grids over the whole detector; these totals only go to the
            // console.
            double sumFlux = 0;
            double sumHits = 0;
            double[,] rawFlux = this.infrastructure.GetRawFluxData(detectorToUse);
            double[,] rawHits = this.infrastructure.GetRawHitsData(detectorToUse);
            foreach (double fluxValue in rawFlux)
            {
                sumFlux += fluxValue;
            }
            foreach (double hitValue in rawHits)
            {
                sumHits += hitValue;
            }
            System.Console.WriteLine(string.Format("TotalFlux = {0}, TotalHits = {1}", sumFlux, sumHits));
        }

        /// <summary>
        /// Reads the detector chosen with DetectorToUse rather than taking an index.
        /// </summary>
        public DetectorData GetDetectorData()
        {
            return this.infrastructure.GetDetectorData(this.detectorToUse);
        }
    }
}
