using System;

using Inventor;

namespace ralneDex.Dialogs
{
    /// <summary>
    /// Defines a parameter value for a completed iteration step.
    /// </summary>
    [Serializable()]
    public class FX64_SimulationStep_Param
    {
        #region Private Members

        private string _paramName = "";
        private double _stepParamValue = 0.0;
        /// <summary>
        /// Live COM reference, excluded from XML; rebuilt from the two name fields below.
        /// </summary>
        private ComponentOccurrence _containingOccurrence = null;
        private string occurrenceName = "";
        private string assemblyFullFileName = "";

        #endregion

        #region Public Properties

        /// <summary>
        /// The name of the intended parameter.
        /// </summary>
        public string ParamName
        {
            get { return _paramName; }
            set { _paramName = value; }
        }
        /// <summary>
        /// Cumulative step value assigned to the parameter.
        /// </summary>
        public double StepParamValue
        {
            get { return _stepParamValue; }
            set { _stepParamValue = value; }
        }
        /// <summary>
        /// The <see cref="ComponentOccurrence"/> containing the parameter of interest (can contain own parameters).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ComponentOccurrence ContainingOccurrence
        {
            get
            {
                // Lazy resolution: after XML reload the live occurrence is absent, so the first
                // read rebuilds it from OccurrenceName and AssemblyFullFileName. A failed lookup
                // is retried on every read.
                if (_containingOccurrence == null)
                {
                    FindOccurrenceByName();
                }
                return (_containingOccurrence);
            }
            set
            {
                _containingOccurrence = value;
                // Records the name and file now, because only these strings survive serialization
                // and are needed to find the occurrence again.
                GetOccAndAsmName();
            }
        }
        /// <summary>
        /// The System.String name of the <see cref="ComponentOccurrence"/> containing the parameter of interest (can contain own parameters).
        /// </summary>
        public string OccurrenceName
        {
            get { return occurrenceName; }
            set { occurrenceName = value; }
        }
        /// <summary>
        /// The System.String full file name of the owning assembly document.
        /// </summary>
        public string AssemblyFullFileName
        {
            get { return assemblyFullFileName; }
            set { assemblyFullFileName = value; }
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FX64_SimulationStep_Param"></see> class.
        /// </summary>
        public FX64_SimulationStep_Param()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FX64_SimulationStep_Param"></see> class using the specified parameter name and step value.
        /// </summary>
        /// <param name="paramName">System.String representing the name of the parameter of interest.</param>
        /// <param name="stepParamValue">System.Double step value to apply to the step material property.</param>
        public FX64_SimulationStep_Param(string paramName, double stepParamValue)
        {
            ParamName = paramName;
            StepParamValue = stepParamValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FX64_SimulationStep_Param"></see> class using the specified component occurrence, parameter name, and step value.
        /// </summary>
        /// <param name="containingOccurrence">The <see cref="ComponentOccurrence"/> containing the parameter of interest (can contain own parameters.</param>
        /// <param name="paramName">System.String representing the name of the parameter of interest.</param>
        /// <param name="stepParamValue">System.Double step value to apply to the step material property.</param>
        public FX64_SimulationStep_Param(ComponentOccurrence containingOccurrence, string paramName, double stepParamValue)
        {
            // Setting the occurrence through the property also fills OccurrenceName and
            // AssemblyFullFileName.
            ContainingOccurrence = containingOccurrence;
            ParamName = paramName;
            StepParamValue = stepParamValue;
        }

        #endregion

        #region Internal Methods

        internal void GetOccAndAsmName()
        {
            // Assigning null keeps the previously recorded names, so the step can still be
            // resolved later by name.
            if (_containingOccurrence != null)
            {
                occurrenceName = _containingOccurrence.Name;
                // The occurrence's parent document must be an assembly document for the file name
                // to be read.
                assemblyFullFileName = (_containingOccurrence.Parent.Document as AssemblyDocument).FullFileName;
            }
        }
        internal void FindOccurrenceByName()
        {
            // Lookup happens only while the active document is the same assembly file that was
            // recorded; otherwise the occurrence stays null and the getter returns null.
            if (FX64_Utility.InvApp.ActiveDocument.FullFileName != assemblyFullFileName) return;
            // Searches the occurrences collection of the active assembly by the stored name, so a
            // renamed occurrence is no longer matched.
            _containingOccurrence = ((AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).ComponentDefinition.Occurrences.get_ItemByName(occurrenceName);
        }

        #endregion
    }
}
