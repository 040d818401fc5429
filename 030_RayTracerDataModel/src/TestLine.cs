/*
 * Runs fixed 2D scenarios against LineBezier2 and prints each result to the console. Examples 1 to
 * 6 pass a vertex array, its count and one point to IsInsidePolygon and print the returned flag.
 * Examples 7 to 12 pass the vertices, an origin and a direction to RayIntersectsPolygon. That call
 * fills three caller-allocated arrays through ref and returns a hit count. For each hit the
 * example rebuilds the point twice, once on the edge through Line and once along the ray, then
 * prints a unit normal built from LineGradient. Most scenarios use the diamond with corners (0,1),
 * (1,0), (0,-1) and (-1,0), and place the point or ray on a corner or along an edge; the methods
 * share no state.
 */
namespace RayTracerDataModel
{
  public static class  TestLine
  {
    public static void Example1()
    {
      // The point (-0.9, 0) lies strictly inside the diamond, since |x| + |y| = 0.9 < 1.
      Point2d eye = new Point2d(-0.9,0.0);
      int hoehe = 4;
      // The array length equals the count passed as hoehe. The four corners are listed clockwise:
      // the shoelace sum over the closed loop is -4, giving a signed area of -2.
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      hoehenpunkte[0] = new Point2d(0.0,1.0);
      hoehenpunkte[1] = new Point2d(1.0,0.0);
      hoehenpunkte[2] = new Point2d(0.0,-1.0);
      hoehenpunkte[3] = new Point2d(-1.0,0.0);

      bool status = LineBezier2.IsInsidePolygon(hoehenpunkte,hoehe,eye);
      System.Console.WriteLine("status: "+status);
    }

    public static void Example2()
    {
      // Same diamond as Example1, with the point moved onto the corner (-1, 0). That corner is
      // shared by the edge arriving from (0,-1) and the edge leaving toward (0,1).
      Point2d eye = new Point2d(-1.0,0.0);
      int hoehe = 4;
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      hoehenpunkte[0] = new Point2d(0.0,1.0);
      hoehenpunkte[1] = new Point2d(1.0,0.0);
      hoehenpunkte[2] = new Point2d(0.0,-1.0);
      hoehenpunkte[3] = new Point2d(-1.0,0.0);

      bool status = LineBezier2.IsInsidePolygon(hoehenpunkte,hoehe,eye);
      System.Console.WriteLine("status: "+status);
    }

    public static void Example3()
    {
      // The point sits on the opposite corner (1, 0), where the edge from (0,1) ends and the edge
      // to (0,-1) begins.
      Point2d eye = new Point2d(1.0,0.0);
      int hoehe = 4;
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      hoehenpunkte[0] = new Point2d(0.0,1.0);
      hoehenpunkte[1] = new Point2d(1.0,0.0);
      hoehenpunkte[2] = new Point2d(0.0,-1.0);
      hoehenpunkte[3] = new Point2d(-1.0,0.0);

      bool status = LineBezier2.IsInsidePolygon(hoehenpunkte,hoehe,eye);
      System.Console.WriteLine("status: "+status);
    }
    public static void Example4()
    {
      Point2d eye = new Point2d(-0.9,0.0);
      int hoehe = 5;
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      hoehenpunkte[0] = new Point2d(0.0,1.0);
      hoehenpunkte[1] = new Point2d(1.0,0.0);
      hoehenpunkte[2] = new Point2d(0.0,-1.0);
      hoehenpunkte[3] = new Point2d(-1.0,0.0);
      // A fifth vertex after (-1,0) splits the closing side into (-1,0) to (-0.5,0) and (-0.5,0)
      // back to (0,1). The test point (-0.9, 0) now lies on the first of these edges rather than
      // in open interior.
      hoehenpunkte[4] = new Point2d(-0.5,0.0);

      bool status = LineBezier2.IsInsidePolygon(hoehenpunkte,hoehe,eye);
      System.Console.WriteLine("status: "+status);
    }

    public static void Example5()
    {
      Point2d eye = new Point2d(-0.9,0.0);
      int hoehe = 5;
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      hoehenpunkte[0] = new Point2d(0.0,1.0);
      hoehenpunkte[1] = new Point2d(1.0,0.0);
      hoehenpunkte[2] = new Point2d(0.0,-1.0);
      // The same five points with the last two swapped, so the path runs (0,-1) to (-0.5,0) to
      // (-1,0) to (0,1). The point (-0.9, 0) lies on the edge from index 3 to index 4, walked in
      // the opposite direction to Example4.
      hoehenpunkte[3] = new Point2d(-0.5,0.0);
      hoehenpunkte[4] = new Point2d(-1.0,0.0);

      bool status = LineBezier2.IsInsidePolygon(hoehenpunkte,hoehe,eye);
      System.Console.WriteLine("status: "+status);
    }

    public static void Example6()
    {
      // A unit square below the x axis. The point (-0.9, -1) is outside it but on the line of its
      // bottom edge y = -1, which runs from (1,-1) to (0,-1).
      Point2d eye = new Point2d(-0.9,-1.0);
      int hoehe = 4;
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      hoehenpunkte[0] = new Point2d(0.0,0.0);
      hoehenpunkte[1] = new Point2d(1.0,0.0);
      hoehenpunkte[2] = new Point2d(1.0,-1.0);
      hoehenpunkte[3] = new Point2d(0.0,-1.0);

      bool status = LineBezier2.IsInsidePolygon(hoehenpunkte,hoehe,eye);
      System.Console.WriteLine("status: "+status);
    }

    public static void Example7()
    {
      // The ray starts inside the diamond and heads in -x. It reaches the corner (-1, 0) after
      // distance 0.1, where edge 2 (from (0,-1)) ends and edge 3 (to (0,1)) begins.
      Point2d origin = new Point2d(-0.9,0.0);
      Point2d diri = new Point2d(-1.0,0.0);
      int hoehe = 4;
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      hoehenpunkte[0] = new Point2d(0.0,1.0);
      hoehenpunkte[1] = new Point2d(1.0,0.0);
      hoehenpunkte[2] = new Point2d(0.0,-1.0);
      hoehenpunkte[3] = new Point2d(-1.0,0.0);

      // These are output buffers for RayIntersectsPolygon, with one slot per vertex. They are
      // passed by ref, and afterwards only the first ent_hits entries are read.
      double[] tau=new double[hoehe];
      double[] tauCurve=new double[hoehe];
      int[] noPoly=new int[hoehe];

      for (int i = 0; i<hoehe;i = i + 1)
      {
        tau[i]=0.0;
        tauCurve[i]=0.0;
        noPoly[i]=0;
      }

      // As read below, hit i is described by three values: its distance tau[i] along the ray, the
      // parameter tauCurve[i] on the hit edge, and the index noPoly[i] of that edge's start
      // vertex.
      int ent_hits = LineBezier2.RayIntersectsPolygon(hoehenpunkte,hoehe,origin,diri,ref tau,ref tauCurve, ref noPoly);
      System.Console.WriteLine("ent_hits "+ent_hits);
      for (int i = 0; i < ent_hits; i = i + 1)
      {
        System.Console.WriteLine("tau "+tau[i] + " tcurve " + tauCurve[i] + " noPoly " + noPoly[i]);
        double x = 0.0;
        double y = 0.0;
        // Edge k runs from vertex k to vertex k+1. The last edge, k = hoehe-1, wraps back to
        // vertex 0, which the else-if branch handles. Line takes both x coordinates first, then
        // both y coordinates, then the edge parameter.
        if ( noPoly[i] < hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref x,ref y);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref x,ref y);
        }
        else {
          // This branch is reached only for an index below 0 or at least hoehe. In that case x and
          // y keep their initial 0.0 and are printed as such.
          System.Console.WriteLine("Error!");
        }
        System.Console.WriteLine("x= "+ x + " y= " + y);
        // Rebuilds the same point from the ray instead of the edge. The direction is divided by
        // its length sqrt(Dot(diri,diri)), so tau is read as a distance. Here |diri| = 1, so a tau
        // of 0.1 gives (-1.0, 0.0).
        double x2 = origin.X + tau[i]*diri.X/System.Math.Sqrt(Point2d.Dot(diri,diri));
        double y2 = origin.Y + tau[i]*diri.Y/System.Math.Sqrt(Point2d.Dot(diri,diri));
        System.Console.WriteLine("x= "+ x2 + " y= " + y2);
        double dgdu =0.0;
        double dgdv =0.0;
        if ( noPoly[i] < hoehe - 1) {
          // Uses the same edge selection and wrap as the Line call above, now fetching the
          // derivative pair (dgdu, dgdv) at tauCurve[i].
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else {
          System.Console.WriteLine("Error!");
        }
        // This is the length of the derivative pair. It scales the printed normal to unit length.
        double dgdxy=System.Math.Sqrt(dgdu*dgdu+dgdv*dgdv);
        // Rotates (dgdu, dgdv) a quarter turn clockwise to (dgdv, -dgdu) and divides by its
        // length. For example, (1, 1) prints as (0.707; -0.707).
        System.Console.WriteLine("normal at intersection point: ("  +dgdv/dgdxy + ";" + -dgdu/dgdxy + ")");
      }
    }

    public static void Example8()
    {
      // The origin (-0.6, 0.5) is just outside the diamond (|x| + |y| = 1.1). Its ray runs
      // parallel to edges 0 and 2, along x + y = -0.1.
      Point2d origin = new Point2d(-0.6,0.5);
      // Geometrically, the ray crosses edge 3 at (-0.55, 0.45) after about 0.071 and edge 1 at
      // (0.45, -0.55) after about 1.485, measured along the unit direction.
      Point2d diri = new Point2d(1.0,-1.0);
      int hoehe = 4;
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      hoehenpunkte[0] = new Point2d(0.0,1.0);
      hoehenpunkte[1] = new Point2d(1.0,0.0);
      hoehenpunkte[2] = new Point2d(0.0,-1.0);
      hoehenpunkte[3] = new Point2d(-1.0,0.0);

      double[] tau=new double[hoehe];
      double[] tauCurve=new double[hoehe];
      int[] noPoly=new int[hoehe];

      for (int i = 0; i<hoehe;i = i + 1)
      {
        tau[i]=0.0;
        tauCurve[i]=0.0;
        noPoly[i]=0;
      }

      int ent_hits = LineBezier2.RayIntersectsPolygon(hoehenpunkte,hoehe,origin,diri,ref tau,ref tauCurve, ref noPoly);
      System.Console.WriteLine("ent_hits "+ent_hits);
      for (int i = 0; i < ent_hits; i = i + 1)
      {
        System.Console.WriteLine("tau "+tau[i] + " tcurve " + tauCurve[i] + " noPoly " + noPoly[i]);
        double x = 0.0;
        double y = 0.0;
        if ( noPoly[i] < hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref x,ref y);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref x,ref y);
        }
        else {
          System.Console.WriteLine("Error!");
        }
        System.Console.WriteLine("x= "+ x + " y= " + y);
        // For diri (1, -1) the length is sqrt(2) ≈ 1.414, so a tau of 0.0707 maps back to about
        // (-0.55, 0.45).
        double x2 = origin.X + tau[i]*diri.X/System.Math.Sqrt(Point2d.Dot(diri,diri));
        double y2 = origin.Y + tau[i]*diri.Y/System.Math.Sqrt(Point2d.Dot(diri,diri));
        System.Console.WriteLine("x= "+ x2 + " y= " + y2);
        double dgdu =0.0;
        double dgdv =0.0;
        if ( noPoly[i] < hoehe - 1) {
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else {
          System.Console.WriteLine("Error!");
        }
        double dgdxy=System.Math.Sqrt(dgdu*dgdu+dgdv*dgdv);
        System.Console.WriteLine("normal at intersection point: ("  +dgdv/dgdxy + ";" + -dgdu/dgdxy + ")");
      }
    }
    public static void Example9()
    {
      // Same start as Example8, but the ray now heads in (1, 1) and runs parallel to edges 1 and
      // 3, along x - y = -1.1.
      Point2d origin = new Point2d(-0.6,0.5);
      // The line of edge 0 (x + y = 1) is met at (-0.05, 1.05), just past the corner (0,1) and
      // outside the segment. The line of edge 2 is met only behind the origin, so the ray passes
      // outside the diamond.
      Point2d diri = new Point2d(1.0,1.0);
      int hoehe = 4;
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      hoehenpunkte[0] = new Point2d(0.0,1.0);
      hoehenpunkte[1] = new Point2d(1.0,0.0);
      hoehenpunkte[2] = new Point2d(0.0,-1.0);
      hoehenpunkte[3] = new Point2d(-1.0,0.0);

      double[] tau=new double[hoehe];
      double[] tauCurve=new double[hoehe];
      int[] noPoly=new int[hoehe];

      for (int i = 0; i<hoehe;i = i + 1)
      {
        tau[i]=0.0;
        tauCurve[i]=0.0;
        noPoly[i]=0;
      }

      int ent_hits = LineBezier2.RayIntersectsPolygon(hoehenpunkte,hoehe,origin,diri,ref tau,ref tauCurve, ref noPoly);
      System.Console.WriteLine("ent_hits "+ent_hits);
      for (int i = 0; i < ent_hits; i = i + 1)
      {
        System.Console.WriteLine("tau "+tau[i] + " tcurve " + tauCurve[i] + " noPoly " + noPoly[i]);
        double x = 0.0;
        double y = 0.0;
        if ( noPoly[i] < hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref x,ref y);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref x,ref y);
        }
        else {
          System.Console.WriteLine("Error!");
        }
        System.Console.WriteLine("x= "+ x + " y= " + y);
        // Here |diri| = sqrt(2), so both components of the rebuilt point move by tau / 1.414 per
        // unit of tau.
        double x2 = origin.X + tau[i]*diri.X/System.Math.Sqrt(Point2d.Dot(diri,diri));
        double y2 = origin.Y + tau[i]*diri.Y/System.Math.Sqrt(Point2d.Dot(diri,diri));
        System.Console.WriteLine("x= "+ x2 + " y= " + y2);
        double dgdu =0.0;
        double dgdv =0.0;
        if ( noPoly[i] < hoehe - 1) {
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else {
          System.Console.WriteLine("Error!");
        }
        double dgdxy=System.Math.Sqrt(dgdu*dgdu+dgdv*dgdv);
        System.Console.WriteLine("normal at intersection point: ("  +dgdv/dgdxy + ";" + -dgdu/dgdxy + ")");
      }
    }
    public static void Example10()
    {
      Point2d origin = new Point2d(-0.9,0.0);
      // The ray starts on edge 3, which runs from (-1,0) to (-0.5,0), and runs along that edge in
      // -x toward its start corner (-1, 0), where edge 2 ends.
      Point2d diri = new Point2d(-1.0,0.0);
      int hoehe = 5;
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      hoehenpunkte[0] = new Point2d(0.0,1.0);
      hoehenpunkte[1] = new Point2d(1.0,0.0);
      hoehenpunkte[2] = new Point2d(0.0,-1.0);
      hoehenpunkte[3] = new Point2d(-1.0,0.0);
      // With five vertices the closing edge is 4, from (-0.5, 0) back to (0, 1), so noPoly can
      // reach 4 here.
      hoehenpunkte[4] = new Point2d(-0.5,0.0);

      double[] tau=new double[hoehe];
      double[] tauCurve=new double[hoehe];
      int[] noPoly=new int[hoehe];

      for (int i = 0; i<hoehe;i = i + 1)
      {
        tau[i]=0.0;
        tauCurve[i]=0.0;
        noPoly[i]=0;
      }

      int ent_hits = LineBezier2.RayIntersectsPolygon(hoehenpunkte,hoehe,origin,diri,ref tau,ref tauCurve, ref noPoly);
      System.Console.WriteLine("ent_hits "+ent_hits);
      for (int i = 0; i < ent_hits; i = i + 1)
      {
        System.Console.WriteLine("tau "+tau[i] + " tcurve " + tauCurve[i] + " noPoly " + noPoly[i]);
        double x = 0.0;
        double y = 0.0;
        if ( noPoly[i] < hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref x,ref y);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref x,ref y);
        }
        else {
          System.Console.WriteLine("Error!");
        }
        System.Console.WriteLine("x= "+ x + " y= " + y);
        double x2 = origin.X + tau[i]*diri.X/System.Math.Sqrt(Point2d.Dot(diri,diri));
        double y2 = origin.Y + tau[i]*diri.Y/System.Math.Sqrt(Point2d.Dot(diri,diri));
        System.Console.WriteLine("x= "+ x2 + " y= " + y2);
        double dgdu =0.0;
        double dgdv =0.0;
        if ( noPoly[i] < hoehe - 1) {
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else {
          System.Console.WriteLine("Error!");
        }
        double dgdxy=System.Math.Sqrt(dgdu*dgdu+dgdv*dgdv);
        System.Console.WriteLine("normal at intersection point: ("  +dgdv/dgdxy + ";" + -dgdu/dgdxy + ")");
      }
    }

    public static void Example11()
    {
      Point2d origin = new Point2d(-0.9,0.0);
      Point2d diri = new Point2d(-1.0,0.0);
      int hoehe = 5;
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      hoehenpunkte[0] = new Point2d(0.0,1.0);
      hoehenpunkte[1] = new Point2d(1.0,0.0);
      hoehenpunkte[2] = new Point2d(0.0,-1.0);
      // The swapped order makes edge 3 run from (-0.5,0) to (-1,0). The ray lies along it, heading
      // toward its end corner (-1, 0), where edge 4 starts toward (0, 1).
      hoehenpunkte[3] = new Point2d(-0.5,0.0);
      hoehenpunkte[4] = new Point2d(-1.0,0.0);

      double[] tau=new double[hoehe];
      double[] tauCurve=new double[hoehe];
      int[] noPoly=new int[hoehe];

      for (int i = 0; i<hoehe;i = i + 1)
      {
        tau[i]=0.0;
        tauCurve[i]=0.0;
        noPoly[i]=0;
      }

      int ent_hits = LineBezier2.RayIntersectsPolygon(hoehenpunkte,hoehe,origin,diri,ref tau,ref tauCurve, ref noPoly);
      System.Console.WriteLine("ent_hits "+ent_hits);
      for (int i = 0; i < ent_hits; i = i + 1)
      {
        System.Console.WriteLine("tau "+tau[i] + " tcurve " + tauCurve[i] + " noPoly " + noPoly[i]);
        double x = 0.0;
        double y = 0.0;
        if ( noPoly[i] < hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref x,ref y);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref x,ref y);
        }
        else {
          System.Console.WriteLine("Error!");
        }
        System.Console.WriteLine("x= "+ x + " y= " + y);
        double x2 = origin.X + tau[i]*diri.X/System.Math.Sqrt(Point2d.Dot(diri,diri));
        double y2 = origin.Y + tau[i]*diri.Y/System.Math.Sqrt(Point2d.Dot(diri,diri));
        System.Console.WriteLine("x= "+ x2 + " y= " + y2);
        double dgdu =0.0;
        double dgdv =0.0;
        if ( noPoly[i] < hoehe - 1) {
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else {
          System.Console.WriteLine("Error!");
        }
        double dgdxy=System.Math.Sqrt(dgdu*dgdu+dgdv*dgdv);
        System.Console.WriteLine("normal at intersection point: ("  +dgdv/dgdxy + ";" + -dgdu/dgdxy + ")");
      }
    }
    public static void Example12()
    {
      Point2d origin = new Point2d(-0.9,0.0);
      Point2d diri = new Point2d(1.0,0.0);
      // With only two vertices, edge 0 runs (-1,0) to (-0.5,0) and edge 1 wraps from (-0.5,0) back
      // to (-1,0). Both edges therefore cover the same segment, and the ray starts on it.
      int hoehe = 2;
      Point2d[] hoehenpunkte = new Point2d[hoehe];

      // The direction (1, 0) runs along both edges toward (-0.5, 0), reaching it after distance
      // 0.4.
      hoehenpunkte[0] = new Point2d(-1.0,0.0);
      hoehenpunkte[1] = new Point2d(-0.5,0.0);

      double[] tau=new double[hoehe];
      double[] tauCurve=new double[hoehe];
      int[] noPoly=new int[hoehe];

      for (int i = 0; i<hoehe;i = i + 1)
      {
        tau[i]=0.0;
        tauCurve[i]=0.0;
        noPoly[i]=0;
      }

      int ent_hits = LineBezier2.RayIntersectsPolygon(hoehenpunkte,hoehe,origin,diri,ref tau,ref tauCurve, ref noPoly);
      System.Console.WriteLine("ent_hits "+ent_hits);
      for (int i = 0; i < ent_hits; i = i + 1)
      {
        System.Console.WriteLine("tau "+tau[i] + " tcurve " + tauCurve[i] + " noPoly " + noPoly[i]);
        double x = 0.0;
        double y = 0.0;
        // With hoehe = 2, index 0 takes the first branch and index 1 takes the wrap branch back to
        // vertex 0.
        if ( noPoly[i] < hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref x,ref y);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.Line(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref x,ref y);
        }
        else {
          System.Console.WriteLine("Error!");
        }
        System.Console.WriteLine("x= "+ x + " y= " + y);
        // Here |diri| = 1, so a tau of 0.4 gives (-0.5, 0.0), the far end of the segment.
        double x2 = origin.X + tau[i]*diri.X/System.Math.Sqrt(Point2d.Dot(diri,diri));
        double y2 = origin.Y + tau[i]*diri.Y/System.Math.Sqrt(Point2d.Dot(diri,diri));
        System.Console.WriteLine("x= "+ x2 + " y= " + y2);
        double dgdu =0.0;
        double dgdv =0.0;
        if ( noPoly[i] < hoehe - 1) {
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[noPoly[i]+1].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[noPoly[i]+1].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else if ( noPoly[i] == hoehe - 1) {
          LineBezier2.LineGradient(hoehenpunkte[noPoly[i]].X,hoehenpunkte[0].X, hoehenpunkte[noPoly[i]].Y,hoehenpunkte[0].Y,tauCurve[i],ref dgdu,ref dgdv);
        }
        else {
          System.Console.WriteLine("Error!");
        }
        // If dgdu and dgdv are both 0, this length is 0 and the division on the next line is by
        // zero.
        double dgdxy=System.Math.Sqrt(dgdu*dgdu+dgdv*dgdv);
        System.Console.WriteLine("normal at intersection point: ("  +dgdv/dgdxy + ";" + -dgdu/dgdxy + ")");
      }
    }
  }
}
