/*
 * Connects to a running Inventor instance through the Running Object Table and reads every surface
 * body of every occurrence in the active assembly. Each body's facet triangles become
 * OpenGLTriangle objects and its edge polylines become OpenGLLine segments. Both lists go to
 * ctlOpenGL. The two checkboxes then set the display style, and that setter redraws the control at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CustomControls;

// testing connection to Inventor, getting surface data and converting it to a format
// understood by openTK

namespace InventorToOpenGL
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// A static cache shared by all Form1 instances and filled lazily by InvApp.
        /// </summary>
        static private Inventor.Application _invApp;

        public Form1()
        {
            InitializeComponent();
        }


        // Inventor connection functions for modular access
        static public Inventor.Application InvApp
        {
            get
            {
                if (_invApp == null)
                {
                    try
                    {
                        // The `as` cast gives null when no match is found or the object is not an
                        // Inventor.Application. Because null is not kept as a result, each later
                        // access scans the table again.
                        _invApp = InventorGeometry.ComHelper.GetActiveObject("Inventor.Application") as Inventor.Application;
                        return _invApp;
                    }
                    catch
                    {
                        // Any COM or lookup exception is reported as "no Inventor".
                        return null;
                    }
                }
                else
                {
                    return _invApp;
                }
            }
            set
            {
                _invApp = value;
            }
        }


        private void cmdGetMesh_Click(object sender, EventArgs e)
        {
            if (InvApp == null)
            {
                MessageBox.Show("requires Inventor!");
                return;
            }

            // ActiveDocument must be an assembly, because the code below reads
            // ComponentDefinition.Occurrences.
            if (!(InvApp.ActiveDocument is Inventor.AssemblyDocument))
            {
                MessageBox.Show("only works with Assembly document!");
                return;
            }

            // Inventor collections are 1-based. This probe throws, and the click aborts, when the
            // assembly has no occurrence or the first occurrence has no body; the fetched body
            // itself is then discarded.
            try
            {
                Inventor.SurfaceBody surfacebod = null;
                surfacebod = (InvApp.ActiveDocument as Inventor.AssemblyDocument)
                    .ComponentDefinition.Occurrences[1].SurfaceBodies[1];
            }
            catch
            {
                MessageBox.Show("failed to get a reference to first surfacebody of first occurrence!");
                return;
            }


            // Declared outside the loops, so the same variables are reused for every body.
            int facet_type_flags = 0, vertex_count, triangle_count;
            vertex_count = 0;
            double[] tolerances = new double[] {};
            double[] vertex_coords = new double[] { };
            double[] unit_normal_vector_coords = new double[] { };
            int[] triangle_vertex_indices = new int[] { };
            List<OpenGLTriangle> triangles =
              new List<OpenGLTriangle>();
            List<OpenGLLine> lines;

            foreach (Inventor.ComponentOccurrence occ in (InvApp.ActiveDocument as Inventor.AssemblyDocument)
                .ComponentDefinition.Occurrences)
            {
                foreach (Inventor.SurfaceBody surfacebod in occ.SurfaceBodies)
                {

                    // get the mesh
                    surfacebod.GetExistingStrokeTolerances(ref facet_type_flags, ref tolerances);
                    // Existing facets are requested only when the flag value is positive, using
                    // the first stored tolerance.
                    if (facet_type_flags > 0)
                    {
                        surfacebod.GetExistingFacets(
                          tolerances[0],
                          out triangle_count,
                          out vertex_count,
                          out vertex_coords,
                          out unit_normal_vector_coords,
                          out triangle_vertex_indices);
                    }

                    OpenGLPoint vertex1 = null, vertex2 = null, vertex3 = null;

                    for (int t = 0; t < vertex_count; t++)
                    {
                        // Facet vertex indices are 1-based and coordinates are packed x, y, z. An
                        // index of 4 becomes 3 and reads vertex_coords[9], [10] and [11].
                        int index1 = triangle_vertex_indices[t * 3] - 1;
                        int index2 = triangle_vertex_indices[t * 3 + 1] - 1;
                        int index3 = triangle_vertex_indices[t * 3 + 2] - 1;

                        vertex1 = new OpenGLPoint(vertex_coords[(index1) * 3], vertex_coords[index1 * 3 + 1], vertex_coords[index1 * 3 + 2]);
                        vertex2 = new OpenGLPoint(vertex_coords[(index2) * 3], vertex_coords[index2 * 3 + 1], vertex_coords[index2 * 3 + 2]);
                        vertex3 = new OpenGLPoint(vertex_coords[(index3) * 3], vertex_coords[index3 * 3 + 1], vertex_coords[index3 * 3 + 2]);
                        triangles.Add(new OpenGLTriangle(vertex1, vertex2, vertex3));
                    }
                }
            }

            lines =
              new List<OpenGLLine>();

            // Walks every face edge of every body and then reads that body's facets again.
            foreach (Inventor.ComponentOccurrence occ in (InvApp.ActiveDocument as Inventor.AssemblyDocument)
                .ComponentDefinition.Occurrences)
            {
                foreach (Inventor.SurfaceBody surfacebod in occ.SurfaceBodies)
                {
                    // add edge information for wireframe display
                    foreach (Inventor.Face face in surfacebod.Faces)
                    {
                        foreach (Inventor.Edge edge in face.Edges)
                        {
                            // Approximates the edge curve by a polyline using a tolerance of
                            // 0.0001.
                            Inventor.Polyline3d poly3d = InvApp.TransientGeometry.CreatePolyline3dFromCurve(edge.Geometry, 0.0001);

                            double[] coords = new double[poly3d.PointCount * 3];
                            // The out parameter replaces the preallocated array with the one
                            // Inventor returns.
                            poly3d.GetPoints(out coords);
                            // Joins consecutive points, so n points give n - 1 segments; points 0,
                            // 1, 2 give the segments 0–1 and 1–2.
                            for (int s = 1; s < poly3d.PointCount; s++)
                            {
                                lines.Add(new OpenGLLine(
                                  new OpenGLPoint((coords[(s - 1) * 3]), coords[(s - 1) * 3 + 1], coords[(s - 1) * 3 + 2]),
                                  new OpenGLPoint((coords[(s) * 3]), coords[(s) * 3 + 1], coords[(s) * 3 + 2])));
                            }
                        }
                    }

                    // get the mesh
                    surfacebod.GetExistingStrokeTolerances(ref facet_type_flags, ref tolerances);
                    if (facet_type_flags > 0)
                    {
                        surfacebod.GetExistingFacets(
                          tolerances[0],
                          out triangle_count,
                          out vertex_count,
                          out vertex_coords,
                          out unit_normal_vector_coords,
                          out triangle_vertex_indices);
                    }

                    OpenGLPoint vertex1 = null, vertex2 = null, vertex3 = null;

                    for (int t = 0; t < vertex_count; t++)
                    {
                        int index1 = triangle_vertex_indices[t * 3] - 1;
                        int index2 = triangle_vertex_indices[t * 3 + 1] - 1;
                        int index3 = triangle_vertex_indices[t * 3 + 2] - 1;

                        vertex1 = new OpenGLPoint(vertex_coords[(index1) * 3], vertex_coords[index1 * 3 + 1], vertex_coords[index1 * 3 + 2]);
                        vertex2 = new OpenGLPoint(vertex_coords[(index2) * 3], vertex_coords[index2 * 3 + 1], vertex_coords[index2 * 3 + 2]);
                        vertex3 = new OpenGLPoint(vertex_coords[(index3) * 3], vertex_coords[index3 * 3 + 1], vertex_coords[index3 * 3 + 2]);
                        triangles.Add(new OpenGLTriangle(vertex1, vertex2, vertex3));

                    }
                }
            }

            // The lists are set without a redraw. Calling the checkbox handler then sets
            // Displaystyle, and that setter renders.
            ctlOpenGL.Wireframe = lines;
            ctlOpenGL.Faces = triangles;
            chkStyle_CheckedChanged(null, null);
        }

        private void ctlOpenGL_Load(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Maps the two checkboxes onto the four display styles; with both unchecked, nothing is
        /// drawn.
        /// </summary>
        private void chkStyle_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkWire.Checked && this.chkShaded.Checked)
            {
                this.ctlOpenGL.Displaystyle =
                  OpenGLDisplay.displaytype.both;
            } else if (!this.chkWire.Checked && this.chkShaded.Checked)
            {
                this.ctlOpenGL.Displaystyle =
                  OpenGLDisplay.displaytype.shaded;
            } else if (this.chkWire.Checked && !this.chkShaded.Checked)
            {
                this.ctlOpenGL.Displaystyle =
                  OpenGLDisplay.displaytype.wireframe;
            } else
            {
                this.ctlOpenGL.Displaystyle =
                  OpenGLDisplay.displaytype.none;
            }
        }

        private void cmdEdgeStrokes_Click(object sender, EventArgs e)
        {
        }
    }
}
