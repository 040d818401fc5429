/*
 * Writes a PV plant into the active Inventor assembly, either as placed part occurrences or as
 * client-graphics triangles, and keeps its definition XML and last aligned time as string
 * attributes on the assembly. Build checks the definition and writes the part files beside the
 * assembly. Then, in one transaction, it removes the previous drawings and every occurrence tagged
 * as the plant's, places or draws the new tables, posts, ground and sun, and stores the
 * attributes. Each placed occurrence carries a tag such as "Table:3", which DeletePlant uses to
 * remove only plant parts and Scene uses to find tables again. Align, SunLight and RestoreGraphics
 * read the stored definition back and make their changes through Change, one transaction with
 * screen updates held back, while ViewPoints and the Frame methods fit a camera around the tables
 * and the sun path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

using Inventor;

using ralneDex.SolarField;

using Color = System.Drawing.Color;
using File = System.IO.File;
using Path = System.IO.Path;

namespace ralneDex.SolarPv
{
    /// <summary>
    /// Builds a PV plant in the active assembly: as Inventor parts or as client graphics,
    /// with its ground, north arrow and sun, and aligns it to the sun.
    ///
    /// Every part carries a STRING attribute that holds its name, so that assembly rewrites
    /// exactly the parts that belong to a plant and deletes no others.
    /// </summary>
    internal static class PvBuilder
    {
        /// <summary>
        /// Name of the attribute set that marks an assembly as a plant; on the assembly it holds
        /// the definition and the aligned time, and on each placed occurrence it holds the part tag
        /// under PartAttribute.
        /// </summary>
        private const string SetName   = "FX64_SolarPv";

        /// <summary>
        /// Keys inside that set: the definition as XML, and the last aligned UTC time, which Build
        /// and Align write in the sortable "s" format.
        /// </summary>
        private const string DefinitionName = "Definition";
        private const string TimeName       = "Time";

        /// <summary>The attribute that holds the name of a part.</summary>
        private const string PartAttribute = "FX64_SolarPv_Part";

        /// <summary>
        /// Ids of the drawn modules, posts and shaded cells; Draw uses each id for both the
        /// graphics data set and the client graphics, so one id finds a whole drawing.
        /// </summary>
        private const string ModulesId = SetName + "_Modules";
        private const string PostsId   = SetName + "_Posts";
        private const string CellsId   = SetName + "_Cells";

        /// <summary>
        /// Every Inventor call in this class goes through this application object, including the
        /// SilentOperation and ScreenUpdating flags that Build and Change save and restore.
        /// </summary>
        private static Application App => FX64_Utility.InvApp;


        /// <summary>
        /// The same active assembly the solar field builder works on; null means no assembly is
        /// open.
        /// </summary>
        public static AssemblyDocument ActiveAssembly() => SolarFieldBuilder.ActiveAssembly();

        #region reading and writing the definition

        /// <summary>True when the assembly holds a plant.</summary>
        public static bool IsPlant(AssemblyDocument assembly) =>
            assembly != null && assembly.AttributeSets.get_NameIsUsed(SetName);

        /// <summary>The definition stored beside the design.</summary>
        public static PvDefinition Read(AssemblyDocument assembly)
        {
            // IsPlant also covers a null assembly, so Read answers null rather than throwing when
            // nothing is open; Align turns that null into an error.
            if (!IsPlant(assembly))
                return null;

            AttributeSet set = assembly.AttributeSets[SetName];
            if (!set.get_NameIsUsed(DefinitionName))
                return null;

            // The stored XML is parsed anew on every call, and the weather path is then redirected
            // when the plant's folder holds a copy of the file.
            PvDefinition f = PvDefinition.FromXml((string)set[DefinitionName].Value);
            WeatherBeside(assembly, f);

            return f;
        }

        /// <summary>The weather file of a plant that has been moved to another machine.</summary>
        private static void WeatherBeside(AssemblyDocument assembly, PvDefinition definition)
        {
            // Nothing changes for a definition without a weather file or for an assembly that has
            // never been saved, since then there is no folder to look in.
            if (definition == null || string.IsNullOrEmpty(definition.WeatherFile) ||
                assembly.FullFileName == "")
                return;

            // The weather folder has been translated: the files are looked for beside the plant in both.
            foreach (string folder in new[] { "Wetter", "Weather" })
            {
                // The candidate is the assembly folder, then FX64_OpticItems, SolarPv, the folder
                // name and the file name; only the file name of the stored path is kept, so a path
                // from another machine's drive can still resolve.
                string local = Path.Combine(Path.GetDirectoryName(assembly.FullFileName), "FX64_OpticItems",
                                            "SolarPv", folder, Path.GetFileName(definition.WeatherFile));
                // The first existing candidate wins, in the order of the array; when neither
                // exists the stored path is left as it was.
                if (File.Exists(local))
                {
                    definition.WeatherFile = local;
                    return;
                }
            }
        }

        /// <summary>Writes one attribute of the plant, creating the attribute set as needed.</summary>
        private static void Write(AssemblyDocument assembly, string name, string value)
        {
            // The set is created on first use, so the first Write on a fresh assembly is also what
            // makes IsPlant true.
            AttributeSet set = assembly.AttributeSets.get_NameIsUsed(SetName)
                             ? assembly.AttributeSets[SetName]
                             : assembly.AttributeSets.Add(SetName);

            // Every value is stored as a string attribute, and an existing one is overwritten in
            // place, so repeated builds and alignments keep one value per key.
            if (set.get_NameIsUsed(name))
                set[name].Value = value;
            else
                set.Add(name, ValueTypeEnum.kStringType, value);
        }

        /// <summary>The time at which the model is aligned; the design time when it never was.</summary>
        private static DateTime AlignedTime(AssemblyDocument assembly, PvDefinition f)
        {
            // The indexer expects the plant's set to exist; RestoreGraphics reaches this only
            // after Read has returned a definition, which requires the set.
            AttributeSet set = assembly.AttributeSets[SetName];

            if (!set.get_NameIsUsed(TimeName))
                return f.DesignTimeUtc();

            // The text is the "s" format written by Build and Align, read with the invariant
            // culture so the user's locale does not change how it parses.
            return DateTime.Parse((string)set[TimeName].Value, CultureInfo.InvariantCulture);
        }
        #endregion

        #region output

        /// <summary>The place where a plant puts the files beside the assembly it has written.</summary>
        public static string OutputFolder(string name)
        {
            // Null when no assembly is open or it has never been saved, since the folder is
            // derived from the assembly's file path; the folder is not created here.
            AssemblyDocument assembly = ActiveAssembly();
            if (assembly == null || assembly.FullFileName == "")
                return null;

            return Path.Combine(Path.GetDirectoryName(assembly.FullFileName), "FX64_OpticItems", "SolarPv", name);
        }
        #endregion

        #region the building mesh

        /// <summary>The plant's roof relief, when it sits on the roof of a building model.</summary>
        public static PvMesh Mesh(AssemblyDocument assembly, PvDefinition f)
        {
            // A mesh applies only to roof plants that name a mesh file, and only for a saved
            // assembly, because the file name is resolved against the assembly's folder.
            if (f.Site != PvSite.Roof || string.IsNullOrEmpty(f.MeshFile) ||
                assembly == null || assembly.FullFileName == "")
                return null;

            // Relative to the folder of the assembly.
            string path = Path.Combine(Path.GetDirectoryName(assembly.FullFileName), f.MeshFile);

            // A missing file is logged and treated like no mesh, so the caller carries on without
            // the roof relief instead of failing.
            if (!File.Exists(path))
            {
                FX64_Utility.Log("Solar PV: building mesh missing " + path);
                return null;
            }

            return PvMesh.Load(path);
        }
        #endregion

        #region the dome of the sun and the sun path

        /// <summary>The radius of the sun's dome - always larger than the plant it shines on.</summary>
        internal static double DomeRadius(PvDefinition f)
        {
            // The reach is the largest plan distance of a table centre from the origin; without
            // tables, half the longer side of the plant is used.
            double reach = f.Tables.Count > 0 ? f.Tables.Max(t => Math.Sqrt(t.X * t.X + t.Y * t.Y))
                                              : Math.Max(f.Width, f.Length) / 2.0;
            // The dome lies 35 percent beyond that reach and is never under 12: tables out to (3,
            // 4) give a reach of 5 and 6.75, so 12 is used; a table at (20, 0) gives 27.
            return Math.Max(1.35 * reach, 12.0);
        }
        #endregion

        #region placing the parts

        /// <summary>Writes the plant and aligns it to the design time.</summary>
        public static void Build(PvDefinition f, Action<string> progress = null)
        {
            // All three checks throw before anything is written: no assembly, an unsaved one whose
            // folder is unknown, and a plant without laid-out tables.
            AssemblyDocument assembly = ActiveAssembly();

            if (assembly == null)
                throw new InvalidOperationException(SolarText.T("Keine Baugruppe aktiv.", Lang.Tr("No active assembly.")));
            if (assembly.FullFileName == "")
                throw new InvalidOperationException(SolarText.T("Bitte zuerst die Baugruppe speichern.", Lang.Tr("Please save the assembly first.")));
            if (f.Tables.Count == 0)
                throw new InvalidOperationException(SolarText.T("Die Anlage ist noch nicht ausgelegt.", Lang.Tr("The plant has not been laid out.")));

            // Every part file of the plant is written into this folder beside the assembly, the
            // same place WeatherBeside and OutputFolder point to.
            string folder = Path.Combine(Path.GetDirectoryName(assembly.FullFileName),
                                         "FX64_OpticItems", "SolarPv");
            Directory.CreateDirectory(folder);

            // The user's settings are saved now and put back in the finally block, however the
            // build ends.
            bool silent   = App.SilentOperation;
            bool updating = App.ScreenUpdating;

            // The using statement wraps the whole try/finally, so the quiet scope ends only after
            // both flags have been restored.
            using (SolarFieldBuilder.Quiet())
            try
            {
                App.SilentOperation = true;

                // AsGraphics chooses between part occurrences and drawn triangles for the modules
                // and posts; the ground and north arrow are parts either way, and only a ground
                // site gets them.
                bool parts     = !f.AsGraphics;
                bool ground    = f.Site == PvSite.Ground;

                if (progress != null)
                    progress(SolarText.T("Bauteile anlegen", Lang.Tr("Creating parts")));

                string groundFile = null;
                string arrowFile  = null;
                // The arrow is a 25th of the shorter side and never under 1.5: a 100 by 60 plant
                // gives 2.4, a 20 by 30 plant gives 1.5.
                double arrow      = Math.Max(1.5, Math.Min(f.Width, f.Length) / 25.0);

                if (ground)
                {
                    // Part files are written before the transaction starts, and their names carry
                    // the size in millimetres, so the same size gives the same file name. Lengths
                    // are scaled by 100 because Inventor's internal length unit is the centimetre.
                    groundFile = SolarFieldBuilder.Part(folder, "Gelaende_" + Size(f.Width, f.Length),
                        (definition, g) => SolarFieldBuilder.Box(definition, g, f.Width * 100, f.Length * 100, -20, -1),
                        Color.FromArgb(62, 70, 52), 0);

                    arrowFile = SolarFieldBuilder.Part(folder, "Nordpfeil_" + Size(arrow),
                        (definition, g) => SolarFieldBuilder.Arrow(definition, g, arrow * 100),
                        Color.FromArgb(210, 45, 35), 0);
                }

                // Part files keyed by table shape and by post height, so each distinct shape or
                // height is written once however often it is placed.
                var tableFiles = new Dictionary<string, string>();
                var postFiles  = new Dictionary<string, string>();

                // Posts come as pairs of position and height; the list is kept because AddParts
                // walks it again and tags each post by its index.
                var posts = PvDrawing.PostPositions(f).ToList();

                if (parts)
                {
                    foreach (PvTable t in f.Tables)
                    {
                        // Tables with the same module counts share one part file, e.g. every 10 by
                        // 2 table uses the key "10x2"; AddParts looks the file up with the same
                        // key.
                        string key = t.Along + "x" + t.Across;
                        if (!tableFiles.ContainsKey(key))
                            tableFiles[key] = TablePart(folder, f, t.Along, t.Across);
                    }

                    foreach (var post in posts)
                    {
                        // Heights are keyed in whole millimetres, so posts whose heights round to
                        // the same millimetre share one cylinder part.
                        string key = Size(post.Item2);
                        if (!postFiles.ContainsKey(key))
                            postFiles[key] = SolarFieldBuilder.Part(folder, "Stuetze_" + key,
                                (definition, g) => SolarFieldBuilder.Cylinder(definition, g, 0.07 * 100, post.Item2 * 100),
                                PvDrawing.PostColor, 0.30);
                    }
                }

                // Everything that changes the document from here on runs in one transaction, which
                // is aborted and the error rethrown on any failure.
                Transaction transaction = App.TransactionManager.StartTransaction(assembly, "LS Solar PV");
                try
                {
                    App.ScreenUpdating = false;

                    // The old drawings and every tagged occurrence go first, so a rebuild never
                    // leaves the previous plant beside the new one; untagged occurrences stay.
                    Clear(assembly);
                    DeletePlant(assembly, progress);   // every previously placed instance, even of an older type

                    // Frames are computed at the design time, so the new plant already faces the
                    // sun of that moment; frames[i] belongs to f.Tables[i].
                    var model = new PvFrameOfModel(f);
                    ComponentOccurrences occurrences = assembly.ComponentDefinition.Occurrences;

                    DateTime utc     = f.DesignTimeUtc();
                    SunState sun     = SunPosition.At(utc, f.Latitude, f.Longitude);
                    PvFrame[] frames = new PvShading(f, f.Tables, null).Frames(sun);

                    if (ground)
                    {
                        // The ground's axes come from its normal: across is the x axis with its
                        // normal component removed, and right is normal cross across. For flat
                        // ground with normal (0, 0, 1), across is (1, 0, 0) and right is (0, 1,
                        // 0).
                        Vec3 normal  = f.GroundNormal();
                        Vec3 across  = (new Vec3(1, 0, 0) - normal * normal.X).Unit();
                        Vec3 right   = normal.Cross(across);

                        // The ground sits slightly below the zero plane.
                        Add(occurrences, groundFile, SolarFieldBuilder.Matrix(new Vec3(), across, right, normal),
                            "Ground", true);

                        // The arrow sits on the centre line, one arrow length in from the +y edge,
                        // at the ground height there: a length of 60 with an arrow of 2.4 gives y
                        // = 27.6.
                        double y = f.Length / 2.0 - arrow;

                        Add(occurrences, arrowFile,
                            SolarFieldBuilder.Matrix(new Vec3(0, y, f.Ground(0, y)), across, right, normal),
                            "North", true);
                    }

                    // In graphics mode the modules and any posts are drawn as triangles instead of
                    // placed; otherwise tables and posts become grounded, tagged occurrences.
                    if (!parts)
                    {
                        if (progress != null) progress(SolarText.T("Module zeichnen", Lang.Tr("Drawing the modules")));
                        Show(assembly, f, frames, sun, null);
                    }
                    else
                        AddParts(assembly, f, frames, model, tableFiles, postFiles, posts, progress);

                    if (progress != null)
                        progress(SolarText.T("Sonne zeichnen", Lang.Tr("Drawing the sun")));

                    // The sun path and sun are drawn only for ground plants, on a dome sized by
                    // DomeRadius, for the design date.
                    if (ground)
                    {
                        SolarScene.ShowSunPath(assembly, DomeRadius(f), SolarScene.DayPath(f.Latitude,
                            f.Longitude, f.UtcOffset, f.Date));
                        SolarScene.ShowSun(assembly, DomeRadius(f), sun);
                    }

                    // The definition and design time are written inside the transaction, so they
                    // belong to the same undo step as the placement.
                    Write(assembly, DefinitionName, f.ToXml());
                    Write(assembly, TimeName,       utc.ToString("s", CultureInfo.InvariantCulture));

                    transaction.End();
                }
                catch
                {
                    transaction.Abort();
                    throw;
                }

                // The assembly is updated only after the transaction has ended and before the
                // settings are restored.
                assembly.Update2(true);
            }
            finally
            {
                App.ScreenUpdating = updating;
                App.SilentOperation = silent;
            }

            // Refreshing the browser dialog lies outside the build's try, and a failure there is
            // only logged, since the plant is already built.
            try
            {
                ralneDex.Dialogs.frmBrowserDialog browser = FX64_Utility.LambdaSpectApplication.BrowserDialog;
                if (browser != null && !browser.IsDisposed)
                    browser.RefreshBrowser();
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); }

            // On the ground the view is turned to an overview of the plant and its sun path.
            if (f.Site == PvSite.Ground)
                ShowOverview(f);
            else
                App.ActiveView?.Update();
        }


        /// <summary>A table as an Inventor part, drawn from its modules.</summary>
        private static string TablePart(string folder, PvDefinition f, int along, int across)
        {
            // Module sizes are in metres and scaled by 100 for the sketch; the name carries the
            // counts and the module size in millimetres, e.g. "Modultisch_10x2_1700x1100" for 1.7
            // by 1.1 modules.
            double mLen = f.ModuleAlong, mWid = f.ModuleAcross;
            double gap  = 0.02;  // the gap between neighbouring modules
            string name = "Modultisch_" + along + "x" + across + "_" + Size(mLen, mWid);

            return SolarFieldBuilder.Part(folder, name, (definition, g) =>
            {
                // All rectangles go into one sketch on the part's third work plane, so a single
                // extrusion makes every module at once.
                PlanarSketch sketch = definition.Sketches.Add(definition.WorkPlanes[3], false);

                // Each module is a box 4 cm thick.
                for (int i = 0; i < along; i++)
                    for (int k = 0; k < across; k++)
                    {
                        // Module (i, k) starts at its grid corner, the grid centred on the part
                        // origin: with two modules of 1.7 along, i = 0 starts at -170 and i = 1 at
                        // 0.
                        double x = (-along * mLen / 2.0 + i * mLen) * 100;
                        double y = (-across * mWid / 2.0 + k * mWid) * 100;

                        // Each rectangle is inset by half the gap on every side, gap * 50 being
                        // gap / 2 in centimetres, so neighbours lie 2 cm apart: -169 to -1 and 1
                        // to 169 in the example above.
                        sketch.SketchLines.AddAsTwoPointRectangle(
                            sketch.ModelToSketchSpace(g.CreatePoint(x + gap * 50, y + gap * 50, 0)),
                            sketch.ModelToSketchSpace(g.CreatePoint(x + (mLen - gap / 2.0) * 100,
                                                                    y + (mWid - gap / 2.0) * 100, 0)));
                    }

                // The profile is built from the sketch's closed rectangles, and the new-body
                // operation makes the modules a body of their own.
                ExtrudeDefinition extrude = definition.Features.ExtrudeFeatures
                    .CreateExtrudeDefinition(sketch.Profiles.AddForSolid(),
                                             PartFeatureOperationEnum.kNewBodyOperation);
                // The thickness runs in the negative direction, so the module tops stay in the
                // sketch plane.
                extrude.SetDistanceExtent(4.0, PartFeatureExtentDirectionEnum.kNegativeExtentDirection);

                definition.Features.ExtrudeFeatures.Add(extrude);
            }, PvDrawing.ModuleColor, 0.75);
        }

        /// <summary>The parts of the plant, placed according to the frames of the moment.</summary>
        private static void AddParts(AssemblyDocument assembly, PvDefinition f, PvFrame[] frames,
                                     PvFrameOfModel model,
                                     Dictionary<string, string> tableFiles, Dictionary<string, string> postFiles,
                                     List<Tuple<Vec3, double>> posts, Action<string> progress)
        {
            ComponentOccurrences occurrences = assembly.ComponentDefinition.Occurrences;

            // Occurrences are kept with their tags, because grounding and tagging happen only
            // after all of them are placed.
            var added = new List<Tuple<ComponentOccurrence, string>>();

            for (int i = 0; i < f.Tables.Count; i++)
            {
                // Progress is reported for every tenth table, counting from 1: tables 1, 11, 21
                // and so on.
                if (i % 10 == 0 && progress != null)
                    progress(SolarText.T("Tisch einsetzen ", Lang.Tr("Placing table ")) + (i + 1) + " / " + f.Tables.Count);

                PvTable t = f.Tables[i];

                // The frame is looked up with the same index i, and the tag "Table:i" is what
                // Scene later parses to find this table again.
                added.Add(Tuple.Create(occurrences.Add(tableFiles[t.Along + "x" + t.Across], Placement(frames[i], model)),
                                       "Table:" + i));
            }

            for (int i = 0; i < posts.Count; i++)
            {
                // Posts report every twentieth, in the same way.
                if (i % 20 == 0 && progress != null)
                    progress(SolarText.T("Stütze einsetzen ", Lang.Tr("Placing post ")) + (i + 1) + " / " + posts.Count);

                Vec3 p = posts[i].Item1;

                // Posts are not turned with the tables: their axes are the model images of the
                // plan axes, and only their position comes from the post list.
                Matrix matrix = SolarFieldBuilder.Matrix(model.ToModel(p),
                    model.ToModel(new Vec3(1, 0, 0)), model.ToModel(new Vec3(0, 1, 0)), model.ToModel(new Vec3(0, 0, 1)));

                // The cylinder file is found with the same millimetre key that Build used when
                // writing it.
                added.Add(Tuple.Create(
                    occurrences.Add(postFiles[Size(posts[i].Item2)], matrix), "Post:" + i));
            }

            // All placed parts are grounded in one call.
            ObjectCollection collection = App.TransientObjects.CreateObjectCollection();
            foreach (Tuple<ComponentOccurrence, string> a in added)
                collection.Add(a.Item1);

            // All placed tables and posts are grounded through the one collection; Scene.Align
            // later releases and regrounds tracking tables in the same way.
            assembly.ComponentDefinition.SetOccurrencesProperty(collection, "Grounded", true);

            // Tags are added afterwards, one attribute set per occurrence, and these are what
            // DeletePlant and Scene look for.
            foreach (Tuple<ComponentOccurrence, string> a in added)
                SetPart(a.Item1, a.Item2);
        }

        /// <summary>The placement that turns a module frame into the plant's coordinates.</summary>
        private static Matrix Placement(PvFrame frame, PvFrameOfModel model) =>
            SolarFieldBuilder.Matrix(model.ToModel(frame.Center),
                                     model.ToModel(frame.U * -1), model.ToModel(frame.V), model.ToModel(frame.N));

        /// <summary>
        /// Places one occurrence, sets its grounded state and tags it; Build uses it for the ground
        /// and the north arrow.
        /// </summary>
        private static void Add(ComponentOccurrences occurrences, string file, Matrix position,
                                string part, bool grounded)
        {
            ComponentOccurrence occurrence = occurrences.Add(file, position);
            occurrence.Grounded = grounded;

            SetPart(occurrence, part);
        }

        /// <summary>
        /// Attaches the plant's set to the occurrence with the part name as a string, the value
        /// PartOf reads back.
        /// </summary>
        private static void SetPart(ComponentOccurrence occurrence, string part) =>
            occurrence.AttributeSets.Add(SetName, false).Add(PartAttribute, ValueTypeEnum.kStringType, part);

        /// <summary>The name under which a part was placed, or null when it is none of the plant's parts.</summary>
        public static string PartOf(ComponentOccurrence occurrence)
        {
            // Any exception while reading is logged and answered with null, so such an occurrence
            // counts as no part of the plant.
            try
            {
                return occurrence.AttributeSets.get_NameIsUsed(SetName)
                     ? (string)occurrence.AttributeSets[SetName].get_Item(PartAttribute).Value : null;
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); return null; }
        }

        /// <summary>Every part the plant has placed, whatever its type.</summary>
        private static void DeletePlant(AssemblyDocument assembly, Action<string> progress)
        {
            // The tagged occurrences are collected into a list first, so the deletes below do not
            // run over the collection being enumerated.
            var plant = assembly.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>()
                                .Where(o => PartOf(o) != null)
                                .ToList();

            // Deletion runs backwards and reports every 50th index: with 120 parts it reports 100,
            // 50 and 0.
            for (int i = plant.Count - 1; i >= 0; i--)
            {
                if (i % 50 == 0 && progress != null)
                    progress(SolarText.T("Alte Bauteile entfernen, noch ", Lang.Tr("Removing old parts, ")) + i);

                plant[i].Delete();
            }
        }

        /// <summary>
        /// Joins lengths in millimetres, rounded to whole numbers, with "x": Size(1.7, 1.1) gives
        /// "1700x1100" and Size(1.2004) gives "1200". The result serves in file names and as cache
        /// keys.
        /// </summary>
        private static string Size(params double[] meters) =>
            string.Join("x", meters.Select(v => (v * 1000.0).ToString("0", CultureInfo.InvariantCulture)));

        #endregion

        #region the client graphics

        /// <summary>Removes everything the plant has drawn.</summary>
        private static void Clear(AssemblyDocument assembly)
        {
            // The scene is cleared first, then the plant's own three drawings are removed by their
            // ids.
            SolarScene.Clear(assembly);

            SolarScene.Delete(assembly, ModulesId);
            SolarScene.Delete(assembly, PostsId);
            SolarScene.Delete(assembly, CellsId);
        }

        /// <summary>Shows the modules of the plant and, where there are any, its posts.</summary>
        private static void Show(AssemblyDocument assembly, PvDefinition f, PvFrame[] frames, SunState sun,
                                 double[] value)
        {
            // The value array is handed on to PvDrawing.Modules; Build and RestoreGraphics pass
            // null.
            Draw(assembly, ModulesId, PvDrawing.Modules(f, frames, sun, value));

            PvDrawing posts = PvDrawing.Posts(f, sun);
            // Posts are drawn only when the drawing has indices, so a plant without posts creates
            // no empty graphics.
            if (posts.Indices.Length > 0)
                Draw(assembly, PostsId, posts);
        }

        private static void Draw(AssemblyDocument assembly, string id, PvDrawing m)
        {
            // Points are flat x, y, z triples, so xyz.Length / 3 is the point count.
            double[] xyz    = m.Points;
            byte[]   colors = m.Colors;

            GraphicsDataSets data = SolarScene.FindData(assembly, id);

            // Updating in place needs the data set and the graphics under the id, a coordinate set
            // with id 1 and the same point count; otherwise everything is rebuilt. The index set
            // is not rewritten on this path, so equal point counts must mean the same triangles.
            if (data != null && SolarScene.FindGraphics(assembly, id) != null &&
                data.get_ItemById(1) is GraphicsCoordinateSet coordinates &&
                coordinates.Count == xyz.Length / 3)
            {
                // The same number of points: only the coordinates and colors are replaced.
                coordinates.PutCoordinates(ref xyz);
                ((GraphicsColorSet)data.get_ItemById(3)).PutColors(ref colors);
                return;
            }

            // Rebuilding starts by removing the old drawing, so the id can be added again.
            SolarScene.Delete(assembly, id);

            int[] indices = m.Indices;

            // Ids 1, 2 and 3 of the coordinate, index and colour sets are the ones the update path
            // above looks up.
            data = assembly.GraphicsDataSetsCollection.Add(id);

            GraphicsCoordinateSet c = data.CreateCoordinateSet(1);
            c.PutCoordinates(ref xyz);

            GraphicsIndexSet ix = data.CreateIndexSet(2);
            ix.PutIndices(ref indices);

            GraphicsColorSet co = data.CreateColorSet(3);
            co.PutColors(ref colors);

            GraphicsNode node = assembly.ComponentDefinition.ClientGraphicsCollection.Add(id).AddNode(1);

            TriangleGraphics mesh = node.AddTriangleGraphics();
            mesh.CoordinateSet = c;
            mesh.CoordinateIndexSet = ix;
            mesh.ColorSet = co;
            // The coordinate index set doubles as the colour index set, and per-item binding takes
            // each item's colour from the colour array.
            mesh.ColorIndexSet = ix;
            mesh.ColorBinding = ColorBindingEnum.kPerItemColors;

            // The drawing cannot be selected in the view.
            node.Selectable = false;
        }

        /// <summary>One transaction, screen updates held back for its duration.</summary>
        private static void Change(AssemblyDocument assembly, string name, Action action)
        {
            // Only the screen flag is saved here; silent operation is left as it is.
            bool updating = App.ScreenUpdating;

            using (SolarFieldBuilder.Quiet())
            {
                // Each call is one named transaction; on failure it is aborted and the error
                // rethrown, and the screen flag is restored either way.
                Transaction transaction = App.TransactionManager.StartTransaction(assembly, name);
                try
                {
                    App.ScreenUpdating = false;
                    action();
                    transaction.End();
                }
                catch
                {
                    transaction.Abort();
                    throw;
                }
                finally { App.ScreenUpdating = updating; }
            }
        }
        #endregion

        #region the sun and the modules

        /// <summary>
        /// Reads the stored definition, aims the plant at the sun of the given time, stores that
        /// time and returns the definition it used.
        /// </summary>
        public static PvDefinition Align(DateTime utc, double[] value = null)
        {
            AssemblyDocument assembly = ActiveAssembly();

            // Read also handles a missing assembly, so no assembly and an assembly without a plant
            // end in the same exception.
            PvDefinition f = Read(assembly);
            if (f == null)
                throw new InvalidOperationException(SolarText.T("Die Baugruppe enthält keine PV-Anlage.", Lang.Tr("The assembly has no PV plant.")));

            SunState sun = SunPosition.At(utc, f.Latitude, f.Longitude);

            Change(assembly, "LS PV Alignment", () =>
            {
                // A new Scene is built on every call, so it finds the table occurrences as they
                // are now.
                new Scene(assembly, f).Align(sun, value);

                // The time is written in the same transaction as the move, so undo takes both back
                // together.
                Write(assembly, TimeName, utc.ToString("s", CultureInfo.InvariantCulture));
            });

            assembly.Update2(true);
            App.ActiveView?.Update();

            return f;
        }

        /// <summary>Lights the plant from the sun's direction and, on the ground, shows the shadows of its modules.</summary>
        public static void SunLight(PvDefinition f, DateTime utc)
        {
            AssemblyDocument assembly = ActiveAssembly();
            if (!IsPlant(assembly))
                return;

            // The sun is computed from the caller's definition, not the stored one, for the given
            // time.
            Change(assembly, "LS Sun Light", () =>
                new Scene(assembly, f).Light(SunPosition.At(utc, f.Latitude, f.Longitude)));

            App.ActiveView?.Update();
        }

        /// <summary>Removes the shadow polygons again.</summary>
        public static void SunLightOff()
        {
            // Like SunLight, this does nothing when the active assembly holds no plant.
            AssemblyDocument assembly = ActiveAssembly();
            if (!IsPlant(assembly))
                return;

            Change(assembly, "LS Sun Light", () => SolarScene.ClearShadows(assembly));
            App.ActiveView?.Update();
        }

        /// <summary>Shows the graphics the plant keeps itself, when the document has none.</summary>
        public static void RestoreGraphics(AssemblyDocument assembly)
        {
            // Nothing is restored for an assembly without a plant or without laid-out tables.
            PvDefinition f = Read(assembly);
            if (f == null || f.Tables.Count == 0)
                return;

            bool ground  = f.Site == PvSite.Ground;

            // Only what is missing is drawn: the modules when the plant is drawn as graphics and
            // has no module drawing, and the sun on ground sites when none is shown.
            bool modules = f.AsGraphics && SolarScene.FindGraphics(assembly, ModulesId) == null;
            bool sun     = ground && !SolarScene.HasSun(assembly);

            if (!modules && !sun)
                return;

            // Everything is redrawn at the last aligned time, so the picture matches the time the
            // plant was left at.
            DateTime  utc  = AlignedTime(assembly, f);
            SunState  s    = SunPosition.At(utc, f.Latitude, f.Longitude);
            bool      dirty = assembly.Dirty;   // drawing is no document change, and must not look like one

            Change(assembly, "LS PV Graphics", () =>
            {
                if (modules)
                    Show(assembly, f, new PvShading(f, f.Tables, null).Frames(s), s, null);

                if (sun)
                {
                    // The sun path's date is the local date of that time: 23:00 UTC at an offset
                    // of 2 hours falls on the next day.
                    SolarScene.ShowSunPath(assembly, DomeRadius(f), SolarScene.DayPath(f.Latitude,
                        f.Longitude, f.UtcOffset, utc.AddHours(f.UtcOffset).Date));
                    SolarScene.ShowSun(assembly, DomeRadius(f), s);
                }
            });

            // The Dirty flag is reset only when it was clear before, so earlier unsaved edits stay
            // marked.
            if (!dirty)
                assembly.Dirty = false;

            App.ActiveView?.Update();
        }
        #endregion

        #region the chart views

        /// <summary>
        /// Everything that must lie in the picture of a given plant and sun: the reach of every
        /// table and, when a path is given, the sun's positions above the horizon on the dome.
        /// </summary>
        internal static List<Vec3> ViewPoints(PvDefinition f, IEnumerable<SunState> path)
        {
            var points = new List<Vec3>();

            foreach (PvTable t in f.Tables)
            {
                // Half the table's length and width come from module counts and sizes: 10 by 2
                // modules of 1.7 by 1.1 give 8.5 and 1.1, and a reach of about 8.57.
                double x = t.Along * f.ModuleAlong / 2, y = t.Across * f.ModuleAcross / 2;
                double reach = Math.Sqrt(x * x + y * y);   // half the table's diagonal

                // Three points lie one reach from the centre at -x, +x and -y on the ground; the
                // +y point sits at the table's height plus half its width.
                points.Add(new Vec3(t.X - reach, t.Y, f.Ground(t.X - reach, t.Y)));
                points.Add(new Vec3(t.X + reach, t.Y, f.Ground(t.X + reach, t.Y)));
                points.Add(new Vec3(t.X, t.Y - reach, f.Ground(t.X, t.Y - reach)));
                points.Add(new Vec3(t.X, t.Y + reach, t.Z + y));
            }

            if (path != null)
            {
                // Each sun position above the horizon adds a point above it and one to each side,
                // a tenth of the dome radius away, so the space around it fits in the picture too.
                double r = DomeRadius(f), gem = r * 0.1;

                foreach (SunState s in path.Where(s => s.Up))
                {
                    Vec3 p = s.Direction * r;

                    points.Add(p + new Vec3(0, 0, gem));
                    points.Add(p + new Vec3(gem, 0, 0));
                    points.Add(p - new Vec3(gem, 0, 0));
                }
            }

            return points;
        }

        /// <summary>Fits a view to the plant and, except from the top, to its sun path.</summary>
        internal static void Frame(SolarCamera camera, PvDefinition f, SolarViewpoint viewpoint, double aspect,
                                   IEnumerable<SunState> path)
        {
            // The top view is framed on the tables alone, other viewpoints also on the sun path; a
            // negative latitude is handed on as a flag. The last argument grows with plant and
            // dome: a 100 by 60 plant with a dome of 67.5 gives 502.5.
            camera.Aim(ViewPoints(f, viewpoint == SolarViewpoint.Top ? null : path), viewpoint, aspect,
                       new Vec3(), f.Latitude < 0, 3 * Math.Max(f.Width, f.Length) + 3 * DomeRadius(f));
        }

        /// <summary>Fits a view to the magnified rows, as seen from the viewpoint's direction.</summary>
        internal static void Frame(SolarCamera camera, PvDefinition f, PvCloseUp view, double aspect)
        {
            // The centre is the mean of the close-up points; Math.Max(1, ...) keeps an empty list
            // from dividing by zero, which then gives the origin.
            Vec3 center = view.Points.Aggregate(new Vec3(), (sum, p) => sum + p) * (1.0 / Math.Max(1, view.Points.Count));

            camera.Aim(view.Points, SolarViewpoint.CloseUp, aspect, center, f.Latitude < 0,
                       3 * Math.Max(f.Width, f.Length) + 3 * DomeRadius(f), view.ToEye);
        }

        /// <summary>Turns the view to an overview of the plant and keeps it as the home view.</summary>
        private static void ShowOverview(PvDefinition f)
        {
            View view = App.ActiveView;
            if (view == null)
                return;

            try
            {
                using (SolarCamera camera = new SolarCamera())
                {
                    // Framed from the south-east with the view's width-to-height ratio and the sun
                    // path of the design day.
                    Frame(camera, f, SolarViewpoint.SouthEast, (double)view.Width / view.Height,
                          SolarScene.DayPath(f.Latitude, f.Longitude, f.UtcOffset, f.Date));

                    // The camera is kept and the view made home, so going home later returns to
                    // this overview.
                    camera.Keep();
                    view.SetCurrentAsHome(false);
                }
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and the view is simply fitted, so the camera
                // never makes a build fail.
                FX64_Utility.LogException(ex);
                view.Fit(true);
            }
        }
        #endregion

        #region one building-block set

        /// <summary>The placed tables of a plant, aligned to the sun.</summary>
        internal sealed class Scene
        {
            /// <summary>
            /// The assembly and definition the scene works on; _model carries plan positions, axes
            /// and the sun into model coordinates through ToModel.
            /// </summary>
            private readonly AssemblyDocument _assembly;
            private readonly PvDefinition     _f;
            private readonly PvFrameOfModel   _model;

            /// <summary>One occurrence per placed table, with the table's index.</summary>
            private readonly List<Tuple<int, ComponentOccurrence>> _tables = new List<Tuple<int, ComponentOccurrence>>();

            /// <summary>The module frames of the tables.</summary>
            private readonly PvShading _frames;

            /// <summary>
            /// Collects the plant's table occurrences by their tags; indices at or beyond the
            /// current table count are skipped, so those occurrences are never moved.
            /// </summary>
            internal Scene(AssemblyDocument assembly, PvDefinition f)
            {
                _assembly = assembly;
                _f        = f;
                _model    = new PvFrameOfModel(f);
                _frames   = new PvShading(f, f.Tables, null);

                foreach (ComponentOccurrence o in assembly.ComponentDefinition.Occurrences)
                {
                    string part = PvBuilder.PartOf(o);
                    if (part != null && part.StartsWith("Table:", StringComparison.Ordinal))
                    {
                        // "Table:" is six characters long, so Substring(6) is the index:
                        // "Table:12" gives 12.
                        int i = int.Parse(part.Substring(6), CultureInfo.InvariantCulture);
                        if (i < f.Tables.Count)
                            _tables.Add(Tuple.Create(i, o));
                    }
                }
            }

            /// <summary>Draws the shaded cells of the given tables, or removes them when there are none.</summary>
            internal void ShowShadedCells(SunState sun, IList<int> tables)
            {
                // Frames are recomputed for the given sun, then the shaded cells of each listed
                // table are appended to one list.
                PvFrame[] frames = _frames.Frames(sun);

                var cells = new List<Vec3[]>();
                foreach (int a in tables)
                    _frames.ShadedCells(frames, a, sun, cells);

                // With no shaded cells the earlier cell drawing is removed instead of drawing an
                // empty mesh.
                if (cells.Count == 0)
                {
                    SolarScene.Delete(_assembly, CellsId);
                    return;
                }

                PvBuilder.Draw(_assembly, CellsId, PvDrawing.Cells(_f, cells));
            }


            /// <summary>
            /// With no placed tables the modules are redrawn when the plant is drawn as graphics;
            /// placed tables move only when the plant tracks the sun, otherwise they keep their
            /// placement. On ground sites the sun is redrawn unless showSun is false.
            /// </summary>
            internal void Align(SunState sun, double[] value = null, bool showSun = true)
            {
                PvFrame[] frames = _frames.Frames(sun);

                if (_tables.Count == 0)
                {
                    if (_f.AsGraphics)
                        PvBuilder.Show(_assembly, _f, frames, sun, value);
                }
                else if (_f.Tracking)
                {
                    // All tables are moved in a single call.
                    var o = PvBuilder.App.TransientObjects.CreateObjectCollection();
                    // Three collections: the occurrences, their new matrices in the same order,
                    // and those among them that are grounded.
                    var m = PvBuilder.App.TransientObjects.CreateObjectCollection();
                    var g = PvBuilder.App.TransientObjects.CreateObjectCollection();

                    foreach (Tuple<int, ComponentOccurrence> t in _tables)
                    {
                        o.Add(t.Item2);
                        // Each matrix comes from the table's own frame through Placement, the same
                        // as when the table was first placed.
                        m.Add(Placement(frames[t.Item1], _model));

                        if (t.Item2.Grounded)
                            g.Add(t.Item2);
                    }

                    AssemblyComponentDefinition definition = _assembly.ComponentDefinition;

                    // Grounded tables are released for the move and grounded again afterwards.
                    if (g.Count > 0)
                        definition.SetOccurrencesProperty(g, "Grounded", false);

                    // Occurrences and matrices are paired by their position in the two
                    // collections, so their order must match.
                    definition.TransformOccurrences(o, m, true);

                    if (g.Count > 0)
                        definition.SetOccurrencesProperty(g, "Grounded", true);
                }

                if (showSun && _f.Site == PvSite.Ground)
                    SolarScene.ShowSun(_assembly, PvBuilder.DomeRadius(_f), sun);
            }

            /// <summary>
            /// A light along the sun's direction; on the ground also the shadow polygons of the modules.
            /// </summary>
            internal void Light(SunState sun)
            {
                // The sun direction is brought into model coordinates before the light is set.
                SolarScene.Light(_assembly, _model.ToModel(sun));

                // The shadows need the module frames for this sun, so they are computed again
                // here.
                if (_f.Site == PvSite.Ground)
                    SolarScene.ShowShadowPolygons(_assembly, PvDrawing.Shadows(_f, _frames.Frames(sun), sun), sun);
            }
        }
        #endregion
    }
}
