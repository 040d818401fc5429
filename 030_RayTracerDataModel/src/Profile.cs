/*
 * Renders a 2D profile of the selected physical objects by shooting a rectangular grid of rays
 * through their common bounding sphere. The constructor creates one ObjectProfile per object, plus
 * a last bucket for rays that miss or die, and grows a box over the selected objects. Render2D
 * traces each grid ray with the given RayTracer and files its point under the object hit. It then
 * feeds every bucket into a Point3dContainer, which fills the returned Distribution. When the
 * tracer reports too many rays, the points gathered so far are flushed into the distribution and
 * all buffers are cleared.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RayTracerDataModel {
  // Tato trida je pouzivana pri doprofilovani geometrii objektu.
  public class Profile {
    private const double MAX_TAU_SCALE = 0.5;
    private Box boundingBox;
    private double sphereRadius;
    private List<ObjectProfile> objectProfiles;
    private int nData;
    private List<PhysicalObject> objects;

    public Profile(List<PhysicalObject> _objects) {
      objects = _objects;
      nData = 0;
      boundingBox = new Box();
      // With a null list the constructor stops here and objectProfiles stays null.
      if(objects == null) {
        return;
      }
      objectProfiles = new List<ObjectProfile>(objects.Count + 1);
      for(int i = 0; i < objects.Count; i++) {
        objectProfiles.Add(new ObjectProfile(i));
        if(objects[i].Selected) {
          boundingBox.Resize(objects[i].Entity.LocalBox);
        }
      }
      if(boundingBox.Infinite) {
        throw new RenderException("one of the objects is infinite");
      }
      // The extra bucket at index objects.Count collects missed or dead rays; the loops below run
      // to i <= objects.Count so that it is included.
      objectProfiles.Add(new ObjectProfile(objects.Count));
      sphereRadius = boundingBox.SphereRadius;
    }

    private void AddRay(Ray r, double value, int raysPerPixel = 1) {
      if(r.IsAlive && r.ObjectId >= 0) {
        objectProfiles[r.ObjectId].AddRay(r, value);
      } else {
        objectProfiles[objectProfiles.Count - 1].AddRay(r, 0);
      }
      nData++;
    }

    public void Clear() {
      for(int i = 0; i < objectProfiles.Count; i++) {
        objectProfiles[i].Points.Clear();
      }
    }

    private void GetDistributionParams(PlotParams plotParams, Point2d pixels2d, int raysPerPixel, ref int nraysX, ref DifVector direction) {
      // At least two rays per axis: 100 pixels at 1 ray per pixel gives 100, while 1 pixel gives
      // 2.
      nraysX = Math.Max((int)(pixels2d.X * raysPerPixel), 2); // definuji obrazek (direction, nrays a surface number se pak z ni pocita)
      direction.S[2] = (Difvar)1;
      direction = plotParams.Af.ApplyTransformationInverse(direction);
    }
    public Distribution Render2D(RayTracer rt, PlotParams plotParams, int pixels, bool transparent = false, double sliceMin = 0, double sliceMax = 0, int average = 0, int raysPerPixel = 1) {
      int nraysX = 0;
      DifVector direction = new DifVector(0, 0, 0, 0);
      Point2d pixels2d = new Point2d(pixels, pixels);
      double rSphere = boundingBox.SphereRadius;
      Box window = new Box(rSphere);
      window.Center = boundingBox.Center;
      Point3dContainer pc = new Point3dContainer();
      pc.SetWindow(window);
      GetDistributionParams(plotParams, pixels2d, raysPerPixel, ref nraysX, ref direction);
      Aperture ap = new Aperture(ApertureType.ELLIPSE, rSphere, rSphere, 0, 0, 0);
      LightSourceGridRect grid = new LightSourceGridRect(plotParams.Af, 300, nraysX, nraysX, ap, plotParams.ZSign);
      grid.SourcePosition = (DifVector)window.Center;
      Distribution d = pc.GenerateDistributionEmpty(plotParams, pixels, DistributionFunctionType.dfOnlyFirst);
      double irrMin = 0, irrMax = 2 * rSphere;
      Ray r = grid.RayFirst();
      while(!grid.RayIsLast()) {
        int exceptionNo = 0;
        Difvar irr = new Difvar(0, false);
        // Shifts the ray by minus the sphere radius, so it starts before the bounded region.
        r.MoveBy((Difvar)(-rSphere));
        try {
          rt.TraceRay(ref r, ref exceptionNo, ref irr, transparent ? 0 : +1);
        } catch(RayTracerNRaysException e) {
          Console.WriteLine(e.Message);
          for(int i = 0; i <= objects.Count; i++) {
            for(int j = 0; j < objectProfiles[i].Points.Count; j++) {
              pc.Feed(objectProfiles[i].Points[j], (Difvar)objectProfiles[i].Points[j].S[3].V, false);
            }
          }
          pc.AppendData(plotParams, sliceMin, sliceMax, ref d);
          pc.Clear();
          rt.Clear();
          Clear();
          r = grid.RayNext();
          continue; // nezapisuji tato data
        }

        int objectId = r.ObjectId;
        if(objectId >= 0 && irr.V > 1E-10) {
          // Scales irradiance over the range 0 to 2*rSphere into half a unit; for example, irr 1
          // with rSphere 1 gives 0.25. Added to the object's integer color, this packs the object
          // and its shade into one value.
          double val = 0.5 * (irr.V - irrMin) / (irrMax - irrMin + 1E-15);
          double v = (int)objects[objectId].Color + val;
          AddRay(r, v, raysPerPixel);
        }
        else {
          AddRay(r, 0);
        }
        r = grid.RayNext();
      }
      for(int i = 0; i <= objects.Count; i++) {
        for(int j = 0; j < objectProfiles[i].Points.Count; j++) {
          pc.Feed(objectProfiles[i].Points[j], (Difvar)objectProfiles[i].Points[j].S[3].V, false);
        }
      }
      pc.AppendData(plotParams, sliceMin, sliceMax, ref d);
      pc.Clear();
      rt.Clear();
      if(average > 1) {
        d.Average(AverageFunctions.Constant, average);
      }
      return d;
    }
  }
}
