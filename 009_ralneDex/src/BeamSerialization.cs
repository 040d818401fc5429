/*
 * Holds a beam object and a light-source ID string together in one [Serializable] class; the
 * constructor sets both properties.
 */
using System;
using Inventor;
using System.Windows.Forms;

namespace ralneDex
{
    [Serializable()]
    class BeamSerialization
    {
        internal FX64_Beam Beam { get; set; }
        internal string LightSourceID { get; set; }

        public BeamSerialization(FX64_Beam Beam, string LightSourceID)
        {
            this.Beam = Beam;
            this.LightSourceID = LightSourceID;
        }
    }
}
