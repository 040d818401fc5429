// Stands in for the CAD system's translator add-ins, file descriptors and VBA projects (namespace Inventor).
using System;
using System.Collections.Generic;

namespace Inventor
{
    public partial class TranslatorAddIn : ApplicationAddIn { }
    public partial class ReferencedFileDescriptor { }
    public partial class InventorVBAProject { }
    public partial class InventorVBAComponent { }
    public partial class InventorVBAMember { }
}
