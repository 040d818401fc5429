using System;
using System.Windows.Forms;

using Inventor;

using ralneDex;


namespace InventorGeometry
{
    public class frmExport : ralneDex.FX64_Controls.FX64_WindowsForm
    {
        private Button button1;

        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>Default frmExport constructor.</summary>
        public frmExport() { InitializeComponent(); }

        /// <summary>
        /// Adds a client feature to the active assembly and draws an 8-triangle colored mesh on it,
        /// all inside one transaction.
        /// </summary>
        public void CreateHeatMap()
        {
                // Declared outside the try so the catch block can abort it.
                Transaction trx = null;

            try
            {
                AssemblyDocument asmDoc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;

                GraphicsDataSets graphicsDataSets;

                int numberOfVertices = 9;
                int numberOfTriangles = 8;

                double[] vertices =
                {
                    0.0, 0.0, 0.0, // v1
                    0.0, 10.0, 0.0, // v2
                    0.0, 20.0, 0.0, // v3
                    10.0, 0.0, 0.0, // v4
                    10.0, 10.0, 0.0, // v5
                    10.0, 20.0, 0.0, // v6
                    20.0, 0.0, 0.0, // v7
                    20.0, 10.0, 0.0, // v8
                    20.0, 20.0, 0.0, // v9
                };

                // One normal pointing along +Z, since every triangle lies flat in the XY plane.
                double[] normals = {0.0, 0.0, 1.0};

                // Put the data into the correct structures.

                var indicies = new[] { 
                    1, 2, 4, 
                    2, 4, 5,
                    2, 3, 5,
                    3, 5, 6,
                    4, 5, 7,
                    5, 7, 8,
                    5, 6, 8,
                    6, 8, 9
                };

                // A single 1-based index that points at the one normal above.
                var normalIndices = new[] { 1 };

                trx = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "Test Heat Map"); 
                // The Guid keeps each definition name distinct across repeated button presses.
                var def = 
                    asmDoc.ComponentDefinition.Features.ClientFeatures.CreateDefinition("Test_" + Guid.NewGuid().ToString() + "_" + DateTime.Now.ToShortDateString() + "_" + DateTime.Now.ToShortTimeString() + ":" + DateTime.Now.Second);
                
                // Create the client feature.
                
                var cf = asmDoc.ComponentDefinition.Features.ClientFeatures.Add(def, AddInServer.AddInGUID);
                               
                // Get to the definition of our new feature.

                def = cf.Definition;

                // Create the graphics data set collection.
                graphicsDataSets = def.GraphicsDataSetsCollection.Add("HeatMap");

                // Create the coordinate set from the vertices array.
                GraphicsCoordinateSet gcs = graphicsDataSets.CreateCoordinateSet(1);
                // Flat x, y, z triples: 9 vertices times 3 gives 27 doubles, laid out as a 3 by 3
                // grid in the XY plane with spacing 10.
                gcs.PutCoordinates(ref vertices);

                // Create the index set for the triangles.
                GraphicsIndexSet gis = graphicsDataSets.CreateIndexSet(2);
                // Indices are 1-based vertex numbers taken three per triangle, so 8 triangles give
                // 24 entries, each from 1 to 9.
                gis.PutIndices(ref indicies);

                // Create the triangle normal index set.
                GraphicsIndexSet gis2 = graphicsDataSets.CreateIndexSet(5);
                gis2.PutIndices(ref normalIndices);

                // Create the normal set from the normals array.
                GraphicsNormalSet gns = graphicsDataSets.CreateNormalSet(3);
                gns.PutNormals(ref normals);

                // Create color information.
                var vertexColors = new byte[]
                { 
                    // v1
                    255, 0, 0, // red
                    180, 0, 0,
                    120, 0, 0,

                    // v2
                    0, 255, 0, // green
                    0, 180, 0,
                    0, 120, 0,

                    // v3
                    0, 0, 255, // blue
                    0, 0, 180,
                    0, 0, 120,              
                };

                // Create the color set
                GraphicsColorSet gcs2 = graphicsDataSets.CreateColorSet(4);
                gcs2.PutColors(ref vertexColors);

                var gs = def.ClientGraphicsCollection.Add("Test Heat Map");

                // The node is given id 1 within this graphics collection.
                var gn = gs.AddNode(1);

                // Create the triangles and add them to the node.
                var tg0 = gn.AddTriangleGraphics();

                tg0.CoordinateSet = gcs;
                tg0.CoordinateIndexSet = gis;

                tg0.NormalSet = gns;
                tg0.NormalBinding = NormalBindingEnum.kPerVertexNormals;
                tg0.NormalIndexSet = gis2;

                // Set up the color binding.
                tg0.ColorSet = gcs2;
                tg0.ColorBinding = ColorBindingEnum.kPerVertexColors;
                // The triangle index set is reused for colors, so colors are looked up with the
                // same vertex numbers as the coordinates.
                tg0.ColorIndexSet = gis;

                // Ending the transaction makes the feature and its graphics one undoable step
                // before the view is redrawn.
                trx.End(); // complete the transaction

                // ... refresh the views
                FX64_Utility.InvApp.ActiveView.Update();  
              }
            catch (Exception e)
            {
                // Rolls back the feature and any graphics added since the transaction started; trx
                // is still null if the failure came before StartTransaction.
                if (trx != null) trx.Abort();
                
                // Shows the full exception text, including the stack trace, to the user.
                MessageBox.Show(e.ToString());
            }          
        }

        private void button1_Click(object sender, EventArgs e)
        {
            CreateHeatMap();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 12);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(179, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "ClientGraphics";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // frmExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(203, 45);
            this.Controls.Add(this.button1);
            this.Name = "frmExport";
            this.Text = "Export";
            this.ResumeLayout(false);
        }
    }
}
