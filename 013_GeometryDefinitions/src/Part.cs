/*
 * A part is one node of the assembly tree: a name, a transformation array and two lists,
 * parametric Features and individual Faces. The source and detector checks in Assembly read only
 * Faces. Every member defaults to an empty value rather than null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GeometryDefinitions
{
    [Serializable()]
    public class Part
    {
        private string _name = "";
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private double[] _transformation = new double[0];
        public double[] Transformation
        {
            get { return _transformation; }
            set { _transformation = value; }
        }

        private List<Feature> _features = new List<Feature>();
        public List<Feature> Features
        {
            get { return _features; }
            set { _features = value; }
        }

        private List<Face> _faces = new List<Face>();
        public List<Face> Faces
        {
            get { return _faces; }
            set { _faces = value; }
        }

    }



}
