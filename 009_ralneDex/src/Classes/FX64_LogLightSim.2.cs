/*
 * Keeps one named FX64_Func per logged light simulation step as public static fields, and gathers
 * the same instances into allFunctions so that resetAll can call reset on each of them in one
 * pass. The static constructor fills the list after the field initializers have run, so each
 * reference it adds is already constructed and not null. Any static member access, including a
 * first call to resetAll, triggers that initialization, so the list is never seen empty from
 * outside. A field added to the region takes part in resetAll only if it is also appended in the
 * static constructor.
 */
using System.Collections.Generic;

namespace ralneDex.Classes
{
    /// <summary>
    /// Holds one FX64_Func trace entry for each logged function of the light simulation.
    /// All entries are collected in allFunctions and can be reset together.
    /// </summary>
    public static class FX64_LogLightSim
    {
        #region Region
        /// <summary>
        /// Each entry is constructed with a string equal to its field name, including the
        /// lower-case and get_ prefixed ones; keep the two in step when adding or renaming an
        /// entry.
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
        /// <summary>
        /// The fields are not readonly, so assigning a new FX64_Func to one later leaves
        /// allFunctions holding the instance stored at type initialization, and resetAll will not
        /// reach the field's new value.
        /// </summary>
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
        /// <summary>
        /// This is the last of the 44 entries; the static constructor appends all of them in this
        /// same declaration order.
        /// </summary>
        public static FX64_Func get_IsPointInside = new FX64_Func("get_IsPointInside");



        #endregion Region

        /// <summary>
        /// List of all logged functions
        /// </summary>
        public static List<FX64_Func> allFunctions = new List<FX64_Func>();

        /// <summary>
        /// Runs once, before the first access to any static member. The static field initializers
        /// above execute first, in textual order, so every FX64_Func referenced below already
        /// exists when it is added.
        /// </summary>
        static FX64_LogLightSim()
        {
            // The list order mirrors the field declarations, and resetAll visits entries in this
            // order; because the list is public and mutable, code elsewhere can change which
            // entries resetAll reaches.
            allFunctions.Add(FX64_LogLightSim.CalculateBeams);
            allFunctions.Add(FX64_LogLightSim.Animate);
            allFunctions.Add(FX64_LogLightSim.CompileAVI);
            allFunctions.Add(FX64_LogLightSim.MergeBeams);
            allFunctions.Add(FX64_LogLightSim.SimulateLambertianScatteringWithTarget);
            allFunctions.Add(FX64_LogLightSim.SimulateLambertianScattering);
            allFunctions.Add(FX64_LogLightSim.GetSpherePoints);
            allFunctions.Add(FX64_LogLightSim.CalculateNextDirection);
            allFunctions.Add(FX64_LogLightSim.GratingHandling);
            allFunctions.Add(FX64_LogLightSim.ScatteringHandling);
            allFunctions.Add(FX64_LogLightSim.CorrectSpecularReflectionRayIntensity);
            allFunctions.Add(FX64_LogLightSim.IterateRayCollection);
            allFunctions.Add(FX64_LogLightSim.ReOrderPoints);
            allFunctions.Add(FX64_LogLightSim.Init);
            allFunctions.Add(FX64_LogLightSim.removeInvalidPoints);
            allFunctions.Add(FX64_LogLightSim.AddRayToDetector);
            allFunctions.Add(FX64_LogLightSim.CalculateTransmissionVector);
            allFunctions.Add(FX64_LogLightSim.CalculateReflectionVector);
            allFunctions.Add(FX64_LogLightSim.CalculateCoefficientsByCoating);
            allFunctions.Add(FX64_LogLightSim.SpectrumHandling);
            allFunctions.Add(FX64_LogLightSim.GetPartMaterial);
            allFunctions.Add(FX64_LogLightSim.GetAttributes);
            allFunctions.Add(FX64_LogLightSim.GetFacetNormal);
            allFunctions.Add(FX64_LogLightSim.Clean);
            allFunctions.Add(FX64_LogLightSim.TryCloseDetectorWindows);
            allFunctions.Add(FX64_LogLightSim.Run);
            allFunctions.Add(FX64_LogLightSim.Resume);
            allFunctions.Add(FX64_LogLightSim.DeleteClientGraphics);
            allFunctions.Add(FX64_LogLightSim.DrawClientGraphics);
            allFunctions.Add(FX64_LogLightSim.CreateAnimationData);
            allFunctions.Add(FX64_LogLightSim.RecurseParentRays);
            allFunctions.Add(FX64_LogLightSim.DrawAnimation);
            allFunctions.Add(FX64_LogLightSim.CreateAnimationFrames);
            allFunctions.Add(FX64_LogLightSim.MergeImages);
            allFunctions.Add(FX64_LogLightSim.InitAnimationFolder);
            allFunctions.Add(FX64_LogLightSim.CreateWorkFeatures);
            allFunctions.Add(FX64_LogLightSim.RecurseSubRays);
            allFunctions.Add(FX64_LogLightSim.RecurseVertices);
            allFunctions.Add(FX64_LogLightSim.ShowClientGraphics);
            allFunctions.Add(FX64_LogLightSim.HideClientGraphics);
            allFunctions.Add(FX64_LogLightSim.FindUsingRay);
            allFunctions.Add(FX64_LogLightSim.LightSimNotificationEvent);
            allFunctions.Add(FX64_LogLightSim.foundObjects);
            // Each field appears once, so resetAll calls reset exactly once per entry; adding a
            // duplicate here would reset that instance twice.
            allFunctions.Add(FX64_LogLightSim.get_IsPointInside);
        }

        /// <summary>
        /// Delegates to FX64_Func.reset for every collected entry, and what reset clears is defined
        /// there. A first call also triggers the static constructor, so the list is already filled.
        /// </summary>
        public static void resetAll()
        {
            // If allFunctions is changed while this loop runs, the List enumerator throws
            // InvalidOperationException.
            foreach (var func in allFunctions)
            {
                // An exception from one reset ends the loop and leaves the later entries unreset.
                func.reset();
            }
        }
    }
}
