using System;
using RayTracerDataModel;

namespace RayTracerDataModel
{
    /*
     * public static class TestEdgeSweepPoint: class TestEdgeSweepPoint ;  statische Klasse
     * erstellt das EdgeSweepPoint-Objekt und verfolgt Strahlen durch die Geometrie
     */
    public static class TestEdgeSweepPoint
    {

        /*
         * public static void Example1(): method Example1 ; statische Klasse, eine Methode
         * Aufgabe: eine Test-Example des Strahlverfolgunssystems. 
         * 
         * public PhysicalInterface(CoatingType coating, Media insideMedia, Media outsideMedia, double propagationDistance,
         *                       double propagationImportance, PropagationMechanism mechanism); ;  constructor  surface
         *                       
         *        formt das Objekt des Kontruktors
         *                       
         * public BezierPolynom(Vector a, Vector b, Vector c, double weight); ;  constructor 3 Punkte und Gewicht
         * 
         *        formt das Objekt des Kontruktors
         * 
         *  EdgeProfile: arrange a list of bezier polynoms that describes
         *                     a profile
         *                     numberOfDesignSegments ist ein Int, und die Anzahl der Eingabe im Kontruktor des EdgeProfile-Klasse.
         *                     
         *  IsClosed: checks whether an edge profile is closed
         *  
         *  class EdgeSweepPoint : Geometry
         *  EdgeSweepPoint: ein neues Objekt creates
         * 
         *==class======================================================
         * RayTracer anlegen
         * Medienbilbliothek
         * Hinzufügen eines Mediums mit Brechungsindex (1.51).
         * Media → "Provides access to media used by physical interfaces."
         * Media-Objekt wird bei hinzufügen generiert, einfügen in die Bibliothek.
         * 
         * initialisiert PhysicalInterface Medien erhalten durch media.get Strings
         * PhysicalInterface objektes generiert
         */

        /*
         * public static void Example1(): method Example1 ; statische Klasse, eine Methode
         * 
         * Aufgabe: eine Test-Example des Strahlverfolgunssystems. 
         * 
         */
        public static void Example1()
        {
            // create a ray tracer
            RayTracer Tracer = new RayTracer();

            // next we create material properties for air, in and outside of the lens media, and a corresponding interface
            // create a media library with all the parameters of air and glass
            // Media → "Provides access to media used by physical interfaces."
            // hinzufügen eines Mediums mit name glass
            MediaLibrary MediaList = new MediaLibrary();
            // Glass gets refractive index 1.51 here; it has to be added before
            // MediaList.Get("glass") is called below, because that lookup goes by this name.
            MediaList.Add(1.51, 0, "glass", "glass");

            // The library is handed to the tracer before any interface or object is created, so
            // every medium the interfaces refer to is already known to the tracer.
            Tracer.MediaImport(MediaList);          // add media library to ray tracer

            // transport interface from air to lens
            PhysicalInterface IntAirLens = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("glass"), 1.0, 0.0, PropagationMechanism.UNDEFINED);   
            // transport interface from lens to air
            PhysicalInterface IntLensAir = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // next we create an edge profile geometry
            // first we create the four bezier polyniomials defining the edge profile
            //Mittelschnitt: 0.1
            double BezierAlpha = 0.1;              // Bezier segments shoud not end exactly at (1,0) -> straight line!!! use something like 1/(sqrt(2)+0.01)
                                                   // Define a bezier polynom with 3 points and a weight-factor ("Kreis")
                                                   // this is the top Bezier polynom
            BezierPolynom BezierPolynomTop = new BezierPolynom(new Vector(0.0, 1.0, 0, 1), new Vector(0.0, 0, 0, 1), new Vector(1.0, 0, 0, 1), BezierAlpha);
            // this is the right Bezier polynom
            BezierPolynom BezierPolynomRight = new BezierPolynom(new Vector(1.0, 0, 0, 1), new Vector(0, 0, 0, 1), new Vector(0, -1.0, 0, 1), BezierAlpha);
            // this is the bottom Bezier polynom
            BezierPolynom BezierPolynomBottom = new BezierPolynom(new Vector(0, -1.0, 0, 1), new Vector(0, 0, 0, 1), new Vector(-1.0, 0, 0, 1), BezierAlpha);
            // this is the left Bezier polynom
            BezierPolynom BezierPolynomLeft = new BezierPolynom(new Vector(-1.0, 0, 0, 1), new Vector(0, 0, 0, 1), new Vector(0, 1.0, 0, 1), BezierAlpha);

            // Segmente 4 definieren
            // second we create an edge profile
            int numberOfDesignSegments = 4;     // number of segments of designed (intial) shape
            // The capacity given here is 4, matching the four AddSegment calls that follow; adding
            // segments beyond this count depends on how EdgeProfile handles it.
            EdgeProfile EdgeProfile = new EdgeProfile(numberOfDesignSegments);
            // The segments are added end to start: top ends at (1,0) where right begins, right
            // ends at (0,-1) where bottom begins, and so on back to (0,1). This order makes the
            // profile run clockwise and closed, so reordering these calls would break IsClosed.
            EdgeProfile.AddSegment(BezierPolynomTop);
            EdgeProfile.AddSegment(BezierPolynomRight);
            EdgeProfile.AddSegment(BezierPolynomBottom);
            EdgeProfile.AddSegment(BezierPolynomLeft);

            // Liste der vorhandenen KreisBögen.
            // Tests on profile
            System.Console.WriteLine("IsClosed: " + EdgeProfile.IsClosed);
            // maximal anzahl Koten
            System.Console.WriteLine("MaxHits: " + EdgeProfile.MaxHits);

            // based on edge profile, we create an edge sweep point geometry
            // ==class============================
            EdgeSweepPoint EdgeGeometry = new EdgeSweepPoint(EdgeProfile, new Vector(0, 0, 1, 1), 1, true);
            // The profile's MaxHits is printed first and the swept geometry's MaxHits here, so the
            // two values can be compared for the same shape.
            System.Console.WriteLine("MaxHits: " + EdgeGeometry.MaxHits);

            // ==class============================
            // now we add the edge geometry as a physical object with material properties given by interface IntLensAir
            Tracer.PhysicalObjectAdd(EdgeGeometry, IntLensAir, "Edge");

            // importing of the edge geometry to the ray tracer parameters

            // Create a coordinate frame for the light source
            // the position (0,0,0) is the position of the aperture
            // the z-axis is the direction of the beam 
            // along the x-axis the beam leaves the source and enters the edge

            // Create a light source (ray container)
            // ==class============================================================

            Affine LightSourceCoord = new Affine();
            // Rotating the source frame 90 degrees about y turns its z-axis, the beam direction,
            // onto world +x. For example, (0,0,1) becomes (sin 90°, 0, cos 90°) = (1,0,0).
            LightSourceCoord.RotateY(Math.PI / 2);
            // The shift is applied after the rotation and has a fourth component of 0, as every
            // shift and direction in this file does, while points use 1. It places the aperture at
            // x = -2, left of the unit profile, and at z = 0.5, halfway to the sweep point at z =
            // 1.
            LightSourceCoord.Shift(new Vector(-2, 0, 0.5, 0));

            // visualation: Rechteckige Form
            LightSourceGridRect LightSource = new LightSourceGridRect(LightSourceCoord, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 0.15, 0.15, 0, 0, 0), true);
            // The direction (1, 0, 0.1) is mostly along the beam axis, with a z-slope of 0.1,
            // which tilts it by atan(0.1), about 5.7 degrees.
            LightSource.RaysDirection(new DifVector(1, 0, 0.1, 0));


            // import light source to ray trace
            Tracer.LightSourceAdd(LightSource);

            // trace all rays 
            Tracer.TraceAllSources(0);

            // visualision - visually documented that somethings propagates at all in the space

            for (int i = 0; i < LightSource.NRays; i++)
            {
                // The loop bound is the ray count of this single source, while the values are read
                // from Tracer.Rays; the start values are printed next to the final ones so the
                // change made by tracing can be seen.
                System.Console.WriteLine("Startposition " + Tracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + Tracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + Tracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + Tracer.Rays[i].Direction.ToString());
            }
        }

        /*
         * public static void Example2(): method Example2 ; statische Klasse, eine Methode
         * Aufgabe: eine Test-Example des Strahlverfolgunssystems. 
         *  siehe Example1
         */
        public static void Example2()
        {
            // create a ray tracer
            RayTracer Tracer = new RayTracer();

            // next we create material properties for air, in and outside of the lens media, and a corresponding interface
            // create a media library with all the parameters of air and glass
            // Media → "Provides access to media used by physical interfaces."
            // hinzufügen eines Mediums mit name glass
            MediaLibrary MediaList = new MediaLibrary();
            // Glass must be in the library before Get("glass") below, because the interfaces look
            // it up by this name.
            MediaList.Add(1.51, 0, "glass", "glass");

            // Media are imported before any interface or object is built from them.
            Tracer.MediaImport(MediaList);          // add media library to ray tracer

            // transport interface from air to lens
            PhysicalInterface IntAirLens = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("glass"), 1.0, 0.0, PropagationMechanism.UNDEFINED);
            // transport interface from lens to air
            PhysicalInterface IntLensAir = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // next we create an edge profile geometry
            // first we create the four bezier polyniomials defining the edge profile
            //Mittelschnitt: 0.01
            double BezierAlpha = 0.01;              // Bezier segments shoud not end exactly at (1,0) -> straight line!!! use something like 1/(sqrt(2)+0.01)
                                                    // Define a bezier polynom with 3 points and a weight-factor ("Kreis")
                                                    // this is the top Bezier polynom
            BezierPolynom BezierPolynomTop = new BezierPolynom(new Vector(0.0, 1.0, 1, 1), new Vector(0.0, 0, 1, 1), new Vector(1.0, 0, 1, 1), BezierAlpha);
            // this is the right Bezier polynom
            BezierPolynom BezierPolynomRight = new BezierPolynom(new Vector(1.0, 0, 1, 1), new Vector(0, 0, 1, 1), new Vector(0, -1.0, 1, 1), BezierAlpha);
            // this is the bottom Bezier polynom
            BezierPolynom BezierPolynomBottom = new BezierPolynom(new Vector(0, -1.0, 1, 1), new Vector(0, 0, 1, 1), new Vector(-1.0, 0, 1, 1), BezierAlpha);
            // this is the left Bezier polynom
            BezierPolynom BezierPolynomLeft = new BezierPolynom(new Vector(-1.0, 0, 1, 1), new Vector(0, 0, 1, 1), new Vector(0, 1.0, 1, 1), BezierAlpha);

            // Segmente 4 definieren
            // second we create an edge profile
            int numberOfDesignSegments = 4;     // number of segments of designed (intial) shape
            // The capacity of 4 matches the four segments added below.
            EdgeProfile EdgeProfile = new EdgeProfile(numberOfDesignSegments);
            // All control points in this example lie at z = 1 instead of z = 0, so the profile
            // lies in the plane z = 1. Segment ends still meet in order, (0,1) to (1,0) to (0,-1)
            // to (-1,0) and back, which keeps the profile closed.
            EdgeProfile.AddSegment(BezierPolynomTop);
            EdgeProfile.AddSegment(BezierPolynomRight);
            EdgeProfile.AddSegment(BezierPolynomBottom);
            EdgeProfile.AddSegment(BezierPolynomLeft);

            // Liste der vorhandenen KreisBögen.
            System.Console.WriteLine("IsClosed: " + EdgeProfile.IsClosed);
            // maximal anzahl Koten
            System.Console.WriteLine("MaxHits: " + EdgeProfile.MaxHits);


            // ==Geometry============================
            EdgeSweepPoint EdgeGeometry = new EdgeSweepPoint(EdgeProfile, new Vector(0, 0, 2, 1), 1, true);
            // The sweep point is at z = 2, one unit above the profile plane at z = 1. This keeps
            // the same spacing as Example1, where the profile is at z = 0 and the point at z = 1.
            System.Console.WriteLine("MaxHits: " + EdgeGeometry.MaxHits);

            // ================================
            // now we add the edge geometry as a physical object with material properties given by interface IntLensAir
            Tracer.PhysicalObjectAdd(EdgeGeometry, IntLensAir, "Edge");

            // importing of the edge geometry to the ray tracer parameters

            // Create a coordinate frame for the light source
            // the position (0,0,0) is the position of the aperture
            // the z-axis is the direction of the beam 
            // along the x-axis the beam leaves the source and enters the edge

            // Create a light source (ray container)
            // ===================================

            Affine LightSourceCoord = new Affine();
            // A 90-degree turn about y maps the beam axis z onto world +x.
            LightSourceCoord.RotateY(Math.PI / 2);
            // The source starts at x = -2 and z = 1, which is the height of the profile plane in
            // this example.
            LightSourceCoord.Shift(new Vector(-2, 0, 1, 0));

            // visualation: Rechteckige Form
            LightSourceGridRect LightSource = new LightSourceGridRect(LightSourceCoord, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 0.1, 0.1, 0, 0, 0), true);
            // The beam is tilted by about 5.7 degrees, since atan(0.1) ≈ 5.7°, toward +z.
            LightSource.RaysDirection(new DifVector(1, 0, 0.1, 0));

            // import light source to ray trace
            Tracer.LightSourceAdd(LightSource);

            // trace all rays 
            Tracer.TraceAllSources(0);

            // visualision - visually documented that somethings propagates at all in the space

            for (int i = 0; i < LightSource.NRays; i++)
            {
                // Start and end state are printed for every ray from this source.
                System.Console.WriteLine("Startposition " + Tracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + Tracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + Tracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + Tracer.Rays[i].Direction.ToString());
            }
        }

        /*
         * public static void Example3(): method Example3 ; statische Klasse, eine Methode
         * 
         * Aufgabe: eine Test-Example des Strahlverfolgunssystems. 
         */
        public static void Example3()
        {
            // create a ray tracer
            RayTracer Tracer = new RayTracer();

            // next we create material properties for air, in and outside of the lens media, and a corresponding interface
            // create a media library with all the parameters of air and glass
            // Media → "Provides access to media used by physical interfaces."
            // hinzufügen eines Mediums mit name glass
            MediaLibrary MediaList = new MediaLibrary();
            // Glass must be added before the Get("glass") lookups below.
            MediaList.Add(1.51, 0, "glass", "glass");

            // Media are imported before the interfaces that use them.
            Tracer.MediaImport(MediaList);          // add media library to ray tracer

            // transport interface from air to lens
            PhysicalInterface IntAirLens = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("glass"), 1.0, 0.0, PropagationMechanism.UNDEFINED);
            // transport interface from lens to air
            PhysicalInterface IntLensAir = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // next we create an edge profile geometry
            // first we create the four bezier polyniomials defining the edge profile
            double BezierAlpha = 1.0 / Math.Sqrt(2.0);              // Bezier segments shoud not end exactly at (1,0) -> straight line!!! use something like 1/(sqrt(2)+0.01)
                                                                    // Define a bezier polynom with 3 points and a  weight-factor ("Kreis")
                                                                    // this is the top Bezier polynom
            BezierPolynom BezierPolynomTop = new BezierPolynom(new Vector(0.0, 1.0, 0, 1), new Vector(1.0, 1.0, 0, 1), new Vector(1.0, 0, 0, 1), BezierAlpha);
            // this is the right Bezier polynom
            BezierPolynom BezierPolynomRight = new BezierPolynom(new Vector(1.0, 0, 0, 1), new Vector(1.0, -1.0, 0, 1), new Vector(0, -1.0, 0, 1), BezierAlpha);
            // this is the bottom Bezier polynom
            BezierPolynom BezierPolynomBottom = new BezierPolynom(new Vector(0, -1.0, 0, 1), new Vector(-1.0, -1.0, 0, 1), new Vector(-1.0, 0, 0, 1), BezierAlpha);
            // this is the left Bezier polynom
            BezierPolynom BezierPolynomLeft = new BezierPolynom(new Vector(-1.0, 0, 0, 1), new Vector(-1.0, 1.0, 0, 1), new Vector(0, 1.0, 0, 1), BezierAlpha);

            // Segmente 4 definieren
            // second we create an edge profile
            int numberOfDesignSegments = 4;     // number of segments of designed (intial) shape
            // The capacity of 4 matches the four segments added next.
            EdgeProfile EdgeProfile = new EdgeProfile(numberOfDesignSegments);
            // Each segment uses a corner such as (1,1) as its middle point with weight 1/√2; a
            // weighted quadratic Bezier with these values is an exact quarter of the unit circle.
            // The four quarters run clockwise from (0,1) back to (0,1), so the profile is a closed
            // unit circle.
            EdgeProfile.AddSegment(BezierPolynomTop);
            EdgeProfile.AddSegment(BezierPolynomRight);
            EdgeProfile.AddSegment(BezierPolynomBottom);
            EdgeProfile.AddSegment(BezierPolynomLeft);

            // Liste der vorhandenen KreisBögen.
            System.Console.WriteLine("IsClosed: " + EdgeProfile.IsClosed);
            // maximal anzahl Koten
            System.Console.WriteLine("MaxHits: " + EdgeProfile.MaxHits);


            // ==Geometry============================
            EdgeSweepPoint EdgeGeometry = new EdgeSweepPoint(EdgeProfile, new Vector(0, 0, 1, 1), 1, true);
            // The sweep point (0,0,1) lies one unit above the circle, on its axis.
            System.Console.WriteLine("MaxHits: " + EdgeGeometry.MaxHits);

            // ================================
            // now we add the edge geometry as a physical object with material properties given by interface IntLensAir
            Tracer.PhysicalObjectAdd(EdgeGeometry, IntLensAir, "Edge");

            // importing of the edge geometry to the ray tracer parameters

            // Create a coordinate frame for the light source
            // the position (0,0,0) is the position of the aperture
            // the z-axis is the direction of the beam 
            // along the x-axis the beam leaves the source and enters the edge

            // Create a light source (ray container)
            // ===================================

            Affine LightSourceCoord = new Affine();
            // The 90-degree turn about y sends the beam axis along world +x.
            LightSourceCoord.RotateY(Math.PI / 2);
            // The source sits at x = -2, level with the circle's plane at z = 0.
            LightSourceCoord.Shift(new Vector(-2, 0, 0, 0));        // shift 

            // visualation: Rechteckige Form
            LightSourceGridRect LightSource = new LightSourceGridRect(LightSourceCoord, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 0.1, 0.1, 0, 0, 0), true);
            // The beam is tilted by about 5.7 degrees toward +z, so rays start in the profile
            // plane and rise toward the sweep point.
            LightSource.RaysDirection(new DifVector(1, 0, 0.1, 0));

            // import light source to ray trace
            Tracer.LightSourceAdd(LightSource);

            // trace all rays 
            Tracer.TraceAllSources(0);

            // visualision - visually documented that somethings propagates at all in the space

            for (int i = 0; i < LightSource.NRays; i++)
            {
                // Start and end state are printed per ray.
                System.Console.WriteLine("Startposition " + Tracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + Tracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + Tracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + Tracer.Rays[i].Direction.ToString());
            }
        }

        /*
         * public static void Example4() // method Example4 ; eine statische Klasse, eine Methode
         * 
         *   Lichtquelle im Ursprung, Strahlen im Wesentlichen entlang der z-Achse
         *   in Media-Objekt wird bei Add eingefügt in die Bibliothek. glass-name erhalten.
         *   initialisiert PhysicalInterface Medien erhalten durch media.get Strings
         */
        public static void Example4()
        {
            // create a ray tracer
            RayTracer Tracer = new RayTracer();

            // next we create material properties for air, in and outside of the lens media, and a corresponding interface
            // create a media library with all the parameters of air and glass
            // Media → "Provides access to media used by physical interfaces."
            // hinzufügen eines Mediums mit name glass
            MediaLibrary MediaList = new MediaLibrary();
            // Glass must be present before Get("glass") is called below.
            MediaList.Add(1.51, 0, "glass", "glass");

            // Media are imported before interfaces and objects are added.
            Tracer.MediaImport(MediaList);          // add media library to ray tracer

            // transport interface from air to lens
            PhysicalInterface IntAirLens = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("glass"), 1.0, 0.0, PropagationMechanism.UNDEFINED);
            // transport interface from lens to air
            PhysicalInterface IntLensAir = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // next we create an edge profile geometry
            // first we create the four bezier polyniomials defining the edge profile
            double BezierAlpha = 0.1;              // Bezier segments shoud not end exactly at (1,0) -> straight line!!! use something like 1/(sqrt(2)+0.01)
                                                   // Define a bezier polynom with 3 points and a weight-factor ("Kreis")
                                                   // this is the top Bezier polynom
            BezierPolynom BezierPolynomTop = new BezierPolynom(new Vector(0.0, 1.0, 0, 1), new Vector(0.0, 0, 0, 1), new Vector(1.0, 0, 0, 1), BezierAlpha);
            // this is the right Bezier polynom
            BezierPolynom BezierPolynomRight = new BezierPolynom(new Vector(1.0, 0, 0, 1), new Vector(0, 0, 0, 1), new Vector(0, -1.0, 0, 1), BezierAlpha);
            // this is the bottom Bezier polynom
            BezierPolynom BezierPolynomBottom = new BezierPolynom(new Vector(0, -1.0, 0, 1), new Vector(0, 0, 0, 1), new Vector(-1.0, 0, 0, 1), BezierAlpha);
            // this is the left Bezier polynom
            BezierPolynom BezierPolynomLeft = new BezierPolynom(new Vector(-1.0, 0, 0, 1), new Vector(0, 0, 0, 1), new Vector(0, 1.0, 0, 1), BezierAlpha);

            // Segmente 4 definieren
            // second we create an edge profile
            int numberOfDesignSegments = 4;     // number of segments of designed (intial) shape
            // The capacity of 4 matches the four segments that follow.
            EdgeProfile EdgeProfile = new EdgeProfile(numberOfDesignSegments);
            // This is the same closed, clockwise profile as in Example1, with corners at (0,0) and
            // weight 0.1.
            EdgeProfile.AddSegment(BezierPolynomTop);
            EdgeProfile.AddSegment(BezierPolynomRight);
            EdgeProfile.AddSegment(BezierPolynomBottom);
            EdgeProfile.AddSegment(BezierPolynomLeft);

            // Liste der vorhandenen KreisBögen.
            System.Console.WriteLine("IsClosed: " + EdgeProfile.IsClosed);
            // maximal anzahl Koten
            System.Console.WriteLine("MaxHits: " + EdgeProfile.MaxHits);


            // ==class============================
            EdgeSweepPoint EdgeGeometry = new EdgeSweepPoint(EdgeProfile, new Vector(0, 0, 1, 1), 1, true);
            // The sweep point is on the profile's axis, one unit up.
            System.Console.WriteLine("MaxHits: " + EdgeGeometry.MaxHits);

            // ==class============================
            // now we add the edge geometry as a physical object with material properties given by interface IntLensAir
            Tracer.PhysicalObjectAdd(EdgeGeometry, IntLensAir, "Edge");

            // importing of the edge geometry to the ray tracer parameters

            // Create a coordinate frame for the light source
            // the position (0,0,0) is the position of the aperture
            // the z-axis is the direction of the beam 

            // Create a light source (ray container)
            // ==class============================================================

            Affine LightSourceCoord = new Affine();

            // visualation: Rechteckige Form
            LightSourceGridRect LightSource = new LightSourceGridRect(LightSourceCoord, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 0.15, 0.15, 0, 0, 0), true);
            // With no rotation or shift, the source sits at the origin inside the profile, and the
            // beam runs mainly along +z toward the sweep point. The 0.1 x-component tilts it by
            // about 5.7 degrees.
            LightSource.RaysDirection(new DifVector(0.1, 0, 1, 0));

            // import light source to ray trace
            Tracer.LightSourceAdd(LightSource);

            // trace all rays 
            Tracer.TraceAllSources(0);


            // visualision - visually documented that somethings propagates at all in the space

            for (int i = 0; i < LightSource.NRays; i++)
            {
                // Start and end state are printed per ray.
                System.Console.WriteLine("Startposition " + Tracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + Tracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + Tracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + Tracer.Rays[i].Direction.ToString());
            }
        }

        /*
         * public static void Example5() // method Example5 ; eine statische Klasse, eine Methode
         * 
         * Kommentar2: ***Alpha = 0 -> Viereck
         *   in Media-Objekt wird bei Add eingefügt in die Bibliothek. glass-name erhalten.
         *   initialisiert PhysicalInterface Medien erhalten durch media.get Strings
         */
        public static void Example5()
        {
            // create a ray tracer
            RayTracer Tracer = new RayTracer();

            // next we create material properties for air, in and outside of the lens media, and a corresponding interface
            // create a media library with all the parameters of air and glass
            // Media → "Provides access to media used by physical interfaces."
            // hinzufügen eines Mediums mit name glass
            MediaLibrary MediaList = new MediaLibrary();
            // Glass must be added before the Get("glass") lookups.
            MediaList.Add(1.51, 0, "glass", "glass");

            // Media are imported before the interfaces use them.
            Tracer.MediaImport(MediaList);          // add media library to ray tracer

            // transport interface from air to lens
            PhysicalInterface IntAirLens = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("glass"), 1.0, 0.0, PropagationMechanism.UNDEFINED);
            // transport interface from lens to air
            PhysicalInterface IntLensAir = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // next we create an edge profile geometry
            // first we create the four bezier polyniomials defining the edge profile
            double BezierAlpha = 0;              // Bezier segments shoud not end exactly at (1,0) -> straight line!!! use something like 1/(sqrt(2)+0.01)
                                                 // Define a bezier polynom with 3 points and a weight-factor ("Kreis")
                                                 // this is the top Bezier polynom
            BezierPolynom BezierPolynomTop = new BezierPolynom(new Vector(0.0, 1.0, 0, 1), new Vector(0.0, 0, 0, 1), new Vector(1.0, 0, 0, 1), BezierAlpha);
            // this is the right Bezier polynom
            BezierPolynom BezierPolynomRight = new BezierPolynom(new Vector(1.0, 0, 0, 1), new Vector(0, 0, 0, 1), new Vector(0, -1.0, 0, 1), BezierAlpha);
            // this is the bottom Bezier polynom
            BezierPolynom BezierPolynomBottom = new BezierPolynom(new Vector(0, -1.0, 0, 1), new Vector(0, 0, 0, 1), new Vector(-1.0, 0, 0, 1), BezierAlpha);
            // this is the left Bezier polynom
            BezierPolynom BezierPolynomLeft = new BezierPolynom(new Vector(-1.0, 0, 0, 1), new Vector(0, 0, 0, 1), new Vector(0, 1.0, 0, 1), BezierAlpha);
            //Segmente 4 definieren
            // second we create an edge profile
            int numberOfDesignSegments = 4;     // number of segments of designed (intial) shape
            // The capacity of 4 matches the segments added below.
            EdgeProfile EdgeProfile = new EdgeProfile(numberOfDesignSegments);
            // With weight 0, as the header notes, the segments give the four-sided shape through
            // (0,1), (1,0), (0,-1) and (-1,0). The ends still chain in order, so the profile is
            // closed.
            EdgeProfile.AddSegment(BezierPolynomTop);
            EdgeProfile.AddSegment(BezierPolynomRight);
            EdgeProfile.AddSegment(BezierPolynomBottom);
            EdgeProfile.AddSegment(BezierPolynomLeft);

            // Liste der vorhandenen KreisBögen.
            System.Console.WriteLine("IsClosed: " + EdgeProfile.IsClosed);
            // maximal anzahl Koten
            System.Console.WriteLine("MaxHits: " + EdgeProfile.MaxHits);


            // ==class============================
            EdgeSweepPoint EdgeGeometry = new EdgeSweepPoint(EdgeProfile, new Vector(1, 0, 1, 1), 1, true);
            // The sweep point (1,0,1) is off the profile's axis, shifted one unit in x.
            System.Console.WriteLine("MaxHits: " + EdgeGeometry.MaxHits);

            // ==class============================
            // now we add the edge geometry as a physical object with material properties given by interface IntLensAir
            Tracer.PhysicalObjectAdd(EdgeGeometry, IntLensAir, "Edge");

            // importing of the edge geometry to the ray tracer parameters

            // Create a coordinate frame for the light source
            // the position (0,0,0) is the position of the aperture
            // the z-axis is the direction of the beam 

            // Create a light source (ray container)
            // ==class============================================================

            Affine LightSourceCoord = new Affine();
            // Without rotation the beam axis stays along z; the source starts one unit below the
            // profile plane, at z = -1.
            LightSourceCoord.Shift(new Vector(0, 0, -1, 0));

            // visualation: Rechteckige Form
            LightSourceGridRect LightSource = new LightSourceGridRect(LightSourceCoord, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 1.5, 1.5, 0, 0, 0), true);
            // The direction (1, 0, 1) is 45 degrees between +x and +z, aiming toward the sweep
            // point side at x = 1.
            LightSource.RaysDirection(new DifVector(1, 0, 1, 0));

            // import light source to ray trace
            Tracer.LightSourceAdd(LightSource);

            // trace all rays 
            Tracer.TraceAllSources(0);

            // visualision - visually documented that somethings propagates at all in the space

            for (int i = 0; i < LightSource.NRays; i++)
            {
                // Start and end state are printed per ray.
                System.Console.WriteLine("Startposition " + Tracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + Tracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + Tracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + Tracer.Rays[i].Direction.ToString());
            }
        }

        /*
         * public static void Example6() 
         * wie Example5, mit verschobenem Profil und größerer Apertur
         */
        public static void Example6()
        {
            // create a ray tracer
            RayTracer Tracer = new RayTracer();

            // next we create material properties for air, in and outside of the lens media, and a corresponding interface
            // create a media library with all the parameters of air and glass
            // Media → "Provides access to media used by physical interfaces."
            // hinzufügen eines Mediums mit name glass
            MediaLibrary MediaList = new MediaLibrary();
            // Glass must be added before the Get("glass") lookups.
            MediaList.Add(1.51, 0, "glass", "glass");

            // Media are imported before the interfaces use them.
            Tracer.MediaImport(MediaList);          // add media library to ray tracer

            // transport interface from air to lens
            PhysicalInterface IntAirLens = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("glass"), 1.0, 0.0, PropagationMechanism.UNDEFINED);
            // transport interface from lens to air
            PhysicalInterface IntLensAir = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // next we create an edge profile geometry
            // first we create the four bezier polyniomials defining the edge profile
            double BezierAlpha = 0;              // Bezier segments shoud not end exactly at (1,0) -> straight line!!! use something like 1/(sqrt(2)+0.01)
                                                 // Define a bezier polynom with 3 points and a weight-factor ("Kreis")
                                                 // this is the top Bezier polynom
            BezierPolynom BezierPolynomTop = new BezierPolynom(new Vector(0.0, 1.0, 0, 1), new Vector(0.0, 0, 0, 1), new Vector(1.0, 0, 0, 1), BezierAlpha);
            // this is the right Bezier polynom
            BezierPolynom BezierPolynomRight = new BezierPolynom(new Vector(1.0, 0, 0, 1), new Vector(0, 0, 0, 1), new Vector(0, -1.0, 0, 1), BezierAlpha);
            // this is the bottom Bezier polynom
            BezierPolynom BezierPolynomBottom = new BezierPolynom(new Vector(0, -1.0, 0, 1), new Vector(0, 0, 0, 1), new Vector(-1.0, 0, 0, 1), BezierAlpha);
            // this is the left Bezier polynom
            BezierPolynom BezierPolynomLeft = new BezierPolynom(new Vector(-1.0, 0, 0, 1), new Vector(0, 0, 0, 1), new Vector(0, 1.0, 0, 1), BezierAlpha);

            // second we create an edge profile
            int numberOfDesignSegments = 4;     // number of segments of designed (intial) shape
            // The capacity of 4 matches the segments added below.
            EdgeProfile EdgeProfile = new EdgeProfile(numberOfDesignSegments);
            // This uses the same weight-0, closed, clockwise four-sided profile as Example5.
            EdgeProfile.AddSegment(BezierPolynomTop);
            EdgeProfile.AddSegment(BezierPolynomRight);
            EdgeProfile.AddSegment(BezierPolynomBottom);
            EdgeProfile.AddSegment(BezierPolynomLeft);

            // Liste der vorhandenen KreisBögen.
            System.Console.WriteLine("IsClosed: " + EdgeProfile.IsClosed);
            // maximal anzahl Koten
            System.Console.WriteLine("MaxHits: " + EdgeProfile.MaxHits);


            // ==class============================
            EdgeSweepPoint EdgeGeometry = new EdgeSweepPoint(EdgeProfile, new Vector(2, 0, 1, 1), 1, true);
            // The sweep point is moved further out to x = 2, compared with x = 1 in Example5.
            System.Console.WriteLine("MaxHits: " + EdgeGeometry.MaxHits);

            // ==class============================
            // now we add the edge geometry as a physical object with material properties given by interface IntLensAir
            Tracer.PhysicalObjectAdd(EdgeGeometry, IntLensAir, "Edge");

            // importing of the edge geometry to the ray tracer parameters

            // Create a coordinate frame for the light source
            // the position (0,0,0) is the position of the aperture
            // the z-axis is the direction of the beam 

            // Create a light source (ray container)
            // ==class============================================================

            Affine LightSourceCoord = new Affine();
            // The source starts one unit below the profile plane, at z = -1.
            LightSourceCoord.Shift(new Vector(0, 0, -1, 0));

            // visualation: Rechteckige Form
            LightSourceGridRect LightSource = new LightSourceGridRect(LightSourceCoord, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 3, 3, 0, 0, 0), true);
            // The direction is at 45 degrees in the x–z plane. The wider aperture of 3 covers the
            // span from the profile out toward the sweep point at x = 2.
            LightSource.RaysDirection(new DifVector(1, 0, 1, 0));

            // import light source to ray trace
            Tracer.LightSourceAdd(LightSource);

            // trace all rays 
            Tracer.TraceAllSources(0);

            // visualision - visually documented that somethings propagates at all in the space

            for (int i = 0; i < LightSource.NRays; i++)
            {
                // Start and end state are printed per ray.
                System.Console.WriteLine("Startposition " + Tracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + Tracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + Tracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + Tracer.Rays[i].Direction.ToString());
            }
        }

        /*
         * public static void Example7() // method mit Detektionsebene
         */
        public static void Example7()
        {
            // create a ray tracer
            RayTracer Tracer = new RayTracer();

            // next we create material properties for air, in and outside of the lens media, and a corresponding interface
            // create a media library with all the parameters of air and glass
            // Media → "Provides access to media used by physical interfaces."
            // hinzufügen eines Mediums mit name glass
            MediaLibrary MediaList = new MediaLibrary();
            // Glass must be added before the Get("glass") lookups.
            MediaList.Add(1.51, 0, "glass", "glass");

            // Media are imported before the interfaces use them.
            Tracer.MediaImport(MediaList);          // add media library to ray tracer

            // transport interface from air to lens
            PhysicalInterface IntAirLens = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("glass"), 1.0, 0.0, PropagationMechanism.UNDEFINED);
            // transport interface from lens to air
            PhysicalInterface IntLensAir = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // next we create an edge profile geometry
            // first we create the four bezier polyniomials defining the edge profile
            double BezierAlpha = 1 / Math.Sqrt(2);              // Bezier segments shoud not end exactly at (1,0) -> straight line!!! use something like 1/(sqrt(2)+0.01)
                                                                // Define a bezier polynom with 3 points and a weight-factor ("Kreis")
                                                                // this is the top Bezier polynom
            BezierPolynom BezierPolynomTop = new BezierPolynom(new Vector(0.0, 1.0, 0, 1), new Vector(1.0, 1.0, 0, 1), new Vector(1.0, 0, 0, 1), BezierAlpha);
            // this is the right Bezier polynom
            BezierPolynom BezierPolynomRight = new BezierPolynom(new Vector(1.0, 0, 0, 1), new Vector(1.0, -1.0, 0, 1), new Vector(0, -1.0, 0, 1), BezierAlpha);
            // this is the bottom Bezier polynom
            BezierPolynom BezierPolynomBottom = new BezierPolynom(new Vector(0, -1.0, 0, 1), new Vector(-1.0, -1.0, 0, 1), new Vector(-1.0, 0, 0, 1), BezierAlpha);
            // this is the left Bezier polynom
            BezierPolynom BezierPolynomLeft = new BezierPolynom(new Vector(-1.0, 0, 0, 1), new Vector(-1.0, 1.0, 0, 1), new Vector(0, 1.0, 0, 1), BezierAlpha);
            // second we create an edge profile
            int numberOfDesignSegments = 4;     // number of segments of designed (intial) shape
            // The capacity of 4 matches the segments added below.
            EdgeProfile EdgeProfile = new EdgeProfile(numberOfDesignSegments);
            // These are the quarter-circle segments from Example3, chained clockwise into a closed
            // unit circle.
            EdgeProfile.AddSegment(BezierPolynomTop);
            EdgeProfile.AddSegment(BezierPolynomRight);
            EdgeProfile.AddSegment(BezierPolynomBottom);
            EdgeProfile.AddSegment(BezierPolynomLeft);

            // Liste der vorhandenen KreisBögen.
            System.Console.WriteLine("IsClosed: " + EdgeProfile.IsClosed);
            // maximal anzahl Koten
            System.Console.WriteLine("MaxHits: " + EdgeProfile.MaxHits);


            // ==class============================
            EdgeSweepPoint EdgeGeometry = new EdgeSweepPoint(EdgeProfile, new Vector(0, 0, 1, 0), 1, true);
            // Unlike the earlier examples, the sweep vector here has a fourth component of 0.
            System.Console.WriteLine("MaxHits: " + EdgeGeometry.MaxHits);

            // ==class============================
            // detection plane
            // ==class============================
            Plane PlaneGeometry = new Plane(new Aperture(ApertureType.RECTANGLE, 1.5, 1.5, 0, 0, 0), 0);
            // The detector is placed at x = -1.5 and z = 2, on the source side and one unit above
            // the sweep height. Its aperture of 1.5 sets its extent around that center.
            PlaneGeometry.Shift(new Vector(-1.5, 0, 2, 0));

            // now we add the edge geometry as a physical object with material properties given by interface IntAirLens
            Tracer.PhysicalObjectAdd(EdgeGeometry, IntAirLens, "Edge");
            // The detector is added after the edge, with its own interface and the name
            // "Detector".
            Tracer.PhysicalObjectAdd(PlaneGeometry, IntLensAir, "Detector");

            // importing of the edge geometry to the ray tracer parameters

            // Create a coordinate frame for the light source
            // the position (0,0,0) is the position of the aperture
            // the z-axis is the direction of the beam 
            // along the x-axis the beam leaves the source and enters the edge

            // Create a light source (ray container)
            // ==class============================================================

            Affine LightSourceCoord = new Affine();
            // The 90-degree turn about y sends the beam axis along world +x.
            LightSourceCoord.RotateY(Math.PI / 2);
            // The source sits at x = -2 in the circle's plane.
            LightSourceCoord.Shift(new Vector(-2, 0, 0, 0));

            // visualation: Rechteckige Form
            LightSourceGridRect LightSource = new LightSourceGridRect(LightSourceCoord, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 0.1, 0.1, 0, 0, 0), true);
            // The direction (1, 0.1, 0.1) tilts the rays toward both +y and +z. Their angle to +x
            // is atan(√0.02), about 8.1 degrees.
            LightSource.RaysDirection(new DifVector(1, 0.1, 0.1, 0));


            // import light source to ray trace
            Tracer.LightSourceAdd(LightSource);

            // trace all rays 
            Tracer.TraceAllSources(0);

            // visualision - visually documented that somethings propagates at all in the space

            for (int i = 0; i < LightSource.NRays; i++)
            {
                // Start and end state are printed per ray.
                System.Console.WriteLine("Startposition " + Tracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + Tracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + Tracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + Tracer.Rays[i].Direction.ToString());
            }
        }


        /*
        * public static void Example7mod() // wie Example7, mit umgekehrtem Umlaufsinn des Profils
        */
        public static void Example7mod()
        {
            // create a ray tracer
            RayTracer Tracer = new RayTracer();

            // next we create material properties for air, in and outside of the lens media, and a corresponding interface
            MediaLibrary MediaList = new MediaLibrary();
            // Glass must be added before the Get("glass") lookups.
            MediaList.Add(1.51, 0, "glass", "glass");

            // Media are imported before the interfaces use them.
            Tracer.MediaImport(MediaList);          // add media library to ray tracer

            // transport interface from air to lens
            PhysicalInterface IntAirLens = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("glass"), 1.0, 0.0, PropagationMechanism.UNDEFINED);
            // transport interface from lens to air
            PhysicalInterface IntLensAir = new PhysicalInterface(CoatingType.cConstant, MediaList.Get("air"), MediaList.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // next we create an edge profile geometry
            // first we create the four bezier polyniomials defining the edge profile
            double BezierAlpha = 1 / Math.Sqrt(2);              // Bezier segments shoud not end exactly at (1,0) -> straight line!!! use something like 1/(sqrt(2)+0.01)

            // this is the top Bezier polynom
            BezierPolynom BezierPolynomTop = new BezierPolynom(new Vector(0.0, 1.0, 0, 1), new Vector(-1.0, 1.0, 0, 1), new Vector(-1.0, 0, 0, 1), BezierAlpha);
            // this is the left Bezier polynom
            BezierPolynom BezierPolynomRight = new BezierPolynom(new Vector(-1.0, 0, 0, 1), new Vector(-1.0, -1.0, 0, 1), new Vector(0, -1.0, 0, 1), BezierAlpha);
            // this is the bottom Bezier polynom
            BezierPolynom BezierPolynomBottom = new BezierPolynom(new Vector(0, -1.0, 0, 1), new Vector(1.0, -1.0, 0, 1), new Vector(1.0, 0, 0, 1), BezierAlpha);
            // this is the right Bezier polynom
            BezierPolynom BezierPolynomLeft = new BezierPolynom(new Vector(1.0, 0, 0, 1), new Vector(1.0, 1.0, 0, 1), new Vector(0, 1.0, 0, 1), BezierAlpha);


            // second we create an edge profile
            int numberOfDesignSegments = 4;     // number of segments of designed (intial) shape
            // The capacity of 4 matches the segments added below.
            EdgeProfile EdgeProfile = new EdgeProfile(numberOfDesignSegments);
            // The corners are mirrored in x compared with Example7, so the circle runs
            // counterclockwise: (0,1) to (-1,0) to (0,-1) to (1,0) and back. The variable names
            // stay as in Example7 even though the positions are swapped, so the profile is still
            // closed.
            EdgeProfile.AddSegment(BezierPolynomTop);
            EdgeProfile.AddSegment(BezierPolynomRight);
            EdgeProfile.AddSegment(BezierPolynomBottom);
            EdgeProfile.AddSegment(BezierPolynomLeft);
            // class tests on profile
            System.Console.WriteLine("IsClosed: " + EdgeProfile.IsClosed);
            // Printing these values lets them be compared with Example7, whose only difference is
            // the direction the profile runs.
            System.Console.WriteLine("MaxHits: " + EdgeProfile.MaxHits);


            // based on edge profile, we create an edge sweep point geometry
            EdgeSweepPoint EdgeGeometry = new EdgeSweepPoint(EdgeProfile, new Vector(0, 0, 1, 0), 1, true);
            // The sweep vector matches Example7, so only the profile's direction of travel
            // differs.
            System.Console.WriteLine("MaxHits: " + EdgeGeometry.MaxHits);

            // ================================
            // detection plane
            // ================================
            Plane PlaneGeometry = new Plane(new Aperture(ApertureType.RECTANGLE, 1.5, 1.5, 0, 0, 0), 0);
            // The detector is placed at the same position as in Example7.
            PlaneGeometry.Shift(new Vector(-1.5, 0, 2, 0));

            // now we add the edge geometry as a physical object with material properties given by interface IntAirLens
            Tracer.PhysicalObjectAdd(EdgeGeometry, IntAirLens, "Edge");
            // The edge and the detector are added in the same order and with the same interfaces
            // as in Example7.
            Tracer.PhysicalObjectAdd(PlaneGeometry, IntLensAir, "Detector");

            // importing of the edge geometry to the ray tracer parameters

            // Create a coordinate frame for the light source
            // the position (0,0,0) is the position of the aperture
            // the z-axis is the direction of the beam 
            // along the x-axis the beam leaves the source and enters the edge

            // Create a light source (ray container)
            // ===================================

            Affine LightSourceCoord = new Affine();
            // The 90-degree turn about y sends the beam axis along world +x.
            LightSourceCoord.RotateY(Math.PI / 2);
            // The source starts at x = -2.
            LightSourceCoord.Shift(new Vector(-2, 0, 0, 0));

            // The source uses a 3 by 3 grid and a 0.1 aperture, the same as Example7.
            LightSourceGridRect LightSource = new LightSourceGridRect(LightSourceCoord, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 0.1, 0.1, 0, 0, 0), true);
            // The tilt is the same as in Example7, about 8.1 degrees off the x-axis.
            LightSource.RaysDirection(new DifVector(1, 0.1, 0.1, 0));


            // import light source to ray trace
            Tracer.LightSourceAdd(LightSource);

            // trace all rays 
            Tracer.TraceAllSources(0);

            // visualision - visually documented that somethings propagates at all in the space

            for (int i = 0; i < LightSource.NRays; i++)
            {
                // Start and end state are printed per ray for comparison with Example7.
                System.Console.WriteLine("Startposition " + Tracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + Tracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + Tracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + Tracer.Rays[i].Direction.ToString());
            }
        }
    }






}
