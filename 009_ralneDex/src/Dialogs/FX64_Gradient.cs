/*
 * Bundles a gradient's display name, an integer index and its bitmap into one object whose text
 * form is just the name.
 */
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.VisualBasic;
using ZedGraph;


using RayStorage;
using GeometryDefinitions;

namespace ralneDex.Dialogs
{
    internal class FX64_Gradient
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
        /// Returning Name lets list controls that show items through ToString display the gradient
        /// by its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
