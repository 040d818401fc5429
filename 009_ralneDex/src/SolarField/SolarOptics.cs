/*
 * Divides the cylindrical receiver surface into a grid of cells: columns around the circumference
 * and rows along its length, each column with a precomputed outward horizontal normal. SolarResult
 * holds one hour's evaluation, with per-cell flux on that grid and the field's totals and
 * area-weighted efficiency factors.
 */
using System;
namespace ralneDex.SolarField
{
    public sealed class ReceiverGrid
    {
        public readonly int Columns, Rows;
        public readonly double Radius, Length, CenterHeight, TowerX, TowerY;
        public readonly double ColumnAngle, ColumnWidth, RowHeight;
        internal readonly double[] NormalX, NormalY;

        public ReceiverGrid(FieldDefinition f, double pixelSize)
        {
            Radius = f.ReceiverDiameter / 2;
            Length = f.ReceiverLength;
            CenterHeight = f.ReceiverHeightAboveGround;
            TowerX = f.TowerX;
            TowerY = f.TowerY;
            // The column count is the circumference over pixelSize, clamped to 24..2400; a 9 m
            // diameter at 0.15 m gives ceil(188.5) = 189 columns.
            Columns = Math.Max(24, Math.Min(2400, (int)Math.Ceiling(2 * Math.PI * Radius / pixelSize)));
            // Rows are capped at 1000, so very fine pixel sizes on a long receiver give cells
            // taller than pixelSize; 10 m at 0.15 m gives 67 rows.
            Rows = Math.Max(1, Math.Min(1000, (int)Math.Ceiling(Length / pixelSize)));
            ColumnAngle = 2 * Math.PI / Columns;
            ColumnWidth = Radius * ColumnAngle;
            RowHeight = Length / Rows;
            NormalX = new double[Columns];
            NormalY = new double[Columns];
            for (int column = 0; column < Columns; column++)
            {
                // Uses sin for X and cos for Y, the same convention as FieldDesigner.Positions, so
                // angles run from +Y toward +X around the tower.
                NormalX[column] = Math.Sin((column + 0.5) * ColumnAngle);
                NormalY[column] = Math.Cos((column + 0.5) * ColumnAngle);
            }
        }

        public double ColumnAzimuth(int column) => (column + 0.5) * 360 / Columns;
        /// <summary>
        /// Row 0 is the top row; heights fall from CenterHeight + Length / 2 down to the bottom
        /// edge.
        /// </summary>
        public double RowAltitude(int row) => CenterHeight + Length / 2 - (row + 0.5) * RowHeight;
        public double CellArea => ColumnWidth * RowHeight;
        public double SurfaceArea => 2 * Math.PI * Radius * Length;
    }

    /// <summary>The result of evaluating one hour of a field.</summary>
    public sealed class SolarResult
    {
        public ReceiverGrid Grid;
        public SunState Sun;
        public DateTime Utc;
        public double Irradiance;        // W/m², the value entered or derived for this hour.
        public double[,] Flux;           // W/m², per receiver cell.
        public HeliostatResult[] Heliostats;
        public double Power;             // W arriving at the receiver for this hour.
        public double PeakFlux;          // W/m².
        public double MeanFlux;
        public double Cosine;
        public double Unshaded;          // area weighted, 0..1.
        public double Unblocked;         // area weighted, 0..1.
        public double Attenuation;
        public double Intercept;
        public double Reflectivity;
        public double MirrorArea;

        /// <summary>
        /// Power over the sunlight falling on the total mirror area; the result is 0 when either
        /// factor is zero, not a division error.
        /// </summary>
        public double OpticalEfficiency => Irradiance > 0 && MirrorArea > 0 ? Power / (Irradiance * MirrorArea) : 0;
    }
}
