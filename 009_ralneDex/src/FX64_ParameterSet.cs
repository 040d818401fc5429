/*
 * Exposes a fixed list of FX64_Parameter objects through FX64_IControlParameters.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using ralneDex.Templates;

namespace ralneDex
{
    class FX64_ParameterSet : FX64_IControlParameters
    {
        public FX64_ParameterSet(params FX64_Parameter[] parameters)
        {
            // The list is new, so adding to it leaves the caller's array unchanged, but both still
            // point to the same FX64_Parameter objects.
            ControlParameters = new List<FX64_Parameter>(parameters);
        }


        public List<FX64_Parameter> ControlParameters { get; set; }

        public bool bSettingValues { get; set; }

        public void ResetToDefault()
        {
            
        }
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            add { }
            remove { }
        }
    }
}
