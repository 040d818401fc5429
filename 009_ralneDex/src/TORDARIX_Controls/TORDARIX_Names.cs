namespace ralneDex.TORDARIX_Controls
{
    // The controls as the older designer code names them are the FX64_Controls ones.
    public class TORDARIX_WindowsForm : FX64_Controls.FX64_WindowsForm { }
    public class TORDARIX_ButtonMiddle : FX64_Controls.FX64_ButtonSmall { }
    public class TORDARIX_NumericBox : FX64_Controls.FX64_NumericBox { }
    public class TORDARIX_GroupBox : FX64_Controls.FX64_GroupBox { }
    public class TORDARIX_TextBox : FX64_Controls.FX64_TextBox { }
}

namespace ralneDex.TORDARIX_Controls
{
    public class TORDARIX_UserControlMouseEvents : FX64_Controls.FX64_UserControlMouseEvents { }
    public class TORDARIX_Slider : FX64_Controls.FX64_Slider { }
}
