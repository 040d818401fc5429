/*
 * Declares contracts for other classes. They cover parameter lists with a reset and a change
 * event, saving and loading form settings, validating numeric input, holding an Inventor object
 * and light sources that build a beam from an occurrence and return rays. They also cover language
 * setup and applying a presentation style.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace ralneDex
{
    public interface FX64_IControlParameters
    {
        List<FX64_Parameter> ControlParameters { get; set; }
        bool bSettingValues { get; set; }
        void ResetToDefault();
        event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;
    }

    public interface FX64_IFormWithSettings
    {
        void SaveSettings();
        void LoadSettings();
    }

    internal interface FX64_IGeometricValidation
    {
        bool validateNumbers(TextBox lastInput);
    }

    public interface FX64_IInventorObjectReference
    {
        object InventorObject { get; set; }
    }

    public interface FX64_ILightSource
    {
        string LightSourceGUID { get; }
        FX64_Beam LightBeam { get; set; }
        Inventor.ComponentOccurrence LightSourceOccurrence { get; set; }
        bool InitializeBeam(FX64_LightSimClass caller);
        void InitializeFromOccurrence(Inventor.ComponentOccurrence sourceOccurrence);
        List<FX64_LightRay> GetRays(FX64_ILightSource argSrc, FX64_LightSimSettings argSettings, Process CalculationStopper = null);
    }

    public interface FX64_ILocalizable
    {
        void InitializeLanguage();
    }

    public interface FX64_IPresentationStyle
    {
        void SetStyleToControl();
    }
}
