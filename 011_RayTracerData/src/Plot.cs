/*
 * Writes a text description of a chart for an external plotting tool: key=value lines for titles,
 * axes and options, followed by data blocks from PlotData. It can then launch plot.bat on the
 * finished file. Each setter or call appends a line immediately, so the file follows the order of
 * calls, and setting a property twice writes two lines. CloseFile must come before Show, since
 * text buffered in the StreamWriter reaches the disk only when flushed or closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using RTMath;

namespace RayTracerData
{
    public class Plot
    {
        private StreamWriter file;
        private string filename;

        /// <summary>
        /// Leaves the writer null, so any setter or write on this instance throws
        /// NullReferenceException.
        /// </summary>
        public Plot()
        {
            this.file = null;
        }

        public Plot(string fname)
        {
            // FileMode.Create truncates any existing file of the same name.
            FileStream tos =
                   new FileStream(fname, FileMode.Create, FileAccess.Write);
            this.file = new StreamWriter(tos);
            this.filename = fname;
        }

        public Plot(string fname,
                    string title, string xtitle, string ytitle,
                    bool grid, bool samescale = true)
        {
            FileStream tos =
                   new FileStream(fname, FileMode.Create, FileAccess.Write);
            this.file = new StreamWriter(tos);
            this.filename = fname;
            this.file.WriteLine("title=\"" + title + "\"");
            this.file.WriteLine("xtitle=\"" + xtitle + "\"");
            this.file.WriteLine("ytitle=\"" + ytitle + "\"");
            // Booleans are written as True or False.
            this.file.WriteLine("grid=" + grid);
            this.file.WriteLine("samescale=" + samescale);
        }

        public Plot(string fname,
                    string title, string xtitle, string ytitle,
                    bool grid, double xmin, double xmax,
                             double ymin, double ymax, bool samescale = true)
        {
            FileStream tos =
                   new FileStream(fname, FileMode.Create, FileAccess.Write);
            this.file = new StreamWriter(tos);
            this.filename = fname;
            this.file.WriteLine("title=\"" + title + "\"");
            this.file.WriteLine("xtitle=\"" + xtitle + "\"");
            this.file.WriteLine("ytitle=\"" + ytitle + "\"");
            this.file.WriteLine("grid=" + grid);
            // ToString uses the current culture, so commas are replaced with dots; in cultures
            // with a decimal comma, 1.5 is still written as 1.5.
            this.file.WriteLine("xmin=" + xmin.ToString().Replace(',', '.'));
            this.file.WriteLine("xmax=" + xmax.ToString().Replace(',', '.'));
            this.file.WriteLine("ymin=" + ymin.ToString().Replace(',', '.'));
            this.file.WriteLine("ymax=" + ymax.ToString().Replace(',', '.'));
            this.file.WriteLine("samescale=" + samescale);
        }

        /// <summary>
        /// Write-only like every property in this class: there is no getter, and each assignment
        /// appends a new line.
        /// </summary>
        public string Title
        {
            set
            {
                this.file.WriteLine("title=\"" + value + "\"");
            }
        }

        public string XTitle
        {
            set
            {
                this.file.WriteLine("xtitle=\"" + value + "\"");
            }
        }

        public string YTitle
        {
            set
            {
                this.file.WriteLine("ytitle=\"" + value + "\"");
            }
        }

        public bool Grid
        {
            set
            {
                this.file.WriteLine("grid=" + value);
            }
        }

        public double Xmin
        {
            set
            {
                this.file.WriteLine("xmin=" + value.ToString().Replace(',', '.'));
            }
        }

        public double Xmax
        {
            set
            {
                this.file.WriteLine("xmax=" + value.ToString().Replace(',', '.'));
            }
        }

        public double Ymin
        {
            set
            {
                this.file.WriteLine("ymin=" + value.ToString().Replace(',', '.'));                
            }
        }
        
        public double Ymax
        {
            set
            {
                this.file.WriteLine("ymax=" + value.ToString().Replace(',', '.'));
            }
        }

        public bool Samescale
        {
            set
            {
                this.file.WriteLine("samescale=" + value);
            }
        }

        public bool Xlog {
            set
            {
                this.file.WriteLine("xlog=" + value);
            }
        }

        public bool Ylog
        {
            set
            {
                this.file.WriteLine("ylog=" + value);
            }
        }

        public void Size(double x, double y)
        {
            this.file.WriteLine("size={" + x + "," + y + "}");
        }

        public void Column(int xcol, int ycol)
        {
            this.file.WriteLine("xcol=" + xcol + " ycol=" + ycol);
        }

        /// <summary>
        /// Writes the series' property lines before its data block. The comma replacement applies
        /// to every line, including label text, so a label a,b is written as a.b.
        /// </summary>
        public void AttachData(PlotData d)
        {
            string line;
            foreach (String l in d.prop)
            {
                line = l;
                this.file.WriteLine(line.Replace(',', '.'));
            }
            foreach (String l in d.data)
            {
                line = l;
                this.file.WriteLine(line.Replace(',', '.'));
            }
        }

        public void CloseFile()
        {
            this.file.Close();
        }

        public void Show()
        {
            System.Diagnostics.Process process =
                                    new System.Diagnostics.Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.FileName = "plot.bat";
            // Quote characters are stripped and the name is wrapped in quotes so that a path with
            // spaces stays one argument. A null name from the parameterless constructor becomes an
            // empty argument.
            process.StartInfo.Arguments =
                                    "\"" + (this.filename ?? "").Replace("\"", "") + "\"";
            // The process is started without waiting for it to finish.
            process.Start();
        }

        /// <summary>
        /// Type resolves to RayTracerData.Type, because types in the enclosing namespace take
        /// precedence over the System import. Only S[0] and S[1] of each vector are plotted, as x
        /// and y; any other components are dropped.
        /// </summary>
        public void AppendData(List<RTMath.DifVector> data, Type type,
                      int thick, RayTracerData.Color color)
        {
            double[] x = new double[data.Count];
            double[] y = new double[data.Count];
            for (int i = 0; i < data.Count; i++)
            {
                x[i] = data[i].S[0].V;
                y[i] = data[i].S[1].V;
            }
            PlotData pd = new PlotData(x, y, type, thick, color);
            this.AttachData(pd);
        }

        public void AppendData(List<RTMath.DifVector> data, String label,
                      Type type, int thick, RayTracerData.Color color)
        {
            double[] x = new double[data.Count];
            double[] y = new double[data.Count];
            for (int i = 0; i < data.Count; i++)
            {
                x[i] = data[i].S[0].V;
                y[i] = data[i].S[1].V;
            }
            PlotData pd = new PlotData(x, y, label, type, thick, color);
            this.AttachData(pd);
        }
    }
}
