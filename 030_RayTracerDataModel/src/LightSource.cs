using System;
using System.Collections.Generic;
using System.Linq;

namespace RayTracerDataModel
{
    public abstract class LightSource : SimulationEntity
    {
        protected int id;
        protected int mediumId;
        protected Affine transformation;
        protected bool directionSign;
        protected DifVector sourcePosition;
        protected int generatedRays;

        public int Id
        {
            get { return id; }
        }

        public Affine Transformation
        {
            get { return transformation; }
        }

        public DifVector SourcePosition
        {
            get { return sourcePosition; }
            set { sourcePosition = value; }
        }

        public LightSource(Affine _transformation, bool _directionSign = true)
	    {
	        id = -1;
	        transformation = _transformation;
	        mediumId = 0;
	        directionSign = _directionSign;
	        sourcePosition = new DifVector();
	        generatedRays = 0;
	    }

        public abstract int NRays { get; }
	    public abstract Ray RayFirst();
	    public abstract Ray RayNext();
	    public abstract bool RayIsLast();
	    public abstract int GenerateRays(ref List<Ray> outputRays, int maxCount = 0);
	    public abstract int GenerateRays(ref List<Ray> outputRays, int start, int n);
	
        /// <summary>
        /// Order matters: the transformation is applied first and sourcePosition added afterwards,
        /// so the offset is in parent coordinates and is not rotated.
        /// </summary>
        public Ray ModifyRay(Ray inputRay)
	    {
            // Reassigns the parameter; whether the stored ray changes depends on Ray being a class
            // or struct.
            inputRay = inputRay.TransformForward(transformation);
		    inputRay.MediumId = mediumId;
            inputRay.SourceId = id;
		    inputRay.Position = inputRay.Position + sourcePosition;
            return inputRay;
	    }

        /// <summary>
        /// Put the whole display to given medium.
        /// </summary>
        /// <param name="_medium"></param>
        public void Immerse(Medium _medium)
        {
            mediumId = _medium.Id;
        }

        /// <summary>
        /// Expected to be called from ActiveSystem.
        /// </summary>
        /// <param name="_id"></param>
        public void SetId(int _id)
        {
            id = _id;
        }

        public void Reset()
        {
            generatedRays = 0;
        }

        /// <summary>
        /// Complete initialization.
        /// </summary>
        public void Initialize(int _id)
        {
            id = _id;
        }

        /// <summary>
        /// Logical switch.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            return id >= 0;
        }
    }

    /// <summary>
    /// Light source created from list of rays.
    /// </summary>
    public class LightSourceRayList : LightSource
    {
        private List<Ray> rays;

        /// <summary>
        /// General constructor.
        /// </summary>
        /// <param name="_transformation">From local to parent coordinates.</param>
        /// <param name="_rays">Initial list of rays.</param>
        /// <param name="_directionSign">True propagate in +v direction. (False)</param>
        public LightSourceRayList(Affine _transformation, List<Ray> _rays, bool _directionSign = true) : base(_transformation, _directionSign)
        {
            rays = new List<Ray>();
            // Copies the list, so later changes to the caller's list do not change the source; the
            // Ray elements themselves are shared if Ray is a reference type.
            for (int i = 0; i < _rays.Count; i++)
            {
                rays.Add(_rays[i]);
            }
        }

        /// <summary>
        /// Simplified constructor with direction sign +1.
        /// </summary>
        /// <param name="_rays"></param>
        public LightSourceRayList(List<Ray> _rays)
            : this(new Affine(), _rays, true)
        {
        }

        /// <summary>
        /// Available number of rays.
        /// </summary>
        public override int NRays
        {
            get
            {
                return rays.Count;
            }
        }

        public override Ray RayFirst()
        {
	        Ray lr = ModifyRay(rays[0]);
            // Sets the counter to 1, so the next RayNext returns the second ray. An empty list
            // throws ArgumentOutOfRangeException here.
            generatedRays = 1;
	        return lr;
        }

        public override Ray RayNext()
        {
	        if (generatedRays >= rays.Count)
		        throw(new IndexOutOfRangeException("too many rays"));

            return ModifyRay(rays[generatedRays++]);
        }

        public override bool RayIsLast()
        {
            return (generatedRays >= rays.Count);
        }

        public override int GenerateRays(ref List<Ray> outputRays, int maxCount = 0)
        {
            // maxCount of zero or below means no limit; for example Count 10 with maxCount 4 adds
            // rays 0 to 3.
            for (int i = 0; ((i < rays.Count) && ((maxCount <= 0) || (i < Math.Min(rays.Count, maxCount)))); i++)
            {
		        outputRays.Add(ModifyRay(rays[i]));
            }
            // Returns the total size of outputRays, including rays already in it, not the number
            // added here.
            return outputRays.Count;
        }

        public override int GenerateRays(ref List<Ray> outputRays, int start, int n)
        {
            // Adds at most n rays starting at start, stopping at the end of the list; a start at
            // or past Count adds nothing.
            for (int i = start; ((i < rays.Count) && ((i - start) < n)); i++)
		        outputRays.Add(ModifyRay(rays[i]));
	        return outputRays.Count;
        }
    }

    /// <summary>
    /// Light source with a single wavelength.
    /// </summary>
    public abstract class LightSourceMonochromatic : LightSource
    {
        protected double wavelength;


        /// <summary>
        /// General constructor.
        /// </summary>
        /// <param name="_transformation">From local to parent coordinates.</param>
        /// <param name="_directionSign">True propagate in +v direction. (False)</param>
        public LightSourceMonochromatic(Affine _transformation, double _wavelength, bool _directionSign = true)
            : base(_transformation, _directionSign)
        {
            wavelength = _wavelength;
        }
    }


}
