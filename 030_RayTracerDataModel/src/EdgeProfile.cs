/*
 * Holds an ordered chain of edge segments and answers questions about it: whether neighbours meet
 * and the chain closes, a normal vector, the summed hit count and a flat array form. GetData turns
 * the segments into three parallel arrays so a consumer such as EdgeFill can test points without
 * segment objects. Segment order matters throughout, since IsClosed compares neighbours and
 * GetData indexes by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RayTracerDataModel
{
    [Serializable]
    public class EdgeProfile
    {
        /// <summary>
        /// Exposed directly by EdgeSegments, so callers can add or change segments without going
        /// through AddSegment.
        /// </summary>
        private List<EdgeSegment> edgeSegments;

        public EdgeProfile()
        {
            this.edgeSegments = new List<EdgeSegment>();
        }

        public EdgeProfile(int _numberSegments = -1)
        {
            this.edgeSegments = new List<EdgeSegment>();
        }

        public List<EdgeSegment> EdgeSegments
        {
            get
            {
                return this.edgeSegments;
            }
        }

        public int NumberSegments
        {
            get
            {
                return this.EdgeSegments.Count;
            }
        }

        /// <summary>
        /// Sum of each segment's MaxHits; an empty profile gives 0.
        /// </summary>
        public int MaxHits
        {
            get
            {
                return this.EdgeSegments.Sum(edge => edge.MaxHits);
            }
        }

        public void AddSegment(EdgeSegment edgeSegment)
        {
            this.EdgeSegments.Add(edgeSegment);
        }

        #region other functions

        /// <summary>
        /// XmlIgnore keeps this computed value out of XML serialization; it is recomputed from the
        /// segments on each read.
        /// </summary>
        [XmlIgnore]
        public bool IsClosed
        {
            get
            {
                // A single segment is never treated as closed, even one whose start and end
                // coincide.
                if (this.EdgeSegments.Count < 2)
                {
                    return false;
                }
                else
                {
                    // Neighbours may join in any orientation: one of the four endpoint pairings of
                    // segments i and i-1 has to coincide. E.g. a line from (0,0,0) to (1,0,0)
                    // followed by one from (2,0,0) to (1,0,0) passes because their end points
                    // match.
                    for (int i = 1; i < this.EdgeSegments.Count; i++)
                    {
                        if (!this.IsCoincident(this.EdgeSegments[i].GetFirstPoint(), this.EdgeSegments[i - 1].GetFirstPoint(), 1.0e-10) &&
                            !this.IsCoincident(this.EdgeSegments[i].GetFirstPoint(), this.EdgeSegments[i - 1].GetLastPoint(), 1.0e-10) &&
                            !this.IsCoincident(this.EdgeSegments[i].GetLastPoint(), this.EdgeSegments[i - 1].GetFirstPoint(), 1.0e-10) &&
                            !this.IsCoincident(this.EdgeSegments[i].GetLastPoint(), this.EdgeSegments[i - 1].GetLastPoint(), 1.0e-10))
                            return false;
                    }

                    // The chain is closed when the first and last segments also share an endpoint,
                    // again in any orientation.
                    if (this.IsCoincident(this.EdgeSegments[0].GetFirstPoint(), this.EdgeSegments[this.EdgeSegments.Count - 1].GetFirstPoint(), 1.0e-10) ||
                        this.IsCoincident(this.EdgeSegments[0].GetFirstPoint(), this.EdgeSegments[this.EdgeSegments.Count - 1].GetLastPoint(), 1.0e-10) ||
                        this.IsCoincident(this.EdgeSegments[0].GetLastPoint(), this.EdgeSegments[this.EdgeSegments.Count - 1].GetFirstPoint(), 1.0e-10) ||
                        this.IsCoincident(this.EdgeSegments[0].GetLastPoint(), this.EdgeSegments[this.EdgeSegments.Count - 1].GetLastPoint(), 1.0e-10))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Coincidence is checked per coordinate, not by distance: (0,0,0) and (1e-10,1e-10,0)
        /// count as equal.
        /// </summary>
        private bool IsCoincident(Vector p0, Vector p1, double precision = 1.0e-10)
        {
            if (Math.Abs(p0.X - p1.X) <= precision && Math.Abs(p0.Y - p1.Y) <= precision && Math.Abs(p0.Z - p1.Z) <= precision)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        [XmlIgnore]
        public Vector Normal
        {
            get
            {
                // No normal is returned for an empty profile or for one holding a single straight
                // line.
                if (this.edgeSegments == null || this.edgeSegments.Count == 0 || (this.edgeSegments.Count == 1 && this.edgeSegments[0] is Line3D))
                {
                    return null;
                }

                Vector normal = null;
                foreach (EdgeSegment edgeSegment in this.edgeSegments)
                {
                    switch (edgeSegment.SegmentType)
                    {
                        case EdgeSegment.EdgeSegmentTypesEnum.Line3D:
                            this.GetNormal((edgeSegment as Line3D).StartPoint, (edgeSegment as Line3D).EndPoint, out normal);
                            break;
                        case EdgeSegment.EdgeSegmentTypesEnum.CircleArc:
                            this.GetNormal((edgeSegment as CircleArc).StartPoint, (edgeSegment as CircleArc).EndPoint, out normal);
                            break;
                        case EdgeSegment.EdgeSegmentTypesEnum.EllipseArc:
                            this.GetNormal((edgeSegment as EllipseArc).StartPoint, (edgeSegment as EllipseArc).EndPoint, out normal);
                            break;
                        case EdgeSegment.EdgeSegmentTypesEnum.BezierPolynom:
                            this.GetNormal(edgeSegment.GetFirstPoint(), edgeSegment.GetLastPoint(), out normal);
                            break;
                        default:
                            break;
                    }
                    // The first segment giving a normal without NaN components wins; if every
                    // segment gives NaN components the getter throws.
                    if (!Double.IsNaN(normal.X) && !Double.IsNaN(normal.Y) && !Double.IsNaN(normal.Z))
                    {
                        return normal;
                    }
                }
                throw new Exception("normal calculation failed");
            }
        }

        /// <summary>
        /// Treats the start and end points as position vectors, so the result is perpendicular to
        /// both as seen from the origin.
        /// </summary>
        private void GetNormal(Vector p1, Vector p2, out Vector normal)
        {
            normal = Vector.Cross(p1, p2).Unit;
        }

        /// <summary>
        /// For each segment, in order, records the current length of the data list as its start
        /// index, then its type, then appends its numbers; e.g. segments giving 6 and 9 numbers
        /// yield Indices {0, 6} and a Data length of 15.
        /// </summary>
        public void GetData(out double[] Data, out int[] Indices, out int[] ObjectTypes)
        {
            List<double> data = new List<double>();
            List<int> indices = new List<int>();
            List<int> ObjectTypelist = new List<int>();

            foreach (EdgeSegment edge in this.EdgeSegments)
            {
                indices.Add(data.Count);
                ObjectTypelist.Add((Int32)edge.SegmentType);
                data.AddRange(edge.GetData());
            }

            Data = data.ToArray();
            Indices = indices.ToArray();
            ObjectTypes = ObjectTypelist.ToArray();
        }

        #endregion other functions
    }
}
