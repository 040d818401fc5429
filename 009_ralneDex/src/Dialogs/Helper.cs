/*
 * Holds plain data: a named gradient bitmap with its index, and detector display points that pair
 * a position with a byte intensity. One point class uses double coordinates plus a color, and the
 * other uses float coordinates without one.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace ralneDex.Dialogs
{
    class FX64_Gradient
    {
        public string Name;
        public int GradientIndex;
        public Bitmap GradientImage;
        public FX64_Gradient(string Name, int GradientIndex, Bitmap GradientImage)
        {
            this.Name = Name;
            this.GradientIndex = GradientIndex;
            this.GradientImage = GradientImage;
        }
        /// <summary>
        /// Returns only Name, so anything that shows this object by its string form shows the
        /// gradient's name instead of the type name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    class FX64_DetectorDisplayPoint
    {
        public double X;
        public double Y;
        public byte Intensity;
        /// <summary>
        /// Defaults to white, which the parameterless constructor keeps while X, Y and Intensity
        /// stay zero.
        /// </summary>
        public Color DisplayColor = Color.White;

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
    
    class FX64_DetectorDisplayPoint_Simple
    {
        public float X;
        public float Y;
        public byte Intensity;

        /// <summary>
        /// Leaves X, Y and Intensity at zero.
        /// </summary>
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
