/*
 * Runs queries against ray-tracing results held in an SQLite store and shows the rows as a table,
 * as line rays in an OpenGL view, or as client graphics in an Inventor assembly. OnShown reads the
 * scene XML files next to the data file, fills the selector combo boxes and builds the checkable
 * browser tree. Three query tabs supply the SQL: free text extended by "Add to SQL" buttons, a
 * detector pixel or area query produced by the storage class, or a limit query that UpdateQuery
 * generates into both text boxes. Each Run button picks its query from the selected tab. The
 * rendering paths sort rows by ray and step and flatten them into point pairs. Highlight
 * checkboxes and browser selection set the faces and edges selected in the OpenGL control, and
 * static fields keep the Inventor application and graphics handles across instances.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GeometryDefinitions;
using static ImportGeometry.Translation;
using RayStorage;
using RayTracerOpenCL;
using RayTracerOpenCL.OCLDouble;

namespace SysaTra
{
    public partial class frmRayData : TORDARIX_FormWithAntiAlias, TORDARIX_IDisplayColors
    {
        /// <summary>
        /// Set only by the Inventor constructor. It is static, so every instance shares it, and
        /// CreateInventorDebugRays refuses to run while it is null.
        /// </summary>
        internal static Inventor.Application invApp = null;
        /// <summary>
        /// Static and shared by all instances; a constructor sets it only when asked for
        /// transparency and never sets it back to false.
        /// </summary>
        internal static bool transparent = false;
        /// <summary>
        /// InitializeLanguage compares this against "Deutsch" only; any other value keeps the
        /// English texts set in the designer.
        /// </summary>
        internal static string language = "English";
        /// <summary>
        /// One combo box entry: a scene face or feature found by FaceById, with the polygons and
        /// edge loops used for highlighting and an object id that the "Add to SQL" buttons insert
        /// into the query.
        /// </summary>
        internal class DisplayFace
        {
            internal string name;
            internal long faceId;
            internal IFacePolygons facePolygons;
            internal IEdgeloopStrokes edgeStrokes;
            /// <summary>
            /// The combo boxes have no DisplayMember, so they show this text, which is the owning
            /// part's name that FaceById returns.
            /// </summary>
            public override string ToString()
            {
                return name;
            }
        }
        /// <summary>
        /// Detector entry. faceId indexes scene_OCL.pObjects and detectorId indexes
        /// scene_OCL.detectors in RunDetectorPixelQuery.
        /// </summary>
        internal class DetectorFace : DisplayFace
        {
            internal long detectorId;
        }
        /// <summary>
        /// Opened on the file path passed to the constructor. Every query, whether custom, limit or
        /// detector pixel, runs through it.
        /// </summary>
        SQLiteRayStorage rayData = null;
        /// <summary>
        /// Folder that holds the data file. The scene XML files are read from it, and the detector
        /// image path is derived from it.
        /// </summary>
        string dataPath = "";
        /// <summary>
        /// Scene assembly read in OnShown. CreateInventorDebugRays reads it again if it is still
        /// null at that point.
        /// </summary>
        Assembly geometry = null;
        /// <summary>
        /// Scene in its OpenCL form. Its detectors and pObjects arrays are indexed by the ids kept
        /// in DetectorFace.
        /// </summary>
        SceneDefinition_OpenCL scene_OCL = null;
        /// <summary>
        /// Maps from scene face ids to object ids for detectors, light sources and faces.
        /// FaceIdTable must be loaded before FillDetectors runs, because GetFaceObjectIsByFaceId
        /// searches it.
        /// </summary>
        List<IdPair> DetectorIdTable = null;
        List<IdPair> LightsourceIdTable = null;
        List<IdPair> FaceIdTable = null;
        /// <summary>
        /// The default -1 means no limit. Any value of 0 or more makes the Inventor command ignore
        /// the query tabs and run LimitedRaysQuery instead.
        /// </summary>
        long raycountLimit = -1;
        /// <summary>
        /// Loaded each time the pixel-tab detector changes. It gives the coordinate boxes their
        /// maximum values and gives the picker dialog its image data.
        /// </summary>
        RayTracerOpenCL.DetectorData currentDetectorData = null;

        /// <summary>
        /// Stand-alone constructor. There is no Inventor application, so the Inventor result tab is
        /// removed and only the table and 3D views remain.
        /// </summary>
        public frmRayData(string path, int backColor = -1, int foreColor = -1, string language = "English", bool transparent = false)
        {
            InitializeComponent();
            SetColors();
            dataPath = System.IO.Path.GetDirectoryName(path);
            rayData = new SQLiteRayStorage(path);
            TORDARIX_Colors.BackColor = backColor == -1 ? System.Drawing.Color.FromArgb(53, 56, 57) : System.Drawing.Color.FromArgb(backColor);
            TORDARIX_Colors.ForeColor = foreColor == -1 ? System.Drawing.Color.DarkGray : System.Drawing.Color.FromArgb(foreColor);
            // The first SetColors call runs before the colours are chosen. This second call pushes
            // the chosen back and fore colours down to every child control.
            SetColors();
            if (transparent)
            {
                frmRayData.transparent = transparent;
                // With the back colour as the transparency key, every area painted in that colour
                // becomes see-through, and the window border is removed.
                this.TransparencyKey = TORDARIX_Colors.BackColor;
                this.FormBorderStyle = FormBorderStyle.None;
            }
            frmRayData.language = language;
            tabResult.TabPages.Remove(tabInventor);
        }

        /// <summary>
        /// Constructor used from the Inventor add-in. It keeps the Inventor tab and stores the
        /// application in the static field that the Inventor rays command checks.
        /// </summary>
        public frmRayData(string path, Inventor.Application argInvApp, int backColor = -1, int foreColor = -1, string language = "English", bool transparent = false, long raycountLimit = -1)
        {
            InitializeComponent();
            SetColors();
            dataPath = System.IO.Path.GetDirectoryName(path);
            rayData = new SQLiteRayStorage(path);
            TORDARIX_Colors.BackColor = backColor == -1 ? System.Drawing.Color.FromArgb(53, 56, 57) : System.Drawing.Color.FromArgb(backColor);
            TORDARIX_Colors.ForeColor = foreColor == -1 ? System.Drawing.Color.DarkGray : System.Drawing.Color.FromArgb(foreColor);
            SetColors();
            if (transparent)
            {
                frmRayData.transparent = transparent;
                this.TransparencyKey = TORDARIX_Colors.BackColor;
                this.FormBorderStyle = FormBorderStyle.None;
            }
            frmRayData.language = language;
            invApp = argInvApp;
            this.raycountLimit = raycountLimit;
        }

        /// <summary>
        /// Runs when the form is first displayed. The empty catch swallows any load failure, so the
        /// dialog still opens with whatever was filled before the exception.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // the limit tab, selected first, starts with the query of its settings
            UpdateQuery();

            try
            {
                InitializeLanguage();
                 
                // Every scene file is read from dataPath. The three id maps must exist before the
                // Fill calls below, which look up faces through them.
                geometry = GeometryDefinitions.XML.readXML<Assembly>(dataPath + @"\SceneGeometry.xml");
                scene_OCL = GeometryDefinitions.XML.readXML<SceneDefinition_OpenCL>(dataPath + @"\SceneOCL.xml");
                FaceIdTable = GeometryDefinitions.XML.readXML<List<IdPair>>(dataPath + @"\SceneFaceIdMap.xml"); 
                DetectorIdTable = GeometryDefinitions.XML.readXML<List<IdPair>>(dataPath + @"\SceneDetectorIdMap.xml");
                LightsourceIdTable = GeometryDefinitions.XML.readXML<List<IdPair>>(dataPath + @"\SceneLightSourceIdMap.xml"); 

                // Each Fill method ends with SelectedIndex = 0. An empty list throws there, and
                // the catch then skips every later step, including the browser and the scene
                // assignment.
                FillDetectors(DetectorIdTable, geometry);
                FillLightsources(LightsourceIdTable, geometry);
                FillFaces(FaceIdTable, geometry);
                FillMaterials(geometry);
                FillWavelengths(geometry);
                FillSpectrums(geometry);
                FillStatus();
                PopulateBrowser(geometry);
                // Shows the whole scene in the 3D view. Later, browser check changes replace it
                // with a filtered copy.
                ctlOpenGL.SceneDefinition = geometry;
            }
            catch { }
        }
        /// <summary>
        /// Adds every detector to both detector combo boxes as the same DetectorFace objects. The
        /// two lists therefore hold identical entries and differ only in their selected index.
        /// </summary>
        private void FillDetectors(List<IdPair> DetectorIdTable, Assembly geometry)
        {
            // The handlers are detached while items are added, so no highlighting or detector
            // loading happens for a list that is only half filled.
            this.cmbDetectors_CustomSQL.SelectedIndexChanged -= this.cmbDetectors_SelectedIndexChanged;
            this.cmbDetectors_DetectorPixel.SelectedIndexChanged -= this.cmbDetectors_DetectorPixel_SelectedIndexChanged;

            foreach (IdPair detector in DetectorIdTable)
            {
                DetectorFace newItem = new DetectorFace();
                FaceById(geometry, detector.faceID, out newItem.name, out newItem.facePolygons, out newItem.edgeStrokes);
                newItem.detectorId = detector.objectID;
                // Stores the detector face's object id taken from the face map, not the detector
                // id. This is the value cmdDetectorID_Click writes as "objectID".
                newItem.faceId = GetFaceObjectIsByFaceId(detector.faceID);
                cmbDetectors_CustomSQL.Items.Add((newItem));
                cmbDetectors_DetectorPixel.Items.Add((newItem));
            }

            this.cmbDetectors_CustomSQL.SelectedIndexChanged += this.cmbDetectors_SelectedIndexChanged;
            this.cmbDetectors_DetectorPixel.SelectedIndexChanged += this.cmbDetectors_DetectorPixel_SelectedIndexChanged;
            // Setting the index after the handlers are reattached fires them once. The pixel-tab
            // handler then loads the first detector's image data and sets the coordinate limits.
            cmbDetectors_CustomSQL.SelectedIndex=0;
            cmbDetectors_DetectorPixel.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns the object id of the first face map entry with this face id. If there is no
        /// match, or the table is null, the thrown exception is caught and -1 is returned.
        /// </summary>
        private long GetFaceObjectIsByFaceId(String faceID)
        {
            try
            {
                return FaceIdTable.First(item => item.faceID == faceID).objectID;
            }
            catch { return (long)-1; }
        }
        /// <summary>
        /// For light sources the entry's faceId holds the light source's own object id, which
        /// cmdLightsourcesID_Click inserts as lightSourceID.
        /// </summary>
        private void FillLightsources(List<IdPair> LightsourceIdTable, Assembly geometry)
        {
            this.cmbLightsources.SelectedIndexChanged -= this.cmbLightsources_SelectedIndexChanged;
            foreach (IdPair detector in LightsourceIdTable)
            {
                DisplayFace newItem = new DisplayFace();
                FaceById(geometry, detector.faceID, out newItem.name, out newItem.facePolygons, out newItem.edgeStrokes);
                newItem.faceId = detector.objectID;
                this.cmbLightsources.Items.Add((newItem));
            }

            this.cmbLightsources.SelectedIndexChanged += this.cmbLightsources_SelectedIndexChanged;
            cmbLightsources.SelectedIndex = 0;
        }
        /// <summary>
        /// Lists every mapped face. faceId is the object id written as "objectID" by
        /// cmdFaceID_Click.
        /// </summary>
        private void FillFaces(List<IdPair> FaceIdTable, Assembly geometry)
        {
            this.cmbFaces.SelectedIndexChanged -= this.cmbFaces_SelectedIndexChanged;
            foreach (IdPair detector in FaceIdTable)
            {
                DisplayFace newItem = new DisplayFace();
                FaceById(geometry, detector.faceID, out newItem.name, out newItem.facePolygons, out newItem.edgeStrokes);
                newItem.faceId = detector.objectID;
                this.cmbFaces.Items.Add((newItem));
            }

            this.cmbFaces.SelectedIndexChanged += this.cmbFaces_SelectedIndexChanged;
            cmbFaces.SelectedIndex = 0;
        }
        /// <summary>
        /// "Air" is inserted first, so a combo index is used directly as medID: 0 for Air and k for
        /// the k-th used material.
        /// </summary>
        private void FillMaterials(Assembly geometry)
        {
            this.cmbMaterial.Items.Add(("Air"));
            foreach (Material mat in geometry.AllUsedMaterials)
            {
                this.cmbMaterial.Items.Add((mat));
            }
            this.cmbMaterial.SelectedIndex = 0;
        }
        /// <summary>
        /// The combo index doubles as the waveID in cmdWaveID_Click. It has the same order as the
        /// colour table built in ShowInInventor.
        /// </summary>
        private void FillWavelengths(Assembly geometry)
        {
            foreach (double wave in geometry.AllWavelengths)
            {
                double wavelength = (double)(wave);
                this.cmbWavelength.Items.Add((wavelength));
            }
            this.cmbWavelength.SelectedIndex = 0;
        }
        /// <summary>
        /// The items are Spectrum objects, so cmbSpectrumWaveIDs_Click can read each one's
        /// wavelength lookup.
        /// </summary>
        private void FillSpectrums(Assembly geometry)
        {
            foreach (Spectrum spec in geometry.AllUsedSpectrums)
            {
                this.cmbSpectrums.Items.Add((spec));
            }
            cmbSpectrums.SelectedIndex = 0;
        }
        /// <summary>
        /// The items are the enum values themselves. cmbStatusIDs_Click parses their names back
        /// into the enum and writes the integer value.
        /// </summary>
        private void FillStatus()
        {
            this.cmbStatus.Items.AddRange(Enum.GetValues(typeof(RayTracerOpenCL.oclRayStatus)).Cast<object>().ToArray());
            cmbStatus.SelectedIndex = 0;
        }
        /// <summary>
        /// Depth-first search. It checks the faces of each part of this assembly, then that part's
        /// features, and only then recurses into sub-assemblies, returning the first match. Faces
        /// and features serve as both the polygon and the edge-loop object.
        /// </summary>
        private void FaceById(Assembly scene, String faceID, out String partName, out IFacePolygons facePolygons, out IEdgeloopStrokes edgeStrokes)
        {
            foreach (Part part in scene.Parts)
            {
                foreach (Face face in part.Faces)
                {
                    if (face.IdAttribute == faceID)
                    {
                        partName = part.Name;
                        facePolygons = face;
                        edgeStrokes = face;
                        return;
                    }
                }
                foreach (Feature feature in part.Features)
                {
                    if (feature.IdAttribute == faceID)
                    {
                        partName = part.Name;
                        facePolygons = feature;
                        edgeStrokes = feature;
                        return;
                    }
                }
            }

            // A sub-assembly result counts only when both outputs are non-null. A null result from
            // one branch makes the search go on to the next branch.
            IFacePolygons facePolygonsTMP;
            IEdgeloopStrokes edgeStrokesTMP;
            String partNameTMP;
            foreach (Assembly assembly in scene.SubAssemblies)
            {
                FaceById(assembly, faceID, out partNameTMP, out facePolygonsTMP, out edgeStrokesTMP);
                if (facePolygonsTMP != null && edgeStrokesTMP != null)
                {
                    partName = partNameTMP;
                    facePolygons = facePolygonsTMP;
                    edgeStrokes = edgeStrokesTMP;
                    return;
                }
            }

            // When nothing matches, all three outputs are null. The combo entry then has a null
            // name and nothing to highlight.
            partName = null;
            facePolygons = null;
            edgeStrokes = null;
            return;
        }

        /// <summary>
        /// Replaces the designer's English texts with German ones. The result-count labels set
        /// later in the run handlers stay in English.
        /// </summary>
        public void InitializeLanguage()
        {
            if (language == "Deutsch")
            {
                tabDetectorPixel.Text = "Detektor Pixel"; 
                radArea.Text = "Fläche";
                radPixel.Text = "Pixel";
                tordaRix_GroupBox1.CaptionText = "Pixel Koordinate(n)";
                cmdPick.Text = "Von Bild";
                label8.Text = "X1";
                label9.Text = "Y1";
                label10.Text = "Y2";
                label11.Text = "X2";
                chkHighlightDetector_DetectorPixel.Text = chkHightlightLightsource.Text = chkHightlightFaces.Text = chkHighlightDetector_CustomSQL.Text = "Hervorheben";
                label7.Text = "Detektoren";


                tabNumbers.Text = "Anzahl Beschränken";
                tordaRix_GroupBox4.CaptionText = "Ergebnisse Einschränken";
                tordaRix_GroupBox3.CaptionText = "Auswahlmodus";
                tordaRix_GroupBox2.CaptionText = "Augewählte Objekte";


                radFixed.Text = "Feste Anzahl";
                radPercentage.Text = "Prozentsatz";
                radSequence.Text = "Sequentiell";
                radRandom.Text = "Zufällig";
                radRays.Text = "Strahlen";
                radSegments.Text = "Strahlensegmente";


                tabCustomSQL.Text = "Benutzerdefinierte SQL Abfrage";

                label12.Text = "Status";
                label6.Text = "Alle Flächen";
                label5.Text = "Lichtquellen";
                label4.Text = "Spektren";
                label3.Text = "Wellenlänge";
                label2.Text = "Materialien";
                label1.Text = "Detektoren";

                cmbStatusIDs.Text = cmdFaceID.Text = cmdLightsourcesID.Text = cmbSpectrumWaveIDs.Text = cmdWaveID.Text = cmdMaterialID.Text = cmdDetectorID.Text = "hinzufügen"; 

                this.tabOpenGL.Text = "3D Modellansicht";
                this.chkBrowser.Text = "Browser";
                this.chkWireframe.Text = "Drahtgitter";
                this.chkShaded.Text = "Schattiert";
                cmdShowInControl.Text = cmdFillList.Text = "Ausführen";

                this.tabDatagrid.Text = "Tabellenansicht";

                this.Text = "TORDARIX Strahdatenanalyse";
            }
        }

        /// <summary>
        /// Colours come from TORDARIX_Colors. The method is called again after the constructors
        /// change those colours.
        /// </summary>
        public void SetColors()
        {
            this.ForeColor = TORDARIX_Colors.ForeColor;
            this.BackColor = TORDARIX_Colors.BackColor;

            recursecontrols(this, TORDARIX_Colors.ForeColor, TORDARIX_Colors.BackColor);

            this.Invalidate();
        }
        /// <summary>
        /// Applies the shared colours to every control at any depth. The parameters are passed
        /// along but not read, since the values come from TORDARIX_Colors directly.
        /// </summary>
        private void recursecontrols(Control parentControl, Color foreColor, Color backColor)
        {
            foreach (Control control in parentControl.Controls)
            {
                control.ForeColor = TORDARIX_Colors.ForeColor;
                control.BackColor = TORDARIX_Colors.BackColor;

                if (control is System.Windows.Forms.Label)
                {
                    (control as System.Windows.Forms.Label).UseCompatibleTextRendering = false;
                }
                if (control is System.Windows.Forms.CheckBox)
                {
                    (control as System.Windows.Forms.CheckBox).UseCompatibleTextRendering = false;
                }
                if (control is System.Windows.Forms.RadioButton)
                {
                    (control as System.Windows.Forms.RadioButton).UseCompatibleTextRendering = false;
                }
                // Controls with their own colour logic get their SetColors called after the base
                // colours are assigned.
                if (control is TORDARIX_IDisplayColors)
                {
                    (control as TORDARIX_IDisplayColors).SetColors();
                }

                // Recursion reaches tab pages, group boxes and panels, so nested controls such as
                // the pixel coordinate boxes are coloured too.
                if (control.Controls != null)
                {
                    recursecontrols(control, foreColor, backColor);
                }
            }
        }
        /// <summary>
        /// Table view. The query comes from the selected query tab, and the grid is bound only when
        /// a table came back.
        /// </summary>
        private void cmdFillList_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = null;
                if (tabQuery.SelectedTab == tabCustomSQL)
                {
                    RunCustomSQLQuery(ref dt);
                }
                else if (tabQuery.SelectedTab == tabDetectorPixel)
                {
                    RunDetectorPixelQuery(ref dt);
                }
                else if (tabQuery.SelectedTab == tabNumbers)
                {
                    // The limit tab runs txtSQL as well, because UpdateQuery writes the generated
                    // limit query into txtSQL as well as txtLimit.
                    RunCustomSQLQuery(ref dt);
                }

                if (dt != null)
                {
                    lblQueryResults_Table.Text = "The query returned " + dt.Rows.Count + " results";
                    // Binding to DefaultView lets the grid sort the rows without changing the
                    // underlying table.
                    this.dgvTableDisplay.DataSource = dt.DefaultView;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 3D view. It runs the selected tab's query and turns the rows into point pairs for the
        /// OpenGL control. The direct unboxing casts expect rayID, waveID and status to be long
        /// values and positions and directions to be double values; any other stored type raises
        /// InvalidCastException.
        /// </summary>
        private void cmdRenderModel_Click(object sender, EventArgs e)
        {
            DataTable dt = null;
            if (tabQuery.SelectedTab == tabCustomSQL)
            {
                RunCustomSQLQuery(ref dt);
            }
            else if (tabQuery.SelectedTab == tabDetectorPixel)
            {
                RunDetectorPixelQuery(ref dt);
            }
            else if (tabQuery.SelectedTab == tabNumbers)
            {
                RunCustomSQLQuery(ref dt);
            }
            if (dt == null)
                return;

            // A result without these columns cannot be drawn: the warning ends the command.
            if (!(dt.Columns.Contains("rayID")&& dt.Columns.Contains("pos_x") && dt.Columns.Contains("pos_y") && dt.Columns.Contains("pos_z") && dt.Columns.Contains("dir_x") && dt.Columns.Contains("dir_y") && dt.Columns.Contains("dir_z") && dt.Columns.Contains("stepID") && dt.Columns.Contains("waveID") && dt.Columns.Contains("status")))
            {
                System.Windows.Forms.MessageBox.Show("To display the rays, the query result must contain the fields rayID, stepID, pos_x,pos_y,pos_z, dir_x,dir_y,dir_z, waveID and status!"+ Environment.NewLine + "At least one of the fields is missing in the current query result", "SysaTra");
                return;
            }
            
            lblQueryResults_Model.Text = "The query returned " + dt.Rows.Count + " results";
           
            // An empty result shows a message and leaves the Rays already in the control
            // unchanged.
            if (dt.Rows == null || dt.Rows.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("The query returned 0 results!", "SysaTra");
                dt = null;
            }
            else
            {
                // Sorting by rayID and then stepID puts each ray's points in path order, whatever
                // order the query returned them in.
                var rows = dt.Rows.OfType<DataRow>().OrderBy(row => row["rayID"]).ThenBy(row => row["stepID"]).ToArray();
                List<double> coords = new List<double>();
                List<long> waveIDs = new List<long>();

                // Starts the first segment at the first point. This point has no waveID entry, so
                // waveIDs ends up with one entry fewer than the number of points.
                long currentrayID = (long)rows[0]["rayID"];
                coords.Add((double)rows[0]["pos_x"]);
                coords.Add((double)rows[0]["pos_y"]);
                coords.Add((double)rows[0]["pos_z"]);
                for (long row = 1; row < rows.Length; row++)
                {
                    // A point inside a ray is added twice: once to end the current segment and
                    // once to start the next. Example: rows A0, A1 of one ray give A0, A1, A1.
                    if ((long)rows[row]["rayID"] == currentrayID)
                    {
                        coords.Add((double)rows[row]["pos_x"]);
                        coords.Add((double)rows[row]["pos_y"]);
                        coords.Add((double)rows[row]["pos_z"]);
                        waveIDs.Add((long)rows[row]["waveID"]);
                        coords.Add((double)rows[row]["pos_x"]);
                        coords.Add((double)rows[row]["pos_y"]);
                        coords.Add((double)rows[row]["pos_z"]);
                        waveIDs.Add((long)rows[row]["waveID"]);
                    }
                    else
                    {
                        // When a new ray starts, the open segment of the previous ray is closed.
                        // If its last status is above 0 or equals -10, the end moves 0.1 along the
                        // direction; for example, pos (1,2,3) with dir (0,0,1) ends at (1,2,3.1).
                        // Otherwise the segment ends at the last position itself.
                        if ((long)rows[row - 1]["status"] > 0 || (long)rows[row - 1]["status"] == -10)
                        {
                            coords.Add((double)rows[row - 1]["pos_x"] + 0.1 * (double)rows[row - 1]["dir_x"]);
                            coords.Add((double)rows[row - 1]["pos_y"] + 0.1 * (double)rows[row - 1]["dir_y"]);
                            coords.Add((double)rows[row - 1]["pos_z"] + 0.1 * (double)rows[row - 1]["dir_z"]);
                            waveIDs.Add((long)rows[row - 1]["waveID"]);
                        }
                        else
                        {
                            coords.Add((double)rows[row - 1]["pos_x"]);
                            coords.Add((double)rows[row - 1]["pos_y"]);
                            coords.Add((double)rows[row - 1]["pos_z"]);
                            waveIDs.Add((long)rows[row - 1]["waveID"]);
                        }
                        // Opens the first segment of the new ray. A ray's closing point is added
                        // only when a row of the following ray is reached.
                        coords.Add((double)rows[row]["pos_x"]);
                        coords.Add((double)rows[row]["pos_y"]);
                        coords.Add((double)rows[row]["pos_z"]);
                        waveIDs.Add((long)rows[row]["waveID"]);
                        currentrayID = (long)rows[row]["rayID"];
                    }
                }
                // A flat x,y,z array. Consecutive points form the line segments.
                ctlOpenGL.Rays = coords.ToArray();
            }
        }

        /// <summary>
        /// Any query error is shown in a message box and dt becomes null, which makes every caller
        /// stop quietly.
        /// </summary>
        private void RunCustomSQLQuery(ref DataTable dt)
        {
            try
            {
                dt = rayData.ExecuteSQL(txtSQL.Text);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                dt = null;
            }
        }

        /// <summary>
        /// Maps the two checkboxes to the four display styles. Both boxes checked gives both, and
        /// neither gives none.
        /// </summary>
        private void chkRenderoptions_CheckedChanged(object sender, EventArgs e)
        {
            if (chkShaded.Checked && chkWireframe.Checked)
            {
                ctlOpenGL.Displaystyle = CustomControls.OpenGLDisplay.displaytype.both;
            }
            else if (chkShaded.Checked && !chkWireframe.Checked)
            {
                ctlOpenGL.Displaystyle = CustomControls.OpenGLDisplay.displaytype.shaded;
            }
            else if (!chkShaded.Checked && chkWireframe.Checked)
            {
                ctlOpenGL.Displaystyle = CustomControls.OpenGLDisplay.displaytype.wireframe;
            }
            else
            {
                ctlOpenGL.Displaystyle = CustomControls.OpenGLDisplay.displaytype.none;
            }
        }

        private void cmbDetectors_SelectedIndexChanged(object sender, EventArgs e)
        {
            HighlightSelectedFaces();
        }

        private void cmbLightsources_SelectedIndexChanged(object sender, EventArgs e)
        {
            HighlightSelectedFaces();
        }

        private void cmbFaces_SelectedIndexChanged(object sender, EventArgs e)
        {
            HighlightSelectedFaces();
        }

        /// <summary>
        /// Only one highlight is shown. The checkboxes are tested in a fixed order (SQL detector,
        /// pixel detector, light source, face), and the first checked one wins. If none is checked,
        /// the selection is cleared.
        /// </summary>
        private void HighlightSelectedFaces()
        {
            if (chkHighlightDetector_CustomSQL.Checked)
            {
                ctlOpenGL.SelectedFaces = new List<IFacePolygons>() { (cmbDetectors_CustomSQL.SelectedItem as DisplayFace).facePolygons };
                ctlOpenGL.SelectedEdges = new List<IEdgeloopStrokes>() { (cmbDetectors_CustomSQL.SelectedItem as DisplayFace).edgeStrokes };
                return;
            }
            if (chkHighlightDetector_DetectorPixel.Checked)
            {
                ctlOpenGL.SelectedFaces = new List<IFacePolygons>() { (cmbDetectors_DetectorPixel.SelectedItem as DisplayFace).facePolygons };
                ctlOpenGL.SelectedEdges = new List<IEdgeloopStrokes>() { (cmbDetectors_DetectorPixel.SelectedItem as DisplayFace).edgeStrokes };
                return;
            }
            if (chkHightlightLightsource.Checked)
            {
                ctlOpenGL.SelectedFaces = new List<IFacePolygons>() { (cmbLightsources.SelectedItem as DisplayFace).facePolygons };
                ctlOpenGL.SelectedEdges = new List<IEdgeloopStrokes>() { (cmbLightsources.SelectedItem as DisplayFace).edgeStrokes };
                return;
            }
            if (chkHightlightFaces.Checked)
            {
                ctlOpenGL.SelectedFaces = new List<IFacePolygons>() { (cmbFaces.SelectedItem as DisplayFace).facePolygons };
                ctlOpenGL.SelectedEdges = new List<IEdgeloopStrokes>() { (cmbFaces.SelectedItem as DisplayFace).edgeStrokes };
                return;
            }
            ctlOpenGL.SelectedFaces = null;
            ctlOpenGL.SelectedEdges = null;
        }

        /// <summary>
        /// The three highlight checkboxes on the SQL tab exclude each other. Unchecking the others
        /// raises their handlers, which only highlight again.
        /// </summary>
        private void chkHighlight_CheckedChanged(object sender, EventArgs e)
        {
            if (chkHighlightDetector_CustomSQL.Checked)
            {
                chkHightlightFaces.Checked = false;
                chkHightlightLightsource.Checked = false;
            }
            HighlightSelectedFaces();
        }

        private void chkHightlightLightsource_CheckedChanged(object sender, EventArgs e)
        {
            if (chkHightlightLightsource.Checked)
            {
                chkHighlightDetector_CustomSQL.Checked = false;
                chkHightlightFaces.Checked = false;
            }
            HighlightSelectedFaces();
        }

        private void chkHightlightFaces_CheckedChanged(object sender, EventArgs e)
        {
            if (chkHightlightFaces.Checked)
            {
                chkHighlightDetector_CustomSQL.Checked = false;
                chkHightlightLightsource.Checked = false;
            }
            HighlightSelectedFaces();
        }


        /*********** SQL Commands **************/

        private void cmdDetectorID_Click(object sender, EventArgs e)
        {
            // Appends just a condition fragment with a leading space. Example: "SELECT * FROM
            // TRays WHERE" becomes "SELECT * FROM TRays WHERE objectID = 12". The user types any
            // WHERE or AND that is needed.
            this.txtSQL.Text += " objectID = " + (cmbDetectors_CustomSQL.SelectedItem as DetectorFace).faceId;
        }
        private void cmdLightsourcesID_Click(object sender, EventArgs e)
        {
            // Uses the light source object id stored in DisplayFace.faceId by FillLightsources.
            this.txtSQL.Text += " lightSourceID = " + (cmbLightsources.SelectedItem as DisplayFace).faceId;
        }
        private void cmdFaceID_Click(object sender, EventArgs e)
        {
            this.txtSQL.Text += " objectID = " + (cmbFaces.SelectedItem as DisplayFace).faceId;
        }
        private void cmdMaterialID_Click(object sender, EventArgs e)
        {
            // The index matches medID because "Air" sits at index 0.
            this.txtSQL.Text += " medID = " + cmbMaterial.SelectedIndex;
        }
        private void cmdWaveID_Click(object sender, EventArgs e)
        {
            // The list index is used as the waveID.
            this.txtSQL.Text += " waveID = " + cmbWavelength.SelectedIndex;
        }
        /// <summary>
        /// Joins all wavelength keys of the chosen spectrum into OR conditions. Keys 3, 5 and 9
        /// give " waveID =3 OR waveID =5 OR waveID =9". An empty lookup leaves just " waveID =".
        /// </summary>
        private void cmbSpectrumWaveIDs_Click(object sender, EventArgs e)
        {
            StringBuilder spec = new StringBuilder();
            spec.Append(" waveID =");
            // A separator is appended only while another key follows, so the text never ends with
            // a dangling OR.
            for (int counter = 0; counter < (cmbSpectrums.SelectedItem as Spectrum).WavelengthIndex_Intensity_Lookup.Count; counter++)
            {
                spec.Append((cmbSpectrums.SelectedItem as Spectrum).WavelengthIndex_Intensity_Lookup[counter].Key);
                if (counter + 1 < (cmbSpectrums.SelectedItem as Spectrum).WavelengthIndex_Intensity_Lookup.Count)
                    spec.Append(" OR waveID =");
            }
            this.txtSQL.Text += spec.ToString();
        }
        private void cmbStatusIDs_Click(object sender, EventArgs e)
        {
            oclRayStatus status;
            // The item text is the enum name, so parsing recovers the value. If the parse fails,
            // status keeps the default 0.
            Enum.TryParse<oclRayStatus>(this.cmbStatus.SelectedItem.ToString(), out status);
            this.txtSQL.Text += " status = " + (int)status;
        }
        /*********** Range Selection **************/
        private void RunDetectorPixelQuery(ref DataTable dt)
        {
            // Both ids are narrowed to int to index the OpenCL scene arrays. The face object id
            // selects the physical object and detectorId selects the detector.
            Int32 faceID = (int)((DetectorFace)cmbDetectors_DetectorPixel.SelectedItem).faceId;
            Int32 detectorID = (int)((DetectorFace)cmbDetectors_DetectorPixel.SelectedItem).detectorId;

            oclDetector detector = scene_OCL.detectors[detectorID];
            oclPhysicalObject faceOj = scene_OCL.pObjects[faceID];

            string SQLOUT = "";
            // Pixel mode uses only X1/Y1. Area mode also passes X2/Y2 from the panel that
            // radPixelArea_CheckedChanged enables.
            if (radPixel.Checked)
            {
                dt = rayData.RaysHitDetectorPixel(faceOj, detector, (int)numX1.Value, (int)numY1.Value, out SQLOUT);

            }
            else if (radArea.Checked)
            {
                dt = rayData.RaysHitDetectorArea(faceOj, detector, (int)numX1.Value, (int)numY1.Value, (int)numX2.Value, (int)numY2.Value, out SQLOUT);
            }
            // The storage class returns the SQL it ran, so the custom tab shows it and it can be
            // edited and run again. If neither radio button is checked, the text box is cleared
            // and dt stays as it was.
            txtSQL.Text = SQLOUT;
        }

        /// <summary>
        /// Opens the coordinate picker on the detector data last loaded for the pixel tab. The true
        /// flag asks for one point in pixel mode and false asks for two in area mode. The boxes
        /// change only when the dialog returns OK.
        /// </summary>
        private void cmdPick_Click(object sender, EventArgs e)
        {
            frmPickCoordinates pixelSelector = null;
            if (radPixel.Checked)
            {
                pixelSelector = new frmPickCoordinates(currentDetectorData, true);
                if (pixelSelector.ShowDialog() == DialogResult.OK)
                {
                    numX1.Value = pixelSelector.Point1.X;
                    numY1.Value = pixelSelector.Point1.Y;
                }
            }
            else if (radArea.Checked)
            {
                pixelSelector = new frmPickCoordinates(currentDetectorData, false);
                if (pixelSelector.ShowDialog() == DialogResult.OK)
                {
                    numX1.Value = pixelSelector.Point1.X;
                    numY1.Value = pixelSelector.Point1.Y;
                    numX2.Value = pixelSelector.Point2.X;
                    numY2.Value = pixelSelector.Point2.Y;
                }
            }
        }

        /// <summary>
        /// Highlights the detector and then loads the detector's image data from disk, so the
        /// picker and the coordinate limits always match the selected detector.
        /// </summary>
        private void cmbDetectors_DetectorPixel_SelectedIndexChanged(object sender, EventArgs e)
        {
            HighlightSelectedFaces();
            string filePath = dataPath;
            // Takes the text before the first ':' or space of the entry name; for example
            // "Detector1:1" gives "Detector1".
            string objName = ((cmbDetectors_DetectorPixel.SelectedItem as DetectorFace).name).Split(new string[] { ":", " " }, StringSplitOptions.RemoveEmptyEntries)[0];
            string diskFilename = System.IO.Path.GetFileNameWithoutExtension(filePath);
            // dataPath is already a folder, so its "file name" is the last folder name, and its
            // grandparent is two levels up. For dataPath X\Y\Z and the name above, the path built
            // is X\Detector1\GPU\Z\.
            string baseDir = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(filePath));
            filePath = baseDir + @"\" + objName + @"\GPU\" + diskFilename;
            DetectorIO LoadClass = new DetectorIO(filePath + @"\");
            currentDetectorData = LoadClass.Load();
            // numX1 = max --> Width, Y-Max = height
            numX2.MaxValue = numX1.MaxValue = (double)(currentDetectorData.GridWidth - 1);
            // The maximums are grid size minus one, so a 512-wide grid allows X from 0 to 511.
            numY2.MaxValue = numY1.MaxValue = (double)(currentDetectorData.GridHeight - 1);
        }

        private void chkHighlightDetector_DetectorPixel_CheckedChanged(object sender, EventArgs e)
        {
            HighlightSelectedFaces();
        }

        /********** Anzahl Angabe ******************/

        private void tabQuery_Selected(object sender, TabControlEventArgs e)
        {
            // The four highlight handlers are detached so that clearing checkboxes does not
            // trigger cascading highlights. They are reattached afterwards, and a single
            // HighlightSelectedFaces call follows.
            chkHighlightDetector_CustomSQL.CheckedChanged -= this.chkHighlight_CheckedChanged;
            chkHighlightDetector_DetectorPixel.CheckedChanged -= this.chkHighlightDetector_DetectorPixel_CheckedChanged;
            chkHightlightFaces.CheckedChanged -= this.chkHightlightFaces_CheckedChanged;
            chkHightlightLightsource.CheckedChanged -= this.chkHightlightLightsource_CheckedChanged;

            // Each tab clears the highlights that belong to the other tabs. The limit tab, and the
            // null page passed by trvBrowser_AfterSelect, fall through to the last branch and
            // clear all four.
            if (e.TabPage == tabCustomSQL)
            {
                chkHighlightDetector_DetectorPixel.Checked = false;
            }
            else if (e.TabPage == tabDetectorPixel)
            {
                chkHightlightFaces.Checked = chkHightlightLightsource.Checked = chkHighlightDetector_CustomSQL.Checked = false;
            }
            else
            {
                chkHightlightFaces.Checked = chkHightlightLightsource.Checked = chkHighlightDetector_CustomSQL.Checked = chkHighlightDetector_DetectorPixel.Checked = false;
            }

            chkHighlightDetector_CustomSQL.CheckedChanged += this.chkHighlight_CheckedChanged;
            chkHighlightDetector_DetectorPixel.CheckedChanged += this.chkHighlightDetector_DetectorPixel_CheckedChanged;
            chkHightlightFaces.CheckedChanged += this.chkHightlightFaces_CheckedChanged;
            chkHightlightLightsource.CheckedChanged += this.chkHightlightLightsource_CheckedChanged;

            HighlightSelectedFaces();
        }

        /// <summary>
        /// The X2/Y2 panel is usable only in area mode.
        /// </summary>
        private void radPixelArea_CheckedChanged(object sender, EventArgs e)
        {
            pnlX2Y2.Enabled = radArea.Checked;
        }

        private void tabResult_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Entering the limit tab regenerates the query, which also overwrites any text typed into
        /// txtSQL.
        /// </summary>
        private void tabQuery_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabQuery.SelectedTab == tabNumbers)
            {
                UpdateQuery();
            }
        }

        private void chkBrowser_CheckedChanged(object sender, EventArgs e)
        {
            if (chkBrowser.Checked)
            {
                trvBrowser.Visible = true;
                // Shrinks or grows the 3D view by the same 250 pixels, so repeated toggling
                // returns it to its original width.
                ctlOpenGL.Width -= 250;
            }
            else
            {
                trvBrowser.Visible = false;
                ctlOpenGL.Width += 250;
            }
        }

        /*************** Browser ******************/
        private void PopulateBrowser(Assembly geometry)
        {
            // The tree handlers are detached while the tree is built. Otherwise each node's
            // Checked = true would rebuild the scene and change the selection once per node.
            trvBrowser.AfterCheck -= this.trvBrowser_AfterCheck;
            trvBrowser.AfterSelect -= this.trvBrowser_AfterSelect;

            trvBrowser.BeginUpdate();
            trvBrowser.Nodes.Clear();
            TreeNode node = trvBrowser.Nodes.Add(geometry.Name);
            node.Tag = geometry;
            // The root node carries the whole scene. If it is unchecked, GetCheckedBrowserItems
            // returns null.
            node.Checked = true;
            AddAssembly(node, geometry);
            trvBrowser.EndUpdate();
            trvBrowser.ExpandAll();

            trvBrowser.AfterCheck += this.trvBrowser_AfterCheck;
            trvBrowser.AfterSelect += this.trvBrowser_AfterSelect;
        }
        /// <summary>
        /// Adds parts with their faces and features as children, and then each sub-assembly
        /// recursively below its own node. Every node starts checked.
        /// </summary>
        private void AddAssembly(TreeNode assemblyNode, Assembly assemblyItems)
        {
            TreeNode partNode,featureNode;
            foreach (Part part in assemblyItems.Parts)
            {
                partNode = assemblyNode.Nodes.Add(part.Name);
                partNode.Tag = part;
                partNode.Checked = true;
                foreach (Face face in part.Faces)
                {
                    // Labels are positions within the part's lists, so the first face is "Face 0".
                    featureNode = partNode.Nodes.Add("Face " + part.Faces.IndexOf(face));
                    featureNode.Tag = face;
                    featureNode.Checked = true;
                }
                foreach (Feature feature in part.Features)
                {
                    featureNode = partNode.Nodes.Add("Feature " + part.Features.IndexOf(feature));
                    featureNode.Tag = feature;
                    featureNode.Checked = true;
                }
            }
            TreeNode subAssemblyNode;
            foreach (Assembly subAssembly in assemblyItems.SubAssemblies)
            {
                subAssemblyNode = new TreeNode(subAssembly.Name);
                subAssemblyNode.Tag = subAssembly;
                subAssemblyNode.Checked = true;
                assemblyNode.Nodes.Add(subAssemblyNode);
                AddAssembly(subAssemblyNode, subAssembly);
            }
        }
        /// <summary>
        /// Builds a new Assembly that holds only the checked branches. This is what the 3D view
        /// shows after any check change.
        /// </summary>
        private Assembly GetCheckedBrowserItems()
        {
            Assembly result = null;
            if (trvBrowser.Nodes[0].Checked)
            {
                result = new Assembly();
                result.Name = trvBrowser.Nodes[0].Text;
                FillAssembly(trvBrowser.Nodes[0], ref result);
            }
            return result;
        }
        /// <summary>
        /// An unchecked part or sub-assembly drops its whole subtree, whatever its children are set
        /// to, because the TreeView does not propagate checks. A checked part keeps only its
        /// checked faces and features.
        /// </summary>
        private void FillAssembly(TreeNode asmNode, ref Assembly result)
        {
            foreach (TreeNode currentNode in asmNode.Nodes.OfType<TreeNode>().Where(node => node.Tag is Part))
            {
                if (currentNode.Checked)
                {
                    Part part = new Part();
                    foreach (TreeNode subNode in currentNode.Nodes.OfType<TreeNode>().Where(node => node.Tag is Face))
                    {
                        if (subNode.Checked)
                        {
                            part.Faces.Add((subNode.Tag as Face));
                        }
                    }
                    foreach (TreeNode subNode in currentNode.Nodes.OfType<TreeNode>().Where(node => node.Tag is Feature))
                    {
                        if (subNode.Checked)
                        {
                            part.Features.Add((subNode.Tag as Feature));
                        }
                    }
                    result.Parts.Add(part);
                }
            }
            foreach (TreeNode currentNode in asmNode.Nodes.OfType<TreeNode>().Where(node => node.Tag is Assembly))
            {
                if (currentNode.Checked)
                {
                    Assembly subAsm = new Assembly();
                    subAsm.Name = currentNode.Text;
                    FillAssembly(currentNode, ref subAsm);
                    result.SubAssemblies.Add(subAsm);
                }
            }
        }
        /// <summary>
        /// Every check change replaces the displayed scene with a freshly filtered copy.
        /// </summary>
        private void trvBrowser_AfterCheck(object sender, TreeViewEventArgs e)
        {
            ctlOpenGL.SceneDefinition = GetCheckedBrowserItems();
        }

        private void trvBrowser_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Passing a null page takes the clear-all branch of tabQuery_Selected, so checkbox
            // highlights give way to the browser selection.
            tabQuery_Selected(null, new TabControlEventArgs(null, -1, TabControlAction.Selected));
            // The type tests run in this order and the first match wins. A part or assembly
            // selects all faces and features beneath it.
            if (e.Node.Tag is Feature)
            {
                ctlOpenGL.SelectedFaces = new List<IFacePolygons>() { e.Node.Tag as Feature }; 
                ctlOpenGL.SelectedEdges = new List<IEdgeloopStrokes>() { e.Node.Tag as Feature };
            }
            else if (e.Node.Tag is Face)
            {
                ctlOpenGL.SelectedFaces = new List<IFacePolygons>() { e.Node.Tag as Face };
                ctlOpenGL.SelectedEdges = new List<IEdgeloopStrokes>() { e.Node.Tag as Face };
            }
            else if (e.Node.Tag is Part)
            {
                List<IFacePolygons> selectFacepolygons;
                List<IEdgeloopStrokes> selectEdgeloopStrokes;
                SelectPart(e.Node.Tag as Part, out selectFacepolygons, out selectEdgeloopStrokes);
                ctlOpenGL.SelectedFaces = selectFacepolygons;
                ctlOpenGL.SelectedEdges = selectEdgeloopStrokes;
            }
            else if (e.Node.Tag is Assembly)
            {
                List<IFacePolygons> selectFacepolygons;
                List<IEdgeloopStrokes> selectEdgeloopStrokes;
                SelectAssembly(e.Node.Tag as Assembly, out selectFacepolygons, out selectEdgeloopStrokes);
                ctlOpenGL.SelectedFaces = selectFacepolygons;
                ctlOpenGL.SelectedEdges = selectEdgeloopStrokes;
            }
        }
        /// <summary>
        /// Fills the two lists in step, so index k in each refers to the same face or feature.
        /// </summary>
        private void SelectPart(Part part, out List<IFacePolygons> selectFacepolygons, out List<IEdgeloopStrokes> selectEdgeloopStrokes)
        {
            selectFacepolygons = new List<IFacePolygons>();
            selectEdgeloopStrokes = new List<IEdgeloopStrokes>();
            foreach (Face face in part.Faces)
            {
                selectFacepolygons.Add(face as IFacePolygons);
                selectEdgeloopStrokes.Add(face as IEdgeloopStrokes);
            }
            foreach (Feature feature in part.Features)
            {
                selectFacepolygons.Add(feature as IFacePolygons);
                selectEdgeloopStrokes.Add(feature as IEdgeloopStrokes);
            }
        }
        /// <summary>
        /// Collects the parts first and then recurses into sub-assemblies, so the selection covers
        /// the whole subtree.
        /// </summary>
        private void SelectAssembly(Assembly assembly, out List<IFacePolygons> selectFacepolygons, out List<IEdgeloopStrokes> selectEdgeloopStrokes)
        {
            selectFacepolygons = new List<IFacePolygons>();
            selectEdgeloopStrokes = new List<IEdgeloopStrokes>();
            List<IFacePolygons> selectFacepolygonsTMP;
            List<IEdgeloopStrokes> selectEdgeloopStrokesTMP;
            foreach (Part part in assembly.Parts)
            {
               
                SelectPart(part, out selectFacepolygonsTMP, out selectEdgeloopStrokesTMP);
                selectFacepolygons.AddRange(selectFacepolygonsTMP);
                selectEdgeloopStrokes.AddRange(selectEdgeloopStrokesTMP);
            }
            foreach (Assembly subAssembly in assembly.SubAssemblies)
            {
                SelectAssembly(subAssembly, out selectFacepolygonsTMP, out selectEdgeloopStrokesTMP);
                selectFacepolygons.AddRange(selectFacepolygonsTMP);
                selectEdgeloopStrokes.AddRange(selectEdgeloopStrokesTMP);
            }
        }

        /********** SQL-Query Limits *****************/
        private void RaysOrSegments_CheckedChanged(object sender, EventArgs e)
        {
            // Each radio button in the pair raises this handler, so the query is rebuilt once for
            // the unchecked button and once for the checked one.
            UpdateQuery();
        }
        /// <summary>
        /// Builds the limit query from the three radio groups and writes it into both text boxes.
        /// Example: Segments, Sequence, Fixed 1000 gives "SELECT * FROM TRays LIMIT 1000". Rays,
        /// Random, 10 % gives the rayID subquery with " ORDER BY RANDOM()" and " LIMIT ROUND(
        /// (SELECT Count(DISTINCT rayID) FROM TRays) * 0.1 ,0)".
        /// </summary>
        private void UpdateQuery()
        {
            String originalSQL = "", limitSQL = "";
            if (radRays.Checked)
            {
                // Rays mode: {0} is the ordering and {1} the limit of the inner selection of distinct
                // rayIDs. The outer query then returns every segment row of the selected rays.
                limitSQL = "SELECT * FROM TRays WHERE rayID in (SELECT DISTINCT rayID FROM TRays {0} {1})";
            }
            else if (radSegments.Checked)
            {
                // Segments mode limits the rows themselves, so a ray can be cut off after only
                // some of its steps.
                limitSQL = "SELECT * FROM TRays {0}{1}";
            }
            String RandomPart = "";
            if (radRandom.Checked)
            {
                RandomPart = " ORDER BY RANDOM()";
            }
            String Numberpart = "";
            if (radFixed.Checked)
            {
                // The cast truncates any fraction left in the numeric box.
                Numberpart = " LIMIT " + (int)numFixed.Value;
            }
            else if (radPercentage.Checked)
            {
                if (radRays.Checked)
                {
                    // The percentage is formatted with the invariant culture so that SQLite always
                    // gets a '.' decimal point; 10 becomes 0.1. In Rays mode it counts distinct
                    // rays, and in Segments mode it counts all rows.
                    Numberpart = " LIMIT ROUND( (SELECT Count(DISTINCT rayID) FROM TRays) * " + (numPercent.Value * 0.01).ToString(System.Globalization.CultureInfo.InvariantCulture) + " ,0)";
                }
                else
                {
                    Numberpart = " LIMIT ROUND ( (SELECT Count(rayID) FROM TRays) * " + (numPercent.Value * 0.01).ToString(System.Globalization.CultureInfo.InvariantCulture) + " ,0)";
                }
            }
            // Each part starts with a space or is empty, so the template can join them directly.
            originalSQL = String.Format(limitSQL, RandomPart, Numberpart);
            // txtSQL gets the same text because all Run buttons execute txtSQL on the limit tab.
            txtLimit.Text = txtSQL.Text = originalSQL;
        }

        private void SequenceOrRandom_CheckedChanged(object sender, EventArgs e)
        {
            UpdateQuery();
        }

        private void PercentOrFixed_CheckedChanged(object sender, EventArgs e)
        {
            // Only the box for the selected limit kind accepts input.
            numFixed.Enabled = radFixed.Checked;
            numPercent.Enabled = radPercentage.Checked;
            UpdateQuery();
        }

        private void numFixed_TextChanged(object sender, EventArgs e)
        {
            // The query is regenerated on every text change, so it follows each keystroke.
            UpdateQuery();
        }

        private void numPercent_TextChanged(object sender, EventArgs e)
        {
            UpdateQuery();
        }

        private void cmdShowInInventor_Click(object sender, EventArgs e)
        {
            CreateInventorDebugRays();
        }

        /// <summary>
        /// Draws the queried rays as line graphics in the active Inventor assembly. It builds the
        /// point pairs exactly as cmdRenderModel_Click does, and then passes the points and their
        /// waveIDs to ShowInInventor.
        /// </summary>
        public void CreateInventorDebugRays()
        {
            if (invApp == null)
            {
                System.Windows.Forms.MessageBox.Show("This command is only aviable when the Analyse Function is launched from the Addin Ribbon in Inventor!");
                return;
            }
            DataTable dt = null;
            String sql;
            // With a ray count limit from the add-in, the query comes from LimitedRaysQuery and
            // the selected tab is ignored. This call is not inside a try, unlike
            // RunCustomSQLQuery.
            if (raycountLimit > -1)
            {
                sql = LimitedRaysQuery();
                dt = rayData.ExecuteSQL(sql);
            }
            else
            {

                if (tabQuery.SelectedTab == tabCustomSQL)
                {
                    RunCustomSQLQuery(ref dt);
                }
                else if (tabQuery.SelectedTab == tabDetectorPixel)
                {
                    RunDetectorPixelQuery(ref dt);
                }
                else if (tabQuery.SelectedTab == tabNumbers)
                {
                    RunCustomSQLQuery(ref dt);
                }
            }
            // A null table means the query failed and its message has already been shown.
            if (dt == null)
                return;

            if (!(dt.Columns.Contains("rayID") && dt.Columns.Contains("pos_x") && dt.Columns.Contains("pos_y") && dt.Columns.Contains("pos_z") && dt.Columns.Contains("dir_x") && dt.Columns.Contains("dir_y") && dt.Columns.Contains("dir_z") && dt.Columns.Contains("waveID") && dt.Columns.Contains("stepID") && dt.Columns.Contains("status")))
            {
                System.Windows.Forms.MessageBox.Show("To display the rays, the query result must contain the fields rayID, stepID, pos_x,pos_y,pos_z, dir_x,dir_y,dir_z, waveID and status!" + Environment.NewLine + "At least one of the fields is missing in the current query result", "SysaTra");
                return;
            }

            lblQueryResults_Model.Text = "The query returned " + dt.Rows.Count + " results";

            if (dt.Rows == null || dt.Rows.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("The query returned 0 results!", "SysaTra");
                dt = null;
            }
            else
            {
                // Sorting by ray and then step gives the same segment order as the OpenGL path.
                var rows = dt.Rows.OfType<DataRow>().OrderBy(row => row["rayID"]).ThenBy(row => row["stepID"]).ToArray();
                List<double> coords = new List<double>();
                List<long> waveIDs = new List<long>();

                long currentrayID = (long)rows[0]["rayID"];
                coords.Add((double)rows[0]["pos_x"]);
                coords.Add((double)rows[0]["pos_y"]);
                coords.Add((double)rows[0]["pos_z"]);
                for (long row = 1; row < rows.Length; row++)
                {
                    if ((long)rows[row]["rayID"] == currentrayID)
                    {
                        coords.Add((double)rows[row]["pos_x"]);
                        coords.Add((double)rows[row]["pos_y"]);
                        coords.Add((double)rows[row]["pos_z"]);
                        waveIDs.Add((long)rows[row]["waveID"]);
                        coords.Add((double)rows[row]["pos_x"]);
                        coords.Add((double)rows[row]["pos_y"]);
                        coords.Add((double)rows[row]["pos_z"]);
                        waveIDs.Add((long)rows[row]["waveID"]);
                    }
                    else
                    {
                        if ((long)rows[row - 1]["status"] > 0 || (long)rows[row - 1]["status"] == -10)
                        {
                            coords.Add((double)rows[row - 1]["pos_x"] + 0.1 * (double)rows[row - 1]["dir_x"]);
                            coords.Add((double)rows[row - 1]["pos_y"] + 0.1 * (double)rows[row - 1]["dir_y"]);
                            coords.Add((double)rows[row - 1]["pos_z"] + 0.1 * (double)rows[row - 1]["dir_z"]);
                            waveIDs.Add((long)rows[row - 1]["waveID"]);
                        }
                        else
                        {
                            coords.Add((double)rows[row - 1]["pos_x"]);
                            coords.Add((double)rows[row - 1]["pos_y"]);
                            coords.Add((double)rows[row - 1]["pos_z"]);
                            waveIDs.Add((long)rows[row - 1]["waveID"]);
                        }
                        coords.Add((double)rows[row]["pos_x"]);
                        coords.Add((double)rows[row]["pos_y"]);
                        coords.Add((double)rows[row]["pos_z"]);
                        waveIDs.Add((long)rows[row]["waveID"]);
                        currentrayID = (long)rows[row]["rayID"];
                    }
                }
                // geometry is still null when OnShown failed before reading the scene, so it is
                // read here for the wavelength colours.
                if (geometry == null)
                    geometry = GeometryDefinitions.XML.readXML<Assembly>(dataPath + @"\SceneGeometry.xml");
                ShowInInventor(ref coords, ref waveIDs, geometry);
            }
        }
        /// <summary>
        /// Converts each waveID into an RGB triple and replaces the earlier "GPU_Debug" graphics in
        /// the active assembly with new lines. It returns without drawing if the active document is
        /// not an assembly.
        /// </summary>
        private void ShowInInventor(ref List<double> coords, ref List<long> waveIDs, Assembly geometry)
        {
            byte[] deceterbyte;
            List<System.Collections.Generic.KeyValuePair<int, byte[]>> colorLookup = new List<System.Collections.Generic.KeyValuePair<int, byte[]>>();
            int i = 0;
            // Colour k is computed from the k-th scene wavelength. That is the same order
            // FillWavelengths uses, so a waveID indexes this list directly.
            foreach (double sd in geometry.AllWavelengths)
            {
                double wavelength = (double)(sd);
                var waveColor = ralneDex.TORDARIX_SpectralColor.GetColorFromSingleWavelength(wavelength);
                deceterbyte = new byte[] { waveColor.R, waveColor.G, waveColor.B };
                colorLookup.Add(new System.Collections.Generic.KeyValuePair<int, byte[]>(i, deceterbyte));
                i++;
            }

            List<byte> objectlist = new List<byte>();
            foreach (long sd in waveIDs)
            {
                int key = (int)sd;

                // A waveID of -1 borrows the first wavelength's colour. Any other value must be a
                // valid index into colorLookup.
                if (key == -1)
                {
                    objectlist.AddRange(colorLookup[0].Value);
                }
                else
                {
                    objectlist.AddRange(colorLookup[key].Value);
                }
            }

            // The colours are built before this check, so an inactive or non-assembly document
            // simply discards them.
            Inventor.AssemblyDocument assemblyDocument = invApp.ActiveDocument as Inventor.AssemblyDocument;
            if (assemblyDocument == null)
                return;

            // Removes the previous run's "GPU_Debug" data set and client graphics before new ones
            // with the same name are added.
            ClearGraphics(assemblyDocument);

            // The coordinate set gets id 1 in the new data set. ClearGraphics looks it up again as
            // oDataSets[1].
            oDataSets = assemblyDocument.GraphicsDataSetsCollection.Add("GPU_Debug");
            oGraphicsCoordSet = oDataSets.CreateCoordinateSet(1);
            oClientGraphics = assemblyDocument.ComponentDefinition.ClientGraphicsCollection.Add("GPU_Debug");
            Inventor.GraphicsNode oRays = oClientGraphics.AddNode(1);
            Inventor.LineGraphics oLineDebuggerRays = oRays.AddLineGraphics();
            oLineDebuggerRays.CoordinateSet = oGraphicsCoordSet;
            oLineDebuggerRays.BurnThrough = false;

            // Finish setting up the debug rays
            var doubleArrayRays = coords.ToArray();
            // Flat x,y,z values. Consecutive points form the line segments.
            oGraphicsCoordSet.PutCoordinates(ref doubleArrayRays);
            var objectsInt = objectlist.ToArray();
            Inventor.GraphicsColorSet oColorSet = oDataSets.CreateColorSet(2);
            oColorSet.PutColors(ref objectsInt);
            oLineDebuggerRays.ColorSet = oColorSet;
            // Per-item binding gives each line its own three colour bytes from the colour set.
            oLineDebuggerRays.ColorBinding = Inventor.ColorBindingEnum.kPerItemColors;
        }

        /// <summary>
        /// Handles to the current debug graphics. They are static so that a later call, even from
        /// another instance, can delete them; ClearGraphics resets them to null.
        /// </summary>
        internal static Inventor.GraphicsDataSets oDataSets = null;
        internal static Inventor.GraphicsCoordinateSet oGraphicsCoordSet = null;
        internal static Inventor.ClientGraphics oClientGraphics = null;

        /// <summary>
        /// Deletes the debug coordinate set, data set and client graphics. It uses the stored
        /// handles or finds the objects by the name "GPU_Debug". Each step sits in its own try, so
        /// anything absent is skipped and the remaining steps still run.
        /// </summary>
        public static void ClearGraphics(Inventor.AssemblyDocument asmDoc)
        {
            try
            {
                if (oDataSets == null)
                {
                    // Lookup by name finds graphics left in the document when no handle is stored,
                    // for example after the form was opened again.
                    oDataSets = (Inventor.GraphicsDataSets)asmDoc.GraphicsDataSetsCollection["GPU_Debug"];
                }
            }
            catch { }
            try
            {
                if (oGraphicsCoordSet == null)
                {
                    oGraphicsCoordSet = (Inventor.GraphicsCoordinateSet)(object)oDataSets[1];
                }
                // The coordinate set is deleted before the data set that contains it. It is
                // fetched from the data set, so it is found only when the data set was found.
                oGraphicsCoordSet.Delete();
            }
            catch { }
            try
            {
                oDataSets.Delete();
            }
            catch { }
            try
            {
                if (oClientGraphics == null)
                {
                    oClientGraphics = (Inventor.ClientGraphics)asmDoc.ComponentDefinition.ClientGraphicsCollection["GPU_Debug"];
                }
                oClientGraphics.Delete();
            }
            catch { }

            // Clearing the handles makes the next ShowInInventor create fresh objects instead of
            // reusing deleted ones.
            oGraphicsCoordSet = null;
            oDataSets = null;
            oClientGraphics = null;
        }
    }
}
