/*
 * Defines two point records for a detector display: one with double coordinates, a byte intensity
 * and a colour, and a lighter one with float coordinates and intensity but no colour.
 */
using System.Drawing;
using System.Windows.Forms;


using RayStorage;
using GeometryDefinitions;





namespace ralneDex.Dialogs
{
    internal class FX64_DetectorDisplayPoint
    {

        public double X = 0;
        public double Y = 0;
        /// <summary>
        /// As a byte, intensity is limited to the range 0 through 255.
        /// </summary>
        public byte Intensity = 0;
        public Color DisplayColor = Color.White;
        /// <summary>
        /// Leaves the point at the origin with zero intensity and a white colour.
        /// </summary>
        public FX64_DetectorDisplayPoint()
        {
        }
        public FX64_DetectorDisplayPoint(double argX, double argY, byte argIntensity, Color argDisplayColor)
        {

            X = argX;
            Y = argY;
            Intensity = argIntensity;
            DisplayColor = argDisplayColor;
        }
    }

    internal class FX64_DetectorDisplayPoint_Simple
    {

        public float X = 0;
        public float Y = 0;
        public byte Intensity = 0;
        public FX64_DetectorDisplayPoint_Simple()
        {
        }
        public FX64_DetectorDisplayPoint_Simple(float argX, float argY, byte argIntensity)
        {

            X = argX;
            Y = argY;
            Intensity = argIntensity;
        }

    }



}
