/*
 * Models one traced light ray as a serializable record of its path (vertex list, sub-ray list,
 * current direction, accumulated length, colour index) and supplies static helpers that randomize
 * ray directions. A ray is created either from a beam, which hands out its id, or forked from an
 * existing ray, in which case it starts at that ray's last vertex and inherits its direction,
 * length, colour and collision state. Direction randomization comes in three forms: uniform
 * sampling inside a cone around a vector, bounded rotations about two axes, and cone sampling
 * repeated until an Inventor ray hit test strikes a chosen occurrence. The static fields are
 * scratch storage that each helper call overwrites.
 */
using Inventor;
using ralneDex.FX64_InventorTypeWrapper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;

namespace ralneDex
{
    [Serializable]
    public class FX64_LightRay
    {
        #region Variables

        /// <summary>
        /// Stays -1 until a colour index is assigned or copied from a parent ray.
        /// </summary>
        private int _waveColor = -1;

        private List<double[]> _vertices = new List<double[]>();

        private List<FX64_SubRay> _subRays = new List<FX64_SubRay>();

        private int _initialSpectrumID = -1;

        /// <summary>
        /// Index into the parent ray's SubRays list of the sub-ray that was current when this ray
        /// was forked; -1 for rays created directly from a beam.
        /// </summary>
        private int _parentSubRayIndex = -1;

        private double _overallLength;

        private double[] _direction;

        private long _rayId;

        [XmlIgnore]
        private FX64_Beam _parent;

        private bool _isScatterRay;

        private bool _skipFullSimulation;

        [XmlIgnore]
        private FX64_LightRay _parentRay;

        private bool _phaseShifted;

        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless constructor for serialization; it leaves Parent null and RayId at 0
        /// because no beam is available to hand out an id.
        /// </summary>
        public FX64_LightRay()
        {
        }

        public FX64_LightRay(FX64_Beam parent)
        {
            _parent = parent;
            // Ids come from the owning beam's counter, which is why Equals pairs RayId with the
            // Parent reference.
            _rayId = Parent.GetNextRayId();
        }

        /// <summary>
        /// Forks a child ray from parentRay. The parent must have at least one vertex and a
        /// non-null Parent; its last vertex array and its direction array are shared by reference,
        /// not cloned.
        /// </summary>
        public FX64_LightRay(FX64_LightRay parentRay)
        {
            _parentRay = parentRay;
            // With three parent sub-rays this is 2; with none it is -1.
            _parentSubRayIndex = _parentRay.SubRays.Count - 1;
            _parent = parentRay.Parent;
            _rayId = parentRay.Parent.GetNextRayId();
            _waveColor = parentRay.WaveColorID;
            _vertices.Add(parentRay.Vertices[parentRay.Vertices.Count - 1]);
            _overallLength = parentRay.OverallLength;
            _direction = parentRay.Direction;
            _internalReflectionCount = parentRay.InternalReflectionCount;
            _lastCollision = parentRay.LastCollision;
        }

        #endregion

        #region Properties

        public bool PhaseShifted
        {
            get { return _phaseShifted; }
            set { _phaseShifted = value; }
        }

        public int ParentSubRayIndex
        {
            get { return _parentSubRayIndex; }
            set { _parentSubRayIndex = value; }
        }

        [XmlIgnore]
        public FX64_LightRay ParentRay
        {
            get { return _parentRay; }
            set { _parentRay = value; }
        }

        public List<FX64_SubRay> SubRays
        {
            get { return _subRays; }
            set { _subRays = value; }
        }

        public double[] Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public List<double[]> Vertices
        {
            get { return _vertices; }
            set { _vertices = value; }
        }

        public int WaveColorID
        {
            get { return _waveColor; }
            set { _waveColor = value; }
        }

        public int InitialSpectrumID
        {
            get { return _initialSpectrumID; }
            set { _initialSpectrumID = value; }
        }

        public bool IsScatterRay
        {
            get { return _isScatterRay; }
            set { _isScatterRay = value; }
        }

        public bool SkipFullSimulation
        {
            get { return _skipFullSimulation; }
            set { _skipFullSimulation = value; }
        }

        public double OverallLength
        {
            get { return _overallLength; }
            set { _overallLength = value; }
        }

        public long RayId
        {
            get { return _rayId; }
        }

        public FX64_ComponentOccurrence LastCollision
        {
            get { return _lastCollision; }
            set { _lastCollision = value; }
        }

        public int InternalReflectionCount
        {
            get { return _internalReflectionCount; }
            set { _internalReflectionCount = value; }
        }

        /// <summary>
        /// [NonSerialized] keeps collision state and the reflection counter out of binary
        /// serialization; a forked ray still inherits both through its constructor.
        /// </summary>
        [NonSerialized]
        private FX64_ComponentOccurrence _lastCollision = null;

        [NonSerialized]
        private int _internalReflectionCount;

        [XmlIgnore]
        public FX64_Beam Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public override string ToString()
        {
            return _rayId.ToString();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Two rays are equal when they belong to the same beam instance (reference comparison
            // through the object casts) and carry the same RayId; non-ray arguments fall back to
            // reference equality.
            if (obj is FX64_LightRay) { return ((object)((FX64_LightRay)obj).Parent == (object)this.Parent) && ((FX64_LightRay)obj).RayId == this.RayId; }
            return base.Equals(obj);
        }
        #endregion
        #region Public

        /// <summary>
        /// Replaces Direction with a new array rotated by random angles about VectorX and VectorY
        /// within the given degree bounds; Direction must already be set.
        /// </summary>
        public void RandomDirection(Vector VectorX, double DeviationX, Vector VectorY, double DeviationY)
        {
            _direction = RandomizeDirection(_direction, VectorX, DeviationX, VectorY, DeviationY);
        }
        #endregion

        #region "Static"

        private static Random RNG = null;

        internal static ObjectsEnumerator foundEntities;

        internal static Vector tv = null;

        internal static Inventor.Point p = null;

        internal static ObjectsEnumerator locationPoints;

        private static Matrix xRotationMatrix = null;

        private static Matrix yRotationMatrix = null;

        private static Matrix randomMatrix = null;

        private static Matrix zRotationMatrix = null;

        private static Vector CopyOfInput = null;

        private static double[] randomVector = new double[3];

        private static double[] xAxis = new double[3];

        private static double[] yAxis = new double[3];

        private static double[] zAxis = new double[3];

        // Added for faster calculation of new vectors (equivalent to 'createRandomVector')
        private static double cos_theta_max;
        private static double[] targetVector;
        private static double[] baseTransform;
        private static double randomR;
        private static double randomPhi;
        private static double cth;
        private static double sth;
        private static double cph;
        private static double sph;

        /// <summary>
        /// Samples a unit direction inside a cone of half-angle deviationAngle degrees around
        /// InputVector. Angles above 90 are lowered in steps of 90, so 100 becomes 10 and 180
        /// becomes 90.
        /// </summary>
        internal static double[] RandomizeDirection(double[] InputVector, double[] StartPoint, double deviationAngle)
        {
            // may not be reached by checks
            while (deviationAngle > 90) { deviationAngle -= 90; }

            // convert to radians
            double radians = ((deviationAngle) * Math.PI) / 180d;

            RNG = new Random();

            double[] tempResult = createRandomVector(InputVector, StartPoint, radians, RNG);

            // Rejection step: a sample whose angle to InputVector exceeds the cone half-angle is
            // drawn again until one fits.
            while (FX64_Math.AngleTo(InputVector, tempResult) > radians)
            {
                tempResult = createRandomVector(InputVector, StartPoint, radians, RNG);
            }
            return tempResult;
        }

        /// <summary>
        /// Perturbs InputVector by two random rotations, one about directionX and one about
        /// directionY, each bounded by its own degree limit after the same reduction in steps of
        /// 90; unlike the cone overload there is no rejection loop.
        /// </summary>
        internal static double[] RandomizeDirection(double[] InputVector, Vector directionX, double deviationAngleX, Vector directionY, double deviationAngleY)
        {
            while (deviationAngleX > 90) { deviationAngleX -= 90; }

            while (deviationAngleY > 90) { deviationAngleY -= 90; }

            double radiansX = ((deviationAngleX) * Math.PI) / 180d;
            double radiansY = ((deviationAngleY) * Math.PI) / 180d;

            RNG = new Random();

            double[] tempResult = createRandomVector(InputVector, directionX, radiansX, directionY, radiansY, RNG);

            return tempResult;
        }

        internal static double[] RandomizeDirection(double[] InputVector, double deviationAngle, ComponentOccurrence argScatterTargetOccurrence, double[] StartPoint)
        {
            double[] result = RandomizeDirection(InputVector, StartPoint, deviationAngle);

            //HitTest
            AssemblyComponentDefinition asmdef = null;
            try
            {
                // If the active document is not an assembly, the as-cast yields null and reading
                // ComponentDefinition throws; the catch leaves asmdef null and the cone sample is
                // returned without a hit test.
                asmdef = (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition;
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex, "RandomizeDirection");
                asmdef = null;
            }
            if (asmdef != null)
            {
                bool isHit = false;
                int break_counter = 0;
                // Each failed test draws a fresh cone sample. The counter rises after every test,
                // so on the 1001st test the method returns null whatever that test found; callers
                // must handle null.
                while (isHit == false)
                {
                    isHit = HitTest(argScatterTargetOccurrence, StartPoint, result, asmdef);
                    if (isHit == false)
                    {
                        result = RandomizeDirection(InputVector, StartPoint, deviationAngle);
                    }
                    break_counter += 1;
                    if (break_counter > 1000)
                    {
                        return null;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Casts a ray from StartPoint along the normalized testVector through the assembly and
        /// reports whether any hit face belongs to argScatterTargetOccurrence. The order of hits is
        /// not checked, so a target face anywhere along the ray counts. Any exception is logged and
        /// treated as a miss.
        /// </summary>
        internal static bool HitTest(ComponentOccurrence argScatterTargetOccurrence, double[] StartPoint, double[] testVector, AssemblyComponentDefinition asmDef)
        {
            try
            {
                tv = FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 0);
                tv.PutVectorData(testVector);

                p = FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);
                p.PutPointData(StartPoint);

                asmDef.FindUsingRay(p, tv.AsUnitVector(), 0, out foundEntities, out locationPoints);
                return foundEntities.OfType<FaceProxy>().Any(ent => ent.ContainingOccurrence.Equals(argScatterTargetOccurrence));
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex, "HitTest");
                return false;
            }
        }

        /// <summary>
        /// Each angle is drawn uniformly in [0, radians) and its sign flipped with probability
        /// about one half, giving a range of (-radians, radians). Both rotations pivot about the
        /// origin, so only the direction changes and the result keeps InputVector's length.
        /// </summary>
        private static double[] createRandomVector(double[] InputVector, Vector directionX, double radiansX, Vector directionY, double radiansY, Random myRandom)
        {
            //rotate around x and y
            var angleX = 0.0;
            var angleY = 0.0;

            //generates random rotation angle x
            angleX = radiansX * myRandom.NextDouble();
            if (myRandom.NextDouble() > 0.5) { angleX *= -1; }

            //calculate random rotation angle y
            angleY = radiansY * myRandom.NextDouble();
            if (myRandom.NextDouble() > 0.5) { angleY *= -1; }

            //create rotation matrix x
            xRotationMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            xRotationMatrix.SetToRotation(angleX, directionX, FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0));

            //create rotation matrix y
            yRotationMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            yRotationMatrix.SetToRotation(angleY, directionY, FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0));

            randomMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            randomMatrix.MultiplyBy(xRotationMatrix);
            randomMatrix.MultiplyBy(yRotationMatrix);

            CopyOfInput = FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 0);
            CopyOfInput.PutVectorData(InputVector);
            CopyOfInput.TransformBy(randomMatrix);

            double[] result = new double[3];
            CopyOfInput.GetVectorData(ref result);

            return result;
        }

        #region Alternate versions of methods

        /// <summary>
        /// Cone sampling in three steps: draw a unit vector inside the cap of half-angle radians
        /// about local +z, build a frame whose z axis is InputVector, then map the sample through
        /// that frame and normalize it.
        /// </summary>
        internal static double[] createRandomVector(double[] InputVector, double[] StartPoint, double radians, Random rng)
        {
            cos_theta_max = Math.Cos(radians);
            GetVectorIsotropic(ref cos_theta_max, ref rng, out targetVector);
            targetVector = FX64_Math.SetVectorLength(targetVector, 1);
            baseTransform = new double[16];
            GetTransformation(ref StartPoint, ref InputVector, ref baseTransform, ref rng);
            return FX64_Math.SetVectorLength(FX64_Math.TransformVector(targetVector, baseTransform), 1);           
        }

        /// <summary>
        /// cth is uniform between cos_thetaMax and 1, which makes the sample uniform over solid
        /// angle on the cap, and phi is uniform over a full turn. Example: cos_thetaMax = 0.5 (60°)
        /// and randomR = 0.5 give cth = 0.75 and sth ≈ 0.661. With cos_thetaMax = 1 every draw is
        /// (0, 0, 1).
        /// </summary>
        internal static void GetVectorIsotropic(ref double cos_thetaMax, ref Random rng, out double[] rayDirection)
        {
            randomR = rng.NextDouble();
            randomPhi = rng.NextDouble() * 2 * Math.PI;
            cth = cos_thetaMax * (1 - randomR) + randomR;
            sth = Math.Sqrt((1 - cth) * (1 + cth));

            cph = Math.Cos(randomPhi);
            sph = Math.Sin(randomPhi);
            rayDirection = new double[] { cph * sth, sph * sth, cth };
        }

        /// <summary>
        /// Fills a row-major 4×4 matrix whose first three columns are the frame axes and whose last
        /// column is point, so local +z maps onto vector. A random helper vector with components in
        /// [-0.5, 0.5) supplies the cross product that fixes the x axis.
        /// </summary>
        private static void GetTransformation(ref double[] point, ref double[] vector, ref double[] transformation, ref Random rng)
        {
            randomVector = new double[] { rng.NextDouble() - 0.5, rng.NextDouble() - 0.5, rng.NextDouble() - 0.5 };
            // A helper parallel to vector would give a zero cross product that cannot be
            // normalized, so it is redrawn.
            while (FX64_Math.VectorParallel(randomVector, vector, 2))
            {
                randomVector = new double[] { rng.NextDouble() - 0.5, rng.NextDouble() - 0.5, rng.NextDouble() - 0.5 };
            }
            xAxis = FX64_Math.SetVectorLength(FX64_Math.CrossProduct(randomVector, vector), 1);
            // yAxis is perpendicular to both xAxis and vector; because the azimuth in
            // GetVectorIsotropic is uniform, which way the x and y axes point does not change the
            // sampled distribution.
            yAxis = FX64_Math.SetVectorLength(FX64_Math.CrossProduct(xAxis, vector), 1);
            zAxis = FX64_Math.SetVectorLength(vector, 1);

            transformation = new double[] {xAxis[0], yAxis[0], zAxis[0], point[0],
                                           xAxis[1], yAxis[1], zAxis[1], point[1],
                                           xAxis[2], yAxis[2], zAxis[2], point[2],
                                           0, 0, 0, 1};
        }

        #endregion
        #endregion
    }
}
