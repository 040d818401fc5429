/*
 * Holds one simulation step's parameter name and value, together with the assembly occurrence the
 * parameter belongs to, in a form that XmlSerializer can handle. The live occurrence is not
 * serialized. Instead, its name and its assembly's full file name are saved, and the occurrence is
 * looked up again by name on first access, but only while that assembly is the active document.
 */
using System;
using System.Xml.Serialization;

namespace ralneDex.Dialogs;

[Serializable]
public class FX64_SimulationStep_Param
{
    private string _paramName = "";
    private double _stepParamValue = 0;
    private Inventor.ComponentOccurrence? _containingOccurrence = null;
    private string occurrenceName = "";
    private string assemblyFullFileName = "";

    public string ParamName
    {
        get
        {
            return this._paramName;
        }
        set
        {
            this._paramName = value;
        }
    }

    public double StepParamValue
    {
        get
        {
            return this._stepParamValue;
        }
        set
        {
            this._stepParamValue = value;
        }
    }

    /// <summary>
    /// XmlSerializer skips the occurrence itself; OccurrenceName and AssemblyFullFileName carry
    /// what is needed to find it again.
    /// </summary>
    [XmlIgnore()]
    public Inventor.ComponentOccurrence ContainingOccurrence
    {
        get
        {
            // The occurrence is looked up lazily. If another file is active, the getter returns
            // null and tries the lookup again on the next access.
            if (this._containingOccurrence is null)
            {
                this.FindOccurrenceByName();
            }
            return this._containingOccurrence;
        }
        set
        {
            this._containingOccurrence = value;
            // Setting the occurrence also refreshes the saved names. Setting null keeps the
            // previous names.
            this.GetOccAndAsmName();
        }
    }

    public string OccurrenceName
    {
        get
        {
            return this.occurrenceName;
        }
        set
        {
            this.occurrenceName = value;
        }
    }

    public string AssemblyFullFileName
    {
        get
        {
            return this.assemblyFullFileName;
        }
        set
        {
            this.assemblyFullFileName = value;
        }
    }

    public FX64_SimulationStep_Param() : base()
    {
    }

    /// <summary>
    /// This constructor leaves the occurrence and both saved names empty.
    /// </summary>
    public FX64_SimulationStep_Param(string paramName, double stepParamValue)
    {
        this.ParamName = paramName;
        this.StepParamValue = stepParamValue;
    }

    public FX64_SimulationStep_Param(Inventor.ComponentOccurrence containingOccurrence, string paramName, double stepParamValue)
    {
        // The occurrence is set through the property so that its names are recorded straight away.
        this.ContainingOccurrence = containingOccurrence;
        this.ParamName = paramName;
        this.StepParamValue = stepParamValue;
    }

    /// <summary>
    ///  saves the full file name and occurence name of the containg assembly 
    /// </summary>
    internal void GetOccAndAsmName()
    {
        if (this._containingOccurrence is not null)
        {
            this.occurrenceName = this._containingOccurrence.Name;
            // The saved file name is the full file name of the document that owns the occurrence's
            // parent definition.
            this.assemblyFullFileName = (this._containingOccurrence.Parent.Document as Inventor.AssemblyDocument).FullFileName;
        }
    }

    /// <summary>
    ///  finds the containing assemlby only by its occurrenceName
    ///  should be used when the assembly dosen't have any conflicting occurrence names 
    /// </summary>
    internal void FindOccurrenceByName()
    {
        // The lookup runs only when the active document's full file name equals the saved one;
        // otherwise the field stays null.
        if ((FX64_Utility.InvApp.ActiveDocument as Inventor.Document).FullFileName != assemblyFullFileName)
        {
            // we are not in the corect assembly document
            return;
        }
        // If a document with the matching file name is active but is not an assembly, this throws.
        // Otherwise the occurrence is fetched by its saved name alone.
        this._containingOccurrence = FX64_Utility.InvApp.ActiveDocument is not Inventor.AssemblyDocument asmDoc ? throw new Exception("ActiveDocument is not AssemblyDocument") : asmDoc.ComponentDefinition.Occurrences.ItemByName[this.occurrenceName];
    }
}
