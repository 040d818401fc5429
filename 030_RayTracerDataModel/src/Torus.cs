using System;
using System.Linq;

namespace RayTracerDataModel {
    /// <summary>
    /// Torus centred at the origin with its axis along local z; a is the ring radius and r the tube
    /// radius.
    /// </summary>
    public class Torus : SurfaceGeometry {
        // Major radus from the donuts ring 'in'- too its middle
        private double a;
        // minor radius from the donuts middle too its surface
        private double r;

        public Torus(double _a, double _r) {
            a = _a;
            r = _r;
            // The box is set from local extents only, without applying the transformation, since a
            // new instance starts at identity placement.
            localBox = GetLocalBox();
        }

        public double A { get { return a; } set { a = value; } }
        public double R { get { return r; } set { r = value; } }

        public override int MaxHits {
            get { return 4; }
        }

        // The radius (from the origin to the xy-plane,
        // the centre of the circle defining the minor outer radius) is
        // a + r, hence the xy-extent.
        // r extends from the rings centre in the z direction
        public override Box GetLocalExtents() {
            // Example: a = 3, r = 1 gives a box from (-4, -4, -1) to (4, 4, 1).
            return new Box(
                new Vector(-a - r, -a - r, -r, 1d),
                new Vector(a + r, a + r, r, 1d),
                true);
        }

        public override double Area {
            // Pappus area 4 pi squared a r; with a = 3, r = 1 this is about 118.4.
            get { return 4d * Math.PI * Math.PI * a * r; }
        }

        public override int IntersectWithTransformedRay(Ray transformedRay, ref Difvar[] results) {
            int[] retN = new int[4];
            int nRet = 0;

            Vector d1 = transformedRay.Direction.Vector;
            Vector o1 = transformedRay.Position.Vector;

            // The implicit form is (|p|^2 + a^2 - r^2)^2 - 4 a^2 (x^2 + y^2) = 0, and substituting
            // p = o + t d gives a quartic in t whose coefficients are built below.
            double amr = a * a - r * r;
            double dx2 = d1.X * d1.X;
            double dy2 = d1.Y * d1.Y;
            double dz2 = d1.Z * d1.Z;
            double ox2 = o1.X * o1.X;
            double oy2 = o1.Y * o1.Y;
            double oz2 = o1.Z * o1.Z;
            // kp is |d|^2, so the direction need not be normalised; the roots are ray parameters
            // in the units of this direction.
            double kp = dy2 + dz2 + dx2; // spatial characteristics of the Intersection
            double _2dotpoi = 2.0d * (o1.Y * d1.Y + o1.Z * d1.Z + o1.X * d1.X);
            double zai2 = oy2 + oz2 + ox2 + amr;
            double gx2 = dx2 + dy2;
            double _2ox1gx1 = 2.0d * (o1.X * d1.X + o1.Y * d1.Y);
            double r2 = ox2 + oy2;
            double a2 = a * a;

            Difvar v52 = kp * kp;
            Difvar v42 = 2.0d * kp * _2dotpoi;
            Difvar v32 = 2.0d * kp * zai2 + _2dotpoi * _2dotpoi - 4 * a2 * gx2;
            Difvar v22 = -2.0d * (2.0d * a2 * _2ox1gx1 - _2dotpoi * zai2);
            Difvar v12 = -(4 * a2 * r2 - zai2 * zai2);
            // Coefficients are passed from t^4 down to the constant term; at most four roots are
            // written into results, which must already have room for them.
            QuarticSolver.SolveQuartic(v52, v42, v32, v22, v12, ref nRet, results, retN, true);
            return nRet;
        }

        public override DifVector GetGradientLocal(DifVector position) {
            Difvar sp, k;
            // This gradient is half the gradient of the implicit function, which is enough because
            // callers normalise it.
            Difvar a2mr2 = a * a - r * r;

            sp = position.X * position.X + position.Y * position.Y + position.Z * position.Z;
            // k equals -(a^2 + r^2), the x and y term after subtracting the 4 a^2 ring
            // contribution.
            k = -2 * a * a + a2mr2;

            // The outer normal is in the positive direction.
            return new DifVector(position.X * (sp + k), position.Y * (sp + k), position.Z * (sp + a2mr2), 0d);
        }

        public override double EvaluateFunctionLocal(DifVector position) {
            Difvar rq = position.X * position.X + position.Y * position.Y;
            Difvar fx = rq + position.Z * position.Z + a * a - r * r;

            // Zero on the surface, negative inside the tube and positive outside; only the value
            // is returned and derivatives are dropped.
            return (fx * fx - 4 * a * a * rq).V;
        }
    }
}
