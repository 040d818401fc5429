/*
 * Lets the user pick one Inventor entity interactively and hands it back to the caller.
 * SelectInventorEntity stores the object and edge filters, starts the selection and returns
 * SelectedObject. StartInteraction starts the interaction events and pumps the UI with DoEvents
 * until BSelectingFaces turns false, which the select handler, the terminate handler or
 * TerminateSelection cause. The pre-select handler uses EdgeFilter to decide what to highlight,
 * and a static counter reports whether any instance is inside its wait loop.
 */
#region


using System;
using System.Linq;

using Inventor;

using RayStorage;

using Application = Inventor.Application;
using Point = Inventor.Point;


#endregion

namespace ralneDex
{
    public partial class FX64_InventorObjectSelection
    {
        private InteractionEvents myInteractionEvents;
        private SelectEvents mySelectionEvent;
        private bool BSelectingFaces;
        private Application invApp;

        /// <summary>
        /// Counts the wait loops running across all instances, and IsSelecting reads it as a flag.
        /// </summary>
        private static int _selecting;

        public FX64_InventorObjectSelection()
        {
            invApp = FX64_Utility.InvApp;
        }

        public enum EdgeEnum
        {
            Rectangle,
            Any
        }

        public SelectionFilterEnum InventorObjectFilter { get; set; }

        internal EdgeEnum EdgeFilter { get; set; }

        public object SelectedObject { get; set; }

        internal static bool IsSelecting => _selecting > 0;

        /// <summary>
        /// Messages for the process
        /// </summary>
        public string Prompt { get; set; }

        /// <summary>
        /// Generic function for selecting an entity of a specific type
        /// </summary>
        /// <typeparam name="T">the type to retrieve</typeparam>
        /// <param name="argInventorObjectFilter">the filter according to which to select</param>
        /// <param name="argEdgeFilter"></param>
        /// <returns>the entity according to the filter, if the filter permits it.</returns>
        public T SelectInventorEntity<T>(SelectionFilterEnum argInventorObjectFilter, EdgeEnum argEdgeFilter = EdgeEnum.Any)
        {
            try
            {
                InventorObjectFilter = argInventorObjectFilter;
                EdgeFilter = argEdgeFilter;

                startSelection();
                // If the picked object is not a T, the cast throws, so the catch logs it and
                // returns default.
                return (T)SelectedObject;
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e);
                return default;
            }
        }

        /// <summary>
        /// Holds the last corner angle in radians measured by IsRectangularFace, and -1 marks that
        /// none has been measured yet.
        /// </summary>
        private double angle = -1;

        private void mySelectionEvent_OnPreSelect(
            ref object PreSelectEntity,
            out bool DoHighlight,
            ref ObjectCollection MorePreSelectEntities,
            SelectionDeviceEnum SelectionDevice,
            Point ModelPosition,
            Point2d ViewPosition,
            View View)
        {
            // Rectangle highlights only faces that pass IsRectangularFace, while Any and unknown
            // values highlight everything.
            switch (EdgeFilter)
            {
                case EdgeEnum.Rectangle:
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
            if (PreSelectEntity is Face || PreSelectEntity is FaceProxy)
            {
                oFace = PreSelectEntity as Face;
                // Inventor collections are 1-based, so EdgeLoops[1] is the first loop. A face with
                // more than one loop is rejected.
                if (oFace.EdgeLoops.Count > 1)
                    return false;
                if (oFace.EdgeLoops[1].Edges.Count != 4)
                    return false;
                if (oFace.EdgeLoops[1].Edges.Cast<Edge>().Any(edge => edge.GeometryType != CurveTypeEnum.kLineSegmentCurve))
                    return false;
                angle = -1;

                // Check whether all have corners of 90 degrees

                for (var i = 1; i < 4; i++)
                {
                    if (i != 4)
                        angle = (oFace.EdgeLoops[1].Edges[i].Geometry as LineSegment).Direction.AngleTo(
                            (oFace.EdgeLoops[1].Edges[i + 1].Geometry as LineSegment).Direction);
                    else
                        angle = (oFace.EdgeLoops[1].Edges[4].Geometry as LineSegment).Direction.AngleTo(
                            (oFace.EdgeLoops[1].Edges[1].Geometry as LineSegment).Direction);
                    // This passes only when the angle is a multiple of π/2, within a small tolerance.
                    var remainder = angle % (Math.PI / 2);
                    // For example, an angle of π/2 leaves remainder 0 and passes. An angle of 1.0
                    // rad leaves remainder 1.0 and π/2 − 1.0 ≈ 0.571, so the smaller value exceeds
                    // 1e-9 and the face is rejected.
                    if (Math.Min(remainder, Math.PI / 2 - remainder) > 1e-9)
                        return false;
                }
                return true;
            }

            return false;
        }

        private void mySelectionEvent_OnSelect(
            ObjectsEnumerator JustSelectedEntities,
            SelectionDeviceEnum SelectionDevice,
            Point ModelPosition,
            Point2d ViewPosition,
            View View)
        {
            try
            {
                // Keeps only the first just-selected entity, clears the document's selection set
                // and ends the wait loop in StartInteraction.
                SelectedObject = JustSelectedEntities[1];
                invApp.ActiveDocument.SelectSet.Clear();
                BSelectingFaces = false;
            }
            catch (Exception e) 
            { 
                FX64_Utility.LogException(e);
            }
        }

        private void myInteractionEvents_OnTerminate()
        {
            BSelectingFaces = false;
        }

        private void StartInteraction()
        {
            myInteractionEvents.Start();
            BSelectingFaces = true;
            // The counter is decremented in finally, so IsSelecting drops back even if DoEvents
            // throws. Stop runs only when the loop ends normally.
            _selecting++;
            try
            {
                while (BSelectingFaces) invApp.UserInterfaceManager.DoEvents();
            }
            finally
            {
                _selecting--;
            }
            myInteractionEvents.Stop();
        }

        public void TerminateSelection()
        {
            // Ends the wait loop on its next pass, and SelectedObject keeps whatever it already
            // held.
            BSelectingFaces = false;
        }

        /// <summary>
        /// Holds the last face examined by IsRectangularFace and is overwritten on each pre-select
        /// of a face.
        /// </summary>
        private Face oFace;
    }
}
