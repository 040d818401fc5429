/*
 * Keeps simple profiling counters for named steps of the light simulation. FX64_LogLightSim holds
 * one FX64_Func per step as a static field and registers each in allFunctions, so resetAll can
 * zero them together. Each FX64_Func accumulates a call count, elapsed wall time, an exception
 * count and the change in machine-wide used physical memory between paired Start and Stop calls.
 */
using System;
using System.Collections.Generic;


namespace ralneDex.Classes
{
	public static class FX64_LogLightSim
    {
		/// <summary>
		/// These are shared static instances, so every caller of a step adds into the same totals.
		/// </summary>
		public static FX64_Func CalculateBeams = new FX64_Func("CalculateBeams");
		public static FX64_Func Animate = new FX64_Func("Animate");
		public static FX64_Func CompileAVI = new FX64_Func("CompileAVI");
		public static FX64_Func MergeBeams = new FX64_Func("MergeBeams");
		public static FX64_Func SimulateLambertianScatteringWithTarget = new FX64_Func("SimulateLambertianScatteringWithTarget");
		public static FX64_Func SimulateLambertianScattering = new FX64_Func("SimulateLambertianScattering");
		public static FX64_Func GetSpherePoints = new FX64_Func("GetSpherePoints");
		public static FX64_Func CalculateNextDirection = new FX64_Func("CalculateNextDirection");
		public static FX64_Func GratingHandling = new FX64_Func("GratingHandling");
		public static FX64_Func ScatteringHandling = new FX64_Func("ScatteringHandling");
		public static FX64_Func CorrectSpecularReflectionRayIntensity = new FX64_Func("CorrectSpecularReflectionRayIntensity");
		public static FX64_Func IterateRayCollection = new FX64_Func("IterateRayCollection");
		public static FX64_Func ReOrderPoints = new FX64_Func("ReOrderPoints");
		public static FX64_Func Init = new FX64_Func("Init");
		public static FX64_Func removeInvalidPoints = new FX64_Func("removeInvalidPoints");
		public static FX64_Func AddRayToDetector = new FX64_Func("AddRayToDetector");
		public static FX64_Func CalculateTransmissionVector = new FX64_Func("CalculateTransmissionVector");
		public static FX64_Func CalculateReflectionVector = new FX64_Func("CalculateReflectionVector");
		public static FX64_Func CalculateCoefficientsByCoating = new FX64_Func("CalculateCoefficientsByCoating");
		public static FX64_Func SpectrumHandling = new FX64_Func("SpectrumHandling");
		public static FX64_Func GetPartMaterial = new FX64_Func("GetPartMaterial");
		public static FX64_Func GetAttributes = new FX64_Func("GetAttributes");
		public static FX64_Func GetFacetNormal = new FX64_Func("GetFacetNormal");
		public static FX64_Func Clean = new FX64_Func("Clean");
		public static FX64_Func TryCloseDetectorWindows = new FX64_Func("TryCloseDetectorWindows");
		public static FX64_Func Run = new FX64_Func("Run");
		public static FX64_Func Resume = new FX64_Func("Resume");
		public static FX64_Func DeleteClientGraphics = new FX64_Func("DeleteClientGraphics");
		public static FX64_Func DrawClientGraphics = new FX64_Func("DrawClientGraphics");
		public static FX64_Func CreateAnimationData = new FX64_Func("CreateAnimationData");
		public static FX64_Func RecurseParentRays = new FX64_Func("RecurseParentRays");
		public static FX64_Func DrawAnimation = new FX64_Func("DrawAnimation");
		public static FX64_Func CreateAnimationFrames = new FX64_Func("CreateAnimationFrames");
		public static FX64_Func MergeImages = new FX64_Func("MergeImages");
		public static FX64_Func InitAnimationFolder = new FX64_Func("InitAnimationFolder");
		public static FX64_Func CreateWorkFeatures = new FX64_Func("CreateWorkFeatures");
		public static FX64_Func RecurseSubRays = new FX64_Func("RecurseSubRays");
		public static FX64_Func RecurseVertices = new FX64_Func("RecurseVertices");
		public static FX64_Func ShowClientGraphics = new FX64_Func("ShowClientGraphics");
		public static FX64_Func HideClientGraphics = new FX64_Func("HideClientGraphics");
		public static FX64_Func FindUsingRay = new FX64_Func("FindUsingRay");
		public static FX64_Func LightSimNotificationEvent = new FX64_Func("LightSimNotificationEvent");
		public static FX64_Func foundObjects = new FX64_Func("foundObjects");
		public static FX64_Func get_IsPointInside = new FX64_Func("get_IsPointInside");
		/// <summary>
		/// Filled by the static constructor. A new counter field must also be added there, or
		/// resetAll will not clear it.
		/// </summary>
		public static List<FX64_Func> allFunctions = new List<FX64_Func>();
		
		public static void resetAll()
		{
			// Reset clears counts, times and memory totals but keeps each counter's name.
			foreach (FX64_Func fn in allFunctions)
			{
				fn.reset();
			}
		}
		static FX64_LogLightSim()
		{
			// Field initializers, including allFunctions, run before this body, so every field
			// added here is already constructed. Each of the 44 fields above is added exactly
			// once, in declaration order.
			allFunctions.Add(CalculateBeams);
			allFunctions.Add( Animate);
			allFunctions.Add( CompileAVI);
			allFunctions.Add( MergeBeams);
			allFunctions.Add( SimulateLambertianScatteringWithTarget);
			allFunctions.Add(SimulateLambertianScattering);
			allFunctions.Add( GetSpherePoints);
			allFunctions.Add( CalculateNextDirection);
			allFunctions.Add( GratingHandling);
			allFunctions.Add( ScatteringHandling);
			allFunctions.Add( CorrectSpecularReflectionRayIntensity);
			allFunctions.Add( IterateRayCollection);
			allFunctions.Add( ReOrderPoints);
			allFunctions.Add( Init);
			allFunctions.Add( removeInvalidPoints);
			allFunctions.Add( AddRayToDetector);
			allFunctions.Add( CalculateTransmissionVector);
			allFunctions.Add( CalculateReflectionVector);
			allFunctions.Add( CalculateCoefficientsByCoating);
			allFunctions.Add( SpectrumHandling);
			allFunctions.Add( GetPartMaterial);
			allFunctions.Add( GetAttributes);
			allFunctions.Add( GetFacetNormal);
			allFunctions.Add( Clean);
			allFunctions.Add( TryCloseDetectorWindows);
			allFunctions.Add( Run);
			allFunctions.Add( Resume);
			allFunctions.Add( DeleteClientGraphics);
			allFunctions.Add( DrawClientGraphics);
			allFunctions.Add( CreateAnimationData);
			allFunctions.Add( RecurseParentRays);
			allFunctions.Add( DrawAnimation);
			allFunctions.Add( CreateAnimationFrames);
			allFunctions.Add( MergeImages);
			allFunctions.Add( InitAnimationFolder);
			allFunctions.Add( CreateWorkFeatures);
			allFunctions.Add( RecurseSubRays);
			allFunctions.Add( RecurseVertices);
			allFunctions.Add( ShowClientGraphics);
			allFunctions.Add( HideClientGraphics);
			allFunctions.Add( FindUsingRay);
			allFunctions.Add( LightSimNotificationEvent);
			allFunctions.Add( foundObjects);
			allFunctions.Add( get_IsPointInside);
		}
		
		
    }

	public class FX64_Func
	{
		private string name = "";
		/// <summary>
		/// Holds MinValue until Start is called. A Stop in this state adds the whole span since
		/// year 1 to the duration.
		/// </summary>
		private DateTime startTime = DateTime.MinValue;
		private long bytesStart;
		int count = 0;
		long durationTicks = 0;
		int exceptionCount = 0;
		long bytesUsed = 0;
		/// <summary>
		/// ComputerInfo reports physical memory for the whole machine, so the memory figures
		/// include other processes and threads.
		/// </summary>
		Microsoft.VisualBasic.Devices.ComputerInfo info;
		
		public void reset()
		{
			bytesStart = 0;
			 count = 0;
			 durationTicks = 0;
			 exceptionCount = 0;
			 startTime = DateTime.MinValue;
			 bytesUsed = 0;
		}

		public FX64_Func(string name)
		{
			this.info = new Microsoft.VisualBasic.Devices.ComputerInfo(); this.name = name;
		}
		/// <summary>
		/// Count rises at Start, not at Stop, so AverageTime divides by started calls. A second
		/// Start before Stop overwrites startTime and bytesStart, so with overlapping or recursive
		/// pairs each later Stop measures from the latest Start.
		/// </summary>
		public void Start()
		{
			startTime = DateTime.Now;
			count++;
			// Used memory is total minus available at this instant; the unsigned difference is
			// converted to long.
			bytesStart = Convert.ToInt64(info.TotalPhysicalMemory- info.AvailablePhysicalMemory); 
		}
		public void LogException()
		{
			exceptionCount++;
		}

		public void Stop()
		{
				// Durations add up across calls. The clock is DateTime.Now, so clock adjustments
				// between Start and Stop change the total.
				durationTicks += (DateTime.Now.Ticks - startTime.Ticks);
				// The memory delta is negative when memory is freed anywhere on the machine
				// between Start and Stop, and that lowers bytesUsed.
				bytesUsed += Convert.ToInt64(info.TotalPhysicalMemory - info.AvailablePhysicalMemory) - bytesStart;
		}

		public string Name { get => name; set => name = value; }
		public TimeSpan Duration { get { return TimeSpan.FromTicks(durationTicks); } }
		/// <summary>
		/// Converts bytes to megabytes by dividing by 1024 twice: 3,145,728 bytes gives 3.0.
		/// </summary>
		public double MBytesUsed { get { return bytesUsed/1024.0d/1024.0d; } }
		/// <summary>
		/// The average is total ticks over started calls, rounded to a whole tick through decimal
		/// division: 3,000,000 ticks over 3 calls gives 1,000,000 ticks, which is 100 ms. Zero
		/// calls or zero duration give TimeSpan.Zero.
		/// </summary>
		public TimeSpan AverageTime { get { if ((durationTicks>0)&&(count>0)) return TimeSpan.FromTicks(Convert.ToInt64((decimal)(durationTicks)/(decimal)count)); else return TimeSpan.Zero; } }
		/// <summary>
		/// Count and ExceptionCount have setters, so callers can change them outside Start and
		/// LogException.
		/// </summary>
		public int Count { get => count; set => count = value; }
		public int ExceptionCount { get => exceptionCount; set => exceptionCount = value; }
		public DateTime StartTime { get => startTime; set => startTime = value; }
	}
}
