/*
 * Collects ray positions as points, each tagged with a value.
 */
using System.Collections.Generic;

namespace RayTracerDataModel
{
    public class ObjectProfile
    {
        private List<DifVector> points;
        int id;

        public ObjectProfile(int _id)
        {
            id = _id;
            points = new List<DifVector>();
        }

        public List<DifVector> Points
        {
            get
            {
                return points;
            }
        }

        public void AddRay(Ray r, double value = 1)
        {
            points.Add(r.Position);
            // The value goes into component 3 of the point just added and defaults to 1.
            points[points.Count - 1].S[3] = (Difvar)value;
        }
    }
}
