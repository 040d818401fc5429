/*
 * Each of two static checks builds one light source, generates its rays into a list and writes
 * them, one ray per line, between fixed header and trailer text in its own output file.
 */
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    public static class TestLightSources
    {
        public static void Test1()
        {
            Affine aff = new Affine();
            List<Ray> rays = new List<Ray>();
            LightSourceGridRect testSrc = new LightSourceGridRect(
                aff, 
                300.0,
                6, 10, new Aperture(ApertureType.RECTANGLE, 3, 5, 0.5, 0.0, 0.0),true
                );
            // GenerateRays fills rays through the ref parameter; the second argument is 0 in both
            // tests.
            testSrc.GenerateRays(ref rays, 0);
            ASAPScriptOutput output = new ASAPScriptOutput("rays1.inr");
            output.Write("RAYS 0\nEMITTING RAYS");
            for (int i = 0; i < rays.Count; i++)
            {
                output.Write(rays[i].ToASAP());
            }
            output.Write("WINDOW Y X\nSPOTS POS\nDISP\nPIC\nSTATS\n");
            output.Close();

        }
        public static void Test2()
        {

            List<Ray> rays = new List<Ray>();
            LightSourceMonochromaticPoint testSrc = new LightSourceMonochromaticPoint(
                new Affine(), 300.0,
                100, LightDistributionType.kIsotropic, 0, Math.PI/2, true, Parametrisation.DirectionCosines
                );
            testSrc.GenerateRays(ref rays, 0);
            ASAPScriptOutput output = new ASAPScriptOutput("rays2.inr");
            output.Write("RAYS 0\nEMITTING RAYS");
            for (int i = 0; i < rays.Count; i++)
            {
                output.Write(rays[i].ToASAP());
            }
            // The trailer is the same as Test1's except that SPOTS DIR replaces SPOTS POS.
            output.Write("WINDOW Y X\nSPOTS DIR\nDISP\nPIC\nSTATS\n");
            output.Close();

        }
    }
}
