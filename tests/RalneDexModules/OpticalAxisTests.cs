using System;
using System.Linq;
using System.Text.Json.Nodes;
using Inventor;
using ralneDex;
using ralneDex.Optics;
using Xunit;

namespace Tests.RalneDexModules
{
    public class OpticalAxisTests : IDisposable
    {
        readonly AssemblyDocument asm;

        public OpticalAxisTests()
        {
            FX64_Utility.InvApp = Inventor.Application.Current;
            asm = (AssemblyDocument)Inventor.Application.Current.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
        }

        public void Dispose() => asm.Close(true);

        void AddPlates(params string[] names)
        {
            string plate = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Optik_Vorlagen_2024", "Plate.ipt");
            foreach (string name in names)
                asm.ComponentDefinition.Occurrences.Add(plate, Inventor.Application.Current.TransientGeometry.CreateMatrix()).Name = name;
        }

        static JsonNode Json(string answer) => JsonNode.Parse(answer);

        static double Dot(UnitVector n, double[] d) => n.X * d[0] + n.Y * d[1] + n.Z * d[2];

        // Docking puts a component's YZ plane flush on the start plane and its XY plane on the
        // roll plane: the start plane must stand across the axis, the roll plane along it.
        [Theory]
        [InlineData(1, 0, 0)]
        [InlineData(0, 0, 2)]
        [InlineData(1, 2, 2)]
        public void AnAxisHasItsStartPlaneAcrossAndItsRollPlaneAlongIt(double x, double y, double z)
        {
            OpticalAxis made = OpticalAxis.Create(asm, "A", new[] { 1.0, 2, 3 }, new[] { x, y, z }, false);
            OpticalAxis axis = OpticalAxis.Find(asm, made.Id, false);
            double length = Math.Sqrt(x * x + y * y + z * z);
            Assert.Equal(x / length, axis.Direction[0], 9);
            Assert.Equal(y / length, axis.Direction[1], 9);
            Assert.Equal(z / length, axis.Direction[2], 9);
            Assert.Equal(new[] { 1.0, 2, 3 }, axis.Origin);
            Assert.Equal(1, Math.Abs(Dot(axis.Start.Plane.Normal, axis.Direction)), 9);
            Assert.Equal(0, Dot(axis.Roll.Plane.Normal, axis.Direction), 9);
        }

        // The system table (OpticalSystem.Apply): the first row docks on the axis at its gap, each
        // further row at its gap behind the exit of the one in front.
        [Fact]
        public void TheSystemTablePutsEachComponentAtItsGap()
        {
            string plate = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Optik_Vorlagen_2024", "Plate.ipt");
            var geometry = Inventor.Application.Current.TransientGeometry;
            foreach (int i in new[] { 1, 2 })
                asm.ComponentDefinition.Occurrences.Add(plate, geometry.CreateMatrix()).Name = "P" + i;
            OpticalAxis axis = OpticalAxis.Create(asm, "Beam", new[] { 0, 0, 1.0 }, new[] { 0, 1.0, 0 }, false);
            OpticalSystem.Apply(asm, axis.Id, new[] { new SystemRow { Name = "P1", Gap = 30 }, new SystemRow { Name = "P2", Gap = 60 } }, false);
            var rows = OpticalSystem.Read(asm, axis.Id, false).Rows;
            Assert.Equal(new[] { "P1", "P2" }, rows.Select(r => r.Name));
            Assert.Equal(30, rows[0].Entry, 6);
            Assert.Equal(5, rows[0].Exit - rows[0].Entry, 6);               // the plate's thickness lies along its own X axis
            Assert.Equal(60, rows[1].Entry - rows[0].Exit, 6);
        }

        [Fact]
        public void MovingKeepsTheAxisAndItsDisplayAndTheMainAxisStays()
        {
            OpticalAxis axis = OpticalAxis.Create(asm, "Beam", new double[3], new[] { 1.0, 0, 0 }, false);
            OpticalAxisGraphics.Write(axis, new AxisDisplay { Visible = true, Scale = true, Length = 120 });
            OpticalAxis moved = axis.Move(asm, new[] { 0, 5.0, 0 }, new[] { 0, 1.0, 0 }, false);
            Assert.Equal(axis.Id, moved.Id);
            Assert.Equal(new[] { 0, 5.0, 0 }, OpticalAxis.Find(asm, axis.Id, false).Origin);
            Assert.Equal(120, OpticalAxisGraphics.Read(moved).Length);
            Assert.Equal(2, OpticalAxis.All(asm, false).Count);          // main axis and this one
            moved.Delete();
            Assert.Null(OpticalAxis.Find(asm, axis.Id, false));
            Assert.Throws<InvalidOperationException>(() => OpticalAxis.Find(asm, OpticalAxis.MainId, false).Delete());
        }

        // The positioning job as the routes /component/<name>/dock|release|place run it: P2 docks
        // its gap behind P1's exit, a second Dock with another distance moves it, Release leaves
        // it free where it lay, and Place puts it at the typed position and angles.
        [Fact]
        public void DockChangeGapReleaseAndPlaceMoveOneComponent()
        {
            AddPlates("P1", "P2");
            JsonNode p1 = Json(PositionCommands.Position("P1"));
            double exit = (double)p1["origin"][0] + (double)p1["interval_midlength_mm"][1];
            double Entry(JsonNode p) => (double)p["origin"][0] + (double)p["interval_midlength_mm"][0];

            JsonNode p2 = Json(PositionCommands.Dock("P2", "{\"behind\":\"P1\",\"distance_mm\":20}"));
            Assert.True((bool)p2["docked"]);
            Assert.Equal("P1", (string)p2["behind"]);
            Assert.Equal(exit + 20, Entry(p2), 4);
            Assert.Equal(new[] { 0.0, 0 }, new[] { (double)p2["origin"][1], (double)p2["origin"][2] });

            p2 = Json(PositionCommands.Dock("P2", "{\"behind\":\"P1\",\"distance_mm\":35}"));
            Assert.Equal(35, (double)p2["distance_mm"], 4);
            Assert.Equal(exit + 35, Entry(p2), 4);

            JsonNode free = Json(PositionCommands.Release("P2"));
            Assert.False((bool)free["docked"]);
            Assert.Equal(Entry(p2), Entry(free), 4);

            JsonNode placed = Json(PositionCommands.Place("P2", "{\"x\":100,\"y\":-20,\"z\":5,\"rz\":90}"));
            Assert.Equal(new[] { 100.0, -20, 5 }, placed["origin"].AsArray().Select(v => (double)v));
            Assert.Equal(new[] { 0.0, 1, 0 }, placed["axis"].AsArray().Select(v => (double)v));
            Assert.False((bool)placed["docked"]);
        }

        // Dock's refusals, with P2 docked behind P1: a cycle (P1 behind its own follower or behind
        // itself), both or neither of axis and behind, and a name not directly in the assembly.
        // A refused Dock changes nothing.
        [Theory]
        [InlineData("P1", "{\"behind\":\"P2\"}", typeof(InvalidOperationException))]
        [InlineData("P1", "{\"behind\":\"P1\"}", typeof(InvalidOperationException))]
        [InlineData("P1", "{\"axis\":\"main\",\"behind\":\"P2\"}", typeof(ArgumentException))]
        [InlineData("P1", "{\"distance_mm\":10}", typeof(ArgumentException))]
        [InlineData("P3", "{\"axis\":\"main\"}", typeof(ArgumentException))]
        public void DockRefusesCyclesAndUnclearReferences(string name, string body, Type refusal)
        {
            AddPlates("P1", "P2");
            PositionCommands.Dock("P2", "{\"behind\":\"P1\",\"distance_mm\":20}");
            Assert.Throws(refusal, () => PositionCommands.Dock(name, body));
            Assert.False((bool)Json(PositionCommands.Position("P1"))["docked"]);
            Assert.Equal("P1", (string)Json(PositionCommands.Position("P2"))["behind"]);
        }

        // The assembly saved, closed and opened again: the axis is found again, both docks hold
        // (their constraints kept), a changed gap parameter moves the follower by its offset, and
        // a new component docks behind the follower.
        [Fact]
        public void AxesAndDocksAreKeptWhenTheAssemblyIsSavedAndOpenedAgain()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "axes-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            string plate = System.IO.Path.Combine(folder, "Plate.ipt");
            System.IO.File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Optik_Vorlagen_2024", "Plate.ipt"), plate);
            foreach (string name in new[] { "P1", "P2" })
                asm.ComponentDefinition.Occurrences.Add(plate, Inventor.Application.Current.TransientGeometry.CreateMatrix()).Name = name;
            OpticalAxis axis = OpticalAxis.Create(asm, "Beam", new[] { 0, 0, 1.0 }, new[] { 0, 1.0, 0 }, false);
            PositionCommands.Dock("P1", "{\"axis\":\"" + axis.Id + "\",\"distance_mm\":30}");
            PositionCommands.Dock("P2", "{\"behind\":\"P1\",\"distance_mm\":20}");
            string file = System.IO.Path.Combine(folder, "Axes.iam");
            asm.SaveAs(file, false);
            asm.Close(true);

            var again = (AssemblyDocument)Inventor.Application.Current.Documents.Open(file, false);
            try
            {
                Assert.Equal(new[] { 0, 1.0, 0 }, OpticalAxis.Find(again, axis.Id, false).Direction);
                ComponentOccurrence p2 = OpticalPlacement.Find(again, "P2");
                Assert.Equal("30 mm on Beam", OpticalPlacement.Describe(again, OpticalPlacement.Find(again, "P1"), false));
                Assert.Equal("20 mm behind P1", OpticalPlacement.Describe(again, p2, false));
                double y = p2.Transformation.Translation.Y;
                again.ComponentDefinition.Parameters.UserParameters[OpticalPlacement.State(again, p2).Parameter].Expression = "35 mm";
                again.Update();
                Assert.Equal(y + 1.5, p2.Transformation.Translation.Y, 6);
                ComponentOccurrence p3 = again.ComponentDefinition.Occurrences.Add(plate, Inventor.Application.Current.TransientGeometry.CreateMatrix());
                OpticalPlacement.Dock(again, p3, null, p2, 10, false, false);
                Assert.Equal("10 mm behind P2", OpticalPlacement.Describe(again, p3, false));
            }
            finally { again.Close(true); try { System.IO.Directory.Delete(folder, true); } catch { } }
        }
    }
}
