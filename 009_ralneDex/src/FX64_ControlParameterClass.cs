/*
 * Holds a list of FX64_Parameter values and a settable flag, and exposes a parameters-changed
 * event whose handlers are added and removed without a lock. Nothing in the class raises the event
 * or reads the flag; callers fill ControlParameters directly or copy another instance's list with
 * setValues.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ralneDex.Templates;

namespace ralneDex
{
    public class FX64_ControlParameterClass : FX64_IControlParameters
    {

        public FX64_ControlParameterClass()
        {

        }

        private bool _bSettingValues = false;
        public bool bSettingValues
        {
            set { _bSettingValues = value; }
            get { return _bSettingValues; }
        }

        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();
        public List<FX64_Parameter> ControlParameters
        {
            set { _controlParameters = value; }
            get { return _controlParameters; }
        }


        /// <summary>
        /// Copies the list reference, not its items, so afterwards this object and source share one
        /// list and a change made through either is seen by both.
        /// </summary>
        public void setValues(FX64_IControlParameters source)
        {
            _controlParameters = source.ControlParameters;
        }


        private FX64_Template_ParamsChangedEventHandler pm;
        public event FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            add
            {
                // Combines onto a snapshot and publishes it only if pm still equals that snapshot;
                // if another thread changed pm meanwhile, CompareExchange returns the newer value
                // and the loop retries with it, so no concurrent add or remove is lost.
                FX64_Template_ParamsChangedEventHandler _pm = pm;
                FX64_Template_ParamsChangedEventHandler _prev;
                do
                {
                    _prev = _pm;
                    FX64_Template_ParamsChangedEventHandler _combined = (FX64_Template_ParamsChangedEventHandler)Delegate.Combine(_prev, value);
                    _pm = Interlocked.CompareExchange(ref pm, _combined, _prev);
                }
                while (_pm != _prev);
            }
            remove
            {
                // Same retry loop as add; removing a handler that was never added leaves the
                // delegate unchanged.
                FX64_Template_ParamsChangedEventHandler _pm = pm;
                FX64_Template_ParamsChangedEventHandler _prev;
                do
                {
                    _prev = _pm;
                    FX64_Template_ParamsChangedEventHandler _reduced = (FX64_Template_ParamsChangedEventHandler)Delegate.Remove(_prev, value);
                    _pm = Interlocked.CompareExchange(ref pm, _reduced, _prev);
                }
                while (_pm != _prev);
            }
        }


        public void ResetToDefault()
        {

        }


    }
}
