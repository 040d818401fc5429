using System.Collections.Generic;
using ralneDex.Templates;

namespace ralneDex
{
    /// <summary>
    /// Contract for controls that edit a parameter list and report changes to their owner.
    /// </summary>
    public interface FX64_IControlParameters
    {

        //Ensures parameterlist is available from control object
        List<FX64_Parameter> ControlParameters { get; set; }

        // Controls whether events should be fired while loading parameters into the control 
        bool bSettingValues { get; set; }

        //Resets parameters to default values (i.e. obj params = nominal param inventor values)
        void ResetToDefault();

        /// <summary>
        /// Is triggered when one/some/all control parameters have been changed - of course has to be individually implemented internally
        /// </summary>
        event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;
    }
}
