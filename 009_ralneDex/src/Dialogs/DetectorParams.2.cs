using System;
using System.Collections.Generic;
using FX64_Detector.Properties;

namespace ralneDex.Dialogs {
    /// <summary>
    /// So that the form does not need to do any type checking, we can
    /// provide an interface implementation for our dialog-only controls
    /// They must still implement the ParamsChangedEventHandler so that
    /// when they are controlled the form can remain in sync
    /// </summary>
    class DetectorParams : FX64_IControlParameters {
        
        public FX64_Parameter ModelHeight
        {
            get { return _modelHeight; }
            set { _modelHeight = value; }
        }

        public FX64_Parameter ModelWidth
        {
            get { return _modelWidth; }
            set { _modelWidth = value; }
        }

        private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2.0);
        private FX64_Parameter _modelHeight = new FX64_Parameter("height", 2.0);
        /// <summary>
        /// Hold a list of all the controlled parameter tasks available for this task and rig. The interface
        /// needs this so that the design component knows what to display and modify.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        public DetectorParams ()
            : base() {
            // The list holds these same parameter objects, so the dialog and the properties see
            // the same values; width is listed before height.
            _controlParameters.Add(_modelWidth);
            _controlParameters.Add(_modelHeight);
        }

        #region interface IControlParameters implementation
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                return _controlParameters;
            }

            set
            {
                // Replacing the list does not change the two parameter fields, so ResetToDefault
                // still acts on the original width and height.
                _controlParameters = value;
            }
        }

        public bool bSettingValues
        {
            get
            {
                // Always reports false, and assignments are ignored.
                return false;
            }

            set
            {
                /* do nothing at this moment */;
            }
        }

        public void ResetToDefault() {
            // These values must stay equal to the 2.0 passed to the field initializers, or a reset
            // would not restore the starting sizes.
            _modelWidth.Value = 2.0;
            _modelHeight.Value = 2.0;
        }

        #endregion

        //
        // the event handler that our interface will attach to
        //
        private Templates.FX64_Template_ParamsChangedEventHandler tx;

        public event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {   // called by clients to install their event handlers, thread-safe
            add
            {
                Templates.FX64_Template_ParamsChangedEventHandler original, update;
                do
                {
                    original = this.tx;
                    update = (Templates.FX64_Template_ParamsChangedEventHandler)Delegate.Combine(original, value);
                } while (System.Threading.Interlocked.CompareExchange(ref tx, update, original) !=
                        original);
            }

            // called by clients to remove their event handlers, thread-safe
            remove
            {
                Templates.FX64_Template_ParamsChangedEventHandler original, update;
                do
                {
                    original = tx;
                    // Delegate.Remove returns a new delegate, so the same compare-and-swap loop
                    // keeps a concurrent add or remove from being lost.
                    update = (Templates.FX64_Template_ParamsChangedEventHandler)Delegate.Remove(original, value);
                } while (System.Threading.Interlocked.CompareExchange(ref tx, update, original) !=
                          original);
            }
        }


    }
}
