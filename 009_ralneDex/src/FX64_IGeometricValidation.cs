/*
 * Declares a numeric check that takes the most recently edited text box and returns a bool.
 */
using System.Windows.Forms;

namespace ralneDex
{
    interface FX64_IGeometricValidation
    {
        bool validateNumbers(TextBox lastInput);
    }
}
