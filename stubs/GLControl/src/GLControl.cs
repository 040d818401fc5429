// Stand-in for OpenTK's GLControl (OpenTK.GLControl is not served as a package). A plain Windows
// Forms control in the place of the OpenGL surface: it makes no OpenGL context, so MakeCurrent
// throws and the suite's GL controls (which catch it) draw nothing; the control paints its
// background colour instead.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        public GLControl()
        {
            BackColor = Color.Black;
        }

        /// <summary>Whether buffer swaps wait for the vertical retrace; kept, no effect without a context.</summary>
        public bool VSync { get; set; }

        public void MakeCurrent()
        {
            throw new InvalidOperationException("No OpenGL context: the GLControl stand-in makes none.");
        }

        public void SwapBuffers()
        {
            throw new InvalidOperationException("No OpenGL context: the GLControl stand-in makes none.");
        }
    }
}
