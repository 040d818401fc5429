/*
 * Builds one data series for a Plot file as two lists of text lines. The data list holds a
 * "data={" line, one line per point with x and y separated by two spaces, and a closing "}". The
 * prop list holds key=value lines for label, thickness, type, symbol, style and color.
 * Plot.AttachData writes all prop lines before the data lines and turns commas into periods, so
 * numbers formatted here with a comma decimal separator still come out with periods. The
 * write-only properties append a line each time they are set, so setting one twice leaves both
 * lines in prop.
 */
using RayTracerDataModel;
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    public class PlotData
    {
        /// <summary>
        /// Property lines in the order they were added; where present, the constructors add label,
        /// thick, type, symbol, style and color in that order.
        /// </summary>
        public List<string> prop;
        public List<string> data;

        // default constructor
        public PlotData()
        {
            prop = new List<string>();
            data = new List<string>();
        }

        public PlotData(double[] x, double[] y)
        {
            prop = new List<string>();
            data = new List<string>();

            // The point count comes from x alone; y must have at least as many entries, or
            // indexing it throws IndexOutOfRangeException.
            int np = x.Length;

            data.Add("data={");
            for (int i = 0; i < np; i++)
            {
                // Each point becomes one line; for example, x 1.5 and y 2 give "1.5  2".
                data.Add(x[i] + "  " + y[i]);
            }
            data.Add("}");
        }

        public PlotData(double[] x, double[] y, Type type, int thick = 0, Color color = Color.BLACK)
        {
            prop = new List<string>();
            data = new List<string>();

            int np = x.Length;

            data.Add("data={");
            for (int i = 0; i < np; i++)
            {
                data.Add(x[i] + "  " + y[i]);
            }
            data.Add("}");

            // Example: new PlotData(new[]{1.0,2.0}, new[]{3.0,4.0}, Type.LINE) gives prop lines
            // thick=0, type=line and color=black, and data lines "data={", "1  3", "2  4", "}".
            prop.Add("thick=" + thick);
            // Type = type assigns the property below, which appends a type line; Type.SYMBOL on
            // the next line names the enum of the same name.
            Type = type;
            // A symbol series without an explicit symbol gets a cross; a line series gets no
            // symbol line at all.
            if (type == Type.SYMBOL)
                Symbol = Symbol.CROSS;
            // Color defaults to BLACK through the parameter default, so every overload writes a
            // color line.
            Color = color;
        }


        public PlotData(double[] x, double[] y, string label, Type type, int thick = 0, Color color = Color.BLACK)
        {
            prop = new List<string>();
            data = new List<string>();

            int np = x.Length;

            data.Add("data={");
            for (int i = 0; i < np; i++)
            {
                data.Add(x[i] + "  " + y[i]);
            }
            data.Add("}");

            prop.Add("label=\"" + label + "\"");
            prop.Add("thick=" + thick);
            Type = type;
            if (type == Type.SYMBOL)
                Symbol = Symbol.CROSS;
            Color = color;
        }

        public PlotData(double[] x, double[] y, Type type, LineStyle style, int thick = 0, Color color = Color.BLACK)
        {
            prop = new List<string>();
            data = new List<string>();

            int np = x.Length;

            data.Add("data={");
            for (int i = 0; i < np; i++)
            {
                data.Add(x[i] + "  " + y[i]);
            }
            data.Add("}");

            prop.Add("thick=" + thick);
            Type = type;
            if (type == Type.SYMBOL)
                Symbol = Symbol.CROSS;
            // Style is added after type and symbol but before color, matching the order of the
            // label-taking overload below.
            Style = style;
            Color = color;
        }


        public PlotData(double[] x, double[] y, string label, Type type, LineStyle style, int thick = 0, Color color = Color.BLACK)
        {
            prop = new List<string>();
            data = new List<string>();

            int np = x.Length;

            data.Add("data={");
            for (int i = 0; i < np; i++)
            {
                data.Add(x[i] + "  " + y[i]);
            }
            data.Add("}");

            prop.Add("label=\"" + label + "\"");
            prop.Add("thick=" + thick);
            Type = type;
            if (type == Type.SYMBOL)
                Symbol = Symbol.CROSS;
            Style = style;
            Color = color;
        }

        public PlotData(double[] x, double[] y, Type type, Symbol symbol, int thick = 0, Color color = Color.BLACK)
        {
            prop = new List<string>();
            data = new List<string>();

            int np = x.Length;

            data.Add("data={");
            for (int i = 0; i < np; i++)
            {
                data.Add(x[i] + "  " + y[i]);
            }
            data.Add("}");

            prop.Add("thick=" + thick);
            Type = type;
            // Unlike the overloads above, the given symbol is written even when type is LINE.
            Symbol = symbol;            
            Color = color;
        }

        public PlotData(double[] x, double[] y, string label, Type type, Symbol symbol, int thick = 0, Color color = Color.BLACK)
        {
            prop = new List<string>();
            data = new List<string>();

            int np = x.Length;

            data.Add("data={");
            for (int i = 0; i < np; i++)
            {
                data.Add(x[i] + "  " + y[i]);
            }
            data.Add("}");

            prop.Add("label=\"" + label + "\"");
            prop.Add("thick=" + thick);
            Type = type;
            Symbol = symbol;
            Color = color;
        }

        public string Label
        {
            set { prop.Add("label=\"" + value + "\""); }
        }
        public int Thick
        {
            set { prop.Add("thick=" + value); }
        }
        /// <summary>
        /// An unlisted enum value falls back to line; the Style, Symbol and Color setters likewise
        /// fall back to solid, cross and black.
        /// </summary>
        public Type Type
        {
            set {
                string str;
                switch (value)
                {
                    case Type.LINE: str = "line"; break;
                    case Type.SYMBOL: str = "symbol"; break;
                    default: str = "line"; break;
                }
                prop.Add("type=" + str);
            }
        }
        public LineStyle Style
        {
            set {
                string str;
                switch (value)
                {
                    case LineStyle.SOLID: str = "solid"; break;
                    case LineStyle.DOTTED: str = "dotted"; break;
                    case LineStyle.DASHED: str = "dashed"; break;
                    case LineStyle.DASHDOTTED: str = "dashdotted"; break;
                    case LineStyle.DASHTRIPLEDOTTED: str = "dashtripledotted"; break;
                    case LineStyle.NOLINE: str = "noline"; break;
                    default: str = "solid"; break;
                }
                prop.Add("style=" + str);
            }
        }
        public Symbol Symbol
        {
            set {
                string str;
                switch (value)
                {
                    case Symbol.CROSS: str = "cross"; break;
                    case Symbol.DIAMOND: str = "diamond"; break;
                    case Symbol.SQUARE: str = "square"; break;
                    case Symbol.STAR: str = "star"; break;
                    case Symbol.TRIANGLE: str = "triangle"; break;
                    case Symbol.DOWNARROW: str = "downarrow"; break;
                    case Symbol.RIGHTARROW: str = "rightarrow"; break;
                    case Symbol.X: str = "x"; break;
                    case Symbol.LTRIANGLE: str = "ltriangle"; break;
                    default: str = "cross"; break;
                }
                prop.Add("symbol=" + str);
            }
        }
        public Color Color
        {
            set {
                string str;
                switch (value)
                {
                    case Color.BLACK: str = "black"; break;
                    case Color.BLUE: str = "blue"; break;
                    case Color.RED: str = "red"; break;
                    case Color.GREEN: str = "green"; break;
                    case Color.MAGENTA: str = "magenta"; break;
                    case Color.GRAY: str = "gray"; break;
                    case Color.ORANGE: str = "orange"; break;
                    case Color.YELLOW: str = "yellow"; break;
                    case Color.PINK: str = "pink"; break;
                    case Color.WHITE: str = "white"; break;
                    default: str = "black"; break;
                }
                prop.Add("color=" + str);
            }
        }
    }
}
