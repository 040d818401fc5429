// Stands in for the CAD system's document selection events (namespace Inventor) as the main add-in
// (009 ralneDex) hooks them: a document's events object and its select-set-changed event.
namespace Inventor
{
    public delegate void DocumentEventsSink_OnChangeSelectSetEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    public partial class DocumentEvents
    {
        public event DocumentEventsSink_OnChangeSelectSetEventHandler OnChangeSelectSet;

        /// <summary>Raised by the stand-in after the document's select set changed.</summary>
        internal HandlingCodeEnum RaiseOnChangeSelectSet(EventTimingEnum BeforeOrAfter, NameValueMap Context)
        {
            HandlingCodeEnum code = HandlingCodeEnum.kEventNotHandled;
            OnChangeSelectSet?.Invoke(BeforeOrAfter, Context, out code);
            return code;
        }
    }

    public abstract partial class _Document
    {
        private DocumentEvents _documentEvents;
        public DocumentEvents DocumentEvents => _documentEvents ?? (_documentEvents = new DocumentEvents());
    }
}

namespace Inventor
{
    public partial class InventorVBAMember
    {
        /// <summary>The macro called with one argument (the add-in passes Type.Missing).</summary>
        public object Execute(ref object Argument)
        {
            object[] arguments = new object[] { Argument };
            object result = Execute(ref arguments);
            Argument = arguments[0];
            return result;
        }
    }
}

namespace Inventor
{
    // The add-in casts a face object to an edge or vertex proxy after testing it with "is"; with
    // the stand-in's classes such a cast needs a conversion. A face is never one: the cast fails
    // as the CAD system's would.
    public partial class EdgeProxy
    {
        public static explicit operator EdgeProxy(Face face) { throw new System.InvalidCastException(); }
    }

    public partial class VertexProxy
    {
        public static explicit operator VertexProxy(Face face) { throw new System.InvalidCastException(); }
    }
}

namespace Inventor
{
    // The add-in calls these without "ref", as the CAD system's COM interface allows.
    public partial class Point
    {
        public void PutPointData(double[] Coords) { PutPointData(ref Coords); }
    }

    public partial class Vector
    {
        public void PutVectorData(double[] Coords) { PutVectorData(ref Coords); }
    }
}
