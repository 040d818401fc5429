/*
 * Builds one fixed scene of lens and housing surfaces inside the constructor and writes it to an
 * output file, so constructing a TestLensSystem causes that file write. Coatings and media are
 * registered first into private lists, and the Make_ helpers then look them up by name. Each
 * helper wraps a new surface (conicoid, truncated cone or plane) with its interface into a
 * PhysicalObject appended to pos. ShiftAll moves only objects already in pos, so where it is
 * called decides which parts get which offset: the lens parts are shifted twice and the MCH parts
 * once. The lists then go to RayTracer and ASAPScriptOutput.
 */
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    class TestLensSystem
    {
        /// <summary>
        /// These are starting capacities only; each List grows as items are added, so the counts 4,
        /// 100 and 14 set no limit.
        /// </summary>
        private List<Medium> media = new List<Medium>(4);
        /// <summary>
        /// Holds every surface built by Make_Optical, Make_Tube and Make_Plane, in creation order;
        /// ShiftAll and RayTracer both read it.
        /// </summary>
        private List<PhysicalObject> pos = new List<PhysicalObject>(100);
        /// <summary>
        /// The constructor registers exactly 14 coatings, which matches this capacity.
        /// </summary>
        private List<Coating> coat = new List<Coating>(14);

        /// <summary>
        /// Holds the last medium id handed out; Make_Material pre-increments it, so ids start at 1.
        /// </summary>
        private int n_med = 0;

        /// <summary>
        /// Does a linear, case-sensitive search and returns the first medium whose ShortName equals
        /// name, or null if none does; with duplicate names the later entries are never found. The
        /// Make_ helpers call it while building a surface, so a medium must be registered before
        /// any call names it.
        /// </summary>
        public Medium GetMedium(String name)
        {
            for (int i = 0; i < media.Count; i++)
            {
                if (media[i].ShortName == name)
                {
                    return media[i];
                }

            }
            // A miss is not reported here, and the Make_ helpers pass the null straight to
            // PhysicalInterface.
            return null;
        }
        /// <summary>
        /// Uses the same first-match search as GetMedium, but over coat and matching on Name; it
        /// returns null when nothing matches.
        /// </summary>
        public Coating GetCoating(String name)
        {
            for (int i = 0; i < coat.Count; i++)
            {
                if (coat[i].Name == name)
                {
                    return coat[i];
                }

            }
            return null;
        }
        
        /// <summary>
        /// Appends a coating built from r and t in the order given. A repeated name is stored
        /// again, but GetCoating only ever returns the earliest one.
        /// </summary>
        public void Make_Coating(double r, double t, String name)
        {
            Coating cti = new Coating(r, t, name);
            coat.Add(cti);
        }
        /// <summary>
        /// Each call takes the next id, so in the constructor AIR gets 1, SCHOTT_LAK9G15 2,
        /// SCHOTT_SF6G05 3 and SCHOTT_BK7G18 4. Only nref varies between calls; the third argument
        /// is always 0.0 and the last always "dummy".
        /// </summary>
        public void Make_Material(String name, double nref)
        {
            Medium med = new Medium(++n_med,nref,0.0,name,"dummy");
            media.Add(med);
        }
        /// <summary>
        /// Builds one curved surface from an elliptical aperture of apx by apy with zero
        /// obscuration and a conicoid taking r. The conicoid is placed at z only through its
        /// transformation, unlike Make_Tube. The coating and both media are looked up now, so those
        /// names must already be registered.
        /// </summary>
        public void Make_Optical(double z, double r, double apx, double apy, String name, String coating, String medium1, String medium2)
        {
            Aperture ap = new Aperture(ApertureType.ELLIPSE, apx, apy, 0.0, 0.0, 0.0);
            Conicoid con = new Conicoid(r, 0.0, ap);
            // Only the third component is nonzero, so the shift is purely along z; the fourth
            // component is 1, as for a point in homogeneous coordinates.
            con.Transformation.Shift(new Vector(0, 0, z, 1));
            PhysicalInterface pi = new PhysicalInterface(GetCoating(coating), GetMedium(medium1), GetMedium(medium2), PropagationMechanism.UNDEFINED);
            PhysicalObject po = new PhysicalObject(con, pi, 0, name);
            pos.Add(po);
        }

        /// <summary>
        /// Builds a side wall between two axial stations: z1, x1 and z2, x2 go straight into the
        /// TruncatedCone, so its z position comes from the geometry and no shift is applied here.
        /// Later ShiftAll calls still move it. Equal x1 and x2 give a straight wall and differing
        /// ones a cone, as with MCH.C1 narrowing from 21.585 to 20.5.
        /// </summary>
        public void Make_Tube(double z1, double x1, double y1, double z2, double x2, double y2, String name, String coating, String medium1, String medium2)
        {
            TruncatedCone con = new TruncatedCone(z1, x1, z2, x2);
            PhysicalInterface pi = new PhysicalInterface(GetCoating(coating), GetMedium(medium1), GetMedium(medium2), PropagationMechanism.UNDEFINED);
            PhysicalObject po = new PhysicalObject(con, pi, 0, name);
            pos.Add(po);
        }
        
        /// <summary>
        /// Builds a flat surface at z, differing from Make_Optical only in the Plane and the
        /// obscuration value. In the constructor each obscuration equals a neighbouring tube radius
        /// divided by the plane's aperture: for MCH.D2, 20.5/21.5 = 0.9534883720930233, with 20.5
        /// being the radius of MCH.C2.
        /// </summary>
        public void Make_Plane(double z, double apx, double apy, double obscuration, String name, String coating, String medium1, String medium2)
        {
            Aperture ap = new Aperture(ApertureType.ELLIPSE, apx, apy, obscuration, 0.0, 0.0);
            Plane pln = new Plane(ap, 0.0);
            pln.Transformation.Shift(new Vector(0, 0, z, 1));
            PhysicalInterface pi = new PhysicalInterface(GetCoating(coating), GetMedium(medium1), GetMedium(medium2), PropagationMechanism.UNDEFINED);
            PhysicalObject po = new PhysicalObject(pln, pi, 0, name);
            pos.Add(po);
        }
      

        /// <summary>
        /// Adds z to the axial shift of every object already in pos, while objects made afterwards
        /// are untouched. The position of each call in the build order therefore decides what it
        /// moves, and both calls in the constructor rely on this.
        /// </summary>
        public void ShiftAll(double z)
        {
            for (int i = 0; i < pos.Count; i++)
            {
                pos[i].Entity.Transformation.Shift(new Vector(0, 0, z, 1));
            }
        }

        /// <summary>
        /// The order of steps is fixed: coatings, then media, then surfaces, then two shifts and
        /// the file write. It matters because the Make_ helpers resolve names immediately and
        /// ShiftAll only reaches objects that already exist.
        /// </summary>
        public TestLensSystem()
        {
            // Z0 is used only in the final shift, which adds Z0 + D_RETLIVELLO1 = 225.555 to every
            // object.
            double Z0 = 222.555;
            // This value also sets MCH.C0's start at -3, so after the final shift that tube starts
            // exactly at Z0 = 222.555.
            double D_RETLIVELLO1 = 3;
            // Used for the short steps in the housing: MCH.C2 runs from 0.625 to 0.685, and MCH.D2
            // sits at that end.
            double SPESS_VERN = 0.06;
            // New coating
   	        // COAT_BORDI           uncoated                
   	        // COAT_LENTILAK9       R = 0.8%      T=98.9%
   	        // COAT_LENTISF6        R = 1%        T= 98%
   	        // COAT_SMUSSI          R = 0%        T=100%
            // COAT_APSWND          R = 2%        T= 98%
            Make_Coating(0.0, 1.0, "COAT_BORDI");
            Make_Coating(0.008, 0.989, "COAT_LENTILAK9");
            Make_Coating(0.01, 0.98, "COAT_LENTISF6");
            Make_Coating(0.0, 1.0, "COAT_SMUSSI");
            Make_Coating(0.02, 0.98, "COAT_APSWND");
            // COAT_APSACT has both values at 0.0, as do the name-only coatings that follow except
            // TRASPARE, whose t is 1.0.
            Make_Coating(0.000, 0.000, "COAT_APSACT");

            // The MCH housing parts below all use either VERTIT or TIT.
            Make_Coating(0.0, 0.0, "TIT");
            Make_Coating(0.0, 0.0, "VERTIT");
            Make_Coating(0.0, 0.0, "VIRTUAL");
            Make_Coating(0.0, 0.0, "ABSORBER");
            Make_Coating(0.0, 0.0, "BFLCOAT");
            Make_Coating(0.0, 0.0, "DPGCOAT");
            Make_Coating(0.0, 0.0, "EDGCOAT");
            Make_Coating(0.0, 1.0, "TRASPARE");

            //New materils
            Make_Material("AIR", 1.000);
            // Both of these glasses get the same 1.600, so only their names and ids tell them
            // apart.
            Make_Material("SCHOTT_LAK9G15", 1.600);
            Make_Material("SCHOTT_SF6G05", 1.600);
            Make_Material("SCHOTT_BK7G18", 1.500);

            // Lenses profiles and tubes
            //                       Z     R        X     Y   Name                Coating             n_in           n_out
            Make_Optical(0.000, 5.146E1, 23, 23,  "OPT.L1.AVANTI",      "COAT_LENTILAK9",   "AIR",   "SCHOTT_LAK9G15");
            // Each lens is two conicoid surfaces plus one tube: L1 has surfaces at z 0 and 7 with
            // r 51.46 and -16310, and OPT.L1.BRD spans 0 to 7 at 23, matching the surfaces'
            // apertures.
            Make_Optical(7.000, -1.631E4, 23, 23, "OPT.L1.DIETRO",      "COAT_LENTILAK9",   "AIR",   "SCHOTT_LAK9G15");
            Make_Tube(0.000, 23, 23, 7.000, 23, 23, "OPT.L1.BRD", "COAT_BORDI", "AIR", "SCHOTT_LAK9G15");

            // L2's tube starts at 7, where L1's tube ends, and runs to its back surface at 18.
            Make_Optical(13.000, -5.316E1, 23, 23, "OPT.L2.AVANTI",      "COAT_LENTISF6",   "AIR",   "SCHOTT_SF6G05");
            Make_Optical(18.000, -2.658E2, 23, 23, "OPT.L2.DIETRO",      "COAT_LENTISF6",   "AIR",   "SCHOTT_SF6G05");
            Make_Tube(7.000, 23, 23, 18.000, 23, 23, "OPT.L2.BRD", "COAT_BORDI", "AIR", "SCHOTT_SF6G05");

            // From L3 on the apertures drop to 21; L3's tube spans 38 to 44, inside the surface
            // span of 36 to 44.
            Make_Optical(36.000, 7.814E1, 21, 21,  "OPT.L3.AVANTI",      "COAT_LENTILAK9",   "AIR",   "SCHOTT_LAK9G15");
            Make_Optical(44.000, -7.825E1, 21, 21, "OPT.L3.DIETRO",      "COAT_LENTILAK9",   "AIR",   "SCHOTT_LAK9G15");
            Make_Tube(38.000, 21, 21, 44.000, 21, 21, "OPT.L3.BRD", "COAT_BORDI", "AIR", "SCHOTT_LAK9G15");

            Make_Optical(44.500, 7.210E1, 21, 21,  "OPT.L4.AVANTI",      "COAT_LENTILAK9",   "AIR",   "SCHOTT_LAK9G15");
            Make_Optical(51.500, -5.742E2, 21, 21, "OPT.L4.DIETRO",      "COAT_LENTILAK9",   "AIR",   "SCHOTT_LAK9G15");
            Make_Tube(45.000, 21, 21, 52.000, 21, 21, "OPT.L4.BRD", "COAT_BORDI", "AIR", "SCHOTT_LAK9G15");

            Make_Optical(55.500, -8.100E1, 21, 21, "OPT.L5.AVANTI",      "COAT_LENTISF6",   "AIR",   "SCHOTT_SF6G05");
            Make_Optical(60.500, -1.816E2, 21, 21, "OPT.L5.DIETRO",      "COAT_LENTISF6",   "AIR",   "SCHOTT_SF6G05");
            Make_Tube(52.000, 21, 21, 60.000, 21, 21, "OPT.L5.BRD", "COAT_BORDI", "AIR", "SCHOTT_SF6G05");

            // L6 narrows the aperture to 16, and its tube ends at 73, which is close to where L7's
            // parts begin.
            Make_Optical(66.500, 4.830E1, 16, 16,  "OPT.L6.AVANTI",      "COAT_LENTILAK9",   "AIR",   "SCHOTT_LAK9G15");
            Make_Optical(71.500, 2.5442E2, 16, 16, "OPT.L6.DIETRO",       "COAT_LENTILAK9",   "AIR",   "SCHOTT_LAK9G15");
            Make_Tube(67.000, 16, 16, 73.000, 16, 16, "OPT.L6.BRD", "COAT_BORDI", "AIR", "SCHOTT_LAK9G15");
            
            // L7's front surface has an aperture of 11.25 and its back surface 16; the plane
            // OPT.L7.BRD1 below uses obscuration 0.703125 = 11.25/16 at z 73.458, where
            // OPT.L7.BRD2 also starts.
            Make_Optical(75.000, -4.180E1, 11.25, 11.25,  "OPT.L7.AVANTI",     "COAT_LENTISF6",   "AIR",   "SCHOTT_SF6G05");
            Make_Optical(78.000, 4.624E1, 16, 16, "OPT.L7.DIETRO",      "COAT_LENTISF6",   "AIR",     "SCHOTT_SF6G05");
            Make_Tube(73.458, 16, 16, 81.000, 16, 16, "OPT.L7.BRD2", "COAT_BORDI", "AIR", "SCHOTT_SF6G05");

            // Flat lens surfaces
            Make_Plane(73.458, 16, 16, 0.703125, "OPT.L7.BRD1", "COAT_LENTISF6", "AIR", "SCHOTT_SF6G05");

            // The window surfaces are planes rather than conicoids, 1 apart at 85.62 and 86.62,
            // and lie inside APS.WND.BRD, which runs from 85 to 87.
            Make_Plane(85.620, 10, 10, 0.000, "APS.WND.AVANTI","COAT_APSWND","AIR","SCHOTT_BK7G18");
            Make_Plane(86.620, 10, 10, 0.000, "APS.WND.DIETRO", "COAT_APSWND", "AIR", "SCHOTT_BK7G18");
            Make_Tube(85.000, 10, 10, 87.000, 10, 10, "APS.WND.BRD", "COAT_BORDI", "AIR", "SCHOTT_BK7G18");
            // APS.ACT has AIR on both sides and uses the coating whose r and t are both 0.0; 9.22
            // + 0.0 is simply 9.22.
            Make_Plane(86.860, 9.22 + 0.0, 9.22 + 0.0, 0.000,  "APS.ACT","COAT_APSACT","AIR","AIR");


            // Called before any MCH part exists, so only the 26 lens and window objects built so
            // far get this 0.725.
            ShiftAll(0.725);

            // MCH.C0 spans -3 to 0 before the final shift and ends up spanning 222.555 to 225.555.
            Make_Tube(-D_RETLIVELLO1, 24, 24, 0.000, 24, 24, "MCH.C0", "VERTIT", "AIR", "AIR");
    
          
            // From here the housing mostly alternates planes and tubes, and the +0.0 terms leave
            // each value unchanged. MCH.D1's 0.899375 times 24 gives 21.585, the start radius of
            // MCH.C1.
            Make_Plane(0.000, 24, 24, 0.899375, "MCH.D1", "VERTIT", "AIR", "AIR");    
            Make_Tube(0.000, 21.5850+0.0, 21.5850+0.0, 0.6250,   20.500+0.0,   20.500+0.0, "MCH.C1", "VERTIT", "AIR", "AIR"); 
            Make_Tube(0.6250,   20.500+0.0  ,       20.500+0.0,  0.6250+SPESS_VERN,   20.500+0.0,   20.500+0.0, "MCH.C2", "VERTIT", "AIR", "AIR"); 
            
            Make_Plane(0.6250+SPESS_VERN, 21.5 + 0.0, 21.5 + 0.0, 0.9534883720930233, "MCH.D2", "VERTIT", "AIR",  "AIR");    
            Make_Tube( 0.6250+SPESS_VERN,   21.500+0.0  ,     21.500+0.0,  4.930+0.0,   21.500+0.0,   21.500+0.0,    "MCH.C3A", "VERTIT", "AIR", "AIR"); 
            // The coating switches from VERTIT to TIT at z 4.93 without any change of radius.
            Make_Tube(4.930+0.0,   21.500+0.0  ,    21.500+0.0,   5.42,   21.500+0.0,   21.500+0.0,    "MCH.C3B", "TIT", "AIR", "AIR"); 
            Make_Tube(5.420+0.0000, 21.500+0.0 ,    21.500+0.0,  5.99+0.0,   22.700+0.0,   22.700+0.0, "MCH.C4", "TIT", "AIR", "AIR"); 
            Make_Plane(5.99+0.0, 23.01+0.0,23.01+0.0, 0.9865275966970881, "MCH.D3", "TIT", "AIR", "AIR");    
            Make_Tube(5.99+0.0  ,       23.01+0.0       ,       23.01+0.0       ,7.720+0.0,   23.01+0.0,   23.01+0.0, "MCH.C5", "TIT", "AIR", "AIR"); 
            Make_Plane(7.720+0.0, 23.01+0.0,23.01+0.0, 0.9343763581051716, "MCH.D4", "TIT", "AIR", "AIR");    
            Make_Tube(7.720+0.0, 21.500+0.0 ,    21.500+0.0,  8.63500+0.0,  21.500+0.0,   21.500+0.0, "MCH.C6", "VERTIT", "AIR", "AIR"); 
            Make_Plane(8.63500+0.0, 22.670+0.0, 22.670+0.0, 0.9483899426554918, "MCH.D5", "TIT", "AIR", "AIR");    

            // Parts need not be added in z order: MCH.C7 and MCH.D6 sit at 8.335, before MCH.D5 at
            // 8.635.
            Make_Tube(8.33500+0.0, 22.670+0.0,  22.670+0.0,  8.63500+0.0,  22.670+0.0,   22.670+0.0, "MCH.C7", "VERTIT", "AIR", "AIR"); 
            Make_Plane(8.33500+0.0, 23.010+0.0,23.010+0.0, 0.9852238157322903, "MCH.D6", "TIT", "AIR", "AIR");    

            Make_Tube(8.335+0.0  ,       23.010+0.0       ,    23.010+0.0        ,17.740+0.0,   23.01+0.0,   23.01+0.0, "MCH.C8", "TIT", "AIR", "AIR");    

            // MCH.C9 narrows from 23.01 to 21.5 over an axial length of 0.115.
            Make_Tube(17.740+0.0,  23.01+0.0,  23.01+0.0,  17.85500+0.0,  21.500+0.0,   21.500+0.0, "MCH.C9", "TIT", "AIR", "AIR"); 
            Make_Tube(17.85500+0.0,  21.500+0.0,  21.500+0.0,  18.35500+0.0,  21.500+0.0,   21.500+0.0, "MCH.C10A", "TIT", "AIR", "AIR"); 
            Make_Tube(18.35500+0.0,  21.500+0.0,  21.500+0.0,  19.15500+0.0,  21.500+0.0,   21.500+0.0, "MCH.C10B", "VERTIT", "AIR", "AIR"); 
            Make_Plane(19.15500+0.0, 21.780+0.0,21.780+0.0, 0.9871441689623507, "MCH.D7", "VERTIT", "AIR", "AIR");    

            Make_Tube(19.155+0.0000, 21.780+0.0,  21.780+0.0,  21.655+0.0,  21.780+0.0,   21.780+0.0, "MCH.C11", "VERTIT", "AIR", "AIR");

            Make_Plane(21.655+0.0000, 21.780+0.0,21.780+0.0, 0.9871441689623507, "MCH.D8", "VERTIT", "AIR", "AIR");    

            Make_Tube(21.655+0.0   ,    21.500+0.0      ,    21.500+0.0     ,22.725+0.0,   21.500+0.0,   21.500+0.0, "MCH.C12", "VERTIT", "AIR", "AIR"); 
            Make_Plane(22.725+0.0, 21.500+0.0,21.500+0.0, 0.7658139534883721, "MCH.D9", "VERTIT", "AIR", "AIR");    
            // MCH.C13 starts at 16.465, which is 0.7658139534883721 times MCH.D9's aperture of
            // 21.5.
            Make_Tube(22.725+0.0   ,    16.465+0.0      ,    16.465+0.0     ,23.17500+0.0,   15.500+0.0,   15.500+0.0, "MCH.C13", "VERTIT", "AIR", "AIR"); 
            Make_Tube(23.17500+0.0,    15.500+0.0       ,    15.500+0.0,  23.17500+0.0 +SPESS_VERN,   15.500+0.0,   15.500+0.0, "MCH.C14", "VERTIT", "AIR", "AIR"); 

            // 23.175 + SPESS_VERN = 23.235, which is the end of MCH.C14; the obscuration
            // 0.8857142857142857 equals 15.5/17.5.
            Make_Plane(23.175+SPESS_VERN, 17.500+0.0,17.500+0.0, 0.8857142857142857, "MCH.D10", "VERTIT", "AIR", "AIR");    
            Make_Tube( 23.17500+SPESS_VERN,   17.500+0.0 ,    17.500+0.0,   23.72500+0.0, 17.500+0.0,   17.500+0.0, "MCH.C15", "VERTIT", "AIR", "AIR"); 
            Make_Plane(23.725+0.0, 21.150+0.0,21.150+0.0, 0.8274231678486998, "MCH.D11", "VERTIT", "AIR", "AIR");    
            Make_Tube(23.725+0.0 ,    21.150+0.0     ,    21.150+0.0   ,24.17500+0.0,   21.800+0.0,   21.800+0.0, "MCH.C16", "VERTIT", "AIR", "AIR"); 
            Make_Plane(24.175+0.0, 22.200+0.0,22.200+0.0, 0.981981981981982, "MCH.D12", "VERTIT", "AIR", "AIR");    
            Make_Tube(24.175+0.0   ,       22.200+0.0  ,    22.200+0.0    ,32.20000+0.0,   22.200+0.0,   22.200+0.0, "MCH.C17", "VERTIT", "AIR", "AIR"); 
            Make_Plane(32.200+0.0, 22.200+0.0,22.200+0.0, 0.8783783783783784, "MCH.D13", "VERTIT", "AIR", "AIR");    
            Make_Tube(32.200+0.0   ,       19.500+0.0      ,    19.500+0.0    ,37.72500+0.0,   19.500+0.0,   19.500+0.0, "MCH.C18", "VERTIT", "AIR", "AIR"); 
            Make_Plane(37.725+0.0, 19.500+0.0,19.500+0.0, 0.9520512820512821, "MCH.D14", "VERTIT", "AIR", "AIR");

            Make_Tube(37.72500+0.0,    18.565+0.0     ,       18.565+0.0  ,38.17500+0.0,   17.600+0.0,   17.600+0.0, "MCH.C19", "VERTIT", "AIR", "AIR"); 
            Make_Tube(38.17500+0.0,    17.6000+0.0      ,    17.600+0.0   , 38.17500+SPESS_VERN,   17.600+0.0,   17.600+0.0, "MCH.C20", "VERTIT", "AIR", "AIR"); 
            Make_Plane(38.175+SPESS_VERN, 19.500+0.0,19.500+0.0, 0.9025641025641027, "MCH.D15", "VERTIT", "AIR", "AIR");    
            Make_Tube(38.175+SPESS_VERN, 19.500+0.0 ,    19.500+0.0,   38.69, 19.500+0.0,   19.500+0.0, "MCH.C21A", "VERTIT", "AIR", "AIR"); 
            Make_Tube(38.690+0.0,   19.500 +0.0     ,    19.500+0.0   ,39.190+0.0,   19.500+0.0,   19.500+0.0, "MCH.C21B", "TIT", "AIR", "AIR"); 
            Make_Plane(39.19000+0.0, 21.010+0.0,21.010+0.0, 0.9281294621608757, "MCH.D16", "TIT", "AIR", "AIR");    

            Make_Tube(39.190+0.0000 ,    21.010+0.0  ,    21.010+0.0,  42.2600,   21.010+0.0,   21.010+0.0, "MCH.C22", "TIT", "AIR", "AIR");

            Make_Plane(42.260+0.0, 21.010+0.0,21.010+0.0, 0.9281294621608757, "MCH.D17", "TIT", "AIR", "AIR");    
            Make_Tube(42.260   ,  19.5 +0.0     ,    19.5+0.0   ,42.7600+0.0,   19.5 +0.0,   19.5+0.0, "MCH.C23A", "TIT", "AIR", "AIR"); 
            Make_Tube(42.7600+0.0,    19.5+0.0      ,    19.5+0.0   ,43.5600+0.0,   19.5+0.0,   19.5+0.0, "MCH.C23B", "VERTIT", "AIR", "AIR"); 
            Make_Plane(43.5600+0.0, 19.800+0.0,19.800+0.0, 0.9848484848484849, "MCH.D18", "VERTIT", "AIR", "AIR");    
            Make_Tube(43.5600+0.0,  19.800 +0.0   ,      19.800+0.0   ,46.225+0.0,   19.800+0.0,   19.800+0.0, "MCH.C24", "VERTIT", "AIR", "AIR"); 
            Make_Plane(46.225+0.0, 19.800+0.0,19.800+0.0, 0.8921717171717171, "MCH.D19", "VERTIT", "AIR", "AIR");    
            Make_Tube(46.2250+0.0000 ,   17.665+0.0       ,    17.665+0.0  ,46.67500+0.0,   16.700+0.0,   16.700+0.0, "MCH.C25", "VERTIT", "AIR", "AIR"); 
            Make_Tube(46.675+0.0 ,    16.700+0.0      ,    16.700+0.0   ,46.675  + SPESS_VERN,   16.700+0.0,   16.700+0.0, "MCH.C26", "VERTIT", "AIR", "AIR"); 
            Make_Plane(46.675-0.0000 + SPESS_VERN, 19.500+0.0,19.500+0.0, 0.8564102564102564, "MCH.D20", "VERTIT", "AIR", "AIR");    
            Make_Tube(46.675-0.0000 + SPESS_VERN,   19.500+0.0     ,    19.500+0.0   ,47.4, 19.500+0.0,   19.500+0.0, "MCH.C27A", "VERTIT", "AIR", "AIR"); 
            Make_Tube(47.4, 19.500+0.0  ,    19.500+0.0   ,47.900+0.0,   19.500+0.0,   19.500+0.0, "MCH.C27B", "TIT", "AIR", "AIR"); 
            Make_Plane(47.9, 21.010+0.0,21.010+0.0, 0.9281294621608757, "MCH.D21", "TIT", "AIR", "AIR");    
            Make_Tube(47.900+0.0000,  21.010  +0.0   ,      21.010+0.0  ,51.9000,   21.010+0.0,   21.010+0.0, "MCH.C28", "TIT", "AIR", "AIR");
            Make_Plane(51.9000+0.0000, 21.010+0.0,21.010+0.0, 0.9281294621608757, "MCH.D22", "TIT", "AIR", "AIR");    
            Make_Tube(51.9000+0.0000  ,  19.500 +0.0    ,   19.500+0.0   ,52.40000+0.0,   19.500+0.0,   19.500+0.0, "MCH.C29A", "VERTIT", "AIR", "AIR"); 
            Make_Tube(52.400+0.0,    19.500 +0.0   ,       19.500+0.0   ,53.080+0.0,   19.500+0.0,   19.500+0.0, "MCH.C29B", "VERTIT", "AIR", "AIR"); 
            Make_Tube(53.080+0.0      ,    19.500+0.0   ,    19.500+0.0   ,53.580+0.0,   19.500+0.0,   19.500+0.0, "MCH.C29C", "VERTIT", "AIR", "AIR"); 
            Make_Plane(53.580+0.0      , 20.500+0.0       ,20.500+0.0       , 0.9512195121951219, "MCH.D23", "TIT", "AIR", "AIR");    
            Make_Tube(53.080+0.0    ,    20.500 +0.0   ,      20.500+0.0   ,53.580+0.0,   20.500+0.0,   20.500+0.0, "MCH.C30", "TIT", "AIR", "AIR"); 
            Make_Plane(53.080+0.0      ,    21.010+0.0    ,      21.010+0.0    , 0.9757258448357924, "MCH.D24", "TIT", "AIR", "AIR");    
            Make_Tube(53.080+0.0      ,      21.010+0.0    ,     21.010+0.0   ,60.175+0.0,   21.010+0.0,   21.010+0.0, "MCH.C31", "TIT", "AIR", "AIR"); 
            Make_Plane(60.1750+0.0000, 21.010+0.0,21.010+0.0, 0.9281294621608757, "MCH.D25", "TIT", "AIR", "AIR");    
            Make_Tube(60.175+0.0      ,        19.500+0.0     ,      19.500+0      ,60.925+0.0,   19.500+0.0,   19.500+0.0, "MCH.C32", "TIT", "AIR", "AIR"); 
            Make_Plane(60.925+0.0, 19.500+0.0,19.500+0.0, 0.8717948717948718, "MCH.D26", "VERTIT", "AIR", "AIR");    
            Make_Tube(60.925+0.0,  17.000 +0.0  ,     17.000+0.0   ,61.4250+0.0,   17.000+0.0,   17.000+0.0, "MCH.C33", "VERTIT", "AIR", "AIR"); 
            Make_Plane(61.4250+0.0, 17.000+0.0,17.000+0.0, 0.8235294117647058, "MCH.D27", "VERTIT", "AIR", "AIR");    
            Make_Tube(61.4250+0.0   ,    14.000+0.0      ,    14.000+0.0    ,61.425+0.0+SPESS_VERN,   14.000+0.0,   14.000+0.0, "MCH.C34", "VERTIT", "AIR", "AIR"); 
            Make_Tube(61.425+0.0+SPESS_VERN,      14.000+0.0  ,    14.000+0.0   ,61.92500+0.0,   14.965+0.0,   14.965+0.0, "MCH.C35", "VERTIT", "AIR", "AIR"); 
            Make_Plane(61.92500+0.0, 19.500+0.0,19.500+0.0, 0.7674358974358975, "MCH.D28", "VERTIT", "AIR", "AIR");    
            Make_Tube(61.92500+0.0,      19.500 +0.0   ,      19.500+0.0   ,62.2150,   19.500+0.0,   19.500+0.0, "MCH.C36", "VERTIT", "AIR", "AIR"); 
            Make_Plane(62.215+0.0, 19.700+0.0,19.700+0.0, 0.9898477157360407, "MCH.D29", "VERTIT", "AIR", "AIR");    
            // The literal 17.6300 is the same value as the 17.630+0.0 before it, so MCH.C37 tapers
            // evenly from 19.7 to 17.63.
            Make_Tube(62.21500+0.0    , 19.700  +0.0    ,     19.700+0.0    , 64.95500, 17.630+0.0,     17.6300, "MCH.C37", "VERTIT", "AIR", "AIR"); 
            Make_Plane(64.955+0.0, 17.630+0.0, 17.630+0.0, 0.9188882586500283, "MCH.D30", "VERTIT", "AIR", "AIR");    
            Make_Tube(64.955+0.0 ,    16.200+0.0 ,         16.200+0.0,  66.655+0.0,   14.500+0.0,   14.500+0.0, "MCH.CS1", "VERTIT", "AIR", "AIR"); 
            Make_Tube(66.655+0.0,  14.500  +0.0   ,           14.500+0.0,  67.725+0.0,   14.500+0.0,   14.500+0.0, "MCH.C38", "VERTIT", "AIR", "AIR"); 
            Make_Plane(67.725+0.0, 14.500+0.0,14.500+0.0, 0.9079310344827586, "MCH.D31", "VERTIT", "AIR", "AIR");    
            Make_Tube( 67.725+0.0    ,    13.165+0.0     ,     13.165+0.0    ,68.17500+0.0,   12.200+0.0,   12.200+0.0, "MCH.C39", "VERTIT", "AIR", "AIR"); 
            Make_Tube(68.17500+0.0,   12.200 +0.0      ,       12.200+0.0    ,68.175 + SPESS_VERN,   12.200+0.0,   12.200+0.0, "MCH.C40", "VERTIT", "AIR", "AIR"); 
            Make_Plane(68.175   + SPESS_VERN     , 14.000+0.0       ,     14.000+0.0    , 0.8714285714285713, "MCH.D32", "VERTIT", "AIR", "AIR");    
            Make_Tube(68.175 + SPESS_VERN     ,      14.000+0.0    ,       14.000+0.0    ,68.72500+0.0,   14.500+0.0,   14.500+0.0, "MCH.C41", "VERTIT", "AIR", "AIR"); 
            Make_Tube(68.7250+0.0      ,    14.500 +0.0   ,       14.500+0.0   ,69.445+0.0,   14.500+0.0,   14.500+0.0, "MCH.C42", "TIT", "AIR", "AIR"); 
            Make_Plane( 69.445+0.0    ,      16.010+0.0 ,      16.010+0.0 , 0.9056839475327919, "MCH.D33", "TIT", "AIR", "AIR");    
            Make_Tube( 69.445+0.0      ,      16.010+0.0   ,       16.010+0.0   ,73.0850+0.0,   16.010+0.0,   16.010+0.0, "MCH.C43", "TIT", "AIR", "AIR"); 
            Make_Plane( 73.085+0.0    ,       16.010+0.0    ,      16.010+0.0    , 0.9618988132417239, "MCH.D34", "TIT", "AIR", "AIR");    

            Make_Tube(72.710+0.0  ,       15.400+0.0   ,       15.400+0.0   ,73.085+0.0,   15.400+0.0,   15.400+0.0, "MCH.C44", "TIT", "AIR", "AIR"); 
            Make_Plane(72.71+0.0  ,       15.400+0.0   ,       15.400+0.0   , 0.9415584415584415, "MCH.D35", "TIT", "AIR", "AIR");    
            Make_Tube( 72.71+0.0 ,    14.500  +0.0 ,        14.500+0.0   ,74.175+0.0,   14.500+0.0,   14.500+0.0, "MCH.C45", "VERTIT", "AIR", "AIR"); 
            Make_Plane(74.175+0.0, 16.010+0.0,16.010+0.0, 0.9056839475327919, "MCH.D36", "TIT", "AIR", "AIR");    
            Make_Tube(74.1750+0.0,     16.010  +0.0   ,    16.010+0.0   ,82.0000,   16.010+0.0,   16.010+0.0, "MCH.C46", "TIT", "AIR", "AIR"); 
            Make_Plane(82.000+0.0, 16.010+0.0,16.010+0.0, 0.9681449094316051, "MCH.D37", "TIT", "AIR", "AIR");    

            Make_Tube(81.410+0.0  ,       15.500+0.0      ,    15.500+0.0   ,82.000+0.0,   15.500+0.0,   15.500+0.0, "MCH.C47", "TIT", "AIR", "AIR"); 
            Make_Plane(81.41+0.0,15.500+0.0,15.500+0.0, 0.9354838709677419, "MCH.D38", "TIT", "AIR", "AIR");    

            Make_Tube(81.410+0.0  ,   14.500 +0.0     ,     14.500+0.0   ,82.43500+0.0,   14.500+0.0,   14.500+0.0, "MCH.C48", "VERTIT", "AIR", "AIR"); 
            Make_Plane(82.435+0.0,      14.500 +0.0     ,       14.500+0.0 , 0.7586206896551724, "MCH.D39", "VERTIT", "AIR", "AIR");    

            Make_Tube( 82.435+0.0      ,   11.000+0.0  ,       11.000+0.0  ,82.935+0.0,   11.000+0.0,   11.000+0.0, "MCH.C49", "VERTIT", "AIR", "AIR"); 
            Make_Plane( 82.935+0.0     , 11.000+0.0       ,      11.000+0.0   , 0.8636363636363636, "MCH.D40", "VERTIT", "AIR", "AIR");    
            Make_Tube(82.9350+0.0      ,   9.500+0.0 ,       9.500+0.0   ,82.9350+0.0  + SPESS_VERN,    9.500+0.0,    9.500+0.0, "MCH.C50", "VERTIT", "AIR", "AIR"); 

            Make_Tube(82.935 + SPESS_VERN , 9.500+0.0   ,    9.500+0.0   ,83.425+0.0,   10.465+0.0,   10.465+0.0, "MCH.C51", "VERTIT", "AIR", "AIR"); 
            // MCH.D41's 0.6229166666666667 times 16.8 gives 10.465, the end radius of MCH.C51.
            Make_Plane(83.425+0.0      , 16.800+0.0       ,     16.800+0.0    , 0.6229166666666667, "MCH.D41", "TIT", "AIR", "AIR");    
            // MCH.C52 is the last housing part, running from 17.8 at 82.425 to 16.8 at 83.425.
            Make_Tube(82.425+0.0, 17.8    ,      17.800+0.0    ,83.425+0.0,   16.800+0.0,   16.800+0.0, "MCH.C52", "TIT", "AIR", "AIR"); 


            // Shifts every object by 225.555, lens parts included. Together with the earlier
            // 0.725, the lens parts move 226.28 in all, so OPT.L1.AVANTI goes from 0 to 226.28.
            ShiftAll(Z0 + D_RETLIVELLO1);


            // Hands over the object and media lists; the other two arguments are null.
            RayTracer project = new RayTracer(pos, null, media, null);

            ASAPScriptOutput output = new ASAPScriptOutput("Objective_lens.inr");
            // Write receives the scene, a literal command string and coat, so the coatings reach
            // the output even though RayTracer was not given them.
            output.Write(project, "PLOT FACETS 9 9\n$VIEW", coat);
            output.Close();

        }


    }
}
