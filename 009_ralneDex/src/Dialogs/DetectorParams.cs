/*
 * Holds the two size parameters of a detector model, width and height, each defaulting to 2. It
 * exposes them through the FX64_IControlParameters contract as a list built in the constructor, so
 * code that only knows the interface can walk them.
 */
namespace ralneDex.Dialogs
{
    using ralneDex.Aperture;
    using ralneDex.Shapes;
    using ralneDex.Templates;
    using System.Collections.Generic;

    internal class DetectorParams : FX64_IControlParameters
    {
        #region NEW SIZE
        public FX64_Parameter ModelHeight
        {
            get => _modelHeight;
            set => _modelHeight = value;
        }
        public FX64_Parameter ModelWidth
        {
            get => _modelWidth;
            set => _modelWidth = value;
        }

        private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2d);
        private FX64_Parameter _modelHeight = new FX64_Parameter("height", 2d);
        #endregion

        #region FX64_IControlParameters Members
        /// <summary>
        /// Filled in the constructor with the same two parameter objects the fields hold at that
        /// point, so a change to either one's Value shows up through this list.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        public DetectorParams()
        {
            _controlParameters.Add(_modelWidth);
            _controlParameters.Add(_modelHeight);
        }

        public List<FX64_Parameter> ControlParameters
        {
            get => _controlParameters;
            set => _controlParameters = value;
        }
        /// <summary>
        /// Always reports false, and assignments are discarded.
        /// </summary>
        public bool bSettingValues
        {
            get => false;
            set { }
        }
        /// <summary>
        /// Writes 2 back into the existing parameter objects rather than replacing them, so the
        /// entries already in ControlParameters are reset as well.
        /// </summary>
        public void ResetToDefault()
        {
            _modelWidth.Value = 2d;
            _modelHeight.Value = 2d;
        }

        public event FX64_Template_ParamsChangedEventHandler? ParamsChangedEventHandler;
        #endregion
    }
}
