/*
 * Keeps a lazily built table that maps each icon name to a pair of drawing delegates, the first
 * for a 32-pixel canvas and the second for a 16-pixel one, and renders a bitmap from it on
 * request. The first read of All creates the dictionary and fills it by calling Lenses, Optics,
 * Sources and Commands, in that order. Each Add call in those methods writes straight into the
 * shared _all field, so Add works only once that field is set, and a name registered twice makes
 * Dictionary.Add throw. Create looks up a name, picks the canvas size and the light or dark theme,
 * runs the matching delegate and returns the canvas image. Helpers such as Profile, Surface, Glow,
 * Tube and the badges hold geometry that several entries reuse. The badge and frame helpers check
 * c.Size and draw their own large or small variant.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ralneDex.Symbols
{
// Vector icons for the ribbon commands, each drawn at 32px and at 16px on an IconCanvas.
internal static class RibbonIcons
{
    /// <summary>
    /// Null until the first read of All. After that it holds every registered name, keyed exactly
    /// as passed to Add; the default string comparer is case-sensitive, so "help" would not find
    /// "Help".
    /// </summary>
    static Dictionary<string, System.Tuple<System.Action<IconCanvas>, System.Action<IconCanvas>>> _all;

    // green play badge, lower right
    static void PlayBadge(IconCanvas c)
    {
        // Branches on the canvas size, so the same call serves both the 32px and the 16px lambda.
        // Canvases built by Create are always 32 or 16 pixels, so one of the two branches always
        // matches.
        if (c.Size >= 32)
        {
            // Disc takes x, y, width, height, which puts the badge's bounding square at 18.5 to
            // 30.5. The white triangle drawn next lies inside it.
            c.Disc(c.T.Green, 18.5f, 18.5f, 12, 12);
            // Three vertex pairs form a right-pointing triangle. Its tip at x 28 stays left of the
            // disc edge at 30.5, and its base runs from y 21.5 to 27.5.
            c.Fill(Color.White, 22.5f, 21.5f, 28, 24.5f, 22.5f, 27.5f);
        }
        else
        {
            // Small badge square runs from 8.5 to 15.5, and the triangle tip at x 14 again stays
            // inside it.
            c.Disc(c.T.Green, 8.5f, 8.5f, 7, 7, false);
            c.Fill(Color.White, 11, 10, 14, 12, 11, 14);
        }
    }

    // application window: frame with a title bar, a small control and a few field lines
    static void BrowserWindow(IconCanvas c)
    {
        // Both sizes draw a frame, a blue strip across its top and rows that pair a small box with
        // text lines. Only the layout numbers differ between the two branches.
        if (c.Size >= 32)
        {
            c.Box(c.T.Cobalt, 3.5f, 2.5f, 24, 27);
            c.Box(c.T.Blue, 3.5f, 2.5f, 24, 5, false);
            // Polyline through (8.5, 13), (8.5, 24.5) and (13, 24.5). With the branch on the next
            // line it forms a vertical connector with two horizontal arms, each ending at one of
            // the glass boxes at x 12.5.
            c.Line(c.T.Ink, 1, 8.5f, 13, 8.5f, 24.5f, 13, 24.5f);
            c.Line(c.T.Ink, 1, 8.5f, 18.5f, 13, 18.5f);
            c.Box(c.T.Amber, 6.5f, 10.5f, 4, 4, false);
            c.Box(c.T.Glass, 12.5f, 16.5f, 4, 4, false);
            c.Box(c.T.Glass, 12.5f, 22.5f, 4, 4, false);
            // Each pair is the start x and y of a text line that ends at x 24. The first line sits
            // beside the amber box, the other two beside the glass boxes.
            foreach (float[] r in new[] { new[] { 13f, 12.5f }, new[] { 19, 18.5f }, new[] { 19, 24.5f } })
                c.Line(c.T.Ink, 1, r[0], r[1], 24, r[1]);
        }
        else
        {
            c.Box(c.T.Cobalt, 1.5f, 1.5f, 12, 13, false);
            c.Box(c.T.Blue, 1.5f, 1.5f, 12, 2, false);
            // a small titled card
            c.Line(c.T.Ink, 1, 4.5f, 6, 4.5f, 12.5f, 7, 12.5f);
            c.Line(c.T.Ink, 1, 4.5f, 9.5f, 7, 9.5f);
            c.Rect(c.T.Amber.Dark, 3, 5, 3, 2);
            c.Line(c.T.Ink, 1, 7, 6.5f, 11.5f, 6.5f);
            c.Line(c.T.Ink, 1, 8, 9.5f, 11.5f, 9.5f);
            c.Line(c.T.Ink, 1, 8, 12.5f, 11.5f, 12.5f);
        }
    }

    // film strip: a frame with sprocket holes and a picture window
    static void Film(IconCanvas c)
    {
        if (c.Size >= 32)
        {
            c.Box(c.T.Steel, 2.5f, 4.5f, 25, 21);
            // x takes 5, 10, 15, 20 and 25 before reaching 26, so each edge gets five sprocket
            // holes.
            for (float x = 5; x < 26; x += 5)
            {
                c.Rect(Color.White, x, 6.5f, 2.5f, 2.5f);
                c.Rect(Color.White, x, 21, 2.5f, 2.5f);
            }
            c.Box(c.T.Glass, 5.5f, 11.5f, 19, 7, false);
            c.Dot(c.T.Amber.Dark, 10, 15, 2.5f);
            c.Arrow(c.T.Arrow, 14, 15, 22, 15, 3.5f, 1);
        }
        else
        {
            c.Box(c.T.Steel, .5f, 1.5f, 13, 11, false);
            // The small loop runs x through 2, 5.5 and 9 and stops at 12.5, so each edge gets
            // three holes.
            for (float x = 2; x < 12; x += 3.5f)
            {
                c.Rect(Color.White, x, 3, 1.5f, 1.5f);
                c.Rect(Color.White, x, 9.5f, 1.5f, 1.5f);
            }
            c.Box(c.T.Glass, 2.5f, 5.5f, 9, 3, false);
        }
    }

    // chart graphic: a bell curve over an axis, drawn inside a window frame
    static void Chart(IconCanvas c)
    {
        if (c.Size >= 32)
        {
            c.Box(c.T.Cobalt, 2.5f, 3.5f, 25, 22);
            // Two Beziers meet at the apex (15, 8) and both touch the baseline at y 21.5.
            // CloseFigure joins their ends along that baseline, so the bell fills as one shape.
            c.Shape(c.T.Amber, p => { p.AddBezier(6, 21.5f, 11, 21.5f, 11, 8, 15, 8); p.AddBezier(15, 8, 19, 8, 19, 21.5f, 24, 21.5f); p.CloseFigure(); }, false);
            // Axis polyline runs up the left side from (5.5, 6) to (5.5, 22.5), then right to 25.
            // It is drawn after the curve so it lies on top of the bell.
            c.Line(c.T.Line, 1, 5.5f, 6, 5.5f, 22.5f, 25, 22.5f);
        }
        else
        {
            c.Box(c.T.Cobalt, 0.5f, 1.5f, 13, 12, false);
            c.Shape(c.T.Amber, p => { p.AddBezier(2.5f, 11.5f, 5, 11.5f, 5, 4, 7, 4); p.AddBezier(7, 4, 9, 4, 9, 11.5f, 11.5f, 11.5f); p.CloseFigure(); }, false);
        }
    }

    /// <summary>
    /// Registers the ribbon command icons. It runs last in the build, so a command name that equals
    /// any lens, optics or source name would make Add throw.
    /// </summary>
    static void Commands()
    {
        // ---- application browser: a window with a selected item list ----
        Add("Browser",
            c => BrowserWindow(c),
            c => BrowserWindow(c));

        // Each pair is a slider row y and a knob x. The track is a 3-high box centred on y. The
        // knob is 6 by 9, centred on (x, y) through the offsets -3 and -4.5. For example, the row
        // (16, 9) gives a knob from x 6 to 12. The small variant uses a line at y + .5 and a 3 by
        // 4 knob.
        Add("Settings",
            c => { foreach (float[] r in new[] { new[] { 7f, 20f }, new[] { 16f, 9f }, new[] { 25f, 17f } }) { c.Box(c.T.Cobalt, 2.5f, r[0] - 1.5f, 27, 3, false); c.Box(c.T.Glass, r[1] - 3, r[0] - 4.5f, 6, 9); } },
            c => { foreach (float[] r in new[] { new[] { 3f, 10f }, new[] { 8f, 5 }, new[] { 13f, 9 } }) { c.Line(c.T.Line, 1, 1, r[0] + .5f, 15, r[0] + .5f); c.Box(c.T.Glass, r[1] - 1.5f, r[0] - 1.5f, 3, 4, false); } });

        // ---- configurations: stacked cards with a check badge ----
        Add("Configurations",
            c => { c.Box(c.T.Steel, 9.5f, 2.5f, 18, 18); c.Box(c.T.Cobalt, 6.5f, 5.5f, 18, 18); c.Box(c.T.Cobalt, 3.5f, 8.5f, 18, 19); for (int i = 0; i < 4; i++) c.Line(c.T.Ink, 1, 6.5f, 13.5f + 3.5f * i, 18, 13.5f + 3.5f * i); c.Disc(c.T.Green, 18.5f, 18.5f, 12, 12); c.Line(Color.White, 2.2f, 21.5f, 24.5f, 24, 27, 28, 22); },
            c => { c.Box(c.T.Steel, 4.5f, .5f, 9, 9, false); c.Box(c.T.Cobalt, 1.5f, 3.5f, 9, 10, false); c.Line(c.T.Ink, 1, 3, 6.5f, 8, 6.5f); c.Line(c.T.Ink, 1, 3, 9.5f, 8, 9.5f); c.Disc(c.T.Green, 8.5f, 8.5f, 7, 7, false); c.Line(Color.White, 1.4f, 10, 12, 11.5f, 13.5f, 14, 10.5f); });
        // Two offset frames, two ray polylines that meet at (22, 19), and a small biconvex lens
        // from Profile inside the front frame.
        Add("Samples",
            c => { c.Box(c.T.Steel, 8.5f, 3.5f, 21, 18); c.Box(c.T.Cobalt, 2.5f, 9.5f, 22, 19); c.Line(c.T.Ray, 1.4f, 5, 15, 13.5f, 15, 22, 19); c.Line(c.T.Ray, 1.4f, 5, 23, 13.5f, 23, 22, 19); c.Shape(c.T.Glass, Profile(13.5f, 12, 26, 0.25f, 2.6f, 0.25f, 2.6f), true); },
            c => { c.Box(c.T.Steel, 4.5f, 1.5f, 10, 9, false); c.Box(c.T.Cobalt, 1.5f, 4.5f, 10, 10, false); c.Line(c.T.Ray, 1, 3, 7.5f, 6.5f, 7.5f, 10.5f, 10f); c.Line(c.T.Ray, 1, 3, 12.5f, 6.5f, 12.5f, 10.5f, 10); c.Shape(c.T.Glass, Profile(6.5f, 6, 14, 0.2f, 1.5f, 0.2f, 1.5f), false); });

        // Rays at y 9 pass two lens profiles and a slim box. Below them an amber header strip tops
        // a grid box, and the three dark lines draw one row divider and two column dividers.
        Add("SystemTable",
            c => { c.Line(c.T.Ray, 1.4f, 1, 9, 31, 9); c.Shape(c.T.Glass, Profile(8f, 2.5f, 15.5f, 0.25f, 3f, 0.25f, 3f), true); c.Shape(c.T.Glass, Profile(17f, 3.5f, 14.5f, 0.25f, 2.4f, 0.25f, 2.4f), true); c.Box(c.T.Cobalt, 24.5f, 3.5f, 3, 11); c.Box(c.T.Cobalt, 3.5f, 18.5f, 25, 11); c.Box(c.T.Amber, 3.5f, 18.5f, 25, 3.5f, false); c.Line(c.T.Cobalt.Dark, 1, 4, 25.5f, 28, 25.5f); c.Line(c.T.Cobalt.Dark, 1, 12.5f, 22, 12.5f, 29); c.Line(c.T.Cobalt.Dark, 1, 20.5f, 22, 20.5f, 29); },
            c => { c.Line(c.T.Ray, 1, 0, 4, 16, 4); c.Shape(c.T.Glass, Profile(4f, .5f, 7.5f, .2f, 1.8f, .2f, 1.8f), false); c.Shape(c.T.Glass, Profile(11f, .5f, 7.5f, .2f, 1.8f, .2f, 1.8f), false); c.Box(c.T.Cobalt, 1.5f, 9.5f, 13, 6, false); c.Box(c.T.Amber, 1.5f, 9.5f, 13, 2, false); c.Line(c.T.Cobalt.Dark, 1, 8, 12, 8, 15); });
        // Eight ticks sit at x = 5.5 + 3i. The ticks with i equal to 0, 3 and 6 reach y 25, and
        // the rest stop at 22.5. In the 16px variant the even ticks are the long ones.
        Add("Axes",
            c => { c.CenterLine(1, 9.5f, 25, 9.5f); c.Arrow(c.T.Axis, 23, 9.5f, 31.5f, 9.5f, 5.5f, 1.6f); c.Disc(c.T.Glass, 8.5f, 2.5f, 6, 14); c.Box(c.T.Amber, 2.5f, 19.5f, 27, 9); for (int i = 0; i < 8; i++) c.Line(c.T.AmberInk, 1, 5.5f + 3 * i, 20, 5.5f + 3 * i, i % 3 == 0 ? 25 : 22.5f); },
            c => { c.CenterLine(0, 4.5f, 12, 4.5f); c.Arrow(c.T.Axis, 10, 4.5f, 16, 4.5f, 3.5f, 1.2f); c.Disc(c.T.Glass, 3.5f, 1, 3.5f, 7, false); c.Box(c.T.Amber, .5f, 9.5f, 15, 5, false); for (int i = 0; i < 5; i++) c.Line(c.T.AmberInk, 1, 2.5f + 3 * i, 10, 2.5f + 3 * i, i % 2 == 0 ? 13 : 12); });

        // Seven vertex pairs form the amber figure. The badge call is identical in both lambdas
        // because PlayBadge picks its own size.
        Add("Simulation",
            c => { c.Poly(c.T.Amber, 15.5f, 2.5f, 5.5f, 18.5f, 13.5f, 18.5f, 10.5f, 29.5f, 23.5f, 12.5f, 15.5f, 12.5f, 20.5f, 2.5f); PlayBadge(c); },
            c => { c.Poly(c.T.Amber, 7.5f, .5f, 2.5f, 9.5f, 6.5f, 9.5f, 5.5f, 15.5f, 12.5f, 6.5f, 8.5f, 6.5f, 10.5f, .5f); PlayBadge(c); });

        // Both delegates are the same lambda, because Film and PlayBadge each branch on c.Size.
        Add("AnimationSimple",
            c => { Film(c); PlayBadge(c); },
            c => { Film(c); PlayBadge(c); });

        // The film strip gets a small amber panel in its lower right, with two slider lines and
        // two blue knobs on different rows.
        Add("AnimationParametric",
            c => { Film(c); c.Box(c.T.Amber, 16.5f, 17.5f, 14, 13); c.Line(c.T.AmberInk, 1, 19, 21.5f, 28, 21.5f); c.Line(c.T.AmberInk, 1, 19, 26.5f, 28, 26.5f); c.Box(c.T.Blue, 20.5f, 19.5f, 3, 4, false); c.Box(c.T.Blue, 24.5f, 24.5f, 3, 4, false); },
            c => { Film(c); c.Box(c.T.Amber, 7.5f, 8.5f, 8, 7, false); c.Line(c.T.AmberInk, 1, 9, 10.5f, 14, 10.5f); c.Line(c.T.AmberInk, 1, 9, 13.5f, 14, 13.5f); c.Rect(c.T.Blue.Line, 10, 9, 2, 3); c.Rect(c.T.Blue.Line, 12, 12, 2, 3); });

        // Three rays cross a slanted cobalt plate. A glass disc with a thick handle line is drawn
        // over them last.
        Add("RayAnalysis",
            c => { c.Poly(c.T.Cobalt, 11.5f, 5.5f, 22.5f, 1.5f, 22.5f, 21.5f, 11.5f, 26.5f); c.Line(c.T.Ray, 1.4f, 1, 7, 31, 18); c.Line(c.T.Ray, 1.4f, 1, 14.5f, 31, 14.5f); c.Line(c.T.Ray, 1.4f, 1, 22, 31, 11); c.Disc(new IconFill(c.T.Glass.Light, c.T.Glass.Dark, c.T.Line), 18.5f, 17.5f, 10, 10); c.Line(c.T.Line, 3, 26.5f, 25.5f, 30.5f, 29.5f); },
            c => { c.Poly(c.T.Cobalt, 5.5f, 2.5f, 10.5f, .5f, 10.5f, 11.5f, 5.5f, 13.5f); c.Line(c.T.Ray, 1, 0, 3.5f, 15, 9); c.Line(c.T.Ray, 1, 0, 11, 15, 4); c.Disc(new IconFill(c.T.Glass.Light, c.T.Glass.Dark, c.T.Line), 8.5f, 8.5f, 5, 5, false); c.Line(c.T.Line, 2, 12.5f, 12.5f, 15.5f, 15.5f); });

        // One lambda again serves both sizes, because Chart and PlayBadge branch on c.Size.
        Add("AnalyseCurrent", c => { Chart(c); PlayBadge(c); }, c => { Chart(c); PlayBadge(c); });
        // A five-point blue outline with one clipped corner, and two cobalt boxes inside it, sits
        // over the lower right of the chart.
        Add("AnalyseStored",
            c => { Chart(c); c.Poly(c.T.Blue, 17.5f, 17.5f, 28, 17.5f, 30.5f, 20, 30.5f, 30.5f, 17.5f, 30.5f); c.Box(c.T.Cobalt, 20.5f, 18, 6.5f, 4, false); c.Box(c.T.Cobalt, 20.5f, 25.5f, 7, 5, false); },
            c => { Chart(c); c.Poly(c.T.Blue, 8.5f, 8.5f, 13.5f, 8.5f, 15.5f, 10.5f, 15.5f, 15.5f, 8.5f, 15.5f); c.Rect(Color.White, 10, 12.5f, 4, 2.5f); });

        // Each pass makes a dash-dot pen and disposes it, drawing directly on c.G. GDI+ scales
        // DashPattern by pen width, so the large 5/1.5 pattern at width 1.8 gives dashes of about
        // 9 pixels. The amber discs are drawn in a second loop, after all dashes, so they stay on
        // top.
        Add("RaysToAxes",
            c => { foreach (float y in new float[] { 6, 15, 24 }) { using (var dash = new Pen(c.T.Orange.Dark, 1.8f) { DashPattern = new float[] { 5, 1.5f, 1.5f, 1.5f } }) c.G.DrawLine(dash, 6, y + 4, 28, y - 2); c.Box(c.T.Orange, 26.5f, y - 4.5f, 4, 4, false); } foreach (float y in new float[] { 6, 15, 24 }) c.Disc(c.T.Amber, 2.5f, y + 1.5f, 5, 5, false); },
            c => { foreach (float y in new float[] { 3, 8, 13 }) { using (var dash = new Pen(c.T.Orange.Dark, 1.2f) { DashPattern = new float[] { 4, 1, 1, 1 } }) c.G.DrawLine(dash, 2, y + 1.5f, 14, y - 1.5f); c.Rect(c.T.Orange.Line, 13, y - 2.5f, 2.5f, 2.5f); } });

        // Three rays fan in from the left and converge toward x 30. The cuboid is drawn after
        // them, so it covers their middle parts.
        Add("RaysToPart",
            c => { c.Line(c.T.Ray, 1.6f, 1, 4, 30, 9); c.Line(c.T.Ray, 1.6f, 1, 11, 30, 11); c.Line(c.T.Ray, 1.6f, 1, 18, 30, 13); c.Cuboid(c.T.Amber, 12.5f, 19.5f, 13, 10, 5, -4); },
            c => { c.Line(c.T.Ray, 1, 0, 1.5f, 15, 4); c.Line(c.T.Ray, 1, 0, 5.5f, 15, 5.5f); c.Line(c.T.Ray, 1, 0, 9.5f, 15, 7); c.Cuboid(c.T.Amber, 6.5f, 10.5f, 6, 5, 3, -2); });

        // Two glass facets send rays up to the cobalt tower's amber head.
        Add("SolarField",
            c => { c.Disc(c.T.Amber, 2.5f, 2.5f, 9, 9); c.Poly(c.T.Cobalt, 22.5f, 11.5f, 27.5f, 11.5f, 29.5f, 29.5f, 20.5f, 29.5f); c.Box(c.T.Amber, 21.5f, 5.5f, 7, 6, false); c.Poly(c.T.Glass, 2.5f, 20.5f, 9.5f, 17.5f, 11.5f, 21.5f, 4.5f, 24.5f); c.Poly(c.T.Glass, 9.5f, 26.5f, 15.5f, 23.5f, 17.5f, 27.5f, 11.5f, 30.5f); c.Line(c.T.Ray, 1.2f, 7, 20, 22, 9); c.Line(c.T.Ray, 1.2f, 14, 25, 22.5f, 11); },
            c => { c.Disc(c.T.Amber, .5f, .5f, 5, 5, false); c.Poly(c.T.Cobalt, 10.5f, 5.5f, 13.5f, 5.5f, 14.5f, 15.5f, 9.5f, 15.5f); c.Box(c.T.Amber, 10.5f, 2.5f, 3, 3, false); c.Poly(c.T.Glass, .5f, 11.5f, 5.5f, 9.5f, 6.5f, 12.5f, 1.5f, 14.5f); c.Line(c.T.Ray, 1, 4, 10.5f, 10, 5); });

        // Panel grid lines use white at alpha 220, so a little of the blue shows through. The two
        // slanted lines start at t and move 8 right while rising to y 15.
        Add("Photovoltaic",
            c => { c.Disc(c.T.Amber, 2.5f, 2.5f, 9, 9); c.Line(c.T.Ray, 1.4f, 11.5f, 10.5f, 16, 14); c.Box(c.T.Steel, 15.5f, 23.5f, 3, 6, true); c.Poly(c.T.Blue, 2.5f, 24.5f, 10.5f, 14.5f, 30.5f, 14.5f, 22.5f, 24.5f); var w = Color.FromArgb(220, 255, 255, 255); c.Line(w, 1, 6.5f, 19.5f, 26.5f, 19.5f); foreach (float t in new[] { 9.2f, 15.8f }) c.Line(w, 1, t, 24, t + 8, 15); },
            c => { c.Disc(c.T.Amber, .5f, .5f, 5, 5, false); c.Box(c.T.Steel, 7.5f, 12.5f, 2, 3, false); c.Poly(c.T.Blue, .5f, 12.5f, 5.5f, 6.5f, 15.5f, 6.5f, 10.5f, 12.5f); c.Line(Color.White, 1, 3.5f, 9.5f, 12.5f, 9.5f); c.Line(Color.White, 1, 5.5f, 12, 10.5f, 7); });
        // The grid lines at t equal to 10.5, 14.5, 18.5 and 22.5 span the whole canvas. The chip
        // boxes drawn afterwards cover their middles, so only the pin ends stay visible. Swapping
        // the order would draw the lines over the chip.
        Add("Gpu",
            c => { for (float t = 10.5f; t < 23; t += 4) { c.Line(c.T.Line, 1.4f, t, 2.5f, t, 29.5f); c.Line(c.T.Line, 1.4f, 2.5f, t, 29.5f, t); } c.Box(c.T.Steel, 6.5f, 6.5f, 19, 19); c.Box(c.T.Amber, 11.5f, 11.5f, 9, 9, false); },
            c => { foreach (float t in new[] { 5.5f, 8.5f, 11.5f }) { c.Line(c.T.Line, 1, t, .5f, t, 15.5f); c.Line(c.T.Line, 1, .5f, t - .5f, 15.5f, t - .5f); } c.Box(c.T.Steel, 2.5f, 2.5f, 11, 11, false); c.Box(c.T.Amber, 5.5f, 5.5f, 5, 5, false); });

        // The arc from 180 degrees sweeping 240, the short polyline below it and the dot form the
        // mark on the blue disc.
        Add("Help",
            c => { c.Disc(c.T.Blue, 3.5f, 3.5f, 25, 25); c.Arc(Color.White, 3, 11.5f, 8.5f, 9, 8.5f, 180, 240); c.Line(Color.White, 3, 17.8f, 16.2f, 16, 18, 16, 20.5f); c.Dot(Color.White, 16, 23.8f, 2); },
            c => { c.Disc(c.T.Blue, .5f, .5f, 15, 15, false); c.Arc(Color.White, 1.8f, 5.5f, 3.5f, 5, 4.5f, 180, 240); c.Line(Color.White, 1.8f, 9.2f, 7.6f, 8, 9, 8, 10); c.Dot(Color.White, 8, 12.3f, 1.2f); });
        // The two lower diagonals and the triangular flap drawn last make the envelope.
        Add("Support",
            c => { c.Box(c.T.Cobalt, 2.5f, 7.5f, 27, 18); c.Line(c.T.Ink, 1, 3, 24.5f, 12.5f, 16); c.Line(c.T.Ink, 1, 29, 24.5f, 19.5f, 16); c.Poly(c.T.Cobalt, 2.5f, 7.5f, 29.5f, 7.5f, 16, 18.5f); },
            c => { c.Box(c.T.Cobalt, .5f, 3.5f, 15, 10, false); c.Line(c.T.Ink, 1, 1, 4, 8, 9.5f, 15, 4); });
        // The long polygon is the shaft with its notches. The large disc on top forms the head,
        // and its cobalt hole is drawn last.
        Add("License",
            c => { c.Poly(c.T.Amber, 13.5f, 15.5f, 17, 12.5f, 29.5f, 24.5f, 29.5f, 29.5f, 24.5f, 29.5f, 24.5f, 26, 21, 26, 21, 22.5f); c.Disc(c.T.Amber, 2.5f, 2.5f, 17, 17); c.Disc(c.T.Cobalt, 6.5f, 6.5f, 5, 5, false); },
            c => { c.Poly(c.T.Amber, 6.5f, 8, 8.5f, 6, 15.5f, 12.5f, 15.5f, 15.5f, 12.5f, 15.5f, 12.5f, 13.5f, 10.5f, 13.5f); c.Disc(c.T.Amber, .5f, .5f, 9, 9, false); c.Disc(c.T.Cobalt, 2.5f, 2.5f, 3, 3, false); });
        // The polyline forms the handle and the base of the cart. The box behind the basket is
        // drawn before the basket polygon, so the basket overlaps it.
        Add("Purchase",
            c => { c.Line(c.T.Line, 2, 1.5f, 5, 6, 5, 10.5f, 22.5f, 26, 22.5f); c.Box(c.T.Amber, 12.5f, 4.5f, 10, 9); c.Poly(c.T.Cobalt, 7.5f, 10.5f, 29.5f, 10.5f, 26.5f, 19.5f, 10.5f, 19.5f); c.Disc(c.T.Steel, 9.5f, 24.5f, 5, 5); c.Disc(c.T.Steel, 21.5f, 24.5f, 5, 5); },
            c => { c.Line(c.T.Line, 1, .5f, 2.5f, 3, 2.5f, 5, 11.5f, 13, 11.5f); c.Poly(c.T.Cobalt, 3.5f, 4.5f, 15.5f, 4.5f, 13.5f, 9.5f, 5.5f, 9.5f); c.Disc(c.T.Steel, 4.5f, 12.5f, 3, 3, false); c.Disc(c.T.Steel, 10.5f, 12.5f, 3, 3, false); });
    }

    // ---------- objects ----------

    static Dictionary<string, System.Tuple<System.Action<IconCanvas>, System.Action<IconCanvas>>> All
    {
        // The four fill calls must run after _all is assigned, because Add writes straight into
        // the field rather than through this property.
        get { if (_all != null) return _all; _all = new Dictionary<string, System.Tuple<System.Action<IconCanvas>, System.Action<IconCanvas>>>(); Lenses(); Optics(); Sources(); Commands(); return _all; }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate name. The large delegate becomes Item1 and the small
    /// one Item2, and Create depends on that order.
    /// </summary>
    static void Add(string name, System.Action<IconCanvas> large, System.Action<IconCanvas> small)
    { _all.Add(name, System.Tuple.Create(large, small)); }

    /// <summary>
    /// Reading Names triggers the same lazy build as Create.
    /// </summary>
    internal static IEnumerable<string> Names { get { return All.Keys; } }

    /// <summary>
    /// Only two bitmap sizes exist. A request of 32 or more gives a 32px image, and anything
    /// smaller gives 16px, so 24 yields 16 and 48 yields 32. An unknown name throws
    /// KeyNotFoundException from the indexer before any canvas is made.
    /// </summary>
    internal static Bitmap Create(string name, int size, bool dark)
    {
        var pair = All[name];
        bool large = size >= 32;
        // dark selects IconTheme.Dark, otherwise Light. Every c.T colour that the delegates use
        // comes from this theme.
        using (var c = new IconCanvas(large ? 32 : 16, dark ? IconTheme.Dark : IconTheme.Light))
        {
            (large ? pair.Item1 : pair.Item2)(c);
            // Image is read while the canvas is still inside its using block, before it is
            // disposed.
            return c.Image;
        }
    }

    // lens profile: flat rim lines at top and bottom joined by two curved side surfaces
    // (right side at cx + eR, left side at cx - eL); a negative bulge gives a concave side
    static System.Action<GraphicsPath> Profile(float cx, float top, float bottom,
        float eL, float bL, float eR, float bR, float k = 0.22f)
    {
        // Returns a delegate rather than a path, so whoever calls Shape or Extrude supplies the
        // GraphicsPath. All the numbers are captured by the closure.
        return path =>
        {
            // The vertical control points sit a fraction k of the height from each rim. For
            // example, top 3.5, bottom 28.5 and the default k .22 give h 25, c0 9 and c1 23. A
            // smaller k pulls them toward the rims.
            float h = bottom - top, c0 = top + h * k, c1 = bottom - h * k;
            // eL and eR are half-widths of the flat rim lines measured from cx. They are not the
            // thickness at the middle.
            float l = cx - eL, r = cx + eR;
            path.AddLine(l, top, r, top);
            // Both control points sit bR * 4/3 beyond the rim x. A cubic Bezier's midpoint lies at
            // (P0 + 3P1 + 3P2 + P3) / 8, so it lands exactly bR out. For example, r 17.5 with bR 7
            // peaks at 24.5.
            path.AddBezier(r, top, r + bR * 4 / 3, c0, r + bR * 4 / 3, c1, r, bottom);
            path.AddLine(r, bottom, l, bottom);
            // The left side subtracts, so a positive bL bulges left, outward, and a negative one
            // bends inward, toward cx. The control points come in reverse order because this edge
            // is traced upward.
            path.AddBezier(l, bottom, l - bL * 4 / 3, c1, l - bL * 4 / 3, c0, l, top);
            path.CloseFigure();
        };
    }

    /// <summary>
    /// Draws one side of a lens as an outlined curve, using the same Bezier shape as Profile: a
    /// bulge b peaks at x + b, halfway between top and bottom. Here a positive bulge always bends
    /// right, so left surfaces are passed a negative bulge.
    /// </summary>
    static void Surface(IconCanvas c, float x, float top, float bottom, float bulge, float k, float width)
    {
        float h = bottom - top;
        // The wider, lighter stroke goes first and the narrower, darker one over it, leaving a
        // half-pixel rim on each side. Reversing the order would hide the dark stroke.
        c.Curve(c.T.Orange.Line, width + 1, x, top, x + bulge * 4 / 3, top + h * k, x + bulge * 4 / 3, bottom - h * k, x, bottom);
        c.Curve(c.T.Orange.Dark, width, x, top, x + bulge * 4 / 3, top + h * k, x + bulge * 4 / 3, bottom - h * k, x, bottom);
    }

    /// <summary>
    /// Registers a round lens from one set of profile numbers. The 16px variant halves cx, the rim
    /// widths and the bulges, and adds .25 to each rim half-width. For example, SphConvex's eL 3.5
    /// becomes 2.
    /// </summary>
    static void Spherical(string name, float cx, float eL, float bL, float eR, float bR)
    {
        // The short centre line from cx - 3 to cx + 5 is drawn after the glass, so a piece of the
        // axis shows over the lens body.
        Add(name,
            c => { c.CenterLine(0, 16.5f, 32, 16.5f); c.Shape(c.T.Glass, Profile(cx, 3.5f, 28.5f, eL, bL, eR, bR), true); c.CenterLine(cx - 3, 16.5f, cx + 5, 16.5f); },
            c => { c.Shape(c.T.Glass, Profile(cx / 2, 1.5f, 14.5f, eL / 2 + .25f, bL / 2, eR / 2 + .25f, bR / 2), false); });
    }

    /// <summary>
    /// Scales the same numbers by .95 at 32px, or by .45 at 16px with .2 added to the rim widths,
    /// before handing the profile to Extrude with offsets 8, -5 or 4, -3.
    /// </summary>
    static void Cylindrical(string name, float eL, float bL, float eR, float bR)
    {
        Add(name,
            c => { c.Extrude(c.T.Glass, Profile(11.5f, 8.5f, 29.5f, eL * .95f, bL * .95f, eR * .95f, bR * .95f), 8, -5); },
            c => { c.Extrude(c.T.Glass, Profile(5.5f, 4.5f, 14.5f, eL * .45f + .2f, bL * .45f, eR * .45f + .2f, bR * .45f), 4, -3); });
    }

    /// <summary>
    /// Registers the lens icons; every call adds a fresh name to the shared table.
    /// </summary>
    static void Lenses()
    {
        // Left side flat, since bL is 0, with its rim at 8.5. The right rim at 13 bulges 9.5 to
        // 22.5.
        Spherical("SphConvex", 12, 3.5f, 0, 1, 9.5f);
        Spherical("SphBiconvex", 16, 1.5f, 7, 1.5f, 7);
        // Flat left rim at 10. The right rim at 22 curves inward by 7, to 15 at the middle.
        Spherical("SphConcave", 16, 6, 0, 6, -7);
        // Rims at 8 and 24, each side curving 5.5 inward. The middle therefore spans 13.5 to 18.5,
        // only 5 wide.
        Spherical("SphBiconcave", 16, 8, -5.5f, 8, -5.5f);
        // The left side is concave, going from 8.5 to 16 at the middle. The right side is convex,
        // going from 13.5 to 23.5. Both curve the same way, which gives the meniscus shape.
        Spherical("SphMeniscus", 11, 2.5f, -7.5f, 2.5f, 10);

        Cylindrical("CylConvex", 4, 0, 1, 9);
        Cylindrical("CylBiconvex", 1.5f, 6.5f, 1.5f, 6.5f);
        Cylindrical("CylConcave", 5, 0, 5, -6);
        Cylindrical("CylBiconcave", 7, -4.5f, 7, -4.5f);
        Cylindrical("CylMeniscus", 2.5f, -6, 2.5f, 9);

        // k .04 keeps the control points near the rims, so the side stays full over most of its
        // height. Surface at x 13 with bulge 11 equals this profile's right rim, 12 + 1, and its
        // bR, so the orange line traces that edge.
        Add("AsphConvex",
            c => { c.CenterLine(0, 16.5f, 32, 16.5f); c.Shape(c.T.Glass, Profile(12, 3.5f, 28.5f, 4, 0, 1, 11, .04f), true); Surface(c, 13, 3.5f, 28.5f, 11, .04f, 1.6f); },
            c => { c.Shape(c.T.Glass, Profile(6, 1.5f, 14.5f, 2, 0, .5f, 6, .04f), false); Surface(c, 6.5f, 1.5f, 14.5f, 6, .04f, 1); });
        // Surfaces at 17.5 and 14.5 match the right and left rims of a profile centred at 16 with
        // rim half-width 1.5. The left one is given -8 because Surface adds the bulge while
        // Profile subtracts bL.
        Add("AsphBiconvex",
            c => { c.CenterLine(0, 16.5f, 32, 16.5f); c.Shape(c.T.Glass, Profile(16, 3.5f, 28.5f, 1.5f, 8, 1.5f, 8, .04f), true); Surface(c, 17.5f, 3.5f, 28.5f, 8, .04f, 1.6f); Surface(c, 14.5f, 3.5f, 28.5f, -8, .04f, 1.6f); },
            c => { c.Shape(c.T.Glass, Profile(8, 1.5f, 14.5f, 1, 4, 1, 4, .04f), false); Surface(c, 9, 1.5f, 14.5f, 4, .04f, 1); Surface(c, 7, 1.5f, 14.5f, -4, .04f, 1); });
        // The orange curves reuse AsphereProfile's right-edge control points at scale 1, and the
        // three dots mark its ends and the join at (21, 18). The 16px curves are the same numbers
        // halved.
        Add("AsphComplex",
            c => { c.Shape(c.T.Glass, AsphereProfile(1), true); c.Curve(c.T.Orange.Dark, 2, 18, 3.5f, 30, 8, 14, 13, 21, 18); c.Curve(c.T.Orange.Dark, 2, 21, 18, 28, 23, 24, 27, 16, 28.5f); c.Dot(c.T.Orange.Line, 18, 3.5f, 2); c.Dot(c.T.Orange.Line, 21, 18, 2); c.Dot(c.T.Orange.Line, 16, 28.5f, 2); },
            c => { c.Shape(c.T.Glass, AsphereProfile(.5f), false); c.Curve(c.T.Orange.Dark, 1.4f, 9, 1.75f, 15, 4, 7, 6.5f, 10.5f, 9); c.Curve(c.T.Orange.Dark, 1.4f, 10.5f, 9, 14, 11.5f, 12, 13.5f, 8, 14.25f); });
        // The steel lens is drawn whole, then a glass element with the same left side over it.
        // That element's right rim at 14 bulges to 20.5, leaving the steel showing to its right as
        // a second element.
        Add("Achromat",
            c => { c.CenterLine(0, 16.5f, 32, 16.5f); c.Shape(c.T.Steel, Profile(15, 3.5f, 28.5f, 4, 6, 6, 3), true); c.Shape(c.T.Glass, Profile(15, 3.5f, 28.5f, 4, 6, -1, 6.5f), false); },
            c => { c.Shape(c.T.Steel, Profile(7.5f, 1.5f, 14.5f, 2, 3, 3, 1.5f), false); c.Shape(c.T.Glass, Profile(7.5f, 1.5f, 14.5f, 2, 3, -.5f, 3), false); });
        // A 3 by 3 grid of discs with pitch 6.5 on the cuboid's face, each with a white dot 2 in
        // from its corner. The 16px grid is 2 by 2 with pitch 4.5.
        Add("LensArray",
            c => { c.Cuboid(c.T.Glass, 2.5f, 7.5f, 22, 22, 5, -5); for (int r = 0; r < 3; r++) for (int q = 0; q < 3; q++) { c.Disc(c.T.Glass, 4 + 6.5f * q, 9 + 6.5f * r, 6, 6, false); c.Dot(Color.White, 6 + 6.5f * q, 11 + 6.5f * r, 1.1f); } },
            c => { c.Cuboid(c.T.Glass, 1.5f, 3.5f, 11, 11, 3, -3); for (int r = 0; r < 2; r++) for (int q = 0; q < 2; q++) c.Disc(c.T.Glass, 2.5f + 4.5f * q, 4.5f + 4.5f * r, 4.5f, 4.5f, false); });
        // A symmetric lens with an amber list badge over its lower right corner.
        Add("LensCatalog",
            c => { c.Shape(c.T.Glass, Profile(12, 2.5f, 27.5f, .5f, 7, .5f, 7), true); c.Shine(9, 8, 8, 14); ListBadge(c); },
            c => { c.Shape(c.T.Glass, Profile(6, .5f, 14.5f, .25f, 3.75f, .25f, 3.75f), false); ListBadge(c); });
        // Vertex pairs trace a stepped outline whose steps move out toward the middle, around y 16
        // at large size.
        Add("Fresnel",
            c => { c.Shape(c.T.Glass, PolygonPath(6.5f, 2.5f, 12.5f, 2.5f, 19.5f, 8.5f, 12.5f, 8.5f, 22.5f, 13.5f, 14.5f, 13.5f, 24.5f, 16, 14.5f, 18.5f, 22.5f, 18.5f, 12.5f, 23.5f, 19.5f, 23.5f, 12.5f, 29.5f, 6.5f, 29.5f), true); c.Shine(7.5f, 4, 7.5f, 28); },
            c => { c.Shape(c.T.Glass, PolygonPath(3.5f, 1.5f, 6.5f, 1.5f, 10.5f, 5.5f, 7.5f, 5.5f, 12.5f, 8, 7.5f, 10.5f, 10.5f, 10.5f, 6.5f, 14.5f, 3.5f, 14.5f), false); });
    }

    /// <summary>
    /// Picks its large or small form from c.Size, so LensCatalog and LaserCatalog can call it from
    /// both lambdas.
    /// </summary>
    static void ListBadge(IconCanvas c)
    {
        // Brown at alpha 150 for the list lines, so the amber shows through them.
        var ink = Color.FromArgb(150, 80, 60, 0);
        if (c.Size >= 32) { c.Box(c.T.Amber, 17.5f, 16.5f, 12, 13); for (int i = 0; i < 3; i++) c.Line(ink, 1, 20, 20.5f + 3 * i, 27, 20.5f + 3 * i); }
        else { c.Box(c.T.Amber, 8.5f, 8.5f, 7, 7, false); c.Line(ink, 1, 10, 10.5f, 14, 10.5f); c.Line(ink, 1, 10, 12.5f, 14, 12.5f); }
    }

    // ---------- mirrors, resonators, rays & paths ----------

    static void Optics()
    {
        // parabolic dish seen in section with two rays converging at the focal point
        Add("Parabola",
            c => { c.Shape(c.T.Cobalt, p => { p.AddBezier(18, 2.5f, 31, 9, 31, 23, 18, 29.5f); p.AddLine(18, 29.5f, 24, 29.5f); p.AddBezier(24, 29.5f, 33, 21, 33, 11, 24, 2.5f); p.CloseFigure(); }, true); c.Line(c.T.Ray, 1.4f, 2, 8.5f, 24.5f, 8.5f, 11, 16, 24.5f, 23.5f, 2, 23.5f); c.Disc(c.T.Amber, 9, 14, 4, 4, false); },
            c => { c.Shape(c.T.Cobalt, p => { p.AddBezier(9, 1.5f, 15, 4, 15, 12, 9, 14.5f); p.AddLine(9, 14.5f, 12, 14.5f); p.AddBezier(12, 14.5f, 17, 11, 17, 5, 12, 1.5f); p.CloseFigure(); }, false); c.Line(c.T.Ray, 1, 0, 4.5f, 12, 4.5f, 4, 8, 12, 11.5f, 0, 11.5f); });
        // off-axis: parallel rays reflect from the mirror segment into the focus below
        Add("OffAxis",
            c => { c.CenterLine(0, 25.5f, 32, 25.5f); c.Shape(c.T.Cobalt, p => { p.AddBezier(15, 2.5f, 23, 5, 27, 10, 28.5f, 18); p.AddLine(28.5f, 18, 31.5f, 16); p.AddBezier(31.5f, 16, 30, 7, 25, 2.5f, 18, .5f); p.CloseFigure(); }, true); c.Line(c.T.Ray, 1.4f, 1, 6.5f, 21, 6.5f, 8, 25.5f); c.Line(c.T.Ray, 1.4f, 1, 14.5f, 27, 14.5f, 8, 25.5f); c.Disc(c.T.Amber, 5.5f, 23, 5, 5, false); },
            c => { c.CenterLine(0, 12.5f, 16, 12.5f); c.Shape(c.T.Cobalt, p => { p.AddBezier(7.5f, 1.5f, 11, 2.5f, 13, 5, 13.5f, 9.5f); p.AddLine(13.5f, 9.5f, 15.5f, 8.5f); p.AddBezier(15.5f, 8.5f, 15, 4, 12, 1.5f, 9.5f, .5f); p.CloseFigure(); }, false); c.Line(c.T.Ray, 1, 0, 3.5f, 10.5f, 3.5f, 3.5f, 12.5f); c.Line(c.T.Ray, 1, 0, 7.5f, 13, 7.5f, 3.5f, 12.5f); });
        // elliptical dish seen in section; rays leaving one focus reflect through the other
        Add("Ellipse",
            c => { c.Shape(c.T.Cobalt, p => { p.AddArc(2.5f, 2.5f, 27, 27, 0, 180); p.AddLine(2.5f, 16, 6.5f, 16); p.AddArc(6.5f, 7, 19, 18, 180, -180); p.CloseFigure(); }, true); c.Line(c.T.Ray, 1.4f, 10, 10, 16, 25, 22, 10); c.Disc(c.T.Amber, 7.5f, 7.5f, 5, 5, false); c.Disc(c.T.Amber, 19.5f, 7.5f, 5, 5, false); },
            c => { c.Shape(c.T.Cobalt, p => { p.AddArc(1.5f, 1.5f, 13, 13, 0, 180); p.AddLine(1.5f, 8, 3.5f, 8); p.AddArc(3.5f, 4, 9, 8, 180, -180); p.CloseFigure(); }, false); c.Line(c.T.Ray, 1, 5, 4.5f, 8, 12, 11, 4.5f); c.Disc(c.T.Amber, 3.5f, 2.5f, 3, 3, false); c.Disc(c.T.Amber, 9.5f, 2.5f, 3, 3, false); });

        // glass prism: two refracted rays separate by an angle (dispersion)
        Add("Prism",
            c => { c.Extrude(c.T.Glass, p => p.AddPolygon(new PointF[] { new PointF(3.5f, 28.5f), new PointF(13.5f, 9.5f), new PointF(23.5f, 28.5f) }), 6, -5); c.Line(c.T.Ray, 1.6f, 0, 24, 9, 19.5f, 18.5f, 19.5f); c.Line(c.T.Red, 1.4f, 18.5f, 19.5f, 31.5f, 20.5f); c.Line(c.T.BlueRay, 1.4f, 18.5f, 19.5f, 31.5f, 27); },
            c => { c.Extrude(c.T.Glass, p => p.AddPolygon(new PointF[] { new PointF(1.5f, 14.5f), new PointF(6.5f, 4.5f), new PointF(11.5f, 14.5f) }), 3, -3); c.Line(c.T.Ray, 1, 0, 12, 4, 9.5f, 9, 9.5f); c.Line(c.T.Red, 1, 9, 9.5f, 16, 10); c.Line(c.T.BlueRay, 1, 9, 9.5f, 16, 13.5f); });
        // pentaprism: five-sided prism, the ray leaves downwards
        Add("Pentaprism",
            c => { c.Extrude(c.T.Glass, p => p.AddPolygon(new PointF[] { new PointF(3.5f, 7.5f), new PointF(18.5f, 7.5f), new PointF(25.5f, 18.5f), new PointF(15.5f, 27.5f), new PointF(3.5f, 23.5f) }), 5, -4); c.Line(c.T.Ray, 1.6f, 0, 13.5f, 21.5f, 13.5f, 10.5f, 23); c.Arrow(c.T.Ray, 10.5f, 22.5f, 10.5f, 32, 4.5f, 1.6f); },
            c => { c.Extrude(c.T.Glass, p => p.AddPolygon(new PointF[] { new PointF(1.5f, 3.5f), new PointF(9.5f, 3.5f), new PointF(12.5f, 9.5f), new PointF(7.5f, 13.5f), new PointF(1.5f, 11.5f) }), 3, -2); c.Line(c.T.Ray, 1, 0, 6.5f, 10.5f, 6.5f, 5.5f, 11); c.Arrow(c.T.Ray, 5.5f, 10.5f, 5.5f, 16, 2.5f); });

        // solid X-cube splitter: crossed red and blue diagonals
        Add("XCube",
            c => { c.Cuboid(c.T.Glass, 3.5f, 9.5f, 19, 19, 6, -6); c.Line(c.T.Red, 1.8f, 4, 10, 22, 28); c.Line(c.T.BlueRay, 1.8f, 22, 10, 4, 28); c.Line(c.T.Red, 1.2f, 4, 10, 10, 4); c.Line(c.T.BlueRay, 1.2f, 22, 10, 28, 4); },
            c => { c.Cuboid(c.T.Glass, 1.5f, 4.5f, 10, 10, 3, -3); c.Line(c.T.Red, 1.3f, 2, 5, 11, 14); c.Line(c.T.BlueRay, 1.3f, 11, 5, 2, 14); });

        // light pipe: a curved guide carrying the light to its exit
        Add("LightGuide",
            c => { using (var p = new GraphicsPath()) { p.AddBezier(4, 25, 18, 25, 12, 8, 26, 8); var state = c.G.Save(); c.G.TranslateTransform(0, 1.2f); using (var sh = new Pen(c.T.Shadow, 9)) c.G.DrawPath(sh, p); c.G.Restore(state); using (var ow = new Pen(c.T.Glass.Line, 9)) c.G.DrawPath(ow, p); using (var bd = new Pen(c.T.Glass.Dark, 7)) c.G.DrawPath(bd, p); using (var hl = new Pen(c.T.Glass.Light, 3)) c.G.DrawPath(hl, p); } c.Disc(c.T.Glass, 1.5f, 20.5f, 5, 9, false); c.Arrow(c.T.Ray, 24, 8, 31.5f, 8, 4.5f, 2); },
            c => { using (var p = new GraphicsPath()) { p.AddBezier(1.5f, 12.5f, 9, 12.5f, 5, 4, 12.5f, 4); using (var ow = new Pen(c.T.Glass.Line, 5)) c.G.DrawPath(ow, p); using (var hl = new Pen(c.T.Glass.Light, 3)) c.G.DrawPath(hl, p); } c.Arrow(c.T.Ray, 11, 4, 16, 4, 3, 1.4f); });

        // total internal reflection: a collimator body around a source with parallel rays leaving it
        Add("Tir",
            c => { c.Shape(c.T.Glass, p => { p.AddLine(18.5f, 2.5f, 18.5f, 29.5f); p.AddBezier(18.5f, 29.5f, 11, 27, 5, 23, 3.5f, 19.5f); p.AddLines(new PointF[] { new PointF(3.5f, 19.5f), new PointF(9.5f, 19.5f), new PointF(11.5f, 16), new PointF(9.5f, 12.5f), new PointF(3.5f, 12.5f) }); p.AddBezier(3.5f, 12.5f, 5, 9, 11, 5, 18.5f, 2.5f); p.CloseFigure(); }, true); c.Disc(c.T.Amber, 2, 14, 4, 4, false); foreach (float y in new float[] { 7.5f, 16, 24.5f }) c.Arrow(c.T.Ray, 20, y, 30.5f, y, 4, 1.6f); },
            c => { c.Shape(c.T.Glass, p => { p.AddLine(9.5f, 1.5f, 9.5f, 14.5f); p.AddBezier(9.5f, 14.5f, 5, 13, 2, 11, 1.5f, 8); p.AddBezier(1.5f, 8, 2, 5, 5, 3, 9.5f, 1.5f); p.CloseFigure(); }, false); foreach (float y in new float[] { 4, 8, 12 }) c.Arrow(c.T.Ray, 10, y, 15.5f, y, 2.5f); });

        // transmission grating: rulings split white light into red and blue dispersed orders
        Add("Grating",
            c => { c.Cuboid(c.T.Cobalt, 11.5f, 7.5f, 5, 22, 4, -4); for (float y = 10.5f; y < 29; y += 3) c.Line(c.T.Ink, 1, 12, y, 16, y); c.Arrow(c.T.Ray, 0, 17.5f, 11, 17.5f, 4, 1.6f); c.Arrow(c.T.Ray, 21, 17.5f, 31.5f, 17.5f, 4, 1.6f); c.Arrow(c.T.Red, 19, 14, 29, 4, 4.5f, 1.6f); c.Arrow(c.T.BlueRay, 19, 21, 29, 31, 4.5f, 1.6f); },
            c => { c.Box(c.T.Cobalt, 5.5f, 1.5f, 3, 13, false); for (float y = 3.5f; y < 14; y += 2) c.Line(c.T.Ink, 1, 6, y, 8, y); c.Line(c.T.Ray, 1, 0, 8, 5, 8); c.Arrow(c.T.Ray, 9, 8, 15.5f, 8, 2.5f); c.Arrow(c.T.Red, 9, 6.5f, 14, 1.5f, 3); c.Arrow(c.T.BlueRay, 9, 9.5f, 14, 14.5f, 3); });

        // polarisation: a disc with parallel lines and a vertical double arrow
        Add("Polarization",
            c => { c.Disc(c.T.Glass, 2.5f, 4.5f, 21, 24); for (float x = 6.5f; x < 22; x += 3.5f) { float t = (x - 13) / 10.5f, h = 12 * (float)System.Math.Sqrt(System.Math.Max(0, 1 - t * t)); c.Line(c.T.Blue.Dark, 1, x, 16.5f - h + 1.5f, x, 16.5f + h - 1.5f); } c.Arrow(c.T.Ray, 28, 16, 28, 4, 4, 1.8f); c.Arrow(c.T.Ray, 28, 16, 28, 29, 4, 1.8f); },
            c => { c.Disc(c.T.Glass, .5f, 2.5f, 10, 12, false); foreach (float x in new[] { 3.5f, 5.5f, 7.5f }) c.Line(c.T.Blue.Dark, 1, x, 4.5f, x, 12.5f); c.Arrow(c.T.Ray, 13.5f, 8, 13.5f, 1.5f, 2.5f, 1.2f); c.Arrow(c.T.Ray, 13.5f, 8, 13.5f, 14.5f, 2.5f, 1.2f); });

        // iris / aperture stop
        Add("Iris",
            c => IrisBody(c, 16, 13.5f, 6, true),
            c => IrisBody(c, 8, 7.5f, 3.5f, false));
        // Cuboid with a Shine line along its front left edge; the 16px variant has no shine.
        Add("Block",
            c => { c.Cuboid(c.T.Glass, 3.5f, 10.5f, 18, 18, 8, -7); c.Shine(5, 12, 5, 26); },
            c => { c.Cuboid(c.T.Glass, 1.5f, 5.5f, 9, 9, 4, -4); });
        // Both sizes use the same Tube routine with different geometry. The last argument is
        // passed through to Body.
        Add("Cylinder",
            c => Tube(c, 6.5f, 3.5f, 19, 25, 7, true),
            c => Tube(c, 3.5f, 1.5f, 9, 13, 4, false));
    }

    /// <summary>
    /// Builds a cylinder silhouette whose top and bottom are half-ellipses cap high, then fills it
    /// with a horizontal highlight and draws the top cap over it. Expects cap no taller than
    /// height, so the two straight sides do not invert.
    /// </summary>
    static void Tube(IconCanvas c, float x, float y, float width, float height, float cap, bool shadow)
    {
        using (var body = new GraphicsPath())
        {
            // Left side runs from half a cap below the top to half a cap above the bottom.
            body.AddLine(x, y + cap / 2, x, y + height - cap / 2);
            // Starts at 180 degrees and sweeps -180 through 90, which with y pointing down is the
            // bottom. This gives the lower half of the bottom ellipse, from left to right.
            body.AddArc(x, y + height - cap, width, cap, 180f, -180f);
            body.AddLine(x + width, y + height - cap / 2, x + width, y + cap / 2);
            // Sweeps from 0 to -180 through -90, the top point, closing the outline over the upper
            // half of the top ellipse.
            body.AddArc(x, y, width, cap, 0f, -180f);
            body.CloseFigure();
            // Body runs before the gradient fill and the stroke, so those two are painted over
            // whatever it draws.
            c.Body(c.T.Glass, body, shadow);
            // Angle 0 makes the gradient run left to right. The rectangle is one pixel wider on
            // each side so the end colours fall just outside the body.
            using (var fill = new LinearGradientBrush(new RectangleF(x - 1, y, width + 2, height),
                c.T.Glass.Light, c.T.Glass.Dark, 0f))
            {
                // Light at the left edge, white a quarter across, dark at three quarters, then
                // light again, which gives the cylinder a shine near its left side.
                fill.InterpolationColors = new ColorBlend
                {
                    Colors = new[] { c.T.Glass.Light, Color.White, c.T.Glass.Dark, c.T.Glass.Light },
                    Positions = new[] { 0f, .25f, .75f, 1 }
                };
                c.G.FillPath(fill, body);
            }
            // Outline drawn last over the fill so the edge stays crisp.
            using (var stroke = new Pen(c.T.Glass.Line, 1)) c.G.DrawPath(stroke, body);
        }
        // the closed end cap as a round disc
        c.Disc(new IconFill(c.T.Glass.Light, c.T.Glass.Light, c.T.Glass.Line), x, y, width, cap, false);
    }

    // eight rays around a centre, every second one starting a little further out
    static void Glow(IconCanvas c, float middle, float from, float to, float width)
    {
        // Eight directions at 45-degree steps, with k 0 pointing right. Odd k are the diagonals.
        for (int k = 0; k < 8; k++)
        {
            double a = Math.PI / 4 * k;
            float ca = (float)Math.Cos(a), sa = (float)Math.Sin(a);
            // Diagonal rays start 15 percent further out. For example, from 10.5 gives 12.075,
            // which keeps them clear of a square's corners.
            float f = k % 2 == 0 ? from : from * 1.15f;
            c.Line(c.T.Ray, width, middle + f * ca, middle + f * sa, middle + to * ca, middle + to * sa);
        }
    }

    /// <summary>
    /// Registers light sources and detectors. The sun spreads rays at 30-degree steps from 180 to
    /// 360 degrees, which with y pointing down is the upper half. Each ray is a triangle with a
    /// base 2.2 either side of radius 9.5 and a tip at radius 16, around (16, 20). The distribution
    /// icon draws arcs centred on (16, 5.5); the sweeps 12+156 and 52+76 both centre on 90 degrees,
    /// straight below, and the radius 22 arc is the narrower one.
    /// </summary>
    static void Sources()
    {
        // light source: an amber block emitting three rays to the right
        Add("Source",
            c => { c.Box(c.T.Amber, 3.5f, 8.5f, 11, 16); c.Shine(4.5f, 9.5f, 13, 9.5f); c.Arrow(c.T.Ray, 17, 16.5f, 29.5f, 16.5f, 4, 2); c.Arrow(c.T.Ray, 17, 11, 27, 4.5f, 4, 1.6f); c.Arrow(c.T.Ray, 17, 22, 27, 28.5f, 4, 1.6f); },
            c => { c.Box(c.T.Amber, 1.5f, 4.5f, 5, 7, false); c.Arrow(c.T.Ray, 8, 8.5f, 15.5f, 8.5f, 3); c.Arrow(c.T.Ray, 8, 5, 13.5f, 1.5f, 2.5f); c.Arrow(c.T.Ray, 8, 11, 13.5f, 14.5f, 2.5f); });
        // rectangular source: a square of light with rays all around
        Add("SourceRect",
            c => { Glow(c, 16, 10.5f, 15.5f, 2); c.Box(c.T.Amber, 9.5f, 9.5f, 13, 13); c.Shine(10.5f, 21, 10.5f, 10.5f, 21, 10.5f); },
            c => { Glow(c, 8, 5.5f, 8, 1); c.Box(c.T.Amber, 4.5f, 4.5f, 7, 7, false); });

        // Glow starts at radius 10 at 32px, so its rays begin just outside the 15-wide disc drawn
        // over them. The white arc from 180 sweeping 90 highlights the upper left quarter.
        Add("SourceRound",
            c => { Glow(c, 16, 10, 15.5f, 2); c.Disc(c.T.Amber, 8.5f, 8.5f, 15, 15); c.Arc(Color.FromArgb(220, 255, 255, 255), 1, 10, 10, 12, 12, 180, 90); },
            c => { Glow(c, 8, 5.5f, 8, 1); c.Disc(c.T.Amber, 4, 4, 8, 8, false); });
        // sun: a half disc with rays rising over the horizon
        Add("SourceSun",
            c => { for (int k = 0; k < 7; k++) { double a = Math.PI + Math.PI / 6 * k; float ca = (float)Math.Cos(a), sa = (float)Math.Sin(a); c.Poly(c.T.Amber, 16 + 9.5f * ca - 2.2f * sa, 20 + 9.5f * sa + 2.2f * ca, 16 + 16 * ca, 20 + 16 * sa, 16 + 9.5f * ca + 2.2f * sa, 20 + 9.5f * sa - 2.2f * ca); } c.Shape(c.T.Amber, p => { p.AddArc(8.5f, 12.5f, 15, 15, 180, 180); p.CloseFigure(); }, true); c.Box(c.T.Cobalt, 1.5f, 22.5f, 29, 6); },
            c => { for (int k = 0; k < 5; k++) { double a = Math.PI + Math.PI / 4 * k; float ca = (float)Math.Cos(a), sa = (float)Math.Sin(a); c.Line(c.T.Ray, 1.2f, 8 + 5 * ca, 10 + 5 * sa, 8 + 8 * ca, 10 + 8 * sa); } c.Shape(c.T.Amber, p => { p.AddArc(4.5f, 6.5f, 7, 7, 180, 180); p.CloseFigure(); }, false); c.Box(c.T.Cobalt, .5f, 11.5f, 15, 3, false); });
        // image source: picture frame whose structure forms a ray image
        Add("SourceImage",
            c => { c.Box(c.T.Cobalt, 2.5f, 6.5f, 19, 20); c.Box(c.T.Glass, 4.5f, 8.5f, 15, 16, false); c.Dot(c.T.Amber.Dark, 15, 13, 2.5f); c.Poly(c.T.Green, 5, 24, 10, 15.5f, 13.5f, 20, 15.5f, 18, 19, 24); c.Arrow(c.T.Ray, 23.5f, 10, 31.5f, 7, 3.5f, 1.6f); c.Arrow(c.T.Ray, 23.5f, 16.5f, 31.5f, 16.5f, 3.5f, 1.8f); c.Arrow(c.T.Ray, 23.5f, 23, 31.5f, 26, 3.5f, 1.6f); },
            c => { c.Box(c.T.Glass, .5f, 2.5f, 10, 11, false); c.Dot(c.T.Amber.Dark, 7.5f, 6, 1.5f); c.Fill(c.T.Green.Dark, 1, 13, 4, 7.5f, 9, 13); c.Arrow(c.T.Ray, 12, 5, 16, 3, 2); c.Arrow(c.T.Ray, 12, 8, 16, 8, 2); c.Arrow(c.T.Ray, 12, 11, 16, 13, 2); });

        // light distribution file: box with a polar grid and an emission lobe
        Add("SourceIes",
            c => { c.Box(c.T.Cobalt, 2.5f, 3.5f, 27, 26); var lobe = Color.FromArgb(150, c.T.Ink); foreach (float r in new[] { 8f, 15f, 22f }) c.Arc(lobe, 1, 16 - r, 5.5f - r, 2 * r, 2 * r, r > 15 ? 52 : 12, r > 15 ? 76 : 156); c.Line(lobe, 1, 3, 5.5f, 29, 5.5f); c.Line(lobe, 1, 16, 5.5f, 4, 19); c.Line(lobe, 1, 16, 5.5f, 28, 19); c.Shape(c.T.Amber, p => { p.AddBezier(16, 5.5f, 3, 14, 11, 26, 16, 26); p.AddBezier(16, 26, 21, 26, 29, 14, 16, 5.5f); p.CloseFigure(); }, false); },
            c => { c.Box(c.T.Cobalt, .5f, 1.5f, 15, 13, false); var lobe = Color.FromArgb(150, c.T.Ink); c.Line(lobe, 1, 8, 3.5f, 2, 10); c.Line(lobe, 1, 8, 3.5f, 14, 10); c.Line(lobe, 1, 1, 3.5f, 15, 3.5f); c.Shape(c.T.Amber, p => { p.AddBezier(8, 3.5f, 1.5f, 7.5f, 5.5f, 12.5f, 8, 12.5f); p.AddBezier(8, 12.5f, 10.5f, 12.5f, 14.5f, 7.5f, 8, 3.5f); p.CloseFigure(); }, false); });

        // catalogued laser: an instrumented laser box with a red beam
        Add("LaserCatalog",
            c => { c.Box(c.T.Steel, 1.5f, 5.5f, 14, 10); c.Box(c.T.Cobalt, 15.5f, 7.5f, 3, 6); c.Line(c.T.Red, 2, 19, 10.5f, 31.5f, 10.5f); c.Line(c.T.Red, 1, 4, 16, 4, 21, 12, 21); ListBadge(c); },
            c => { c.Box(c.T.Steel, .5f, 2.5f, 7, 5, false); c.Line(c.T.Red, 1.4f, 8, 5, 16, 5); ListBadge(c); });
        // photo-detector: a slab receiving light
        Add("DetectorPlanar",
            c => { c.Poly(c.T.Cobalt, 9.5f, 7.5f, 26.5f, 2.5f, 26.5f, 23.5f, 9.5f, 29.5f); c.Disc(c.T.Amber, 14.5f, 11.5f, 7, 9, false); c.Arrow(c.T.Ray, 1.5f, 16, 14, 16, 4, 1.6f); },
            c => { c.Poly(c.T.Cobalt, 5.5f, 3.5f, 14.5f, 1.5f, 14.5f, 12.5f, 5.5f, 14.5f); c.Disc(c.T.Amber, 8, 5.5f, 4, 5, false); c.Arrow(c.T.Ray, .5f, 8, 8, 8, 3, 1); });
        // box detector: a volume sampling the light field
        Add("DetectorBox",
            c => { c.Cuboid(c.T.Cobalt, 8.5f, 10.5f, 16, 18, 6, -5); c.Disc(c.T.Amber, 12.5f, 15.5f, 8, 8, false); c.Arrow(c.T.Ray, 1, 7, 13, 17, 4.5f, 1.6f); c.Arrow(c.T.Ray, 1, 28, 13, 22, 4.5f, 1.6f); },
            c => { c.Cuboid(c.T.Cobalt, 4.5f, 5.5f, 8, 9, 3, -3); c.Disc(c.T.Amber, 6.5f, 8, 4, 4, false); c.Arrow(c.T.Ray, 0, 3, 7, 9, 3, 1); });
    }

    /// <summary>
    /// One fixed outline laid out in 32px units and multiplied by s: 1 for the large icon and .5
    /// for the small one. The right edge is two Beziers joined at (21, 18), and the left edge is
    /// straight at x 7.
    /// </summary>
    internal static Action<GraphicsPath> AsphereProfile(float s) { return path => { path.AddLine(7 * s, 3.5f * s, 18 * s, 3.5f * s); path.AddBezier(18 * s, 3.5f * s, 30 * s, 8 * s, 14 * s, 13 * s, 21 * s, 18 * s); path.AddBezier(21 * s, 18 * s, 28 * s, 23 * s, 24 * s, 27 * s, 16 * s, 28.5f * s); path.AddLine(16 * s, 28.5f * s, 7 * s, 28.5f * s); path.CloseFigure(); }; }
    /// <summary>
    /// Reads the numbers as x, y pairs. Integer division drops a trailing odd value, and AddPolygon
    /// closes the shape from the last point back to the first.
    /// </summary>
    internal static Action<GraphicsPath> PolygonPath(params float[] xy) { return path => { var pts = new PointF[xy.Length / 2]; for (int i = 0; i < pts.Length; i++) pts[i] = new PointF(xy[2 * i], xy[2 * i + 1]); path.AddPolygon(pts); }; }

    // iris diaphragm, seen straight on: a disc with six straight opening blades
    internal static void IrisBody(IconCanvas c, float middle, float outer, float inner, bool large)
    {
        // The last argument passes large through to Disc, the only difference besides geometry
        // between the two sizes.
        c.Disc(c.T.Steel, middle - outer, middle - outer, 2 * outer, 2 * outer, large);
        var hole = new PointF[6];
        for (int i = 0; i < 6; i++)
        {
            // Six corners 60 degrees apart, turned by 0.25 radians (about 14 degrees) so the
            // hexagon does not sit flat on an axis.
            double a = Math.PI / 3 * i + 0.25;
            hole[i] = new PointF(middle + inner * (float)Math.Cos(a), middle + inner * (float)Math.Sin(a));
        }
        // Each blade edge continues the hexagon side that ends at corner i, running from that
        // corner out toward the rim.
        for (int i = 0; i < 6; i++)
        {
            // blade edge of the opening runs between consecutive rim points
            var p1 = hole[(i + 5) % 6];
            // p1 is the previous corner; (i + 5) % 6 wraps i 0 around to corner 5.
            var p2 = hole[i];
            float dx = p2.X - p1.X, dy = p2.Y - p1.Y, len = (float)Math.Sqrt(dx * dx + dy * dy);
            // Normalises the side direction so that ex below is a length in pixels.
            dx /= len; dy /= len;
            // extend the blade edge from the opening out to the outer disc
            float vx = p2.X - middle, vy = p2.Y - middle, rad = vx * dx + vy * dy;
            // Solves |v + t d| = outer - 1 for the positive t, where v is the corner's offset from
            // the centre and d is unit length: t = -(v·d) + sqrt((v·d)² - (|v|² - R²)). With inner
            // below outer - 1 the corner lies inside, so the root is real and positive. Large
            // size: inner 6, R 12.5.
            float ex = -rad + (float)Math.Sqrt(rad * rad - (vx * vx + vy * vy - (outer - 1f) * (outer - 1f)));
            // Blade lines are drawn before the opening, so the amber hexagon covers their start
            // points.
            c.Line(c.T.Ink, 1, p2.X, p2.Y, p2.X + ex * dx, p2.Y + ex * dy);
        }
        // Fills the opening last with the same corners the blades start from, so its edges line up
        // with them.
        c.Shape(c.T.Amber, path => path.AddPolygon(hole), false);
    }
}
}
