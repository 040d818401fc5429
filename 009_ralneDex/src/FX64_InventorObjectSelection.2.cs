/*
 * Lets a caller pick one Inventor entity interactively and get it back as a chosen type.
 * SelectInventorEntity stores the selection filter and edge filter, runs the selection, then casts
 * whatever SelectedObject holds. StartInteraction starts the interaction events and pumps UI
 * messages while BSelectingFaces is true. The select and terminate handlers, or
 * TerminateSelection, clear that flag to end the wait. During pre-selection the Rectangle edge
 * filter limits highlighting to faces bounded by four straight edges meeting at right angles.
 */
using System.Linq;

namespace ralneDex
{
    public partial class FX64_InventorObjectSelection
    {

        public Inventor.SelectionFilterEnum InventorObjectFilter { get; set; }

        internal EdgeEnum EdgeFilter { get; set; }

        public object SelectedObject { get; set; }

        Inventor.InteractionEvents myInteractionEvents = null;
        Inventor.SelectEvents mySelectionEvent = null;
        bool BSelectingFaces = false;
        Inventor.Application invApp = null;
        Inventor.Face oFace = null;
        double angle = -1;

        public FX64_InventorObjectSelection()
        {
            invApp = FX64_Utility.InvApp;
        }

        public T SelectInventorEntity<T>(Inventor.SelectionFilterEnum argInventorObjectFilter, EdgeEnum argEdgeFilter = EdgeEnum.Any)
        {
            try
            {
                InventorObjectFilter = argInventorObjectFilter;
                EdgeFilter = argEdgeFilter;
                startSelection();
                // A selected object of another type, or a null SelectedObject when T is a value
                // type, throws here, and the catch turns it into default(T).
                return (T)SelectedObject;
            }
            catch { return default(T); }
        }

        private void mySelectionEvent_OnPreSelect(ref object PreSelectEntity, out bool DoHighlight, ref Inventor.ObjectCollection MorePreSelectEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
        {
            switch (EdgeFilter)
            {
                case EdgeEnum.Rectangle:
                    // Only faces that pass IsRectangularFace are highlighted while the cursor
                    // hovers.
                    DoHighlight = IsRectangularFace(PreSelectEntity);
                    break;
                case EdgeEnum.Any:
                default:
                    DoHighlight = true;
                    break;
            }
        }

        private bool IsRectangularFace(object PreSelectEntity)
        {
            //Only return true if selecting a face that is 90º in all Edgeloops edges . A top face from a box for example
            if (PreSelectEntity is Inventor.Face || PreSelectEntity is Inventor.FaceProxy)
            {
                oFace = PreSelectEntity as Inventor.Face;
                // A second edge loop, such as a hole in the face, rejects it.
                if (oFace.EdgeLoops.Count > 1) { return false; }
                if (oFace.EdgeLoops[1].Edges.Count != 4) { return false; }
                // Checking that every edge is straight first lets the loop below read each edge's
                // Geometry as a LineSegment.
                if (oFace.EdgeLoops[1].Edges.Cast<Inventor.Edge>().Any(edge => edge.GeometryType != Inventor.CurveTypeEnum.kLineSegmentCurve)) { return false; }

                angle = -1;
                for (int i = 1; i < 4; i++)
                {
                    // With i running from 1 to 3, this compares edges 1–2, 2–3 and 3–4 of the
                    // single loop, which is indexed from 1.
                    if (i != 4) { angle = (oFace.EdgeLoops[1].Edges[i].Geometry as Inventor.LineSegment).Direction.AngleTo((oFace.EdgeLoops[1].Edges[i + 1].Geometry as Inventor.LineSegment).Direction); }
                    else { angle = (oFace.EdgeLoops[1].Edges[4].Geometry as Inventor.LineSegment).Direction.AngleTo((oFace.EdgeLoops[1].Edges[1].Geometry as Inventor.LineSegment).Direction); }
                    // The angle is in radians, and the constant is pi/2. Only multiples of a right
                    // angle pass, within a small tolerance for rounding.
                    double remainder = angle % 1.5707963267948966;
                    // Taking the nearer side also catches values just below a multiple. An angle
                    // of pi/2 minus 1e-12 leaves a remainder just under pi/2 but a distance of
                    // 1e-12, so it passes. An angle of 0.785 leaves 0.785 and fails.
                    if (System.Math.Min(remainder, 1.5707963267948966 - remainder) > 1e-9) { return false; }
                }

                return true;

            }
            return false;
        }

        private void mySelectionEvent_OnSelect(Inventor.ObjectsEnumerator JustSelectedEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
        {
            try
            {
                // Only the first entity, at index 1, is kept. Clearing the flag below releases the
                // wait in StartInteraction.
                SelectedObject = JustSelectedEntities[1] as object;
                invApp.ActiveDocument.SelectSet.Clear();
                BSelectingFaces = false;
            }
            catch { }
        }

        private void myInteractionEvents_OnTerminate()
        {
            BSelectingFaces = false;
        }

        public void TerminateSelection()
        {
            BSelectingFaces = false;
        }

        private void StartInteraction()
        {
            //start monitoring the events

            myInteractionEvents.Start();

            //Let the user select faces
            BSelectingFaces = true;
            // Blocks the caller, while DoEvents keeps Inventor processing input so the handlers
            // can run and clear the flag.
            while (BSelectingFaces)
            { invApp.UserInterfaceManager.DoEvents(); }


            //stop events if user selecte esc or after face selected
            myInteractionEvents.Stop();
        }

        /// <summary>
        /// Rectangle restricts pre-select highlighting to faces that pass IsRectangularFace, and
        /// Any highlights everything.
        /// </summary>
        public enum EdgeEnum
        {
            Rectangle,
            Any

        }
    }
}
