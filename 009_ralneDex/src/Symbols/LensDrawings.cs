/*
 * Maps a lens symbol name to a routine that draws it on a LensDrawing, and returns the resulting
 * bitmap or null. Draw checks the glass flag first, looks the name up through Of, then runs the
 * routine on a new LensDrawing built from the dark and glass flags. The routines share a few
 * helpers. PlanoConvex, Concave and Meniscus draw a side section, and Round or Square add the
 * round or rectangular outline beside it. All coordinates are fixed numbers in the drawing's own
 * space; most symbols put the section on the left and the outline further right.
 */
using System;
using System.Drawing;

namespace ralneDex.Symbols
{
    // Draws the lens symbols as vector images. Symbols without a drawing here
    // yield null, so the caller falls back to the resource bitmap.
    internal static class LensDrawings
    {
        // 'name' is one of the lens symbol names. Without glass only the glass
        // plate is drawn; every other symbol returns null in that case.
        internal static Bitmap Draw(string name, bool dark, bool glass)
        {
            // The comparison is exact and case-sensitive. A GlassPlate request still goes through
            // Of like any other name.
            if (!glass && name != "GlassPlate")
                return null;

            var draw = Of(name);
            if (draw == null)
                return null;

            // The image reference is read inside the block, before the using statement disposes
            // the drawing on the way out.
            using (var drawing = new LensDrawing(dark, glass))
            {
                draw(drawing);
                return drawing.Image;
            }
        }

        private static Action<LensDrawing> Of(string name)
        {
            // Matching is exact and case-sensitive, and names must be used as spelled here. Any
            // name not listed falls to default, so Draw returns null for it.
            switch (name)
            {
                case "Convex": return Convex;
                case "Biconvex": return Biconvex;
                // Concave and Biconcave share one helper. They differ only in the section's left
                // edge (93.3 against 60.3) and the both flag, and they use the same round outline.
                case "Concave": return d => { Concave(d, 93.3f, false); Round(d, 283.2f, 119f, 83.8f); };
                case "Biconcave": return d => { Concave(d, 60.3f, true); Round(d, 283.2f, 119f, 83.8f); };
                case "Meniskus": return d => { Meniscus(d); Round(d, 275f, 115.7f, 90.5f); };
                // The cylinder variants reuse the spherical sections but add Square instead of
                // Round. For example, ZylinderLensConvex pairs PlanoConvex with a rectangle where
                // Convex pairs it with a circle.
                case "ZylinderLensConvex": return d => { PlanoConvex(d); Square(d, 170.3f, 25.5f, 349.7f, 205f, 10.3f, 373.3f); };
                case "ZylinderLensBiconconvex": return d =>
                {
                    // Uses the same Lens call as Biconvex, but measures only the 14-unit gap
                    // between 81.5 and 95.5, with arrows pointing in from outside.
                    d.Lens(81.5f, 95.5f, 25.5f, 206f, 16f, 15.5f);
                    d.Line(81.5f, 9f, 81.5f, 22f);
                    d.Line(95.5f, 9f, 95.5f, 22f);
                    d.Line(81.5f, 11.3f, 95.5f, 11.3f);
                    d.Arrow(76f, 11.3f, 81.5f, 11.3f);
                    d.Arrow(101f, 11.3f, 95.5f, 11.3f);
                    d.Arrow(47f, 116.3f, 65.3f, 116.3f);
                    d.Arrow(130f, 116.3f, 111.2f, 116.3f);
                    Square(d, 173.3f, 26.3f, 344.3f, 207.3f, 10.3f, 366.3f);
                };
                case "ZylinderLensConcave": return d => { Concave(d, 93.3f, false); Square(d, 181.3f, 33.3f, 352.3f, 204.3f, 18.3f, 374.3f); };
                case "ZylinderLensBiconcave": return d => { Concave(d, 60.3f, true); Square(d, 189.3f, 34.3f, 360.3f, 205.3f, 19.3f, 382.3f); };
                case "ZylinderLensMeniskus": return d => { Meniscus(d); Square(d, 180.3f, 29.3f, 351.3f, 204.3f, 13.3f, 373.3f); };
                case "GlassPlate": return d =>
                {
                    // The plate is only 9 units wide (82.3 to 91.3), so its thickness is marked by
                    // two outside arrows at y 22.3 instead of a dimension between the extension
                    // lines.
                    d.Box(82.3f, 32.3f, 91.3f, 206.3f);
                    d.Line(82.3f, 20f, 82.3f, 29f);
                    d.Line(91.3f, 20f, 91.3f, 29f);
                    d.Arrow(69f, 22.3f, 82.3f, 22.3f);
                    d.Arrow(104f, 22.3f, 91.3f, 22.3f);
                    Round(d, 283.2f, 119.3f, 87f);
                };
                case "asphere_simple": return Asphere;
                case "asphere_simple_biconvex": return AsphereBiconvex;
                case "Asphere_complex": return AsphereComplex;
                case "lensarray": return LensArray;
                case "Prism_Dim6": return Prism;
                case "PentPrism_Dim3": return Pentaprism;
                case "XCube": return XCube;
                case "Parabola": return Parabola;
                case "Ellipse": return Ellipse;
                default: return null;
            }
        }

        // Round outline with its diameter dimensioned horizontally through the centre.
        private static void Round(LensDrawing d, float x, float y, float radius)
        {
            d.Circle(x, y, radius);
            // The dimension is inset 0.5 from the circle at each end. For Round(d, 283.2, 119,
            // 83.8) it runs from x 199.9 to 366.9 at y 119.5.
            d.Dimension(x - radius + 0.5f, y + 0.5f, x + radius - 0.5f, y + 0.5f);
        }

        // Rectangular outline with its width dimensioned above and its height
        // dimensioned to the right.
        private static void Square(LensDrawing d, float left, float top, float right, float bottom,
            float widthAt, float heightAt)
        {
            d.Box(left, top, right, bottom);
            // The extension lines run from 2.5 above the dimension line to 3.5 above the box, so
            // widthAt must be smaller than top. For the ZylinderLensConvex call they span y 7.8 to
            // 22 at x 170.3 and 349.7.
            d.Line(left, widthAt - 2.5f, left, top - 3.5f);
            d.Line(right, widthAt - 2.5f, right, top - 3.5f);
            d.Dimension(left, widthAt, right, widthAt);

            // These lines reach 3 units past the height dimension, so heightAt must lie to the
            // right of right. For example, 352.7 to 376.3 when right is 349.7 and heightAt is
            // 373.3.
            d.Line(right + 3f, top, heightAt + 3f, top);
            d.Line(right + 3f, bottom, heightAt + 3f, bottom);
            d.Dimension(heightAt, top, heightAt, bottom);
        }

        private static void PlanoConvex(LensDrawing d)
        {
            // This call differs from the one in Biconvex only in its fifth argument, 0 here and 16
            // there.
            d.Lens(81.5f, 95.5f, 25.5f, 206f, 0f, 15.5f);
            d.Line(81.5f, 10f, 81.5f, 21.5f);
            // This extension line runs down to y 116 so that the arrow at y 116.3 can end on it at
            // x 111.2.
            d.Line(111.2f, 10f, 111.2f, 116f);
            d.Line(81.5f, 11.3f, 111.2f, 11.3f);
            d.Arrow(76f, 11.3f, 81.5f, 11.3f);
            d.Arrow(117f, 11.3f, 111.2f, 11.3f);
            d.Arrow(130f, 116.3f, 111.2f, 116.3f);
        }

        private static void Convex(LensDrawing d)
        {
            PlanoConvex(d);
            Round(d, 275f, 115.7f, 90.5f);
        }

        private static void Biconvex(LensDrawing d)
        {
            d.Lens(81.5f, 95.5f, 25.5f, 206f, 16f, 15.5f);
            d.Line(65.5f, 9f, 65.5f, 116f);
            d.Line(111.2f, 9f, 111.2f, 116f);
            d.Dimension(65.5f, 11.3f, 111.2f, 11.3f);
            d.Arrow(47f, 116.3f, 65.3f, 116.3f);
            d.Arrow(130f, 116.3f, 111.2f, 116.3f);
            Round(d, 275f, 115.7f, 90.5f);
        }

        // Concave and biconcave lenses show their curved surfaces as hidden outlines.
        private static void Concave(LensDrawing d, float left, bool both)
        {
            d.Box(left, 35.3f, 131.3f, 202.7f);
            // The right face at 131.3 is always drawn with -14.6. The biconcave case adds the left
            // face with 14.4, of opposite sign.
            d.HiddenSurface(131.3f, 35.3f, 202.7f, -14.6f);
            if (both)
            {
                d.HiddenSurface(left, 35.3f, 202.7f, 14.4f);
                // Two pairs of arrows meet head to head, at 74.2/75.4 and at 116.2/117.4, one pair
                // at each curved face.
                d.Arrow(47f, 119.3f, 74.2f, 119.3f);
                d.Arrow(83f, 119.3f, 75.4f, 119.3f);
                d.Arrow(109f, 119.3f, 116.2f, 119.3f);
                d.Arrow(145f, 119.3f, 117.4f, 119.3f);
            }
            else
            {
                // With one curved face, the section's thickness from left to 116.7 is dimensioned
                // above the box at y 21.3.
                d.HiddenLine(116.7f, 35.3f, 116.7f, 119f);
                d.Line(left, 19f, left, 32f);
                d.Line(116.7f, 19f, 116.7f, 32f);
                d.Dimension(left, 21.3f, 116.7f, 21.3f);
                d.Arrow(145f, 119.3f, 117.2f, 119.3f);
            }
        }

        private static void Meniscus(LensDrawing d)
        {
            // The section is dimensioned between 75.7 and 112, and arrows come in from both sides
            // at y 115.3.
            d.Lens(65.7f, 102.7f, 26.3f, 204.3f, 0f, 9.2f);
            d.HiddenSurface(65.7f, 26.3f, 204.3f, 10f);
            d.HiddenLine(75.7f, 26.3f, 75.7f, 115f);
            d.Line(75.7f, 9f, 75.7f, 23f);
            d.Line(112f, 9f, 112f, 115f);
            d.Dimension(75.7f, 11.3f, 112f, 11.3f);
            d.Arrow(47f, 115.3f, 75.2f, 115.3f);
            d.Arrow(143f, 115.3f, 112.2f, 115.3f);
        }

        private static void Asphere(LensDrawing d)
        {
            d.Shape(s =>
            {
                s.Bezier(81.7f, 5.3f, 116f, 52f, 149f, 108f, 149f, 167f, 149f, 185f, 146f, 202f, 140.7f, 218f);
                // The points after the first continue the outline down and back to the start at
                // (81.7, 5.3), which closes the profile.
                s.Line(140.7f, 218f, 81.7f, 218f, 81.7f, 5.3f);
            }, true);
            d.Axis(0f, 168.7f, 400f);
            d.Line(149.3f, 0f, 149.3f, 218f);
            d.Line(47f, 5.3f, 81.7f, 5.3f);
            d.Line(47f, 167.5f, 81.7f, 167.5f);
            d.Dimension(50.3f, 5.8f, 50.3f, 167f);
            d.Line(118.3f, 102f, 185.7f, 51.7f);
            d.Line(330.3f, 138f, 330.3f, 168.7f);
            d.Dimension(149.8f, 142.3f, 329.8f, 142.3f);

            // Each pair is {y, x}: a horizontal line at height y reaches the surface at x, and a
            // dashed line with a 2-on-2-off pattern then runs from there to (330, 169).
            foreach (var level in new[] { new[] { 194.3f, 149f }, new[] { 202.3f, 146f }, new[] { 210.3f, 142.5f } })
            {
                d.Line(0f, level[0], level[1], level[0]);
                d.Dashed(level[1], level[0], 330f, 169f, new float[] { 2f, 2f });
            }
        }

        private static void AsphereBiconvex(LensDrawing d)
        {
            d.Shape(s =>
            {
                s.Line(131.3f, 51.3f, 149.5f, 51.3f);
                s.Bezier(149.5f, 51.3f, 158f, 74f, 173.7f, 105f, 173.7f, 123.3f, 173.7f, 142f, 158f, 173f, 149.5f, 195.3f);
                s.Line(149.5f, 195.3f, 131.3f, 195.3f);
                s.Bezier(131.3f, 195.3f, 113f, 171f, 93.7f, 146f, 93.7f, 123.3f, 93.7f, 100f, 113f, 74f, 131.3f, 51.3f);
            }, true);
            d.Line(131.3f, 28.3f, 131.3f, 195.3f);
            d.Line(149.3f, 28.3f, 149.3f, 195.3f);
            d.Arrow(122f, 31.3f, 131f, 31.3f);
            d.Arrow(163f, 31.3f, 149.6f, 31.3f);
            d.Line(78f, 51.3f, 130f, 51.3f);
            d.Line(79f, 195.3f, 129f, 195.3f);
            d.Dimension(81.3f, 51.8f, 81.3f, 194.8f);
            d.Axis(6f, 123.3f, 290f);

            // Short ticks cross the axis at both ends of the span that the two lower dimensions
            // measure.
            foreach (var x in new[] { 13.3f, 265.3f })
                d.Line(x, 119.5f, x, 127f);

            // The two dimensions run from 13.3 to the left apex near 92.3 and from the right apex
            // near 174.3 to 265.3. Each is inset 0.5 at its ends.
            d.Line(13.3f, 123.3f, 13.3f, 151f);
            d.Line(92.3f, 123.3f, 92.3f, 151f);
            d.Dimension(13.8f, 141.3f, 91.8f, 141.3f);
            d.Line(174.3f, 123.3f, 174.3f, 152f);
            d.Line(265.3f, 123.3f, 265.3f, 152f);
            d.Dimension(174.8f, 142.3f, 264.8f, 142.3f);
        }

        private static void AsphereComplex(LensDrawing d)
        {
            d.Shape(s =>
            {
                s.Line(355f, 27.7f, 370f, 27.7f);
                s.Bezier(370f, 27.7f, 376f, 53f, 380.3f, 82f, 380.3f, 111f, 380.3f, 140f, 376f, 169f, 370f, 194.3f);
                s.Line(370f, 194.3f, 355f, 194.3f);
                s.Bezier(355f, 194.3f, 351f, 178f, 347f, 168f, 340f, 159f, 330f, 145f, 321f, 129f, 321f, 111f, 321f, 93f, 330f, 77f, 340f, 63.3f, 346f, 55f, 350f, 45f, 355f, 27.7f);
            }, true);
            // Vertical lines mark the two flat-end positions, 355 and 370, and the apex at 321 on
            // the axis.
            d.Line(355f, 27.7f, 355f, 194.3f);
            d.Line(370f, 27.7f, 370f, 194.3f);
            d.Line(321f, 27.7f, 321f, 194.3f);
            d.Axis(306.7f, 111f, 390f);
            // The dashed curve passes through (321, 111), the apex on the axis drawn just above.
            d.DashedCurve(346.7f, 66f, 336f, 74f, 328f, 86f, 322.5f, 98f, 321f, 111f, 322.5f, 124f, 328f, 136f, 338f, 150f, 350f, 158.5f, 358f, 162f);
            d.Dimension(308f, 62f, 308f, 110.5f);
            d.Arrow(308f, 61.7f, 340.5f, 61.7f);
            d.Arrow(373.3f, 112.7f, 351.7f, 158.3f);
            d.Text("r", 299.5f, 86f, true);
            d.Text("z", 328f, 53f, true);
            d.Text("R", 365f, 146f, true);
        }

        // The lens array: a side section with the curved lenslet surfaces and a
        // front view of the plate divided into the lenslet grid, with dimensions.
        private static void LensArray(LensDrawing d)
        {
            // These bounds frame the front view. The grid lines below split its 130-unit width and
            // 129-unit height into three cells of about 43 units each.
            const float left = 165f, top = 62f, right = 295f, bottom = 191f;

            float[] Wave(float edge, float apex) => new float[]
            {
                edge, 62f, apex, 80f, apex + 1.5f, 92f, edge, 105f, apex + 0.3f, 118f, apex, 126.7f,
                apex + 0.3f, 135f, edge, 148f, apex + 1.5f, 161f, apex, 170f, apex + 1.5f, 180f, edge, 191f
            };

            Wave(107.3f, 101.7f);
            Wave(114.5f, 107.7f);
            // Each of the three bumps spans 43 units (62, 105, 148, 191), so the section lines up
            // with the grid rows at y 105 and 148.
            d.Shape(s =>
            {
                s.Curve(107.3f, 62f, 103f, 70f, 101.7f, 83.5f, 103f, 97f, 107.3f, 105f);
                s.Curve(107.3f, 105f, 103f, 113f, 101.7f, 126.7f, 103f, 140f, 107.3f, 148f);
                s.Curve(107.3f, 148f, 103f, 156f, 101.7f, 169.5f, 103f, 183f, 107.3f, 191f);
                s.Line(107.3f, 191f, 145f, bottom, 145f, top, 107.3f, top);
            }, true);
            // The second set of curves and the Edge calls at y 105 and 148 draw the inner outline
            // of the curved surfaces inside the filled shape.
            d.EdgeCurve(114.5f, 62f, 109.3f, 70f, 107.7f, 83.5f, 109.3f, 97f, 115f, 105f);
            d.EdgeCurve(115f, 105f, 109.3f, 113f, 107.7f, 126.7f, 109.3f, 140f, 115f, 148f);
            d.EdgeCurve(115f, 148f, 109.3f, 156f, 107.7f, 169.5f, 109.3f, 183f, 114.5f, 191f);
            d.Edge(107.3f, 105f, 115f, 105f);
            d.Edge(107.3f, 148f, 115f, 148f);

            d.Box(left, top, right, bottom);
            foreach (var x in new[] { 209f, 252f })
                d.Edge(x, top, x, bottom);
            foreach (var y in new[] { 105f, 148f })
                d.Edge(left, y, right, y);

            d.Line(101.3f, 41f, 101.3f, 80f);
            d.Line(144.3f, 41f, 144.3f, 60f);
            d.Dimension(101.8f, 43.3f, 143.8f, 43.3f);
            d.Line(84f, 112.3f, 94f, 112.3f);
            d.Line(94f, 112.3f, 101.7f, 114.7f);
            d.Line(164.7f, 41f, 164.7f, 60f);
            d.Line(294.7f, 41f, 294.7f, 60f);
            d.Dimension(165.2f, 43.3f, 294.2f, 43.3f);
            d.Line(296f, 62f, 317f, 62f);
            d.Line(296f, 191f, 317f, 191f);
            d.Dimension(314.7f, 62.5f, 314.7f, 190.5f);
            // These two dimensions measure a single lenslet cell, from 62.5 to 104.5 vertically
            // and from 165.5 to 208.5 horizontally.
            d.Dimension(186.3f, 62.5f, 186.3f, 104.5f);
            d.Dimension(165.5f, 82.3f, 208.5f, 82.3f);
        }

        private static void Prism(LensDrawing d)
        {
            d.Polygon(88f, 60.7f, 151.7f, 169f, 24.7f, 169f);
            d.Line(56.3f, 6f, 84f, 53.3f);
            d.Line(119.7f, 6f, 92f, 53.3f);
            // The arc is centred on the triangle's apex (88, 60.7), its first vertex, between the
            // two lines that run up from it.
            d.Arc(88f, 60.7f, 48f, 240f, 60f);
            d.Head(63.8f, 19.4f, -0.86f, 0.5f, 11f, 3.2f);
            d.Head(112.2f, 19.4f, 0.86f, 0.5f, 11f, 3.2f);

            d.Box(222.7f, 61.3f, 350f, 170.3f);
            // Each span is {left, right}. It gets two extension lines, a line at y 197.7 and two
            // heads inset 0.5 with opposite directions (-1 and 1). The first span is the triangle
            // base, the second the box width.
            foreach (var span in new[] { new[] { 24.7f, 152f }, new[] { 222.7f, 350f } })
            {
                d.Line(span[0], 174f, span[0], 211f);
                d.Line(span[1], 174f, span[1], 211f);
                d.Line(span[0], 197.7f, span[1], 197.7f);
                d.Head(span[0] + 0.5f, 197.7f, -1f, 0f, 12f, 3f);
                d.Head(span[1] - 0.5f, 197.7f, 1f, 0f, 12f, 3f);
            }
        }

        private static void Pentaprism(LensDrawing d)
        {
            d.Polygon(106.7f, 38f, 175f, 106f, 135f, 202.7f, 78.3f, 202.7f, 38.7f, 106f);
            d.Line(3.3f, 72.3f, 35.7f, 103.3f);
            d.Line(72.7f, 3.3f, 103.7f, 34.3f);
            // The dimension is diagonal, from (5, 72.7) to (72.7, 5), in line with the ends of the
            // two extension lines above.
            d.Dimension(5f, 72.7f, 72.7f, 5f);

            d.Box(259.3f, 38f, 356.3f, 202.7f);
            // The edge at y 106 matches the two polygon vertices at y 106 in the section.
            d.Edge(259.3f, 106f, 356.3f, 106f);
            d.Line(259.3f, 16f, 259.3f, 33f);
            d.Line(356.3f, 16f, 356.3f, 33f);
            d.Dimension(259.8f, 19.3f, 355.8f, 19.3f);
        }

        private static void XCube(LensDrawing d)
        {
            d.Box(33.7f, 53f, 165.7f, 185.3f);
            // Box and Split take rectangles of the same 132-unit size.
            d.Split(236.3f, 53f, 368.3f, 185.3f);

            // Each entry is {left, right, dimension y}. Extension lines run from 2.5 above the
            // dimension line down to y 49, just above the top at 53, and the dimension is inset
            // 0.5 at each end.
            foreach (var edge in new[] { new[] { 33.7f, 165.7f, 32.3f }, new[] { 236.3f, 368.3f, 33.3f } })
            {
                d.Line(edge[0], edge[2] - 2.5f, edge[0], 49f);
                d.Line(edge[1], edge[2] - 2.5f, edge[1], 49f);
                d.Dimension(edge[0] + 0.5f, edge[2], edge[1] - 0.5f, edge[2]);
            }
        }

        // Parabolic mirror: side profile with the focus F, and a front view of
        // concentric rings with the centre opening dimensioned.
        private static void Parabola(LensDrawing d)
        {
            // The two curves mirror each other about y 118, since each pair of y values adds up to
            // 236 (33 + 203, 101.7 + 134.5).
            d.Curve(188f, 33f, 180f, 34.6f, 140f, 44.3f, 100f, 57.3f, 60f, 73.3f, 40f, 84f, 26.7f, 93.5f, 19f, 101.7f);
            d.Curve(188f, 203f, 180f, 201.4f, 140f, 191.7f, 100f, 178.7f, 60f, 162.7f, 40f, 152f, 26.7f, 142.5f, 19f, 134.5f);
            // The dashed segment closes the gap between the two curve ends at x 19.
            d.Dashed(19f, 101.7f, 19f, 135f, new float[] { 6f, 4f });
            d.Line(5f, 118.3f, 51f, 118.3f);
            // The two heads point toward each other and mark the focus span from 12.7 to 42.7,
            // labelled F below it.
            d.Head(12.7f, 118.3f, 1f, 0f, 5f, 2.4f);
            d.Head(42.7f, 118.3f, -1f, 0f, 5f, 2.4f);
            d.Text("F", 42.7f, 128.5f, false);
            d.Dimension(188.3f, 33.5f, 188.3f, 202.5f);

            // The two outer rings are 1.8 units apart in radius. The inner ring has radius 16.7.
            d.Ring(304.5f, 117.8f, 85.2f);
            d.Ring(304.5f, 117.8f, 83.4f);
            d.Ring(304.6f, 117.5f, 16.7f);
            // These extension lines lie at 304.6 ± 16.7, so they touch the inner ring, and the
            // dimension between them is inset 0.5.
            d.Line(287.9f, 118f, 287.9f, 158.3f);
            d.Line(321.3f, 118f, 321.3f, 158.3f);
            d.Dimension(288.4f, 156.3f, 320.8f, 156.3f);
        }

        // Elliptic mirror: side profile with its axis, focal points and
        // dimensions, and a front view of concentric rings.
        private static void Ellipse(LensDrawing d)
        {
            // The profile runs from Bezier to line to Bezier, and is closed by the vertical line
            // at x 133.3.
            d.Bezier(133.3f, 38f, 90f, 49f, 49.7f, 80f, 49.7f, 106f);
            d.Line(49.7f, 106f, 49.7f, 136.5f);
            d.Bezier(49.7f, 136.5f, 49.7f, 163f, 90f, 193f, 133.3f, 204.3f);
            d.Line(133.3f, 38f, 133.3f, 204.3f);
            d.DashedCurve(133.3f, 38f, 145f, 36.5f, 156.3f, 36f);
            d.DashedCurve(133.3f, 204.3f, 145f, 206f, 156.3f, 206.7f);
            d.Dashed(156.3f, 36f, 156.3f, 206.7f, new float[] { 9f, 5f });
            d.Line(43.3f, 120.3f, 171f, 120.3f);

            // Small rings of radius 1.2 sit on the axis at y 120.3.
            foreach (var x in new[] { 78.3f, 156.3f })
                d.Ring(x, 120.3f, 1.2f);

            d.Line(43.3f, 6f, 43.3f, 130f);
            d.Line(78.3f, 6f, 78.3f, 120f);
            d.Line(133.3f, 7f, 133.3f, 38f);
            d.Line(156.3f, 7f, 156.3f, 36f);
            d.Line(156.3f, 15.3f, 163f, 15.3f);
            // Three dimensions form a chain at y 15.3: 43.8–77.8, 78.8–132.8 and 133.8–155.8. Each
            // is inset 0.5 from the extension lines.
            d.Dimension(43.8f, 15.3f, 77.8f, 15.3f);
            d.Dimension(78.8f, 15.3f, 132.8f, 15.3f);
            d.Dimension(133.8f, 15.3f, 155.8f, 15.3f);
            d.Line(133.8f, 38f, 210f, 38f);
            d.Line(133.8f, 204.3f, 202f, 204.3f);
            d.Dimension(196.3f, 38.5f, 196.3f, 203.8f);

            d.Ring(305f, 121.3f, 85.3f);
            d.Ring(305f, 121.3f, 83f);
            d.Ring(305f, 121.3f, 14.9f);
            // These extension lines at 305 ± 15 frame the inner ring of radius 14.9, and the
            // arrows below point in from outside.
            d.Line(290.3f, 121.3f, 290.3f, 150.5f);
            d.Line(320.3f, 121.3f, 320.3f, 150.5f);
            d.Line(290.3f, 148.3f, 320.3f, 148.3f);
            d.Arrow(285f, 148.3f, 290.1f, 148.3f);
            d.Arrow(325.5f, 148.3f, 320.5f, 148.3f);
            // The vertical arrows meet across the gap between the outer rings, whose tops lie at
            // 121.3 - 85.3 = 36 and 121.3 - 83 = 38.3.
            d.Arrow(305.3f, 16f, 305.3f, 35.5f);
            d.Arrow(305.3f, 58.7f, 305.3f, 38.5f);
        }
    }
}
