using System.Windows.Forms;

namespace ralneDex.Templates
{
    /// <summary>
    /// Delegate to implement parameter modification event handler in the main plugin class
    /// </summary>
    public delegate void FX64_Template_ParamsChangedEventHandler(Control sender);
}
