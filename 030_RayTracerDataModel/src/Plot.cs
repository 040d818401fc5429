using RayTracerDataModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;


namespace RayTracerDataModel
{
    /// <summary>
    /// Writes a plot data file line by line and starts an external script to draw it. The stream
    /// stays open until CloseFile.
    /// </summary>
    public class Plot
    {
        StreamWriter file;
        string filename;

        // default constructor
        public Plot()
        {
            // Any method that writes to this instance throws, because no file is opened.
            file = null;
        }
        /**
         * Constructor, creates a file with the specified name. This file is the
         * data file for the Plot. Opens a stream to it, which will be available
         * until CloseFile is called
         */
        public Plot(string fname)
        {
            // FileMode.Create truncates any existing file with this name.
            FileStream f = new FileStream(fname, FileMode.Create, FileAccess.Write);
            file = new StreamWriter(f);
            filename = fname;
        }

        /**
         * Constructor, also writes the header of the data file with the specified plot properties
         * using the relative scaling of X and Y axis resulting from the ranges of x and y values
         */
        public Plot(string fname, string title, string xtitle, string ytitle, bool grid, bool samescale = true)
        {
            FileStream f = new FileStream(fname, FileMode.Create, FileAccess.Write);
            file = new StreamWriter(f);
            filename = fname;

            file.WriteLine("title=\"" + title + "\"");
            file.WriteLine("xtitle=\"" + xtitle + "\"");
            file.WriteLine("ytitle=\"" + ytitle + "\"");
            // Bools are written in .NET form ("True"/"False"), which the reading script has to
            // accept.
            file.WriteLine("grid=" + grid);
            file.WriteLine("samescale=" + samescale);
        }

        /**
         * Constructor, also writes the header of the data file with the specified plot properties
         * with a specified range for axis scaling
         */
        public Plot(string fname, string title, string xtitle, string ytitle, bool grid,
            double xmin, double xmax, double ymin, double ymax, bool samescale = true)
        {
            FileStream f = new FileStream(fname, FileMode.Create, FileAccess.Write);
            file = new StreamWriter(f);
            filename = fname;

            file.WriteLine("title=\"" + title + "\"");
            file.WriteLine("xtitle=\"" + xtitle + "\"");
            file.WriteLine("ytitle=\"" + ytitle + "\"");
            file.WriteLine("grid=" + grid);

            // The decimal comma is replaced so the file reads the same under any culture, for
            // example 7,745 becomes 7.745.
            file.WriteLine("xmin=" + xmin.ToString().Replace(',', '.'));
            file.WriteLine("xmax=" + xmax.ToString().Replace(',', '.'));
            file.WriteLine("ymin=" + ymin.ToString().Replace(',', '.'));
            file.WriteLine("ymax=" + ymax.ToString().Replace(',', '.'));
            file.WriteLine("samescale=" + samescale);
        }

        public string Title
        {
            set { file.WriteLine("title=\"" + value + "\""); }
        }
        public string XTitle
        {
            set { file.WriteLine("xtitle=\"" + value + "\""); }
        }
        public string YTitle
        {
            set { file.WriteLine("ytitle=\"" + value + "\""); }
        }
        public bool Grid
        {
            set { file.WriteLine("grid=" + value); }
        }
        public double Xmin
        {
            set { file.WriteLine("xmin=" + value.ToString().Replace(',', '.')); }
        }
        public double Xmax
        {
            set { file.WriteLine("xmax=" + value.ToString().Replace(',', '.')); }
        }
        public double Ymin
        {
            set { file.WriteLine("ymin=" + value.ToString().Replace(',', '.')); }
        }
        public double Ymax
        {
            set { file.WriteLine("ymax=" + value.ToString().Replace(',', '.')); }
        }
        public bool Samescale
        {
            set { file.WriteLine("samescale=" + value); }
        }
        public bool Xlog
        {
            set { file.WriteLine("xlog=" + value); }
        }
        public bool Ylog
        {
            set { file.WriteLine("ylog=" + value); }
        }
        public void Size(double x, double y)
        {
            // Here the numbers are not passed through Replace, so under a comma-decimal culture
            // this line holds extra commas inside the braces.
            file.WriteLine("size={" + x + "," + y + "}");
        }
        public void Column(int xcol, int ycol)
        {
            file.WriteLine("xcol=" + xcol + " ycol=" + ycol);
        }

        /**
         * Writes the properties and data of the specified PlotData to the data file
         */
        public void AttachData(PlotData d)
        {

            foreach (string p in d.prop)
            {
                // Each comma becomes a dot, so a label that contains a comma is written with a dot
                // instead.
                file.WriteLine(p.Replace(',', '.'));
            }
            foreach (string s in d.data)
            {
                file.WriteLine(s.Replace(',', '.'));
            }
        }

        /**
         * Closes the data file stream.
         */
        public void CloseFile()
        {
            file.Close();
        }

        /**
         * Uses a Process to start the batch file plot.bat with
         * the data file name as argument.
         */
        public void Show()
        {
            // The process is started and not waited for. plot.bat is resolved against the working
            // directory, and a missing file makes Start throw.
            Process show_p = new Process();
            show_p.StartInfo.UseShellExecute = false;
            show_p.StartInfo.FileName = "plot.bat";
            show_p.StartInfo.Arguments = "\"" + filename + "\"";
            show_p.Start();
        }

        public void AppendData(List<DifVector> data, Type type, int thick, Color color)
        {
            double[] xdata = new double[data.Count];
            double[] ydata = new double[data.Count];
            for (int i = 0; i < data.Count; i++)
            {
                // Only the first two components of each vector are taken, as x and y, and z is
                // dropped.
                xdata[i] = data[i].S[0].V;
                ydata[i] = data[i].S[1].V;
            }
            PlotData path = new PlotData(xdata, ydata, type, thick, color);
            AttachData(path);
        }

        public void AppendData(List<DifVector> data, string label, Type type, int thick, Color color)
        {
            double[] xdata = new double[data.Count];
            double[] ydata = new double[data.Count];
            for (int i = 0; i < data.Count; i++)
            {
                xdata[i] = data[i].S[0].V;
                ydata[i] = data[i].S[1].V;
            }
            PlotData path = new PlotData(xdata, ydata, label, type, thick, color);
            AttachData(path);
        }
    }
    
}
