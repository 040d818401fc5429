/*
 * Wraps a list of PointProperty items and, on every Add, widens per-property minimum and maximum
 * values and a bounding box. GenerateDistribution first sizes an empty Distribution from that box
 * after mapping it through the plot transform's inverse, then AppendData maps each point the same
 * way and adds its first property value, optionally filtering by Z slice. Join merges another
 * container's window and items into this one. Format, ToString and PythonString render the items
 * as bracketed text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RTMath;

namespace RayTracerData
{
    #region Container

    public class PointPropertyContainer : IList<PointProperty>
    {
        #region Members

        private readonly IList<PointProperty> list = new List<PointProperty>();
        private Box extents; /**< We store data boundaries so we can plot all points */
        private double[] minValue; /**< Minimum value for each property contained */
        private double[] maxValue; /**< Maximum value for each property contained */
        private int propertiesCount;

        #endregion

        #region Constructors

        /// <summary>
        /// The ranges start inverted at 1e20 and -1e20, so the first added value replaces both
        /// bounds.
        /// </summary>
        public PointPropertyContainer(int _propertiesCount)
        {
            extents = new Box();
            propertiesCount = _propertiesCount;

            minValue = new Double[propertiesCount];
            maxValue = new Double[propertiesCount];

            for (int i = 0; i < propertiesCount; ++i)
            {
                minValue[i] = 1e20;
                maxValue[i] = -1e20;
            }
        }

        #endregion

        #region Getter/Setters

        public int PropertiesCount { get { return propertiesCount; } }
        #endregion

        #region Pointer methods

        public IEnumerator<PointProperty> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Add(PointProperty item)
        {
            this.Add(item, true);
        }


        /// <summary>
        /// Only Add updates the ranges and extents; Insert, the indexer setter, Remove and Clear
        /// leave them as they are. Join passes false because it merges the whole other box at once.
        /// </summary>
        public void Add(PointProperty item, bool setWindow)
        {
            list.Add(item);
            for (int i = 0; i < propertiesCount; ++i)
            {
                double tmp = item.PropertyValue(i);
                if (tmp > maxValue[i]) maxValue[i] = tmp;
                if (tmp < minValue[i]) minValue[i] = tmp;
            }
            if (setWindow)
                extents.Resize(item.Point);
        }

        /// <summary>
        /// With the default slice bounds 0 and -0, which compare equal, neither skip test in
        /// AppendData fires, so every point is plotted.
        /// </summary>
        public Distribution GenerateDistribution(PlotParams plotParams, int pixels, PointPropertyOutputFunctionType functionType = PointPropertyOutputFunctionType.Sum, double sliceMin = 0, double sliceMax = -0)
        {
            Distribution dis = GenerateDistributionEmpty(plotParams, pixels, functionType);

            AppendData(plotParams, sliceMin, sliceMax, ref dis);

            return dis;
        }

        public void AppendData(PlotParams plotParams, double sliceMin, double sliceMax, ref Distribution dis)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                var pp = list[i];
                // Each point goes through the plot transform's inverse, the same mapping
                // GenerateDistributionEmpty applies to the box, so points fall inside the
                // distribution's range.
                Vector v = plotParams.Af.ApplyTransformationInverse(pp.Point, true);
                DifVector p = new DifVector(v);
                // A normal slice, sliceMax greater than sliceMin, keeps Z within the bounds; a
                // reversed one skips Z strictly between them, e.g. sliceMin 5, sliceMax 2 skips Z
                // 3 but keeps Z 1 and 6.
                if (sliceMax > sliceMin && (v.Z < sliceMin || v.Z > sliceMax))
                {
                    //Skip point
                }
                else if (sliceMax < sliceMin && (v.Z > sliceMax && v.Z < sliceMin))
                {
                    //Skip point
                }
                else //Place in distribution
                    dis.Add(p, pp.PropertyValues[0], true);
            }
        }

        public Distribution GenerateDistributionEmpty(PlotParams plotParams, int pixels, PointPropertyOutputFunctionType functionType = PointPropertyOutputFunctionType.Sum)
        {
            //Get extents, turned with the points (all eight corners)
            Box box = new Box(extents);
            // The inverse matrix is passed first and the forward second, so the box takes the same
            // inverse mapping as the points.
            box.Transform(new Affine(plotParams.Af.MatrixInverse, plotParams.Af.MatrixForward));
            Point min = new Point(box.MinExtents.X, box.MinExtents.Y);
            Point max = new Point(box.MaxExtents.X, box.MaxExtents.Y);

            // The vertical pixel count keeps the box's aspect ratio: 100 pixels over X 0..10 and Y
            // 0..5 gives 100 by 50.
            Point Npixels = new Point(pixels, pixels * (max.Y - min.Y) / (max.X - min.X));
            return new Distribution(Npixels, min, max, functionType);
        }

        #endregion

        #region IList<T> Implementation
        public void Clear()
        {
            list.Clear();
        }

        public bool Contains(PointProperty item)
        {
            return list.Contains(item);
        }

        public void CopyTo(PointProperty[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public bool Remove(PointProperty item)
        {
            return list.Remove(item);
        }

        public int Count { get { return list.Count; } }
        public bool IsReadOnly { get { return list.IsReadOnly; } }

        public int IndexOf(PointProperty item)
        {
            return list.IndexOf(item);
        }

        public void Insert(int index, PointProperty item)
        {
            list.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
        }

        public PointProperty this[int index] { get { return list[index]; } set { list[index] = value; } }

        #endregion

        public Box Extents { get { return extents; } }
        public void SetWindow(Box _extents)
        {
            extents = new Box(_extents);
        }
        public void ResizeWindow(Box _extents)
        {
            extents = extents + new Box(_extents);
        }


        /// <summary>
        /// Mutates and returns this container for chaining; the other container's items are added
        /// by reference.
        /// </summary>
        public PointPropertyContainer Join(PointPropertyContainer a)
        {
            ResizeWindow(a.extents);
            for (int i = 0; i < a.Count; ++i)
                Add(a[i], false);
            return this;
        }

        #region IO
        public static string GetPythonFormat() { return "[{0}]"; }
        public static string GetPythonSeparator() { return ", "; }
        /// <summary>
        /// A null or empty name returns just the bracketed list; otherwise it becomes "name =
        /// [...]".
        /// </summary>
        public string PythonString(string varname = "")
        {
            if(varname==null || varname=="")
                return Format(GetPythonFormat(), GetPythonSeparator(), PointProperty.GetPythonFormat(), Vector.GetPythonFormat());
            else
                return varname + " = " + Format(GetPythonFormat(), GetPythonSeparator(), PointProperty.GetPythonFormat(), Vector.GetPythonFormat());
        }

        public static string GetDefaultFormat() { return "[{0}]"; }
        public static string GetDefaultSeparator() 
        { 
            // Newline plus a space lines each item up under the first one, just after the opening
            // bracket.
            return "\n "; 
        }
        /// <summary>
        /// Separators go only between items, so two items with ", " give "[a, b]" and an empty
        /// container gives "[]".
        /// </summary>
        public string Format(string format, string separator, string ppFormat, string vecFormat)

        {
            string str = "";
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count - 1; ++i)
                    str += list[i].Format(ppFormat, vecFormat) + separator;
                str += list[list.Count - 1].Format(ppFormat, vecFormat);
            }
            return string.Format(format, str);
        }
        public override String ToString()
        {
            return Format(GetDefaultFormat(), GetDefaultSeparator(), PointProperty.GetDefaultFormat(), Vector.GetDefaultFormat());
        }
        #endregion
    }
    #endregion
}
