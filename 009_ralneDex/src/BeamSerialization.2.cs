using System;

namespace ralneDex
{
    /// <summary>
    /// BeamSerialization is used to store the current beam settings into the Inventor UI_Data
    /// </summary>
    [Serializable]
    class BeamSerialization
    {
        /// <summary>
        /// Beam definition for each line in the Beam definition listview
        /// </summary>
        FX64_Beam _beam;
        /// <summary>
        /// Id of the light source the beam definition belongs to
        /// </summary>
        string _lightSourceGUID;
        /// <summary>
        /// Property used to read and write the beam object
        /// </summary>
        internal FX64_Beam Beam { get => _beam; set => _beam = value; }
        /// <summary>
        /// Property used to read and write the lightSourceGUID
        /// </summary>
        internal string LightSourceID { get => _lightSourceGUID; set => _lightSourceGUID = value; }

        /// <summary>
        /// Constructor used to create a BeamSerialization object
        /// </summary>
        /// <param name="Beam"></param>
        /// <param name="LightSourceID"></param>
        public BeamSerialization(FX64_Beam Beam, string LightSourceID)
        {
            // FX64_Beam is a reference type, so this keeps the caller's beam object rather than a
            // copy, and later edits to that beam show up here.
            this.Beam = Beam;
            // Pairs the beam with the light source it belongs to. The ID is stored exactly as
            // given.
            this.LightSourceID = LightSourceID;
        }
    }
}
