/*
 * Copies host-side ray, geometry and transformation objects field by field into the OpenCL-facing
 * cl structs passed by reference. The larger copies are built from the smaller ones: a physical
 * object fills its surface geometry, which fills an affine (forward and inverse matrices) and a
 * box, and every matrix and box comes down to GetCLVector calls. The methods only write into the
 * supplied structs and return nothing.
 */
using System;

namespace RayTracerDataModel.OpenCLTypes {
  public static class OpenCL {
    static public void GetCLSurfaceGeometry(SurfaceGeometry sg, ref clSurfaceGeometry cls) {
      GetCLAffine(sg.Transformation, ref cls.clTransformation);
      GetCLBox(sg.LocalBox, ref cls.clLocalBox);
    }

    static public void GetCLRay(Ray ray, ref clRay cr) {
      // Status is narrowed to short for the device struct.
      cr.status = (short)ray.Status;
      GetCLVector(ray.Position, ref cr.position);
      GetCLVector(ray.Direction, ref cr.direction);
      cr.flux = ray.Flux;
      cr.wavelength = ray.Wavelength;
      cr.mediumId = ray.MediumId;
      cr.pobjectId = ray.ObjectId;
      cr.sourceId = ray.SourceId;
      cr.propagatedTimes = ray.PropagatedTimes;
      cr.generation = ray.Generation;
    }

    static public void GetCLPhysicalObject(PhysicalObject pob, ref clPhysicalObject cpo) {
      cpo.pobjectIndex = pob.Id;
      // Only surface-geometry entities can be converted; any other entity throws before the medium
      // indices are written.
      if(pob.Entity is SurfaceGeometry) {
        GetCLSurfaceGeometry((SurfaceGeometry)pob.Entity, ref cpo.surfaceGeometry);
      } else {
        throw new Exception("Not implemented for EdgeGeomety");
      }
      cpo.medium1Index = pob.PhysicalIface.Medium1Id;
      cpo.medium2Index = pob.PhysicalIface.Medium2Id;
    }

    static public void GetCLVector(Vector v, ref clVector clv) {
      clv.x = v.X;
      clv.y = v.Y;
      clv.z = v.Z;
      clv.w = v.W;
    }

    static public void GetCLVector(double x, double y, double z, double w, ref clVector clv) {
      clv.x = x;
      clv.y = y;
      clv.z = z;
      clv.w = w;
    }

    static public void GetCLMatrix(Matrix m, ref clMatrix clm) {
      // Each clMatrix vector takes one column of M (the first index varies), so v1 to v4 hold
      // columns, not rows.
      GetCLVector(m.M[0, 0], m.M[1, 0], m.M[2, 0], m.M[3, 0], ref clm.v1);
      GetCLVector(m.M[0, 1], m.M[1, 1], m.M[2, 1], m.M[3, 1], ref clm.v2);
      GetCLVector(m.M[0, 2], m.M[1, 2], m.M[2, 2], m.M[3, 2], ref clm.v3);
      GetCLVector(m.M[0, 3], m.M[1, 3], m.M[2, 3], m.M[3, 3], ref clm.v4);
    }

    static public void GetCLAffine(Affine af, ref clAffine cla) {
      GetCLMatrix(af.MatrixForward, ref cla.m);
      GetCLMatrix(af.MatrixInverse, ref cla.mi);
      cla.transformed = af.Transformed;
      cla.rotated = af.Rotated;
    }

    static public void GetCLBox(Box box, ref clBox clb) {
      GetCLVector(box.MinExtents, ref clb.minE);
      GetCLVector(box.MaxExtents, ref clb.maxE);
      clb.empty = box.IsEmpty;
    }
  }
}
