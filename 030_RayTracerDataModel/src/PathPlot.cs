/*
 * Collects 3D positions tagged with an integer ray id and writes one plot series per id to a Plot
 * data file. Feed stores each position with its id in the W component and keeps a running count
 * for each id. WriteZY and WriteZX then regroup the stored points by id, in feed order, as Z
 * against Y or Z against X. OpenFile must run before WriteZY, WriteZX, CloseFile or Show, since
 * they all use the plot field it creates. CloseFile should come before Show so the buffered writer
 * has flushed the data the launched viewer reads.
 */
using RayTracerDataModel;
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    public class PathPlot
    {
        /// <summary>
        /// Every fed position in arrival order, with its ray id stored as W.
        /// </summary>
        List<Vector> data;
        /// <summary>
        /// rayIds and numberOfDataEntries are parallel lists: entry i of the second counts the
        /// points in data whose id is entry i of the first. For example, Feed(a,3), Feed(b,5),
        /// Feed(c,3) gives [3,5] and [2,1].
        /// </summary>
        List<int> rayIds;
        List<int> numberOfDataEntries;
        Plot plot;

        public PathPlot()
        { 
            data = new List<Vector>();
            rayIds = new List<int>();
            numberOfDataEntries = new List<int>();
        }

        public void Feed(Vector position, int id)
        {
            data.Add(new Vector(position.X, position.Y, position.Z, id));
            // isNewId stays true while the id has not been seen yet.
            bool isNewId = true;
            // Linear search over the known ids, so each call costs time proportional to the number
            // of distinct ids fed so far.
            for (int i = 0; i < rayIds.Count; i++)
            {
                if (id == rayIds[i])
                {
                    isNewId = false;
                    numberOfDataEntries[i]++;
                    break;
                }
            }

            if (isNewId)
            {
                rayIds.Add(id);
                numberOfDataEntries.Add(1);
            }
        }

        public void Feed(DifVector position, int id)
        {
            Feed((Vector)position, id);           
        }

        public void OpenFile(string fname, string title, string xtitle, string ytitle, bool grid,
            double Xmin, double Xmax, double Ymin, double Ymax)
        {
            plot = new Plot(fname, title, xtitle, ytitle, grid, Xmin, Xmax, Ymin, Ymax);
        }

        public void CloseFile()
        {
            plot.CloseFile();
        }

        public void WriteZY(Type type, LineStyle style, int thick = 0, Color color = Color.BLACK)
        {
            for (int i = 0; i < rayIds.Count; i++)
            {
                double[] pathz = new double[numberOfDataEntries[i]];
                double[] pathy = new double[numberOfDataEntries[i]];
                int dataPointer = 0;
                for (int j = 0; j < data.Count; j++)
                {
                    // W is a double, so the id is matched within plus or minus 0.5 rather than by
                    // exact equality. For id 3 in the example above, pathz and pathy get length 2
                    // and are filled from a and then c.
                    if (rayIds[i] >= data[j].W - 0.5 && rayIds[i] <= data[j].W + 0.5)
                    {
                        pathz[dataPointer] = data[j].Z;
                        pathy[dataPointer] = data[j].Y;
                        dataPointer++;
                        // Stops scanning once all counted points for this id are found, which also
                        // keeps dataPointer inside the arrays.
                        if (dataPointer == numberOfDataEntries[i])
                            break;
                    }
                }

                PlotData pd = new PlotData(pathz, pathy, type, style, thick, color);
                plot.AttachData(pd);
            }
        }

        /// <summary>
        /// Same grouping as WriteZY, with X instead of Y as the second coordinate of each series.
        /// </summary>
        public void WriteZX(Type type, LineStyle style, int thick = 0, Color color = Color.BLACK)
        {
            for (int i = 0; i < rayIds.Count; i++)
            {
                double[] pathz = new double[numberOfDataEntries[i]];
                double[] pathx = new double[numberOfDataEntries[i]];
                int dataPointer = 0;
                for (int j = 0; j < data.Count; j++)
                {
                    if (rayIds[i] >= data[j].W - 0.5 && rayIds[i] <= data[j].W + 0.5)
                    {
                        pathz[dataPointer] = data[j].Z;
                        pathx[dataPointer] = data[j].X;
                        dataPointer++;
                        if (dataPointer == numberOfDataEntries[i])
                            break;
                    }
                }

                PlotData pd = new PlotData(pathz, pathx, type, style, thick, color);
                plot.AttachData(pd);
            }
        }

        public void Show()
        {
            plot.Show();
        }
    }
}
