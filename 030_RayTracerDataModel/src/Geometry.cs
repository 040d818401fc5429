namespace RayTracerDataModel {
    /// <summary>
    /// Base for placed geometry: a derived class supplies its untransformed extents, and localBox
    /// holds those extents carried through the current transformation.
    /// </summary>
    public abstract class Geometry : ITransform {
        protected Affine transformation;
        // Local and Transformed Extents
        protected Box localBox;
        public abstract Box GetLocalExtents();

        /// <summary>
        /// The identity-placed default box stays as constructed until a transform method rebuilds
        /// it; derived constructors may assign it directly instead.
        /// </summary>
        public Geometry() {
            transformation = new Affine();
            localBox = new Box();
        }

        // Transformation methods
        public Affine Transformation {
            get { return transformation; }
            // The setter rebuilds localBox from local extents and maps it through the new affine,
            // as the transform methods do.
            set {
                transformation = value;
                localBox = GetLocalBox();
                localBox.Transform(transformation);
            }
        }

        // Smallest Box containing this object
        // This Vector is in the global system
        // set method not allowed.
        public Box LocalBox {
            get { return localBox; }
        }

        // The maximum amount of intersections
        // Is either 1, 2
        // for a surface, 1 - 4
        // or infinite (beziervolume, triangle, etc)
        // -1 is mood for infinitely many
        public virtual int MaxHits { get { return -1; } }

        // Check the Intersection of transformedRay with the localBox local Smallest Box
        public virtual bool IsLocalboxHit(Ray transformedRay, Vector inversedDirection) {
            // Default accepts every ray, so derived classes without a box test are always run
            // through the full intersector.
            return true;
        }

        // GeometryLocalBox and rotationally transformed LocalBox
        protected Box GetLocalBox() {
            // Extents are rebuilt from the untransformed shape each time, so repeated transforms
            // never compound box growth.
            Box geo = GetLocalExtents();
            // make sure geo has no zero sizes
            geo.ResizeByEPS();
            return geo;
        }

        // clip local_box by given factor
        public void LocalBoxClip(Box box) {
            // Multiplying narrows the current box; the next transform method replaces it with a
            // fresh box from GetLocalBox, dropping this clip.
            localBox *= box;
        }

        // Method only acting on the the transformation Affine
        // by applies the transformation described by 'by'
        // to the present transformation of '(*this)'
        public void Transform(Affine by) {
            // Order matters: the affine is updated first, then the box is rebuilt from local
            // extents and mapped through the new affine. Every transform method below repeats this
            // three-step pattern.
            transformation.Transform(by);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Method only acting on the the transformation Affine
        // by applies the transformation described by 'by'
        // to the present transformation of '(*this)'.
        // The transformation is first conjugated by ext
        // ext must be an affine transformation e.g scale 2.0
        // This is better seen in:
        // 'geo.transform(Affine.scale(1.0), Affine.scale(2.0))'
        // scaling a surface twice along the x-axis than the y-axis
        public void Transform(Affine by, Affine ext) {
            transformation.Transform(by, ext);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Only acts on affine::p
        // shifts the position of the surface but does not rotate about that 'point'
        // can be thought as a translation
        public void Shift(Vector by) {
            transformation.Shift(by);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // shifts the position of the surface but does not rotate about that 'point'
        // can be thought as a translation
        // ext is the 'external' transformation to be conjugated with on the shift
        public void Shift(Vector by, Affine ext) {
            transformation.Shift(by, ext);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Only rotations about the 'point' at which the object is by the angle 'angle' about the x-axis
        public void RotateX(double angle) {
            transformation.RotateX(angle);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }
        // Only rotations about the 'point' at which the object is by the angle 'angle' about the x-axis
        // this is external rotation about the external point of the conjugation returned by.TranslationAffine()
        // and the internal translation is returned by ext.InternalTransformation()
        public void RotateX(double angle, Affine ext) {
            transformation.RotateX(angle, ext);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }
        // Only rotations about the given point by the angle 'angle' about the x-axis
        public void RotateX(double angle, Vector pointAbout) {
            transformation.RotateX(angle, pointAbout);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }
        // Only rotations about the 'point' at which the object is by the angle 'angle' about the y-axis
        public void RotateY(double angle) {
            transformation.RotateY(angle);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Only rotations about the 'point' at which the object is by the angle 'angle' about the y-axis
        // this is external rotation about the external point of the conjugation returned by.TranslationAffine()
        // and the internal translation is returned by ext.InternalTransformation()
        public void RotateY(double angle, Affine ext) {
            transformation.RotateY(angle, ext);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Only rotations about the given point by the angle 'angle' about the y-axis
        public void RotateY(double angle, Vector pointAbout) {
            transformation.RotateY(angle, pointAbout);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Only rotations about the 'point' at which the object is by the angle 'angle' about the z-axis
        public void RotateZ(double angle) {
            transformation.RotateZ(angle);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Only rotations about the 'point' at which the object is by the angle 'angle' about the z-axis
        // this is external rotation about the external point of the conjugation returned by.TranslationAffine()
        // and the internal translation is returned by ext.InternalTransformation()
        public void RotateZ(double angle, Affine ext) {
            transformation.RotateZ(angle, ext);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Only rotations about the given point by the angle 'angle' about the z-axis
        public void RotateZ(double angle, Vector pointAbout) {
            transformation.RotateZ(angle, pointAbout);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Only scaling by the factor.
        public void Scale(double by) {
            transformation.Scale(by);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Only scaling by the factor.
        // ext is the 'external' transformation to be conjugated with on the scange
        public void Scale(double by, Affine ext) {
            transformation.Scale(by, ext);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Only scaling by the factor along the axes which should be an identity matrix
        public void Scale(Vector by) {
            transformation.Scale(by);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Only scaling by the factor along the axes which should be an identity matrix
        // ext is the 'external' transformation to be conjugated with on the scange
        public void Scale(Vector by, Affine ext) {
            transformation.Scale(by, ext);
            localBox = GetLocalBox();
            localBox.Transform(transformation);
        }

        // Codegenerator ASAP part
        public virtual string ToASAP() { return ""; }
    }
}
