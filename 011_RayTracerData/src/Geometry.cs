/*
 * Base for every traceable shape: it holds an affine transformation that rays are inverted through
 * to reach local space, plus a cached world-space bounding box. Each transform method updates the
 * affine and then rebuilds the box through GetLocalBox. That method asks the subclass for its
 * local extents, pads them and maps them with the transformation. The box must be rebuilt after
 * any change to the affine, or box tests use stale bounds. An id field records which owner has
 * claimed the shape.
 */
using System;
using RTMath;

namespace RayTracerData
{
    public abstract class Geometry : Transformation
    {
        protected Affine transformation;
        protected Box localBox;
        protected int id;
        protected int referencedTimes;
        protected int groupId;

        public Geometry()
        {
            transformation = new Affine();
            localBox = new Box();
            id = -1;
            groupId = -1;
        }

        public Affine Transformation
        {
            get { return new Affine(transformation); }
        }

        public Box LocalBox
        {
            get { return localBox; }
        }

        public virtual Int32 MaxHits
        {
            // The default is -1 unless a subclass gives a fixed count, as EdgeFill returns 1.
            get { return -1; }
        }

        public virtual bool IsLocalboxHit(Ray originalRay, Vector inversedDirection)
        {
            // The test runs in world space against the cached box, so the ray is not transformed
            // here.
            return localBox.IsHit(originalRay.Position, originalRay.Direction, inversedDirection);
        }

        public Box GetLocalBox()
        {
            Box lb = GetLocalExtents();
            // The padding is applied to the local extents, before the transformation maps them.
            lb.ResizeByEPS();
            lb.Transform(transformation);
            return lb;
        }

        public int Id
        {
            get { return id; }
        }

        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }

        public int AddReference(int _id = -1)
        {
            // The first non-negative id claims the shape, and later calls return that id
            // unchanged. From -1, AddReference(5) gives 5, and a following AddReference(7) still
            // gives 5. With no id and a negative argument the result is -1.
            if (id < 0 && _id < 0)
                return -1;
            else
                if (id < 0)
                {
                    id = _id;
                    return id;
                }
                else
                    return id;
        }

        public int RemoveReference(int _id)
        {
            // Only the current owner's id releases the shape; any other id leaves it as is. The
            // return is the id after the call.
            if (id == _id)
                id = -1;
            return id;
        }

        public static int SizeOf()
        {
            return Affine.SizeOf() + Box.SizeOf() + 8;
        }

        public virtual int Copy(ref Geometry to)
        {
            // Copies only the transformation and the box into an existing target, leaving its id
            // and groupId as they were. The return is SizeOf() less 8.
            to.transformation.Set(this.transformation);
            to.localBox.Set(this.localBox);
            return SizeOf() - 8;
        }

        public abstract Box GetLocalExtents();

        public abstract string ASAPString();

        public void Transform(Affine by)
        {
            // Every transform method below repeats these two steps: update the affine, then
            // rebuild localBox from it.
            transformation.Transform(by);
            localBox = GetLocalBox();
        }

        public void Transform(Affine by, Affine ext)
        {
            transformation.Transform(by, ext);
            localBox = GetLocalBox();
        }

        public void Transform(Matrix _m, Matrix _mi)
        {
            transformation.Transform(_m, _mi);
            localBox = GetLocalBox();
        }

        public void Transform(Matrix _m, Matrix _mi, Affine ext)
        {
            transformation.Transform(_m, _mi, ext);
            localBox = GetLocalBox();
        }

        public void Shift(Vector by)
        {
            transformation.Shift(by);
            localBox = GetLocalBox();
        }

        public void Shift(Vector by, Affine ext)
        {
            transformation.Shift(by, ext);
            localBox = GetLocalBox();
        }

        public void ShiftTo(Vector to)
        {
            transformation.ShiftTo(to);
            localBox = GetLocalBox();
        }

        public void ShiftTo(Vector to, Affine ext)
        {
            transformation.ShiftTo(to, ext);
            localBox = GetLocalBox();
        }

        public void RotateX(Double angle)
        {
            transformation.RotateX(angle);
            localBox = GetLocalBox();
        }

        public void RotateX(Double angle, Affine ext)
        {
            transformation.RotateX(angle, ext);
            localBox = GetLocalBox();
        }

        public void RotateX(Double angle, Vector pointAbout)
        {
            transformation.RotateX(angle, pointAbout);
            localBox = GetLocalBox();
        }

        public void RotateY(Double angle)
        {
            transformation.RotateY(angle);
            localBox = GetLocalBox();
        }

        public void RotateY(Double angle, Affine ext)
        {
            transformation.RotateY(angle, ext);
            localBox = GetLocalBox();
        }

        public void RotateY(Double angle, Vector pointAbout)
        {
            transformation.RotateY(angle, pointAbout);
            localBox = GetLocalBox();
        }

        public void RotateZ(Double angle)
        {
            transformation.RotateZ(angle);
            localBox = GetLocalBox();
        }

        public void RotateZ(Double angle, Affine ext)
        {
            transformation.RotateZ(angle, ext);
            localBox = GetLocalBox();
        }

        public void RotateZ(Double angle, Vector pointAbout)
        {
            transformation.RotateZ(angle, pointAbout);
            localBox = GetLocalBox();
        }

        public void RotateVector(Double angle, Vector vectorAbout)
        {
            transformation.RotateVector(angle, vectorAbout);
            localBox = GetLocalBox();
        }

        public void RotateVector(Double angle, Vector vectorAbout, Affine ext)
        {
            transformation.RotateVector(angle, vectorAbout, ext);
            localBox = GetLocalBox();
        }
        
        public void RotateVector(Double angle, Vector vectorAbout, Vector pointAbout)
        {
            transformation.RotateVector(angle, vectorAbout, pointAbout);
            localBox = GetLocalBox();
        }

        public void Scale(Double by)
        {
            // A uniform factor becomes the same value on all three axes, so 2 gives (2, 2, 2).
            Scale(new Vector(by, by, by));
        }

        public void Scale(Double by, Affine ext)
        {
            Scale(new Vector(by, by, by), ext);
        }

        public void Scale(Vector by)
        {
            transformation.Scale(by);
            localBox = GetLocalBox();
        }

        public void Scale(Vector by, Affine ext)
        {
            transformation.Scale(by, ext);
            localBox = GetLocalBox();
        }
        

        public void Skew(Vector by)
        {
            transformation.Skew(by);
            localBox = GetLocalBox();
        }

        public void Skew(Vector by, Affine ext)
        {
            transformation.Skew(by, ext);
            localBox = GetLocalBox();
        }
        

        public virtual bool IsLocalboxHit(DifRay transformedRay, Vector inversedDirection)
        {
            // Accepts every ray unless a subclass overrides it.
            return true;
        }
    }
}
