/*
 * Contract for controls that accept a fore and back color pair.
 */
using System.Drawing;

namespace FX64_Detector
{
    public interface FX64_IDisplayColors
    {
        void SetColors(Color ForeColor, Color BackColor);
    }
}
