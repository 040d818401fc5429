/*
 * Builds flat-shaded triangle meshes of a heliostat field for display. SunLighting turns a sun
 * position into light colours and strengths and shades a surface colour by its normal.
 * HeliostatMesh writes either mirror boxes, each aimed through FluxSolver, or octagonal masts into
 * arrays sized in advance. Vertex appends a position, converted from metres to centimetres, and an
 * RGB colour, three values each per vertex. Triangle appends three vertex numbers that count from
 * one, not zero, and each factory sizes the arrays to fit exactly its shapes.
 */
using System;
using System.Drawing;

namespace ralneDex.SolarField
{
    /// <summary>Where and how bright the sun is for a scene made by <see cref="HeliostatMesh" />.</summary>
    public struct SunLighting
    {
        public Vec3 ToSun;
        public Color SunColor, SkyColor;
        public double SunIntensity, SkyIntensity, Ambience;

        public static SunLighting At(SunState sun)
        {
            // up runs from 0 at the horizon to 1 at 35 degrees and above, and stays 0 below the
            // horizon. At 17.5 degrees it is 0.5, which gives a sun colour of (255, 211, 177) and
            // a sun intensity of 0.85.
            double up = Math.Max(0, Math.Min(1, sun.Elevation / 35));   // dawn colours by ~35 degrees
            return new SunLighting
            {
                ToSun = sun.Up ? sun.Direction : new Vec3(0, 0, 1),
                SunColor = Color.FromArgb(255, (int)(175 + 73 * up), (int)(115 + 125 * up)),
                SunIntensity = sun.Up ? 0.7 + 0.3 * up : 0,
                SkyColor = Color.FromArgb(150, 175, 215),
                SkyIntensity = 0.15 + 0.2 * up,
                Ambience = 0.2 + 0.2 * up
            };
        }

        public Color Shade(Color surface, Vec3 normal)
        {
            double direct = SunIntensity * Math.Max(0, normal.Dot(ToSun));
            double sky = SkyIntensity * Math.Max(0, normal.Z);
            double ambience = Ambience;
            // Each channel is the surface value times the ambience plus the sun and sky light
            // tinted by their colours, capped at 255, and every term is at least zero. At full
            // daylight a red of 150 on a vertical face turned away from the sun gets only
            // ambience: 150 × 0.4 = 60.
            Func<int, int, int, int> shade = (own, sunPart, skyPart) => (int)Math.Min(255, own * (ambience + direct * sunPart / 255 + sky * skyPart / 255));
            return Color.FromArgb(shade(surface.R, SunColor.R, SkyColor.R), shade(surface.G, SunColor.G, SkyColor.G), shade(surface.B, SunColor.B, SkyColor.B));
        }
    }

    /// <summary>
    /// Heliostats as triangles lit by the sun; coordinates in centimetres.
    /// </summary>
    public sealed class HeliostatMesh
    {
        /// <summary>
        /// Three coordinates per vertex in centimetres; Colors holds the matching RGB bytes and
        /// Indices holds triples of one-based vertex numbers.
        /// </summary>
        public readonly double[] Points;
        public readonly byte[] Colors;
        public readonly int[] Indices;

        /// <summary>
        /// _vertex counts the vertices written so far and _index counts the index entries written
        /// so far.
        /// </summary>
        private int _vertex, _index;

        public static readonly Color MirrorColor = Color.FromArgb(150, 195, 235); // glass facet
        public static readonly Color PylonColor = Color.FromArgb(150, 152, 155);

        private HeliostatMesh(int vertices, int indices)
        {
            Points = new double[vertices * 3];
            Colors = new byte[vertices * 3];
            Indices = new int[indices];
        }

        /// <summary>Mirrors aimed for <paramref name="sun" />, as boxes of six faces.</summary>
        public static HeliostatMesh Mirrors(FieldDefinition f, SunState sun)
        {
            // 24 vertices (six faces of four corners) and 36 indices (six faces of two triangles)
            // per heliostat.
            var mesh = new HeliostatMesh(f.Heliostats.Count * 24, f.Heliostats.Count * 36);
            var solver = new FluxSolver(f);
            SunLighting light = SunLighting.At(sun);
            foreach (Heliostat h in f.Heliostats)
            {
                FluxSolver.Mirror m = solver.Aim(h, sun);
                Vec3 half = m.Right * (f.MirrorWidth / 2), tall = m.Up * (f.MirrorHeight / 2);
                // back is the box centre, half a thickness behind the aimed centre, so the front
                // face lies in the plane through m.Center and the glass depth sits behind it.
                Vec3 depth = m.Normal * (f.MirrorThickness / 2), back = m.Center - depth;
                Action<Vec3, Vec3, Vec3, Vec3> face = (center, u, v, normal) =>
                    mesh.Face(center, u, v, light.Shade(MirrorColor, normal));   // whole face one tone (flat triangles)
                face(back + depth, half, tall, m.Normal);   // front
                // Swapping u and v on an opposite face reverses its corner order compared with its
                // partner face.
                face(back - depth, tall, half, m.Normal * -1);
                face(back + half, tall, depth, m.Right);    // two edges
                face(back - half, depth, tall, m.Right * -1);
                face(back + tall, depth, half, m.Up);     // top and bottom
                face(back - tall, half, depth, m.Up * -1);
            }

            return mesh;
        }

        /// <summary>The eight-sided masts, drawn down to the ground.</summary>
        public static HeliostatMesh Pylons(FieldDefinition f, SunState sun)
        {
            // 16 vertices (a bottom and top point for each of eight edges) and 48 indices (two
            // triangles on each of eight sides) per heliostat; the masts get no end caps.
            var mesh = new HeliostatMesh(f.Heliostats.Count * 8 * 2, f.Heliostats.Count * 8 * 6);
            SunLighting light = SunLighting.At(sun);
            foreach (Heliostat h in f.Heliostats)
            {
                int first = mesh._vertex + 1;
                for (int i = 0; i < 8; i++)   // bottom and top point of each edge
                {
                    double a = 2 * Math.PI * i / 8;
                    var outward = new Vec3(Math.Cos(a), Math.Sin(a), 0);
                    Vec3 base_ = new Vec3(h.X, h.Y, 0) + outward * f.PylonRadius;
                    // The outward normal is horizontal, so Shade adds no sky light to the masts,
                    // only ambience and sun on the sides that face it.
                    Color shade = light.Shade(PylonColor, outward);
                    mesh.Vertex(base_, shade);
                    mesh.Vertex(base_ + new Vec3(0, 0, f.PylonHeight), shade);
                }

                for (int i = 0; i < 8; i++)   // two triangles per side
                {
                    // Vertex first + 2i is the bottom of edge i and the next vertex its top; the
                    // modulo joins the eighth side back to edge 0 to close the ring.
                    int a = first + 2 * i, b = first + 2 * ((i + 1) % 8);
                    mesh.Triangle(a, b, a + 1);
                    mesh.Triangle(a + 1, b, b + 1);
                }
            }

            return mesh;
        }

        private void Face(Vec3 center, Vec3 u, Vec3 v, Color color)
        {
            // One-based number of the first corner about to be written.
            int first = _vertex + 1;
            Vertex(center - u - v, color);
            Vertex(center + u - v, color);
            Vertex(center + u + v, color);
            Vertex(center - u + v, color);
            Triangle(first, first + 1, first + 2);
            Triangle(first, first + 2, first + 3);
        }

        private void Vertex(Vec3 p, Color color)
        {
            // The slot is taken before the increment, so vertex n fills slots 3n to 3n + 2 of both
            // arrays.
            int i = 3 * _vertex++;
            Points[i] = p.X * 100;   // metres to centimetres
            Points[i + 1] = p.Y * 100;
            Points[i + 2] = p.Z * 100;
            Colors[i] = color.R;
            Colors[i + 1] = color.G;
            Colors[i + 2] = color.B;
        }

        private void Triangle(int a, int b, int c)
        {
            Indices[_index++] = a;
            Indices[_index++] = b;
            Indices[_index++] = c;
        }
    }
}
