/*
 * Builds the text for one plotted series as two lists. prop holds option lines such as label,
 * thick, type, symbol, style and color. data holds the line data={, one x  y line per point, and a
 * closing }. Plot.AttachData writes prop first, then data. The setters only append lines and never
 * replace them, so a later assignment adds a second line for the same key. Numbers are formatted
 * in the current culture here, and Plot.AttachData later turns commas into dots.
 */
using System;
using System.Collections.Generic;

namespace RayTracerData
{
    public class PlotData
    {
        /// <summary>
        /// Public and mutable, so callers can add raw lines; these are written unchanged apart from
        /// the comma replacement.
        /// </summary>
        public List<string> prop;
        public List<string> data;

        /// <summary>
        /// Starts with empty lists, so no data block is written, unlike every other constructor.
        /// </summary>
        public PlotData()
        {
            this.prop = new List<string>();
            this.data = new List<string>();
        }

        /// <summary>
        /// The point count comes from x alone. y must be at least as long or indexing throws
        /// IndexOutOfRangeException, and any extra y values are ignored.
        /// </summary>
        public PlotData(double[] x, double[] y)
        {
            this.prop = new List<string>();
            this.data = new List<string>();
            int l = x.Length;
            data.Add("data={");
            for (int i = 0; i < l; i++)
            {
                // Two spaces separate x and y. For 1.5 and 2.0 the line is 1.5  2, because the
                // default double format drops a trailing .0.
                this.data.Add(x[i] + "  " + y[i]);
            }
            this.data.Add("}");
        }

        /// <summary>
        /// Option lines come out in the order thick, type, symbol (only if the type is SYMBOL),
        /// color. Example: Type.SYMBOL, thick 2 and Color.RED give thick=2, type=symbol,
        /// symbol=cross, color=red.
        /// </summary>
        public PlotData(double[] x, double[] y,
                 RayTracerData.Type type, int thick = 0,
                 Color color = Color.BLACK)
        {
            this.prop = new List<string>();
            this.data = new List<string>();

            int l = x.Length;
            data.Add("data={");
            for (int i = 0; i < l; i++)
            {
                this.data.Add(x[i] + "  " + y[i]);
            }
            this.data.Add("}");
            this.prop.Add("thick=" + thick);
            // Type here is RayTracerData.Type rather than System.Type, because the enclosing
            // namespace is searched before using imports. The assignment goes through the setter,
            // which appends a line.
            this.Type = type;
            // A symbol series given no explicit symbol gets cross, so the output names a symbol
            // for that type.
            if (type == RayTracerData.Type.SYMBOL)
                this.Symbol = Symbol.CROSS;
            this.Color = color;
        }

        /// <summary>
        /// Same as the previous constructor, with the label line written first.
        /// </summary>
        public PlotData(double[] x, double[] y,
                 String label, RayTracerData.Type type, int thick = 0,
                 Color color = Color.BLACK)
        {
            this.prop = new List<string>();
            this.data = new List<string>();

            int l = x.Length;
            data.Add("data={");
            for (int i = 0; i < l; i++)
            {
                this.data.Add(x[i] + "  " + y[i]);
            }
            this.data.Add("}");
            this.prop.Add("label=\"" + label + "\"");
            this.prop.Add("thick=" + thick);
            this.Type = type;
            if (type == RayTracerData.Type.SYMBOL)
                this.Symbol = Symbol.CROSS;
            this.Color = color;
        }

        /// <summary>
        /// The style line comes after the type and optional symbol lines and before the color line.
        /// </summary>
        public PlotData(double[] x, double[] y,
                 Type type, LineStyle style, int thick = 0,
                 Color color = Color.BLACK)
        {
            this.prop = new List<string>();
            this.data = new List<string>();

            int l = x.Length;
            data.Add("data={");
            for (int i = 0; i < l; i++)
            {
                this.data.Add(x[i] + "  " + y[i]);
            }
            this.data.Add("}");
            this.prop.Add("thick=" + thick);
            this.Type = type;
            if (type == RayTracerData.Type.SYMBOL)
                this.Symbol = Symbol.CROSS;
            this.Style = style;
            this.Color = color;
        }

        public PlotData(double[] x, double[] y,
                 String label, RayTracerData.Type type,
                 LineStyle style, int thick = 0,
                 Color color = Color.BLACK)
        {
            this.prop = new List<string>();
            this.data = new List<string>();

            int l = x.Length;
            data.Add("data={");
            for (int i = 0; i < l; i++)
            {
                this.data.Add(x[i] + "  " + y[i]);
            }
            data.Add("}");
            this.prop.Add("label=\"" + label + "\"");
            this.prop.Add("thick=" + thick);
            this.Type = type;
            if (type == RayTracerData.Type.SYMBOL)
                this.Symbol = Symbol.CROSS;
            this.Style = style;
            this.Color = color;
        }

        /// <summary>
        /// The given symbol is written even for a LINE series, and no default cross is added.
        /// </summary>
        public PlotData(double[] x, double[] y,
                 Type type, Symbol symbol, int thick = 0,
                 Color color = Color.BLACK)
        {
            this.prop = new List<string>();
            this.data = new List<string>();

            int l = x.Length;
            data.Add("data={");
            for (int i = 0; i < l; i++)
            {
                this.data.Add(x[i] + "  " + y[i]);
            }
            this.data.Add("}");
            this.prop.Add("thick=" + thick);
            this.Type = type;
            this.Symbol = symbol;
            this.Color = color;
        }

        public PlotData(double[] x, double[] y,
                 String label, Type type, Symbol symbol, int thick = 0,
                 Color color = Color.BLACK)
        {
            this.prop = new List<string>();
            this.data = new List<string>();

            int l = x.Length;
            data.Add("data={");
            for (int i = 0; i < l; i++)
            {
                this.data.Add(x[i] + "  " + y[i]);
            }
            data.Add("}");
            this.prop.Add("label=\"" + label + "\"");
            this.prop.Add("thick=" + thick);
            this.Type = type;
            this.Symbol = symbol;
            this.Color = color;
        }

        /// <summary>
        /// Each assignment appends a line; none of these properties has a getter.
        /// </summary>
        public string Label
        {
            set
            {
                this.prop.Add("label=\"" + value + "\"");
            }
        }


        public int Thick
        {
            set
            {
                this.prop.Add("thick=" + value);
            }
        }

        public Type Type
        {
            set
            {
                string s;
                // Values with no case, such as a number cast to the enum, fall back to line.
                // Style, Symbol and Color below fall back in the same way to solid, cross and
                // black.
                switch (value)
                {
                    case RayTracerData.Type.LINE:
                        s = "line";
                        break;
                    case RayTracerData.Type.SYMBOL:
                        s = "symbol";
                        break;
                    default:
                        s = "line";
                        break;
                }
                this.prop.Add("type=" + s);
            }
        }

        public LineStyle Style
        {
            set
            {
                string s;
                switch (value)
                {
                    case LineStyle.SOLID:
                        s = "solid";
                        break;
                    case LineStyle.DOTTED:
                        s = "dotted";
                        break;
                    case LineStyle.DASHED:
                        s = "dashed";
                        break;
                    case LineStyle.DASHDOTTED:
                        s = "dashdotted";
                        break;
                    case LineStyle.DASHTRIPLEDOTTED:
                        s = "dashtripledotted";
                        break;
                    case LineStyle.NOLINE:
                        s = "noline";
                        break;
                    default:
                        s = "solid";
                        break;
                }
                this.prop.Add("style=" + s);
            }
        }

        public Symbol Symbol
        {
            set
            {
                string s;
                switch (value)
                {
                    case Symbol.CROSS:
                        s = "cross";
                        break;
                    case Symbol.DIAMOND:
                        s = "diamond";
                        break;
                    case Symbol.SQUARE:
                        s = "square";
                        break;
                    case Symbol.STAR:
                        s = "star";
                        break;
                    case Symbol.TRIANGLE:
                        s = "triangle";
                        break;
                    case Symbol.DOWNARROW:
                        s = "downarrow";
                        break;
                    case Symbol.RIGHTARROW:
                        s = "rightarrow";
                        break;
                    case Symbol.X:
                        s = "x";
                        break;
                    case Symbol.LTRIANGLE:
                        s = "ltriangle";
                        break;
                    default:
                        s = "cross";
                        break;
                }
                this.prop.Add("symbol=" + s);
            }
        }

        public Color Color
        {
            set
            {
                string s;
                switch (value)
                {
                    case Color.BLACK:
                        s = "black";
                        break;
                    case Color.BLUE:
                        s = "blue";
                        break;
                    case Color.RED:
                        s = "red";
                        break;
                    case Color.GREEN:
                        s = "green";
                        break;
                    case Color.MAGENTA:
                        s = "magenta";
                        break;
                    case Color.GRAY:
                        s = "gray";
                        break;
                    case Color.ORANGE:
                        s = "orange";
                        break;
                    case Color.YELLOW:
                        s = "yellow";
                        break;
                    case Color.PINK:
                        s = "pink";
                        break;
                    case Color.WHITE:
                        s = "white";
                        break;
                    default:
                        s = "black";
                        break;
                }
                this.prop.Add("color=" + s);
            }
        }
    }
}
