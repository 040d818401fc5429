using System;

namespace GeometryDefinitions
{
    [Serializable]
    public class Coating
    {
        public enum CoatingTypeEnum
        {
            Constant,
            Bare
        }

        public enum PropagationMechanismEnum
        {
            MONTECARLO_NO_ABSORPTION,
            MONTECARLO_WITH_ABSORPTION,
            SPLITTING,
            SPLITTING_TRANS,
            REFLECTION,
            TRANSMISSION,
            UNDEFINED,
            TRANSPARENT
        }


        private double _r = 0;
        private double _t = 0;
        private CoatingTypeEnum _type = CoatingTypeEnum.Constant;
        private PropagationMechanismEnum _propagationMechanism = PropagationMechanismEnum.UNDEFINED;

        public Coating()
        {

        }

        public double R { get { return _r; } set { _r = value; } }
        public double T { get { return _t; } set { _t = value; } }
        public CoatingTypeEnum Type { get { return _type; } set { _type = value; } }
        public PropagationMechanismEnum PropagationMechanism { get { return _propagationMechanism; } set { _propagationMechanism = value; } }

    }
}
