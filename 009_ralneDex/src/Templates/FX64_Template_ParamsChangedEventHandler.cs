/*
 * Declares a void callback that receives only the sending Windows Forms Control and no event
 * arguments.
 */
using System.Windows.Forms;

namespace ralneDex.Templates;

public delegate void FX64_Template_ParamsChangedEventHandler(Control sender);
