using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

using RayTracerOpenCL.OCLDouble;

namespace RayTracerOpenCL
{
    public class SeriesRayTracer : BaseRayTracer
    {
        /// <summary>
        /// Placeholder record for GetRays, which only ever returns an empty list.
        /// </summary>
        public struct RaySegment
        {
            double[] startPoint;
            double[] endPoint;
            int RayID;
            double mediumRefIndex;
        }

        /**
         * Default constructor
         **/
        public SeriesRayTracer() : base() { }

        /**
         * Constructor that initializes the SeriesRayTracer from a config element
         * (e.g. for loading RayTracerData from a file)
         **/
        public SeriesRayTracer(Configuration conf) : base(conf) { }

        /**
         * NOTE: This function ignores any Properties SceneDefinition has defined
         * e.g. computes results even if all lights are turned off or are beyound the detector
         **/
        public Bitmap GetDetectorResult(int DetectorID = 0, bool bHeatmap = false)
        {
            // Every public entry point calls Guard first, so the scene is loaded on the GPU before
            // the infrastructure is used.
            Guard(); // make sure everything was loaded, initialize on the GPU, block thread if still initializing

            // The scaling method is a shared infrastructure setting, so each method sets it again
            // rather than relying on an earlier call.
            this.infrastructure.SetParamMaxValueMethod(MaxValueMethod.Classic);
            this.infrastructure.CalculateDetectors_Impl(DetectorID, DetectorID, bHeatmap);
            return this.infrastructure.GetDetectorImage(DetectorID);
        }

        /**
         * NOTE: This function ignores any Properties SceneDefinition has defined
         * e.g. computes results even if all lights are turned off or are beyound the detector
         **/
        public Bitmap GetDetectorResultAndFluxValues(out double dMinFlux, out double dMaxFlux, out double dTotalFlux, int DetectorID = 0, bool bHeatmap = false)
        {
            Guard(); // make sure everything was loaded, initialize on the GPU, block thread if still initializing

            this.infrastructure.SetParamMaxValueMethod(MaxValueMethod.Classic);
            this.infrastructure.CalculateDetectors_Impl(DetectorID, DetectorID, bHeatmap);
            // Statistics are taken after CalculateDetectors_Impl so that they reflect the data
            // just read back. Max and Min throw if the array is empty.
            double[] detectorData = this.infrastructure.GetSingleDetectorData(DetectorID);
            dMaxFlux = detectorData.Max();
            dMinFlux = detectorData.Min();
            dTotalFlux = detectorData.Sum();


            return this.infrastructure.GetDetectorImage(DetectorID);
        }


        /**
         * NOTE: This function ignores any Properties SceneDefinition has defined
         * e.g. computes results even if all lights are turned off or are beyound the detector
         * 
         * @param maxValue - A hardcoded number specifing the highest detector pixel value that
         * appears in the color spectrum
         **/
        public Bitmap GetDetectorResult_Hardcoded(double maxValue, int DetectorID = 0, bool bHeatmap = false)
        {
            Guard(); // make sure everything was loaded, initialize on the GPU, block thread if still initializing

            // The method is set before the max value, and both are set before calculating; the
            // calculation uses whatever was set last.
            this.infrastructure.SetParamMaxValueMethod(MaxValueMethod.Hardcoded);
            this.infrastructure.SetParamHardcodedMaxValue(maxValue);
            this.infrastructure.CalculateDetectors_Impl(DetectorID, DetectorID, bHeatmap);
            return this.infrastructure.GetDetectorImage(DetectorID);
        }
        /**
         * NOTE: This function ignores any Properties SceneDefinition has defined
         * e.g. computes results even if all lights are turned off or are beyound the detector
         * 
         * @param maxValue - A hardcoded number specifing the highest detector pixel value that
         * appears in the color spectrum
         **/
        public Bitmap GetDetectorResultAndFluxValues_Hardcoded(out double dMinFlux, out double dMaxFlux, out double dTotalFlux, double maxValue, int DetectorID = 0, bool bHeatmap = false)
        {
            Guard(); // make sure everything was loaded, initialize on the GPU, block thread if still initializing

            this.infrastructure.SetParamMaxValueMethod(MaxValueMethod.Hardcoded);
            this.infrastructure.SetParamHardcodedMaxValue(maxValue);
            this.infrastructure.CalculateDetectors_Impl(DetectorID, DetectorID, bHeatmap);
            double[] detectorData = this.infrastructure.GetSingleDetectorData(DetectorID);
            dMaxFlux = detectorData.Max();
            dMinFlux = detectorData.Min();
            dTotalFlux = detectorData.Sum();

            return this.infrastructure.GetDetectorImage(DetectorID);
        }

        /**
         * A hardcoded maximum value for the detector color spectrum.
         * 
         **/
        public Bitmap GetDetectorResult_ShiftToWhite(double maxValue, int DetectorID = 0, bool bHeatmap = false)
        {
            Guard(); // make sure everything was loaded, initialize on the GPU, block thread if still initializing

            this.infrastructure.SetParamMaxValueMethod(MaxValueMethod.ShiftToWhite);
            // ShiftToWhite reuses the hardcoded max value parameter.
            this.infrastructure.SetParamHardcodedMaxValue(maxValue);
            this.infrastructure.CalculateDetectors_Impl(DetectorID, DetectorID, bHeatmap);
            return this.infrastructure.GetDetectorImage(DetectorID);
        }

        /**
         * A hardcoded maximum value for the detector color spectrum + scaling of the color channels.
         * 
         **/
        public Bitmap GetDetectorResult_Scale(double maxValue, double scaleValue, int DetectorID = 0, bool bHeatmap = false)
        {
            Guard(); // make sure everything was loaded, initialize on the GPU, block thread if still initializing

            this.infrastructure.SetParamMaxValueMethod(MaxValueMethod.Scale);
            this.infrastructure.SetParamHardcodedMaxValue(maxValue);
            // Scale needs both the max value and the scale value set before the calculation.
            this.infrastructure.SetParamScaleValue(scaleValue);
            this.infrastructure.CalculateDetectors_Impl(DetectorID, DetectorID, bHeatmap);
            return this.infrastructure.GetDetectorImage(DetectorID);
        }

        public DetectorData GetDetectorData(int DetectorID = 0)
        {
            Guard(); // make sure everything was loaded, initialize on the GPU, block thread if still initializing

            return this.infrastructure.GetDetectorData(DetectorID);
        }

        public int GetPixelSize()
        {
            Guard(); // make sure everything was loaded, initialize on the GPU, block thread if still initializing

            return this.infrastructure.GetPixelSize();
        }
        
        /**
         * Doesn't work, because the GPU does calculate lines but I'm unable to get
         * the rays pointer from it back to the CPU
         **/
        public void GetRays(int PilotRayRatio, out List<RaySegment> resultSet)
        {
            Guard(); // make sure everything was loaded, initialize on the GPU, block thread if still initializing
            // Always returns an empty list; nothing is read back from the GPU.
            resultSet = new List<RaySegment>();
        }

        /**
         * Returns the raw simulation results calculated on the GPU
         *
         * Use:
         * double[,] raw = series.GetRawData();
         * double value = raw[0,0];
         * 
         * Dimensions: Detector0Width x Detector0Height
         * 
         * Flux = current brightness
         * Hits = number rays terminating the simulation in a pixel
         **/
        public double[,] GetRawFluxData(int detectorId = 0)
        {
            Guard(); // make sure everything was loaded, initialize on the GPU, block thread if still initializing

            return this.infrastructure.GetRawFluxData(detectorId);
        }

        /// <summary>
        /// Hits count the rays that ended in each pixel, with the same dimensions as the flux data.
        /// </summary>
        public double[,] GetRawHitsData(int detectorId = 0)
        {
            Guard(); // make sure everything was loaded, initialize on the GPU, block thread if still initializing

            return this.infrastructure.GetRawHitsData(detectorId);
        }
    }
}
