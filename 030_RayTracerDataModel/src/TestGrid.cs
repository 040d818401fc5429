/*
 * Builds small optical systems in code and traces rays through them as console checks of the ray
 * tracer. Test10 and Test20 drive each step by hand: for every ray they call IntersectWithRay on
 * each surface in a fixed order, pass the returned parameter to GetSurfaceNormal, and then call
 * RayTracer.CreateRayTransmitted, which writes the new ray state back through ref so the next
 * surface starts from it. Test11, Test12 and Test21 to Test23 give similar geometry to a RayTracer
 * instance. They register detectors by object name, add a LightSourceGridRect and call
 * TraceAllSources. They then print per-ray irradiance and bin detector irradiance into a
 * Distribution that is exported as a bitmap.
 */
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
	/// <summary>
	/// A static holder of independent test routines with no fields. Each routine builds all of its
	/// own objects, so the routines can run in any order. Difvar.reset() is a static call, so
	/// whatever it resets is shared across routines.
	/// </summary>
	public static class TestGrid
	{

        /// <summary>
        /// Every step-by-step trace message in Test10 and Test20 goes through this wrapper. The
        /// final summary loops call Console.WriteLine directly.
        /// </summary>
        public static void Print(string s)
        {
            Console.WriteLine(s);
        }

        // testujemy siatke propagacji promieni i odwzorowanie wartosci na przestrzen R^4
        public static void Test10()
        {
            // runda powietrza
            Medium medAir = new Medium(0, 1.00, 0);
            // runda szkla (o indeksie refrakcji wiekszym niz powietrza)
            Medium medGlass = new Medium(1, 1.51, 0);
            // lista rund
            List<Medium> media = new List<Medium>();
            // dodajemy do niej rundy
            media.Add(medAir);
            // The Medium ids 0 and 1 match the order in which air and glass are added to this
            // list, which CreateRayTransmitted receives for every surface below.
            media.Add(medGlass);

            // apertura detektora
            Plane det0 = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0, 0), 0.0);
            // apertura dla powierzchni przedniej i tylnej soczewki
            Aperture lensAp = new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0);
            // przednia powierzchnia soczewki
            Conicoid l1p = new Conicoid(35.01122, 0.0, lensAp);
            // The front and back faces get first arguments of opposite sign and shifts of 10.0 and
            // 14.0, so they are 4.0 apart along the third component.
            l1p.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
            // tylna powierzchnia soczewki
            Conicoid l1l = new Conicoid(-35.01122, 0.0, lensAp);
            l1l.Shift(new Vector(0.0, 0.0, 14.0, 0.0));
            // walec wychodzacy z przedniej i tylnej powierzchni soczewki
            TruncatedCone l1e = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);
            // nowy ekran detektora
            Plane det1 = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0, 0), 85.0);

            // przypisujemy do plaszczyzny startowej rundy powietrza po obu stronach (propagujemy transmisje)
            PhysicalInterface surf1 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), medAir, medAir, PropagationMechanism.TRANSMISSION);
            // przypisujemy do soczewki rundy dla przedniej i tylnej powierzchni (jesli ray ja przekroczy - propagujemy refrakcje)
            PhysicalInterface surf2 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), medAir, medGlass, PropagationMechanism.TRANSMISSION);
            // przypisujemy do walca i ekranu runde (jesli ray ja przekroczy - propagujemy absorpcje)
            PhysicalInterface surf3 = new PhysicalInterface(CoatingType.cConstant, medAir, medAir, 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // tworzymy fizyczne obiekty (tj. geometria, warstwa, identyfikator, nazwa)
            PhysicalObject physplane0 = new PhysicalObject(det0, surf1, 0, "PLANE0");
            // Both lens faces share surf2, so both use the same air-then-glass media pair and the
            // TRANSMISSION mechanism. The ids 0 to 4 passed to these objects are distinct and
            // sequential.
            PhysicalObject phys_lens_1 = new PhysicalObject(l1p, surf2, 1, "L1.Front");
            PhysicalObject phys_lens_2 = new PhysicalObject(l1l, surf2, 2, "L1.Back");
            PhysicalObject phys_lens_3 = new PhysicalObject(l1e, surf3, 3, "L1.Edge");
            PhysicalObject phys_det = new PhysicalObject(det1, surf3, 4, "DET");

            // nsrc sets how many alpha values are used and npinhole sets how many beta values are
            // used per alpha. With 1 and 4, four rays are built.
            int nsrc = 1;
            int npinhole = 4;

            // The array is flat and indexed n*npinhole+i. With npinhole = 4, the ray for n = 0, i
            // = 3 is stored at index 3.
            Ray[] rays = new Ray[nsrc * npinhole];
            for (int n = 0; n < nsrc; n++)
            {
                // pl, normVector and polpar are created again inside this loop, so no per-ray
                // working value carries over from the previous ray.
                for (int i = 0; i < npinhole; i++)
                {
                    // robocza zmienna
                    Difvar pl = (Difvar)0.0;
                    // tworzymy normalna dla powierzchni
                    DifVector normVector = null;
                    // globalne parametry raytracera
                    RayTracerGlobalProperties polpar = new RayTracerGlobalProperties();
                    // alpha is atan(sqrt(50)/50) in degrees, times (n+1). sqrt(50)/50 ≈ 0.1414,
                    // and its atan is ≈ 0.1405 rad ≈ 8.05°, so the only value used here (n = 0) is
                    // about 8.05°.
                    double alpha = (n + 1) * MathLib.Degrees(Math.Atan(Math.Sqrt(50.0) / 50.0));
                    // i*360/npinhole is computed in integer arithmetic before 45.0 is added. With
                    // npinhole = 4, beta takes 45, 135, 225 and 315. A count that does not divide
                    // i*360 would truncate the step.
                    double beta = 45.0 + i * 360 / npinhole;

                    // Both angles go through MathLib.Radians first because Math.Cos and Math.Sin
                    // take radians. The two direction values built below from these are
                    // cosbeta*sinalpha and sinbeta*sinalpha, each about ±0.099 for alpha ≈ 8.05°.
                    double cosalpha = Math.Cos(MathLib.Radians(alpha));
                    double sinalpha = Math.Sin(MathLib.Radians(alpha));
                    double cosbeta = Math.Cos(MathLib.Radians(beta));
                    double sinbeta = Math.Sin(MathLib.Radians(beta));

                    // reset zmiennych zapamietanych 
                    Difvar.reset();
                    // x, y, z, cos:x, y, z, cos:y, lambda
                    rays[n * npinhole + i] = new Ray(0.0, 0.0, -50.0, cosbeta * sinalpha, sinbeta * sinalpha, 1.0, 0.55, true, true, false);

                    // sprawdzamy czy jest przeciecie fizycznego obiektu z nasza wiazka
                    if (physplane0.IntersectWithRay(rays[n * npinhole + i], ref pl, true) != 0)
                    {
                        // wyswietlamy na konsoli te wartosci:
                        Print("On physplane0 : tau =  " + pl.ToString());
                        // liczymy lokalna normalna dla powierzchni w punkcie przecinania z promieniem (pozycja)
                        normVector = physplane0.GetSurfaceNormal(rays[n * npinhole + i], pl);
                        // wyliczamy stan promienia na podstawie wniosku z poprzedniej linii i ustawia
                        RayTracer.CreateRayTransmitted(normVector, pl, physplane0, media, polpar, ref rays[n * npinhole + i]);
                        // wyswietlamy na konsoli zmiany stanu promienia
                        Print("On physplane0: status =  " + rays[n * npinhole + i].Status);
                        // Position and Direction are read after CreateRayTransmitted, so they show
                        // the state it wrote back through ref, not the starting ray.
                        Print("On physplane0: position = " + rays[n * npinhole + i].Position.ToString());
                        Print("On physplane0: direction = " + rays[n * npinhole + i].Direction.ToString());
                    }
                    else { Print("No intersection!"); }

                    // patrz powyzej:
                    if (phys_lens_1.IntersectWithRay(rays[n * npinhole + i], ref pl, true) != 0)
                    {
                        // pl still holds the value that IntersectWithRay wrote on the line above.
                        // GetSurfaceNormal and CreateRayTransmitted both need that same value, so
                        // nothing may change pl between these three calls.
                        normVector = phys_lens_1.GetSurfaceNormal(rays[n * npinhole + i], pl);
                        RayTracer.CreateRayTransmitted(normVector, pl, phys_lens_1, media, polpar, ref rays[n * npinhole + i]);
                    }
                    else { Print("No intersection!"); }

                    // patrz powyzej:
                    if (phys_lens_2.IntersectWithRay(rays[n * npinhole + i], ref pl, true) != 0)
                    {
                        // The back face is tested against the ray in whatever state the previous
                        // blocks left it. In this method only CreateRayTransmitted writes the
                        // array element, so after a miss the next surface is tested against the
                        // last updated state.
                        normVector = phys_lens_2.GetSurfaceNormal(rays[n * npinhole + i], pl);
                        RayTracer.CreateRayTransmitted(normVector, pl, phys_lens_2, media, polpar, ref rays[n * npinhole + i]);
                    }
                    else { Print("No intersection!"); }

                    // patrz powyzej:
                    if (phys_det.IntersectWithRay(rays[n * npinhole + i], ref pl, true) != 0)
                    {
                        // The detector uses surf3, with a constant coating and the UNDEFINED
                        // mechanism, but it is passed to CreateRayTransmitted in the same way as
                        // the other surfaces. The ray update that follows depends on that
                        // interface inside RayTracer.
                        normVector = phys_det.GetSurfaceNormal(rays[n * npinhole + i], pl);
                        RayTracer.CreateRayTransmitted(normVector, pl, phys_det, media, polpar, ref rays[n * npinhole + i]);
                        Print("On det: status =  " + rays[n * npinhole + i].Status);
                        Print("On det: position = " + rays[n * npinhole + i].Position.ToString());
                        Print("On det: direction = " + rays[n * npinhole + i].Direction.ToString());
                    }
                    else { Print("No intersection!"); }
                }
            }

            // wyswietlamy nastepujace na konsoli:
            for (int n = 0; n < nsrc; n++)
                for (int i = 0; i < npinhole; i++)
                {
                    // Printed only after every ray has passed all surfaces, so each line shows the
                    // final state. The second irradiance call passes phys_det and the first does
                    // not.
                    Console.WriteLine(rays[n * npinhole + i]);
                    Console.WriteLine("Irradiance " + rays[n * npinhole + i].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
                    Console.WriteLine("Irradiance " + rays[n * npinhole + i].CalculateIrradiance_AB(phys_det, Parametrisation.DirectionCosines));
                }
        }

        // testujemy algorytmy propagacji
        public static void Test11()
        {
            // tworzymy raytracer i dodajemy runde
            RayTracer rt = new RayTracer();
            // Only glass is added here, while air is later fetched by name from the same library.
            // MediaImport hands the library to the tracer before any object is added.
            MediaLibrary ml = new MediaLibrary();
            // The values 1.51 and 0 repeat those of medGlass in Test10. The name "glass" is the
            // key that ml.Get uses below.
            ml.Add(1.51, 0, "glass", "glass");
            rt.MediaImport(ml);

            // geometria:
            Conicoid l1p = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0));
            l1p.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
            Conicoid l1l = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0));
            l1l.Shift(new Vector(0.0, 0.0, 14.0, 0.0));
            TruncatedCone l1e = new TruncatedCone(11.4585, 10, 12.5417, 10);
            // This detector has a 3 × 3 aperture rather than the 30 × 30 aperture of Test10. Its
            // local extents later set the image window.
            Plane det1 = new Plane(new Aperture(ApertureType.ELLIPSE, 3, 3, 0, 0), 85.0);

            // rundy:
            PhysicalInterface surf1 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), ml.Get("air"), ml.Get("glass"), PropagationMechanism.TRANSMISSION);
            // surf1 serves both lens faces with air then glass. surf2 serves the edge and the
            // detector, with air on both sides, a constant coating of 0.0 and the UNDEFINED
            // mechanism.
            PhysicalInterface surf2 = new PhysicalInterface(CoatingType.cConstant, ml.Get("air"), ml.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // obiekty fizyczne:
            rt.PhysicalObjectAdd(l1p, surf1, "L1.Front");
            rt.PhysicalObjectAdd(l1l, surf1, "L1.Back");
            rt.PhysicalObjectAdd(l1e, surf2, "L1.Edge");
            rt.PhysicalObjectAdd(det1, surf2, "DET");

            // dodajemy detektory:
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET"));

            // tworzymy zrodlo swiatla:
            // pozycja siatki
            Affine affine = new Affine();
            // The arguments 300, 2, 2 and the 10 × 10 rectangular aperture shape the source grid.
            // The ray count is read back from ls.NRays rather than derived from these numbers.
            LightSourceGridRect ls = new LightSourceGridRect(affine, 300, 2, 2, new Aperture(ApertureType.RECTANGLE, 10.0, 10.0, 0.0, 0.0));
            // This DifVector's fourth component is 1.0, unlike the 0.0 used in every shift and
            // direction vector in this file. Its third component, −50, matches the start z of the
            // rays built by hand in Test10.
            ls.RaysPosition(new DifVector(0.0, 0.0, -50.0, 1.0), false, false);
            rt.LightSourceAdd(ls);

            // propagujemy przez uklad:
            rt.TraceAllSources(0);

            // sprawdzamy:
            for (int i = 0; i < ls.NRays; i++)
            {
                // The loop reads rt.Rays from 0 up to ls.NRays, so it relies on the tracer holding
                // at least that many rays after TraceAllSources.
                Console.WriteLine("Position " + rt.Rays[i].Position.ToString());
                Console.WriteLine("Direction " + rt.Rays[i].Direction.ToString());
                Console.WriteLine("Irradiance " + rt.Rays[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
            }

            // zapisujemy do pliku:
            PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            // The detector name must match a registered detector. SetWindow is given the
            // detector's local extents before GenerateDistribution is called with 10 and dfSum.
            // Export then writes the result using the colour scale held in pp.
            Point3dContainer p3d = rt.CalculateIrradiance_AB("DET", Parametrisation.DirectionCosines);
            p3d.SetWindow(det1.GetLocalExtents());
            Distribution img1 = p3d.GenerateDistribution(pp, 10, DistributionFunctionType.dfSum);
            img1.Export(pp.Scale, "pict11.bmp", DistributionOutputFormat.do24bitColor);
        }


        // testujemy zbieznosc i podzial wiazki na czesci:
        public static void Test12()
        {
            // tworzymy raytracer i dodajemy runde
            RayTracer rt = new RayTracer();
            MediaLibrary ml = new MediaLibrary();
            ml.Add(1.51, 0.0, "glass", "glass");
            rt.MediaImport(ml);

            // geometria:
            Plane det1 = new Plane(new Aperture(ApertureType.ELLIPSE, 3, 3, 0, 0), 5.0);
            Plane det2 = new Plane(new Aperture(ApertureType.ELLIPSE, 3, 3, 0, 0), 10.0);
            Plane det3 = new Plane(new Aperture(ApertureType.ELLIPSE, 3, 3, 0, 0), 15.0);
            Plane det4 = new Plane(new Aperture(ApertureType.ELLIPSE, 3, 3, 0, 0), 20.0);
            Plane det5 = new Plane(new Aperture(ApertureType.ELLIPSE, 3, 3, 0, 0), 25.0);
            Plane det6 = new Plane(new Aperture(ApertureType.ELLIPSE, 3, 3, 0, 0), 30.0);
            Plane det7 = new Plane(new Aperture(ApertureType.ELLIPSE, 3, 3, 0, 0), 39.9);

            // rundy:
            PhysicalInterface surf1 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), ml.Get("air"), ml.Get("air"), PropagationMechanism.TRANSMISSION);
            // The six intermediate planes use surf1, which has air on both sides and TRANSMISSION,
            // the same setup as Test10's starting plane. Only DET uses surf2.
            PhysicalInterface surf2 = new PhysicalInterface(CoatingType.cConstant, ml.Get("air"), ml.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // obiekty fizyczne:
            rt.PhysicalObjectAdd(det1, surf1, "DET1");
            rt.PhysicalObjectAdd(det2, surf1, "DET2");
            rt.PhysicalObjectAdd(det3, surf1, "DET3");
            rt.PhysicalObjectAdd(det4, surf1, "DET4");
            rt.PhysicalObjectAdd(det5, surf1, "DET5");
            rt.PhysicalObjectAdd(det6, surf1, "DET6");
            rt.PhysicalObjectAdd(det7, surf2, "DET");

            // dodajemy detektory:
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET1"));
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET2"));
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET3"));
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET4"));
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET5"));
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET6"));
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET"));

            // tworzymy zrodlo swiatla:
            Affine affine = new Affine();
            // The source affine is rotated by π about Z and then shifted by −49 along the third
            // component, so both changes are applied before the grid is built from it.
            affine.RotateZ(Math.PI);
            affine.Shift(new Vector(0.0, 0.0, -49.0, 0.0));
            LightSourceGridRect ls = new LightSourceGridRect(affine, 300, 2, 2, new Aperture(ApertureType.RECTANGLE, 10.0, 10.0, 0.0, 0.0));
            // The position (0, 0, 40, 1) is passed with true as the last flag, whereas Test11
            // passed (0, 0, −50, 1) with false.
            ls.RaysPosition(new DifVector(0.0, 0.0, 40.0, 1.0), false, true);
            rt.LightSourceAdd(ls);

            // propagujemy przez uklad:
            rt.TraceAllSources(0);

            // sprawdzamy:
            for (int i = 0; i < ls.NRays; i++)
            {
                // Only irradiance is printed here, once for each of the ls.NRays rays.
                Console.WriteLine("Irradiance " + rt.Rays[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
            }

            PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            // p3d and img are reused for each of the seven detectors. Each image is exported
            // before the next detector's points replace it.
            Point3dContainer p3d = null;
            Distribution img=null;

            // DET: zbiorcze znaczenie irradiancji na ostatniej floatce
            p3d = rt.CalculateIrradiance_AB("DET", Parametrisation.DirectionCosines);
            // Every image, including DET1 to DET6, is windowed with det7's extents rather than its
            // own plane's. All seven exports therefore share one window.
            p3d.SetWindow(det7.GetLocalExtents());
            img = p3d.GenerateDistribution(pp, 10, DistributionFunctionType.dfSum);
            // The file names differ only in the detector suffix, so each detector writes its own
            // bitmap and none overwrites another.
            img.Export(pp.Scale, "pict12_DET.bmp", DistributionOutputFormat.do24bitColor);

            // DET1: zbiorcze znaczenie irradiancji na pierwszej floatce
            p3d = rt.CalculateIrradiance_AB("DET1", Parametrisation.DirectionCosines);
            p3d.SetWindow(det7.GetLocalExtents());
            img = p3d.GenerateDistribution(pp, 10, DistributionFunctionType.dfSum);
            img.Export(pp.Scale, "pict12_DET1.bmp", DistributionOutputFormat.do24bitColor);

            // DET2: zbiorcze znaczenie irradiancji na drugim floacie
            p3d = rt.CalculateIrradiance_AB("DET2", Parametrisation.DirectionCosines);
            p3d.SetWindow(det7.GetLocalExtents());
            img = p3d.GenerateDistribution(pp, 10, DistributionFunctionType.dfSum);
            img.Export(pp.Scale, "pict12_DET2.bmp", DistributionOutputFormat.do24bitColor);

            // DET3: zbiorcze znaczenie irradiancji na trzeciej floatce
            p3d = rt.CalculateIrradiance_AB("DET3", Parametrisation.DirectionCosines);
            p3d.SetWindow(det7.GetLocalExtents());
            img = p3d.GenerateDistribution(pp, 10, DistributionFunctionType.dfSum);
            img.Export(pp.Scale, "pict12_DET3.bmp", DistributionOutputFormat.do24bitColor);

            // DET4: zbiorcze znaczenie irradiancji na czwartej floatce
            p3d = rt.CalculateIrradiance_AB("DET4", Parametrisation.DirectionCosines);
            p3d.SetWindow(det7.GetLocalExtents());
            img = p3d.GenerateDistribution(pp, 10, DistributionFunctionType.dfSum);
            img.Export(pp.Scale, "pict12_DET4.bmp", DistributionOutputFormat.do24bitColor);

            // DET5: zbiorcze znaczenie irradiancji na piatej floatce
            p3d = rt.CalculateIrradiance_AB("DET5", Parametrisation.DirectionCosines);
            p3d.SetWindow(det7.GetLocalExtents());
            img = p3d.GenerateDistribution(pp, 10, DistributionFunctionType.dfSum);
            img.Export(pp.Scale, "pict12_DET5.bmp", DistributionOutputFormat.do24bitColor);

            // DET6: zbiorcze znaczenie irradiancji na szostej floatce
            p3d = rt.CalculateIrradiance_AB("DET6", Parametrisation.DirectionCosines);
            p3d.SetWindow(det7.GetLocalExtents());
            img = p3d.GenerateDistribution(pp, 10, DistributionFunctionType.dfSum);
            img.Export(pp.Scale, "pict12_DET6.bmp", DistributionOutputFormat.do24bitColor);
        }

        // sprawdzamy zabawy z rozbiezna powierzchnia:
        public static void Test20()
        {
            // there is one medium defined: air (-> the world) and glass [-> BK7]
            Medium air = new Medium(0, 1.00, 0);
            // The first argument 1 again matches this medium's position in the list that
            // CreateRayTransmitted receives.
            Medium whole = new Medium(1, 1.5168, 0); // glass n = 1.51680; BK7, from Newport database
            List<Medium> media = new List<Medium>();
            media.Add(air);
            media.Add(whole);

            // define surface:
            Conicoid l1p = new Conicoid(15, -1, new Aperture(ApertureType.ELLIPSE, 30.0, 30.0));
            // The curved face is shifted 10.0 along the third component. The flat plane below is
            // built with 12.0, 2.0 further along.
            l1p.Shift(new Vector(0.0, 0.0, 10.0, 0.0));

            // define surface:
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0), 12.0);
            Plane det2 = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0), 35.0);

            // define interfaces:
            PhysicalInterface surf1 = new PhysicalInterface(new Coating(-1.0, 0.0,""), air, whole, PropagationMechanism.TRANSMISSION);
            // The curved face and the flat plane share surf1, with air then glass and
            // TRANSMISSION. Only the last plane uses the air-to-air surf2.
            PhysicalInterface surf2 = new PhysicalInterface(CoatingType.cConstant, air, air, 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // define PO and add to list:
            PhysicalObject physplane0 = new PhysicalObject(l1p, surf1, 0, "L1.Front");
            // The flat plane is named L1.Back and carries the lens interface, so the lens is made
            // of two separate objects tested one after the other below.
            PhysicalObject physplane1 = new PhysicalObject(det, surf1, 1, "L1.Back");
            PhysicalObject physplane3 = new PhysicalObject(det2, surf2, 2, "DET");

            // With nsrcdiv rays along each side of a square grid, nsrcdiv² = 4 rays are built.
            int nsrcdiv = 2;
            Ray[] rays = new Ray[nsrcdiv * nsrcdiv];
            // The grid starts at −5 with a step of 10, so with nsrcdiv = 2, x0 and y0 each take −5
            // and 5. This gives the starts (−5, −5), (−5, 5), (5, −5) and (5, 5) at indexes 0 to 3
            // through i*nsrcdiv + j.
            double xb = -5.0, yb = -5.0, dx = 10.0, dy = 10.0;
            for (int i = 0; i < nsrcdiv; i++)
            {
                for (int j = 0; j < nsrcdiv; j++)
                {
                    // robocza zmienna
                    Difvar pl = (Difvar)0.0;
                    // tworzymy normalna dla powierzchni
                    DifVector normVector = null;
                    // globalne parametry raytracera
                    RayTracerGlobalProperties polpar = new RayTracerGlobalProperties();
                    // alpha and beta are fixed, so every ray gets the same direction angles and
                    // only the start x0, y0 changes.
                    double alpha = 1.0;
                    double beta = 45.0;
                    double x0 = xb + i * dx, y0 = yb + j * dy;
                    // a comes from beta and b from alpha: a = 45° ≈ 0.7854 rad and b = 1° ≈
                    // 0.01745 rad. The Ray constructor receives a first.
                    double a = MathLib.Radians(beta);
                    double b = MathLib.Radians(alpha);

                    // reset zmiennych zapamietanych 
                    Difvar.reset();
                    // katy kierunku, pozycja startowa x, y
                    rays[i*nsrcdiv+j] = new Ray(a,b, x0, y0, 1.0, 0.55, true, true);
                    // Start position and direction are printed before any surface is tested, which
                    // gives a baseline for the per-surface lines that follow.
                    Print("On start: position = " + rays[i * nsrcdiv + j].Position.ToString());
                    Print("On start: direction = " + rays[i * nsrcdiv + j].Direction.ToString());
                    // The surfaces are tested in the order front face, flat back, detector. Each
                    // successful step rewrites the ray through ref, so reordering these blocks
                    // would change the state each test starts from.
                    if (physplane0.IntersectWithRay(rays[i * nsrcdiv + j], ref pl, true) != 0)
                    {
                        // tworzymy normalna dla powierzchni
                        normVector = physplane0.GetSurfaceNormal(rays[i * nsrcdiv + j], pl);
                        // tworzymi status promienia
                        RayTracer.CreateRayTransmitted(normVector, pl, physplane0, media, polpar, ref rays[i * nsrcdiv + j]);
                        Print("On physasphere1: position = " + rays[i * nsrcdiv + j].Position.ToString());
                        Print("On physasphere1: direction = " + rays[i * nsrcdiv + j].Direction.ToString());
                    }
                    else
                    {
                        // Each miss message carries the stage number 1, 2 or 3. After a miss, the
                        // next stage is still attempted with the ray left unchanged by this block.
                        Print("No intersection1!");
                    }
                    // patrz powyzej:

                    if (physplane1.IntersectWithRay(rays[i * nsrcdiv + j], ref pl, true) != 0)
                    {
                        normVector = physplane1.GetSurfaceNormal(rays[i * nsrcdiv + j], pl);
                        RayTracer.CreateRayTransmitted(normVector, pl, physplane1, media, polpar, ref rays[i * nsrcdiv + j]);
                        Print("On physasphere2: position = " + rays[i * nsrcdiv + j].Position.ToString());
                        Print("On physasphere2: direction = " + rays[i * nsrcdiv + j].Direction.ToString());
                    }
                    else
                    {
                        Print("No intersection2!");
                    }
                    // patrz powyzej:

                    if (physplane3.IntersectWithRay(rays[i * nsrcdiv + j], ref pl, true) != 0)
                    {
                        // The detector step prints nothing on success. Its result appears only in
                        // the summary loop.
                        normVector = physplane3.GetSurfaceNormal(rays[i * nsrcdiv + j], pl);
                        RayTracer.CreateRayTransmitted(normVector, pl, physplane3, media, polpar, ref rays[i * nsrcdiv + j]);
                    }
                    else
                    {
                        Print("No intersection3!");
                    }
                }
            }
            // The summary loop uses the same i, j order, so its lines come out for (−5, −5), (−5,
            // 5), (5, −5) and (5, 5) in turn. It uses CalculateIrradiance_XY with no argument,
            // unlike the _AB calls in Test10.
            for (int i = 0; i < nsrcdiv; i++)
                for (int j = 0; j < nsrcdiv; j++)
                {
                    Console.WriteLine("Ray " + rays[i * nsrcdiv + j]);
                    Console.WriteLine("Irradiance " + rays[i * nsrcdiv + j].CalculateIrradiance_XY());
                }
        }

        /// <summary>
        /// Repeats Test20's curved face, flat back and detector through a RayTracer. The fixed 1°
        /// and 45° direction is set once on the whole grid instead of on each ray.
        /// </summary>
        public static void Test21()
        {
            // tworzymy raytracer i dodajemy runde
            RayTracer rt = new RayTracer();
            MediaLibrary ml = new MediaLibrary();
            // bk7 is added under that name with index 1.5168, the value that Test20 gives its
            // glass medium.
            ml.Add(1.5168, 0, "bk7", "bk7");
            rt.MediaImport(ml);

            // geometria:
            Conicoid l1p = new Conicoid(15.0, -1.0, new Aperture(ApertureType.ELLIPSE, 30.0, 30.0));
            l1p.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
            Plane l1l = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0), 12.0);
            Plane det1 = new Plane(new Aperture(ApertureType.ELLIPSE, 3, 3, 0, 0), 35.0);

            // rundy:
            PhysicalInterface surf1 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), ml.Get("air"), ml.Get("bk7"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface surf2 = new PhysicalInterface(CoatingType.cConstant, ml.Get("air"), ml.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // obiekty fizyczne:
            rt.PhysicalObjectAdd(l1p, surf1, "L1.Front");
            rt.PhysicalObjectAdd(l1l, surf1, "L1.Back");
            rt.PhysicalObjectAdd(det1, surf2, "DET");

            // dodajemy detektory:
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET"));

            // tworzymy zrodlo swiatla:
            // pozycja siatki
            double alpha = 1.0;
            double beta = 45.0;
            // As in Test20, a comes from beta (45° ≈ 0.7854 rad) and b from alpha (1° ≈ 0.01745
            // rad).
            double a = MathLib.Radians(beta);
            double b = MathLib.Radians(alpha);
            Affine affine = new Affine();
            // No rotation or shift is applied to this affine, unlike in Test12 and Test22.
            LightSourceGridRect ls = new LightSourceGridRect(affine, 300, 2, 2, new Aperture(ApertureType.RECTANGLE, 10.0, 10.0, 0.0, 0.0));
            // The direction (sin b cos a, sin b sin a, cos b) has unit length for any a and b.
            // Here it is about (0.01234, 0.01234, 0.99985), with a fourth component of 0.0 as in
            // the shift vectors.
            ls.RaysDirection(new DifVector(Math.Sin(b) * Math.Cos(a), Math.Sin(b) * Math.Sin(a), Math.Cos(b), 0.0));
            rt.LightSourceAdd(ls);

            // propagujemy przez uklad:
            rt.TraceAllSources(0);

            // sprawdzamy:
            for (int i = 0; i < ls.NRays; i++)
            {
                Console.WriteLine("Ray " + rt.Rays[i]);
                // This per-ray XY irradiance call has no transformation argument, whereas Test22
                // and Test23 pass det1.Transformation.
                Console.WriteLine("Irradiance " + rt.Rays[i].CalculateIrradiance_XY());
            }

            // zapisujemy do pliku:
            PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            // Detector points are collected with CalculateIrradiance_XY to match the per-ray calls
            // above, not with the _AB form used in Test11 and Test12.
            Point3dContainer p3d = rt.CalculateIrradiance_XY("DET");
            p3d.SetWindow(det1.GetLocalExtents());
            Distribution img1 = p3d.GenerateDistribution(pp, 10, DistributionFunctionType.dfSum);
            img1.Export(pp.Scale, "pict21.bmp", DistributionOutputFormat.do24bitColor);

        }
        /// <summary>
        /// The same system as Test21, except that the source affine is rotated by the b and a used
        /// for the ray direction, the per-ray irradiance gets det1.Transformation, and the image
        /// uses 100 instead of 10.
        /// </summary>
        public static void Test22()
        {
            // tworzymy raytracer i dodajemy runde
            RayTracer rt = new RayTracer();
            MediaLibrary ml = new MediaLibrary();
            ml.Add(1.5168, 0, "bk7", "bk7");
            rt.MediaImport(ml);

            // geometria:
            Conicoid l1p = new Conicoid(15.0, -1.0, new Aperture(ApertureType.ELLIPSE, 30.0, 30.0));
            l1p.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
            Plane l1l = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0), 12.0);
            Plane det1 = new Plane(new Aperture(ApertureType.ELLIPSE, 3, 3, 0, 0), 35.0);

            // rundy:
            PhysicalInterface surf1 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), ml.Get("air"), ml.Get("bk7"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface surf2 = new PhysicalInterface(CoatingType.cConstant, ml.Get("air"), ml.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // obiekty fizyczne:
            rt.PhysicalObjectAdd(l1p, surf1, "L1.Front");
            rt.PhysicalObjectAdd(l1l, surf1, "L1.Back");
            rt.PhysicalObjectAdd(det1, surf2, "DET");

            // dodajemy detektory:
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET"));

            // tworzymy zrodlo swiatla:
            // pozycja siatki
            double alpha = 1.0;
            double beta = 45.0;
            double a = MathLib.Radians(beta);
            double b = MathLib.Radians(alpha);
            Affine affine = new Affine();
            // RotateY(b) is applied before RotateZ(a). Rotations about different axes do not
            // commute, and Test23 uses this same Y-then-Z order for its detector plane.
            affine.RotateY(b);
            affine.RotateZ(a);
            LightSourceGridRect ls = new LightSourceGridRect(affine, 300, 2, 2, new Aperture(ApertureType.RECTANGLE, 10.0, 10.0, 0.0, 0.0));
            ls.RaysDirection(new DifVector(Math.Sin(b) * Math.Cos(a), Math.Sin(b) * Math.Sin(a), Math.Cos(b), 0.0));
            rt.LightSourceAdd(ls);

            // propagujemy przez uklad:
            rt.TraceAllSources(0);

            // sprawdzamy:
            for (int i = 0; i < ls.NRays; i++)
            {
                Console.WriteLine("Ray " + rt.Rays[i]);
                // det1.Transformation is passed so that per-ray irradiance is computed with the
                // detector's transformation, even though det1 here is not rotated.
                Console.WriteLine("Irradiance " + rt.Rays[i].CalculateIrradiance_XY(det1.Transformation));
            }

            // zapisujemy do pliku:
            PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            Point3dContainer p3d = rt.CalculateIrradiance_XY("DET");
            p3d.SetWindow(det1.GetLocalExtents());
            // The value 100 here, against 10 in Test21, is the only change in the image step.
            Distribution img1 = p3d.GenerateDistribution(pp, 100, DistributionFunctionType.dfSum);
            img1.Export(pp.Scale, "pict22.bmp", DistributionOutputFormat.do24bitColor);
        }

        /// <summary>
        /// Traces only a rotated detector plane in air, lit by a source grid whose affine gets the
        /// same RotateY(b) and RotateZ(a) calls as the plane.
        /// </summary>
        public static void Test23()
        {
            // tworzymy raytracer
            RayTracer rt = new RayTracer();
            MediaLibrary ml = new MediaLibrary();
            // No medium is added to the library, and only "air" is fetched from it below.
            rt.MediaImport(ml);

            // geometria:

            Plane det1 = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0), 0.0);
            double alpha = 1.0;
            double beta = 45.0;
            double a = MathLib.Radians(beta);
            double b = MathLib.Radians(alpha);
            det1.RotateY(b);
            det1.RotateZ(a);
            det1.Shift(new Vector(0.0, 0.0, 35.0, 0.0));

            // rundy:
            PhysicalInterface surf2 = new PhysicalInterface(CoatingType.cConstant, ml.Get("air"), ml.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // obiekty fizyczne:
            rt.PhysicalObjectAdd(det1, surf2, "DET");

            // dodajemy detektory:
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET"));

            // tworzymy zrodlo swiatla:
            // pozycja siatki
            Affine affine = new Affine();
            // This is the same RotateY(b), RotateZ(a) sequence, in the same order, that det1
            // received above.
            affine.RotateY(b);
            affine.RotateZ(a);
            LightSourceGridRect ls = new LightSourceGridRect(affine, 300, 2, 2, new Aperture(ApertureType.RECTANGLE, 10.0, 10.0, 0.0, 0.0));
            // This is the same unit direction as in Test21 and Test22, about (0.01234, 0.01234,
            // 0.99985).
            ls.RaysDirection(new DifVector(Math.Sin(b) * Math.Cos(a), Math.Sin(b) * Math.Sin(a), Math.Cos(b), 0.0));
            rt.LightSourceAdd(ls);

            // propagujemy przez uklad:
            rt.TraceAllSources(0);

            // sprawdzamy:
            for (int i = 0; i < ls.NRays; i++)
            {
                Console.WriteLine("Ray " + rt.Rays[i]);
                // As in Test22, det1.Transformation is passed, but here det1 has been rotated and
                // shifted before this call.
                Console.WriteLine("Irradiance " + rt.Rays[i].CalculateIrradiance_XY(det1.Transformation));
            }

            // zapisujemy do pliku:
            PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            Point3dContainer p3d = rt.CalculateIrradiance_XY("DET");
            p3d.SetWindow(det1.GetLocalExtents());
            // This uses 100, as in Test22, and writes to pict23.bmp so that it does not replace
            // the earlier images.
            Distribution img1 = p3d.GenerateDistribution(pp, 100, DistributionFunctionType.dfSum);
            img1.Export(pp.Scale, "pict23.bmp", DistributionOutputFormat.do24bitColor);
        }
	}
}
