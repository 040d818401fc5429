/*
 * Collects 3D points, each carrying a scalar in its fourth component, along with a bounding box
 * and the range of the scalars. Points enter through Feed, Join or a binary file; the box grows
 * with Feed or is set outright with SetWindow. GenerateDistribution sizes a grid from the box as
 * seen through PlotParams.Af, and AppendData maps every point through Af's inverse into that grid,
 * optionally keeping only a Z slice; the Plot variants transform positions the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace RayTracerDataModel
{
    public class Point3dContainer
    {
        public const double DIST_EPS = 1e-10;

        /// <summary>
        /// SetWindow replaces it, ResizeWindow combines it with another box through Box's +
        /// operator, and Feed resizes it to each fed position.
        /// </summary>
        private Box extents;
        private List<DifVector> data;

        /// <summary>
        /// Only Feed updates the range, so Read and Clear leave it as it was.
        /// </summary>
        private double minVal;
        private double maxVal;

        public Point3dContainer()
        {
            extents = new Box();
            data = new List<DifVector>();

            minVal = double.PositiveInfinity;
            maxVal = double.NegativeInfinity;
        }

        public Point3dContainer(string fname) : this()
        {
            Read(fname);
        }

        public Box Extents
        {
            get { return extents; }
        }

        public void SetWindow(Box _extents)
        {
            extents = new Box(_extents);
        }

        public void SetWindow(SurfaceGeometry entity)
        {
            SetWindow(entity.LocalBox);
        }

        public void ResizeWindow(Box _extents)
        {
            extents += new Box(_extents);
        }

        public void ResizeWindow(SurfaceGeometry entity)
        {
            ResizeWindow(entity.LocalBox);
        }

        public void Feed(DifVector position, Difvar value, bool setWindow = true)
        {
            // The stored point takes X, Y and Z from position and the given value as its fourth
            // component, whatever W position carried.
            data.Add(new DifVector(position.X, position.Y, position.Z, value));
            if (value.V > maxVal)
                maxVal = value.V;
            if (value.V < minVal)
                minVal = value.V;

            // Join passes false because it merges the other container's whole box once rather than
            // point by point.
            if (setWindow)
                extents.Resize((Vector)position);
        }

        public void Clear()
        {
            data.Clear();
        }

        /// <summary>
        /// Appends a's points with their fourth components as values, updating this container's
        /// value range, and returns this so calls can be chained.
        /// </summary>
        public Point3dContainer Join(Point3dContainer a)
        {
            ResizeWindow(a.extents);
            for (int i = 0; i < a.data.Count; i++)
                Feed(a.data[i], a.data[i].S[3], false);

            return this;
        }

        /// <summary>
        /// Layout: the characters 'R' and 'D', then min and max for X, Y and Z in turn as six
        /// doubles, an Int32 count, and that many triples of doubles. Only coordinates are read, so
        /// points carry no value from the file, and the box values go into the existing extents
        /// object.
        /// </summary>
        public void Read(string fname)
        {
            FileStream fs = new FileStream(fname, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fs);
            data = new List<DifVector>();

            reader.ReadChar();
            reader.ReadChar(); // "RD" - template

            for (int i = 0; i < 3; i++)
            {
                extents.MinExtents.S[i] = reader.ReadDouble();
                extents.MaxExtents.S[i] = reader.ReadDouble();
            }

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                DifVector p = new DifVector();
                for (int j = 0; j < 3; j++)
                    p.S[j] = (Difvar)reader.ReadDouble();
                data.Add(p);
            }
            reader.Close();
            fs.Close();
        }

        public void Write(string fname)
        {
            // FileMode.CreateNew throws IOException when the file already exists; scalar values
            // are not written.
            FileStream fs = new FileStream(fname, FileMode.CreateNew);
            BinaryWriter writer = new BinaryWriter(fs);

            writer.Write('R');
            writer.Write('D'); // "RD" - template

            for (int i = 0; i < 3; i++)
            {
                writer.Write(extents.MinExtents.S[i]);
                writer.Write(extents.MaxExtents.S[i]);
            }

            writer.Write(data.Count);
            for (int i = 0; i < data.Count; i++)
                for (int j = 0; j < 3; j++)
                    writer.Write(data[i].S[j].V);

            writer.Close();
            fs.Close();
        }
        // ---------------------------------------------------

        // support variables for plotting are defined within PlotParams now

        public Distribution GenerateDistributionEmpty(PlotParams plotParams, int pixels, DistributionFunctionType functionType = DistributionFunctionType.dfSum)
        {
            // transform xyz min and max extents from local SurfaceGeometry coordinates into [Plot/Distribution window coordinates]
            double minX = double.PositiveInfinity, minY = double.PositiveInfinity;
            double maxX = double.NegativeInfinity, maxY = double.NegativeInfinity;
            Box corner = new Box(extents);
            // Bit j of k chooses min or max on axis j, so k = 0..7 visits all eight box corners;
            // collapsing corner onto one point makes its Center that corner, and the 2D bounds of
            // the transformed corners become the grid extents.
            for (int k = 0; k < 8; k++)
            {
                for (int j = 0; j < 3; j++)
                {
                    double c = ((k >> j) & 1) == 0 ? extents.MinExtents.S[j] : extents.MaxExtents.S[j];
                    corner.MinExtents.S[j] = c;
                    corner.MaxExtents.S[j] = c;
                }
                Vector t = (plotParams.Af.ApplyTransformationInverse(corner.Center.Point) - corner.Center.Vec) + corner.Center.Vec;
                minX = Math.Min(minX, t.X);
                minY = Math.Min(minY, t.Y);
                maxX = Math.Max(maxX, t.X);
                maxY = Math.Max(maxY, t.Y);
            }
            Point2d f_minExt = new Point2d(minX, minY);
            Point2d f_maxExt = new Point2d(maxX, maxY);
            
            // Example: pixels 200 on a window 10 wide and 5 tall gives 100 rows.
            Point2d pixDim = new Point2d((double)pixels, pixels * (f_maxExt.Y - f_minExt.Y) / (f_maxExt.X - f_minExt.X)); // dimension of Distribution data
            Distribution dis = new Distribution(pixDim, f_minExt, f_maxExt, functionType);
            
            return dis;
        }
        /// <summary>
        /// The default 0 and -0 compare equal, so neither slice test in AppendData fires and every
        /// point is kept.
        /// </summary>
        public Distribution GenerateDistribution(PlotParams plotParams, int pixels, DistributionFunctionType functionType = DistributionFunctionType.dfSum, double sliceMin = 0, double sliceMax = -0) // 0,-0: ignore slicing by default
        {
            Distribution dis = GenerateDistributionEmpty(plotParams, pixels, functionType);
            AppendData(plotParams, sliceMin, sliceMax, ref dis);

            return dis;
        }

        public void AppendData(PlotParams plotParams, double sliceMin, double sliceMax, ref Distribution dis)
        {
            for (int i = 0; i < data.Count; i++)
            {
                DifVector position = new DifVector(data[i].Point); // all point manipulation should be done here
                Difvar value = data[i].W;

                // transform DifVector data into [Plot/Distribution window coordinates]
                position = plotParams.Af.ApplyTransformationInverse(position);

                // Example: sliceMin 5 with sliceMax 2 cuts out the band between them, dropping Z =
                // 3 but keeping Z = 1 and Z = 6.
                if ((sliceMax > sliceMin) && (position.Z > sliceMax || position.Z < sliceMin))
                    continue;
                if ((sliceMax < sliceMin) && (position.Z > sliceMax && position.Z < sliceMin))
                    continue;
                // Distribution.Add reads the scalar from W, and safe adding drops points that fall
                // outside the grid.
                position.W = value;
                dis.Add(position, true);
            }
        }

        public Plot GeneratePlot(PlotParams plotParams, string fname, double xmin, double xmax, double ymin, double ymax, string title, string xtitle, string ytitle, Type symbol, bool grid = false)
        {
            Plot plot = GeneratePlotEmpty(plotParams, fname, xmin, xmax, ymin, ymax, title, xtitle, ytitle, grid);
            AppendData(plotParams, ref plot, symbol, 0, Color.BLACK);

            return plot;
        }

        public Plot GeneratePlotEmpty(PlotParams plotParams, string fname, double xmin, double xmax, double ymin, double ymax, string title, string xtitle, string ytitle, bool grid = false)
        {
            Plot plot = new Plot(fname, title, xtitle, ytitle, grid, true);
            plot.Xmin = xmin;
            plot.Ymin = ymin;
            plot.Xmax = xmax;
            plot.Ymax = ymax;

            return plot;
        }

        /// <summary>
        /// Only transformed positions reach the plot; scalar values are not passed on.
        /// </summary>
        public void AppendData(PlotParams plotParams, ref Plot plot, Type symbol, int thick = 0, Color color = Color.BLACK)
        {
            List<DifVector> vectors = new List<DifVector>();
            for (int i = 0; i < data.Count; i++)
            {
                DifVector position = new DifVector(data[i].Point);
                Difvar value = data[i].W;

                position = plotParams.Af.ApplyTransformationInverse(position);

                vectors.Add(position);
            }
            plot.AppendData(vectors, symbol, thick, color);
        }

        public void AppendData(PlotParams plotParams, ref Plot plot, string label, Type symbol, int thick = 0, Color color = Color.BLACK)
        {
            List<DifVector> vectors = new List<DifVector>();
            for (int i = 0; i < data.Count; i++)
            {
                DifVector position = new DifVector(data[i].Point);
                Difvar value = data[i].W; // unused

                position = plotParams.Af.ApplyTransformationInverse(position);

                vectors.Add(position);
            }
            plot.AppendData(vectors, label, symbol, thick, color);
        }
    }
}
