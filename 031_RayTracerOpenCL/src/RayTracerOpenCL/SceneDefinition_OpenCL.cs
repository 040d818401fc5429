/*
 * Builds, in flat lists, the scene description an OpenCL ray tracer reads: surfaces, bounds,
 * lights, detectors, media, spectra and one shared list of geometry parameters. Each Add method
 * appends to these lists. The geometry builders also record where their numbers start in the
 * shared parameter list and how many there are, so entries point at one another by position and
 * must not be removed or reordered afterwards. Light sources draw on spectra and images appended
 * by AddSpectrum and AddLightSourceImage, and bounds join a plane through AddBoundToObject. Once
 * everything is added, refractiveIndices must hold one value per medium and wavelength, which
 * BuildRefractiveIndexes produces, and FixSceneIfNecessary then pads, checks and boxes the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using RayTracerOpenCL.OCLDouble;
using RTMath;
using RayTracerData;
using Color = System.Drawing.Color;

namespace RayTracerOpenCL
{
    /// <summary>
    /// Marked Serializable so the scene, with all its lists, can be serialized as a whole.
    /// </summary>
    [Serializable]
    public class SceneDefinition_OpenCL
    {

        /// <summary>
        /// The ten sample wavelengths behind the colour tables below; entry i of each table belongs
        /// to wavelength i. GetSpectrumFromColor uses only this array's length, and
        /// AddImageLightSource lists the same ten values in its own spectrum.
        /// </summary>
        private static double[] wavelengths = {    
            380,
            420,
            455,
            495,
            530,
            570,
            605,
            645,
            680,
            720 };

        // Data for calculating R, G and B under this spectrum.
        private static double[] white = {	1,      1,      0.9999, 0.9993, 0.9992, 0.9998, 1,      1,      1,      1};
        /// <summary>
        /// Basis spectra of the primaries and secondaries, one weight per sample wavelength;
        /// GetSpectrumFromColor and GetTotalSpectrumIntensityFromColor mix them with white, so each
        /// must keep exactly ten entries in wavelength order.
        /// </summary>
        private static double[] red = { .1012,	.0515,	0,      0,      0,      0,      .8325,	1,      1,      1};
        private static double[] green = {0,      0,      .0273,  .7937,  1,      .9418,  .1719,  0,      0,   .0025};
        private static double[] blue = {1,      1,      .8916,  .3323,  0,      0,      .0003,  .0369,  .0483, .0496};
        private static double[] cyan = {.971,   .9426,  1,      1,      1,      1,      .1564,  0,      0,     0};
        private static double[] magenta = { 1,      1,      .9685,  .2229,  0,      .0458,  .8369,  1,      1, .9959};
        private static double[] yellow = { .0001,  0,	   .1088,  .6651,  1,	   1,      .9996,  .9586,  .9685, .984};

        /// <summary>
        /// Tolerance for the diagonals of m·mi and mi·m in CheckTransformation: each diagonal
        /// element must lie within 1e-15 of 1.
        /// </summary>
        private const double ABS_EPS = 1e-15;
        /// <summary>
        /// Padding unit for bounding boxes: Box_ResizeByEPS widens each side by twice this, that is
        /// 2e-10.
        /// </summary>
        private const double TAU_EPS = 1e-10;
        /// <summary>
        /// Stands for an unbounded extent in bounding boxes and seeds the running minimum and
        /// maximum in EdgeFill_GetLocalExtents.
        /// </summary>
        private const double INF = 1e+20;

        /// <summary>
        /// Shared flat store of per-geometry numbers; a geometry reads its slice starting at
        /// geoParametersIndex for geoParametersCount values. CreateBound writes here too, even
        /// though a bound is never an entry of pObjects. The method that appends a slice sets its
        /// layout, and Sphere_GetLocalExtents and EdgeFill_GetLocalExtents read it back in that
        /// same layout.
        /// </summary>
        public List<double> parameters;

        /// <summary>
        /// Media, each holding the position AddMedium assigned to it.
        /// </summary>
        public List<oclMedium> media;
        /// <summary>
        /// Surfaces; each entry's index field equals its position, because every adder sets it to
        /// the count before appending. Light sources refer to their plane by that number.
        /// </summary>
        public List<oclPhysicalObject>  pObjects;
        /// <summary>
        /// Bound entities and logical operators, stored as contiguous runs that an object addresses
        /// through boundsStartId and boundsLength.
        /// </summary>
        public List<oclBoundEntity> bounds;

        /// <summary>
        /// Detector records; a detector's plane points at its entry through detectorID.
        /// </summary>
        public List<oclDetector> detectors;
        public List<oclLightSource> lights;
        /// <summary>
        /// BGR bytes of all light images, back to back; a light source finds its image by the byte
        /// offset AddLightSourceImage reports.
        /// </summary>
        internal List<byte> lightImages;
        /// <summary>
        /// Pairs of (index into waves, intensity) for all spectra, back to back; a light source
        /// holds its start offset and its length counted in doubles.
        /// </summary>
        public List<double> spectrums;
        /// <summary>
        /// Distinct wavelengths in the order AddSpectrum first met them.
        /// </summary>
        public List<double> waves;

        /// <summary>
        /// One value per medium and wavelength in medium-major order: the value for medium m at
        /// wave w sits at m * waves.Count + w.
        /// </summary>
        public List<double> refractiveIndices;

        public List<double> IESData;

        public List<oclVector> normalVectors;
        public List<oclVector> pointsOnFace;

        /// <summary>
        /// a SceneDefinition name
        /// </summary>
        public string name = "";
        /// <summary>
        /// Surface interactions a ray of this scene may take before it is dead (Configuration.DeadAfter); 0 leaves the kernel's own limit.
        /// </summary>
        public int MaxSurfaces = 0;

        /// <summary>
        /// Starts every list empty; FixSceneIfNecessary later fills the ones that must not stay
        /// empty.
        /// </summary>
        public SceneDefinition_OpenCL()
        {
            parameters = new List<double>();
            media = new List<oclMedium>();
            pObjects = new List<oclPhysicalObject>();
            bounds = new List<oclBoundEntity>();
            detectors = new List<oclDetector>();
            lights = new List<oclLightSource>();
            spectrums = new List<double>();
            waves = new List<double>();
            refractiveIndices = new List<double>();
            IESData = new List<double>();
            normalVectors = new List<oclVector>();
            pointsOnFace = new List<oclVector>();
            lightImages = new List<byte>();
        }

        /// <summary>
        /// Copies each list into a new list, so adding to the copy leaves the source scene's lists
        /// unchanged. name and MaxSurfaces are not copied and keep their field defaults, "" and 0.
        /// </summary>
        public SceneDefinition_OpenCL(SceneDefinition_OpenCL scene)
        {
            parameters = new List<double>(scene.parameters);
            media = new List<oclMedium>(scene.media);
            pObjects = new List<oclPhysicalObject>(scene.pObjects);
            bounds = new List<oclBoundEntity>(scene.bounds);
            detectors = new List<oclDetector>(scene.detectors);
            lights = new List<oclLightSource>(scene.lights);
            spectrums = new List<double>(scene.spectrums);
            waves = new List<double>(scene.waves);
            refractiveIndices = new List<double>(scene.refractiveIndices);
            IESData = new List<double>(scene.IESData);
            normalVectors = new List<oclVector>(scene.normalVectors);
            pointsOnFace = new List<oclVector>(scene.pointsOnFace);
            lightImages = new List<byte>(scene.lightImages);
        }

        /// <summary>
        /// Chains to the parameterless constructor so all lists exist before the name is set.
        /// </summary>
        public SceneDefinition_OpenCL(String name) : this()
        {

            this.name = name;

        }

        /// <summary>
        /// The getter builds a new array on each call and the setter replaces the list, so editing
        /// a returned array does not change the scene.
        /// </summary>
        public byte[] LightImages
        {
            get { return lightImages.ToArray(); }
            set { lightImages = value.ToList(); }
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Reads spectrum as interleaved (wavelength, intensity) pairs and appends one (wave index,
        /// intensity) pair for each. spectrumIndex receives the offset of the first appended value.
        /// A new wavelength is added to waves, while a known one, matched by exact double equality,
        /// reuses its index. Example: with waves [380] and input {380, .1, 420, .2}, waves becomes
        /// [380, 420] and the values appended are 0, .1, 1, .2. An odd-length input throws
        /// IndexOutOfRangeException when the last intensity is read.
        /// </summary>
        public void AddSpectrum(double[] spectrum, ref int spectrumIndex)
        {
            spectrumIndex = this.spectrums.Count;
            for (int i = 0; i < spectrum.Length; i += 2)
            {
                double wavelength = spectrum[i]; //wavelength
                double intensity = spectrum[i + 1]; //intensity

                if (!this.waves.Contains(wavelength))
                    this.waves.Add(wavelength);

                int wavei = this.waves.IndexOf(wavelength);

                // Storing the wave index rather than the wavelength lets spectra share entries of
                // waves, whose order also sets the layout of refractiveIndices.
                this.spectrums.Add(wavei);
                this.spectrums.Add(intensity);
            }
        }

        /// <summary>
        /// Appends the image at 3 bytes per pixel in B, G, R order, rows from top to bottom, and
        /// reports the byte offset where it starts. Within a row j runs from right to left, and the
        /// pixel at column j is stored at column Width - 1 - j; in a 4-pixel row the pixel at x = 3
        /// lands at stored position 0. totalIntensity is the sum of
        /// GetTotalSpectrumIntensityFromColor over all pixels, so an all-black image gives 0.
        /// </summary>
        public void AddLightSourceImage(Bitmap image, ref int imageIndex, ref double totalIntensity)
        {
            imageIndex = this.lightImages.Count;
            byte[] imageOCL = new byte[3 * image.Height * image.Width];
            double[] intensityOCL = new double[image.Height * image.Width];
            int w = 0;

            for (int i = 0; i < image.Height; i++)
                for (int j = image.Width - 1; j >= 0; j--) //down_top
                {
                    Color pixel = image.GetPixel(j, i);
                    w = image.Width - 1 - j;
                    int index = 3 * (i * image.Width + w);
                    imageOCL[index] = pixel.B;
                    imageOCL[index + 1] = pixel.G;
                    imageOCL[index + 2] = pixel.R;

                    // index / 3 is the pixel's place in the same mirrored order, so each intensity
                    // lines up with its stored colour bytes.
                    intensityOCL[index / 3] = GetTotalSpectrumIntensityFromColor(pixel);
                }

            lightImages.AddRange(imageOCL);
            double intensity = intensityOCL.Sum();
            totalIntensity = intensity;
        }

        /// <summary>
        /// Wraps the geometry and interface in a new object whose index is the current count, which
        /// is also the value returned. detectorId -1 is what the other adders pass for surfaces
        /// that are not detectors.
        /// </summary>
        public int AddPhysicalObject(oclSurfaceGeometry surfGeometry, oclPhysicalInterface phyInterface, int detectorId = -1)
        {
            int index_ = pObjects.Count;
            var obj = new oclPhysicalObject(index_, surfGeometry, phyInterface, detectorId);
            pObjects.Add(obj);

            return index_;
        }

        /// <summary>
        /// Plane with the given aperture whose local box starts as default; InitializeLocalBoxes
        /// later replaces that box with one derived from the aperture.
        /// </summary>
        public int AddPlane(oclAperture aperture, oclAffine transformation, oclPhysicalInterface phyInterface, int detectorId)
        {
            oclGeometry plane = new oclGeometry(oclGeometryType.PLANE, aperture, 0, 0);
            oclSurfaceGeometry surfaceGeometry = new oclSurfaceGeometry(plane, transformation, default(oclBox));
            int planeIndex = AddPhysicalObject(surfaceGeometry, phyInterface, detectorId);
            return planeIndex;
        }

        /// <summary>
        /// Adds an emitting plane, a flat spectrum and the image, then a light that links them by
        /// index. Its grid is the image's width by height, and its image index is the byte offset
        /// of the pixels. The given power is rescaled to power * width * height / totalIntensity.
        /// Example: a 2 by 2 image whose pixel intensities sum to 200, with power 10, gives 10 * 4
        /// / 200 = 0.2. Returns the light's position in lights.
        /// </summary>
        public int AddImageLightSource(
            Bitmap image,
            int raysCount,
            double power,
            oclAperture aperture,
            oclAffine transformation,
            oclPhysicalInterface phInterface,
            oclLightDistributionType distrType,
            double cos_theta_min1, double cos_theta_max1, double cos_theta_min2, double cos_theta_max2
            )
        {
            //add plane
            int planeId = AddPlane(aperture, transformation, phInterface, -1);

            // Intensity 0.1 at each of the ten wavelengths held in the wavelengths table.
            double[] testSpectrum = new[] {
                380,    .1,
                420,    .1,
                455,    .1,
                495,    .1,
                530,    .1,
                570,    .1,
                605,    .1,
                645,    .1,
                680,    .1,
                720,    .1,
            };

            // spectrumLength counts doubles, 20 here, which equals the number AddSpectrum appends,
            // because each input pair becomes one stored pair.
            int spectrumIndex = 0, spectrumLength = testSpectrum.Length;
            AddSpectrum(testSpectrum, ref spectrumIndex);

            int imageIndex = 0;
            double totalIntensity = 0;
            AddLightSourceImage(image, ref imageIndex, ref totalIntensity);

            //add light source
            int lightIndex = lights.Count;
            var lightSource = new oclLightSource(
                planeId,
                lightIndex,
                oclLightPositionType.IMAGE,
                distrType,
                raysCount,
                power * image.Width * image.Height / totalIntensity,
                spectrumIndex,
                spectrumLength,
                image.Width,
                image.Height,
                cos_theta_min1, cos_theta_max1, cos_theta_min2, cos_theta_max2,
                0,
                oclLightIESType.NONE,
                imageIndex
            );

            lights.Add(lightSource);

            return lightIndex;
        }

        /// <summary>
        /// Same chain as AddImageLightSource, but with the caller's spectrum, power used as given,
        /// an explicit grid and image index 0. spectrum.Length counts doubles, just as the stored
        /// slice does.
        /// </summary>
        public int AddCustomLightSource(
            int raysCount,
            double power,
            double[] spectrum,
            oclAperture aperture,
            oclAffine transformation,
            oclPhysicalInterface phInterface,
            oclLightPositionType posType,
            oclLightDistributionType distrType,
            int gridCols,
            int gridRows,
            double cos_theta_min1, double cos_theta_max1, double cos_theta_min2, double cos_theta_max2
            )
        {
            //add plane
            int planeId = AddPlane(aperture, transformation, phInterface, -1);

            int spectrumIndex = 0, spectrumLength = spectrum.Length;
            AddSpectrum(spectrum, ref spectrumIndex);            

            //add light source
            int lightIndex = lights.Count;
            var lightSource = new oclLightSource(
                planeId,
                lightIndex,
                posType,
                distrType,
                raysCount,
                power,
                spectrumIndex,
                spectrumLength,
                gridCols,
                gridRows,
                cos_theta_min1, cos_theta_max1, cos_theta_min2, cos_theta_max2,
                0,   
                oclLightIESType.NONE,
                0
            );

            lights.Add(lightSource);

            return lightIndex;
        }

        /// <summary>
        /// Packs the spline as [segment count, types..., indices..., args...], all as doubles, so n
        /// segments with m argument values take 1 + 2n + m slots. Throws when GetData returns
        /// different numbers of types and indices, because the layout needs one index per type.
        /// EdgeFill_GetLocalExtents reads exactly this layout back.
        /// </summary>
        private static void GetParamsForEdgeSpline(EdgeSpline edgeSpline, out double[] oparameters)
        {
            List<double> parameters = new List<double>();

            int[] types, indices;
            double[] args;
            edgeSpline.GetData(out types, out indices, out args);
            if (types.Length != indices.Length)
                throw new Exception("incorrect edge fill object");

            double valuesCount = types.Length;
            parameters.Add(valuesCount);

            parameters.AddRange(types.Select(x => (double)x));
            parameters.AddRange(indices.Select(x => (double)x));
            parameters.AddRange(args.Select(x => (double)x));

            oparameters = parameters.ToArray();
    
        }

        /// <summary>
        /// Builds an EDGE_FILL bound whose numbers go to the end of the shared list, even though
        /// the bound itself is only returned; it reaches that slice through geoParametersIndex and
        /// geoParametersCount. The shape comes from spline, but the placement comes from edgeFill's
        /// transformation, so any shift or transform must be applied to edgeFill. sign true becomes
        /// 1 and false becomes -1.
        /// </summary>
        public oclBoundEntity CreateBound(EdgeSpline spline, EdgeFill edgeFill, bool sign)
        {
            oclAperture aperture = default(oclAperture);
            aperture.type = oclApertureType.NONE;
            aperture.ap_x = aperture.ap_y = 0;

            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.EDGE_FILL;
            double[] spline_params;
            GetParamsForEdgeSpline(spline, out spline_params);
            geometry.geoParametersIndex = this.parameters.Count;
            this.parameters.AddRange(spline_params);
            // The count is measured after appending, so it always matches the slice just written.
            geometry.geoParametersCount = this.parameters.Count - geometry.geoParametersIndex;

            var edgeFill_transformation = edgeFill.Transformation.ToOCL();

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = edgeFill_transformation;            

            var bound = new oclBoundEntity
            {
                sgeometry = surfaceGeometry,
                id = 0,
                obType = oclBoundEntityType.EdgeLoop,
                obId = 0,
                sign = (!sign) ? (-1) : (1)
            };

            return bound;

        }

        /// <summary>
        /// Appends the given bounds as one contiguous run and points the object at it; with no
        /// bounds it returns and leaves the object unchanged. A second call for the same object
        /// moves the start to the new run, and the earlier run stays in bounds without that object
        /// pointing at it. The object is a struct read out of the list, so only the final
        /// write-back stores the new start and length.
        /// </summary>
        public void AddBoundToObject(int planeId, params oclBoundEntity[] parBounds)
        { 

            if (parBounds.Length < 1) return;
            oclPhysicalObject plane = pObjects[planeId];
            plane.boundsStartId = bounds.Count;
            plane.boundsLength = 0;

            foreach (var bound in parBounds)
            {
                bounds.Add(bound);
                ++(plane.boundsLength);
            }

            pObjects[planeId] = plane;
        }

        /// <summary>
        /// Four rational quadratic Bézier arcs join (0,r), (r,0), (0,-r) and (-r,0) in turn, each
        /// using the square's corner between its two end points as the middle control point. h =
        /// (√8 - 2) / 2 = √2 - 1 ≈ 0.4142, so the weight h / (1 - h) ≈ 0.4142 / 0.5858 ≈ 0.7071 =
        /// √2/2. That is the weight at which a quadratic rational arc spanning 90 degrees is
        /// exactly circular. For radius 1 the first arc runs from (0,1) through (1,1) to (1,0).
        /// </summary>
        public static EdgeSpline GenSplineCircle(double radius)
        {
            Vector p0 = new Vector(0, radius, 0),
                   p1 = new Vector(radius, 0, 0),
                   p2 = new Vector(0, -radius, 0),

                   p3 = new Vector(-radius, 0, 0),
                   p4 = new Vector(radius, radius, 0),
                   p5 = new Vector(radius, -radius, 0),

                   p6 = new Vector(-radius, -radius, 0),
                   p7 = new Vector(-radius, radius, 0);

            double h = (Math.Sqrt(8) - 2) / 2,
                   controlPointWeight = h / (1 - h);

            BezierSegment bezierSegment1 = new BezierSegment(p0, p4, p1, controlPointWeight),
                          bezierSegment2 = new BezierSegment(p1, p5, p2, controlPointWeight),
                          bezierSegment3 = new BezierSegment(p2, p6, p3, controlPointWeight),
                          bezierSegment4 = new BezierSegment(p3, p7, p0, controlPointWeight);

            EdgeSpline splineCircle = new EdgeSpline();
            splineCircle.AddSegment(bezierSegment1);
            splineCircle.AddSegment(bezierSegment2);
            splineCircle.AddSegment(bezierSegment3);
            splineCircle.AddSegment(bezierSegment4);

            return splineCircle;
        }

        /// <summary>
        /// Surface bound from a plane: the plane's own aperture and transformation and no slice of
        /// the shared parameters; sign true gives 1 and false gives -1.
        /// </summary>
        public oclBoundEntity CreateBound(Plane plane, bool sign)
        {
            oclAperture aperture = new oclAperture(plane.Aperture);

            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.PLANE;
            geometry.geoParametersIndex = 0;
            geometry.geoParametersCount = 0;

            var plane_transformation = plane.Transformation.ToOCL();

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = plane_transformation;            

            var bound = new oclBoundEntity
            {
                sgeometry = surfaceGeometry,
                id = 0,
                obType = oclBoundEntityType.Surface,
                obId = 0,
                sign = (!sign) ? (-1) : (1)
            };

            return bound;
        }

        /// <summary>
        /// Appends height1, height2, radius1 and radius2 in that order as a 4-value slice; cone
        /// supplies only the transformation, not the dimensions.
        /// </summary>
        public oclBoundEntity CreateBound(TruncatedCone cone, double height1, double height2, double radius1, double radius2, bool sign)
        {
            oclAperture aperture = default(oclAperture);

            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.TRUNCATED_CONE;
            geometry.geoParametersIndex = this.parameters.Count;
            geometry.geoParametersCount = 4;
            this.parameters.Add(height1);
            this.parameters.Add(height2);
            this.parameters.Add(radius1);
            this.parameters.Add(radius2);

            var cone_transformation = cone.Transformation.ToOCL();

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = cone_transformation;            

            var bound = new oclBoundEntity
            {
                sgeometry = surfaceGeometry,
                id = 0,
                obType = oclBoundEntityType.Surface,
                obId = 0,
                sign = (!sign) ? (-1) : (1)
            };

            return bound;
        }

        /// <summary>
        /// Appends the sphere's radius as a one-value slice, the layout Sphere_GetLocalExtents
        /// reads.
        /// </summary>
        public oclBoundEntity CreateBound(Sphere sphere, bool sign)
        {
            oclAperture aperture = default(oclAperture);

            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.SPHERE;
            geometry.geoParametersIndex = this.parameters.Count;
            geometry.geoParametersCount = 1;
            this.parameters.Add(sphere.Radius);

            var sphere_transformation = sphere.Transformation.ToOCL();

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = sphere_transformation;            

            var bound = new oclBoundEntity
            {
                sgeometry = surfaceGeometry,
                id = 0,
                obType = oclBoundEntityType.Surface,
                obId = 0,
                sign = (!sign) ? (-1) : (1)
            };

            return bound;

        }

        /// <summary>
        /// Adds one plane with a hole bound per grid cell and a conicoid cap over each hole, all
        /// sharing one interface. Cells are 2*ap_x/gridX by 2*ap_y/gridY: ap_x 10 and gridX 4 give
        /// dx 5, and a hole radius of 2 passes the size check because 4 &lt;= 5. Only equal hole
        /// radii in x and y are accepted. pObjects receives the plane first, then one cap per cell
        /// in row order, and the bounds are attached once, after the loop.
        /// </summary>
        public void AddLensArray(oclAperture planeAperture, Affine planeTransformation, 
                                 oclPhysicalInterface phyInterface,
                                 double holeApX, double holeApY,
                                 double rcurv, int gridX, int gridY)
        {
            double dx = planeAperture.ap_x * 2.0 / gridX, dy = planeAperture.ap_y * 2.0 / gridY;

            if (holeApX != holeApY)
                throw new Exception("AddLensArray(): for now only circular holes are supported!");

            if (dx < holeApX * 2.0 || dy < holeApY * 2.0)
                throw new Exception("AddLensArray(): grid cell is to small!");

            double arcRadius = holeApX;
            // Sag of a sphere of radius rcurv over a hole of radius arcRadius: rcurv 5 and radius
            // 3 give 5 - 4 = 1. A radius larger than |rcurv| gives NaN.
            double height = rcurv - Math.Sqrt(rcurv * rcurv - arcRadius * arcRadius);

            
            int planeIndex = AddPlane(planeAperture, planeTransformation.ToOCL(), phyInterface, -1);
            var bounds = new List<oclBoundEntity>();
            // One AND operator entry, reused between holes.
            var and_op = new oclBoundEntity(oclLogicalOperation.And);


            for (int i = 0; i < gridY; ++i)
                for (int j = 0; j < gridX; j++)
                {
                    // Cells run left to right from -ap_x and top to bottom from +ap_y, and arcX,
                    // arcY is the cell centre; j 0 with ap_x 10 and dx 5 gives x -10 and arcX
                    // -7.5.
                    double x = j * dx - planeAperture.ap_x, y = planeAperture.ap_y - i * dy;

                    double arcX = x + dx / 2.0, arcY = y - dy / 2.0;

                    EdgeSpline edgeSpline = GenSplineCircle(arcRadius);

                    EdgeFill edgeFill = new EdgeFill(edgeSpline);
                    // The shift to the cell centre is applied first and the plane's transformation
                    // second. CreateBound takes placement from edgeFill, so these two calls decide
                    // where the hole lies.
                    edgeFill.Shift(new Vector(arcX, arcY, 0));
                    edgeFill.Transform(planeTransformation);                    


                    var bound = CreateBound(edgeSpline, edgeFill, false);
                    bounds.Add(bound);
                    // The list reads b0, b1, AND, b2, AND, ... because every bound after the first
                    // is followed by one AND; three cells give b0, b1, AND, b2, AND.
                    if (bounds.Count > 1) bounds.Add(and_op);


                    //оптическая поверхность
                    Affine af = new Affine();
                    // The cap is lowered by the sag height along local z and then carried by the
                    // plane's transformation; its elliptical aperture uses the hole radius on both
                    // axes.
                    af.Shift(new Vector(arcX, arcY, -height));
                    af.Transform(planeTransformation);
                    AddConicoid(arcRadius, arcRadius, rcurv, 0, af.ToOCL(), phyInterface);
                }

            AddBoundToObject(planeIndex, bounds.ToArray());

        }

        //another implementation: 1 plane for each lens
        public void AddLensArrayType2(oclAperture planeAperture, Affine planeTransformation, 
                                      oclPhysicalInterface phyInterface,
                                      double holeApX, double holeApY,
                                      double rcurv, int gridX, int gridY)
        {
            // Each cell gets its own rectangular plane with half-size dx/2 by dy/2 centred on the
            // cell, one hole bound attached at once, and a conicoid cap. pObjects therefore
            // alternates plane, cap, plane, cap in row order, and bounds gains one entry per cell.
            // The shape and size checks and the sag are the same as in AddLensArray.
            double dx = planeAperture.ap_x * 2.0 / gridX, dy = planeAperture.ap_y * 2.0 / gridY;

            if (holeApX != holeApY)
                throw new Exception("AddLensArray(): for now only circular holes are supported!");

            if (dx < holeApX * 2.0 || dy < holeApY * 2.0)
                throw new Exception("AddLensArray(): grid cell is to small!");

            double arcRadius = holeApX;
            double height = rcurv - Math.Sqrt(rcurv * rcurv - arcRadius * arcRadius);

            for (int i = 0; i < gridY; ++i)
                for (int j = 0; j < gridX; j++)
                {
                    double x = j * dx - planeAperture.ap_x, y = planeAperture.ap_y - i * dy;

                    double arcX = x + dx / 2.0, arcY = y - dy / 2.0;


                    //обраетная поверхность
                    var aperture = new oclAperture { type = oclApertureType.RECTANGLE, ap_x = dx / 2, ap_y = dy / 2 };
                    // The plane is shifted to the cell centre and then carried by the array's
                    // transformation, the same order used below to place the hole's edgeFill.
                    Affine af = new Affine();
                    af.Shift(new Vector(arcX, arcY, 0));
                    af.Transform(planeTransformation);
                    int planeIndex = AddPlane(aperture, af.ToOCL(), phyInterface, -1);
                    EdgeSpline edgeSpline = GenSplineCircle(arcRadius);

                    EdgeFill edgeFill = new EdgeFill(edgeSpline);
                    edgeFill.Shift(new Vector(arcX, arcY, 0));
                    edgeFill.Transform(planeTransformation);

                    var bound = CreateBound(edgeSpline, edgeFill, false);
                    AddBoundToObject(planeIndex, bound);

                    //оптическая поверхность
                    Affine af1 = new Affine();
                    af1.Shift(new Vector(arcX, arcY, -height));
                    af1.Transform(planeTransformation);
                    AddConicoid(arcRadius, arcRadius, rcurv, 0, af1.ToOCL(), phyInterface);
                }

        }

        /// <summary>
        /// Slice is [rcurv, kappa, data...], 2 + data.Length values, and the object gets no
        /// detector. No index is returned, so the new object's position is the pObjects count read
        /// before the call.
        /// </summary>
        public void AddAsphere(double rcurv, double kappa, double[] data, oclAperture aperture, oclAffine transformation, oclPhysicalInterface phyInterface)
        {
            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.ASPHERE;
            geometry.geoParametersIndex = this.parameters.Count;
            geometry.geoParametersCount = 2 + data.Length;
            this.parameters.Add(rcurv);
            this.parameters.Add(kappa);
            this.parameters.AddRange(data);

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = transformation;            

            oclPhysicalObject obj = default(oclPhysicalObject);
            obj.physicalInterface = phyInterface;
            obj.detectorID = -1;
            obj.surfaceGeometry = surfaceGeometry;
            obj.index = pObjects.Count;

            this.pObjects.Add(obj);
        }

        /// <summary>
        /// Slice is [triCount, vertexCount, vertexIndices..., vertexCoords..., vertexNormals...],
        /// and its length comes from the built list rather than from the counts. The two counts are
        /// stored as given and are not compared with the array lengths. InitializeLocalBoxes gives
        /// this geometry type an unbounded box.
        /// </summary>
        public void AddTriangleMesh(
            int triCount,
            int[] vertexIndices,
            int vertexCount,
            double[] vertexCoords,
            double[] vertexNormals,
            oclAffine transformation,
            oclPhysicalInterface phyInterface
            )
        {
             oclGeometry geometry = default(oclGeometry);
             geometry.aperture = new oclAperture();
             geometry.type = oclGeometryType.TRI_MESH;
             geometry.geoParametersIndex = this.parameters.Count;

             var parameters_ = new List<double>();

             parameters_.Add(triCount);
             parameters_.Add(vertexCount);
             parameters_.AddRange(vertexIndices.Select(x => (double)x).ToList());
             parameters_.AddRange(vertexCoords);
             parameters_.AddRange(vertexNormals);


             this.parameters.AddRange(parameters_);

             geometry.geoParametersCount = parameters_.Count;

             oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
             surfaceGeometry.geometry = geometry;
             surfaceGeometry.transformation = transformation;

             oclPhysicalObject obj = default(oclPhysicalObject);
             obj.physicalInterface = phyInterface;
             obj.detectorID = -1;
             obj.surfaceGeometry = surfaceGeometry;
             obj.index = pObjects.Count;

             this.pObjects.Add(obj);


            
        }

        /// <summary>
        /// Rebuilds the table from scratch with one entry per medium and wavelength, in
        /// medium-major order, each holding the medium's n whatever the wavelength; 2 media and 3
        /// waves give n0, n0, n0, n1, n1, n1. Run it after the last medium and the last spectrum
        /// are added, because CheckCollections rejects any count other than media.Count *
        /// waves.Count.
        /// </summary>
        public void BuildRefractiveIndexes()
        {
            this.refractiveIndices.Clear();
            double wave;

            foreach (var medium in media)
            {
                for (int j = 0; j < waves.Count; j++)
                {
                    wave = waves[j];
                    this.refractiveIndices.Add(medium.n);
                }
            }

        }

        /// <summary>
        /// Sets only the four diagonal elements to 1, so it gives the identity only when the other
        /// elements are already zero.
        /// </summary>
        public static void InitMatrix(ref oclMatrix matrix)
        {
            matrix.m0 = 1;
            matrix.m5 = 1;
            matrix.m10 = 1;
            matrix.m15 = 1;
        }

        /// <summary>
        /// Copies the matrix, its inverse and the two flags into affine without checking that mi
        /// inverts m; CheckTransformation does that check.
        /// </summary>
        public static void InitAffine(
            oclMatrix m,
            oclMatrix mi,
            short isTransformed,
            short isRotated,
            ref oclAffine affine
            )
        {
            affine.m = m;
            affine.mi = mi;
            affine.transformed = isTransformed;
            affine.rotated = isRotated;
        }

        /// <summary>
        /// Pure translation: m3, m7 and m11 hold the offset and mi holds its negation, which
        /// inverts a translation exactly, so (1, 2, 3) in m pairs with (-1, -2, -3) in mi. Both
        /// flags are set to 1 even for a zero offset.
        /// </summary>
        public static void InitAffine(double x, double y, double z, ref oclAffine affine)
        {
            oclMatrix m = new oclMatrix();
            InitMatrix(ref m);
            m.m3 = x;
            m.m7 = y;
            m.m11 = z;

            oclMatrix mi = new oclMatrix();
            InitMatrix(ref mi);
            mi.m3 = x * -1.0;
            mi.m7 = y * -1.0;
            mi.m11 = z * -1.0;

            InitAffine(m, mi, 1, 1, ref affine);
        }

        public static void InitCoating(ref oclCoating coating, oclCoatingType coatingType, double r, double t)
        {
            coating.type = coatingType;
            coating.r = r;
            coating.t = t;
        }

        /// <summary>
        /// Sets a real index n with zero k and the monochromatic type; the medium's index is left
        /// for AddMedium to assign.
        /// </summary>
        public static void InitMedium(double n, ref oclMedium medium)
        {
            medium.n = n;
            medium.k = 0;
            medium.type = oclMediumType.mMonochromatic;
        }

        /// <summary>
        /// Sets the index to the position the medium will take and returns it, and that return
        /// value is the index to use elsewhere.
        /// </summary>
        public int AddMedium(oclMedium medium)
        {
            medium.index = media.Count;
            this.media.Add(medium);

            return medium.index;
        }

        /// <summary>
        /// The detector record is added first, so the rectangular plane that follows carries that
        /// detector's index as detectorID. The plane's own index is not returned.
        /// </summary>
        public void AddDetector(double apertureX, double apertureY, oclAffine transformation, oclPhysicalInterface phInterface, int height, int width)
        {
            oclDetector det = default(oclDetector);
            det.height = height;
            det.width = width;
            det.index = detectors.Count;
            detectors.Add(det);

            AddPlane_impl(apertureX, apertureY, transformation, phInterface, det.index);
        }

        /// <summary>
        /// Emitting rectangle plus a light with a fixed 1024 by 1024 grid, wave id 0 and a spectrum
        /// slice that starts at 0 with length 2, which covers the first stored (wave index,
        /// intensity) pair. The second cos-theta range keeps its default values.
        /// </summary>
        public void AddLightSource(
            double apertureX, double apertureY,
            oclAffine transformation, oclPhysicalInterface phInterface,
            double waveLength, int raysCount,
            oclLightPositionType posType, oclLightDistributionType distrType,
            double cos_theta_min, double cos_theta_max, double power
            )
        {
            int planeIndex = AddPlane_impl(apertureX, apertureY, transformation, phInterface, -1);

            oclLightSource lightSource = default(oclLightSource);
            lightSource.objectID = planeIndex;
            lightSource.index = lights.Count;
            lightSource.dirType = distrType;
            lightSource.posType = posType;
            lightSource.raysCount = raysCount;

            lightSource.waveId = 0;
            
            lightSource.cos_theta1_min = cos_theta_min;
            lightSource.cos_theta1_max = cos_theta_max;
            lightSource.power = power;

            lightSource.gridCols = 1024;
            lightSource.gridRows = 1024;
            lightSource.spectrumIndex = 0;
            lightSource.spectrumLength = 2;
            lightSource.iesIndex = 0;
            lightSource.iesType = oclLightIESType.NONE;

            lights.Add(lightSource);
        }

        public void AddPlane(
            double apertureX, double apertureY,
            oclAffine transformation,
            oclPhysicalInterface phInterface
            )
        {

            // Rectangle with no detector; the new object's position is not returned.
            AddPlane_impl(apertureX, apertureY, transformation, phInterface, -1);
        }

        /// <summary>
        /// Rectangle aperture with half-widths apertureX and apertureY. geoParametersIndex is -1
        /// and the count stays 0, since a plane reads no slice of the shared parameters. Returns
        /// the new object's position.
        /// </summary>
        private int AddPlane_impl(
            double apertureX, double apertureY,
            oclAffine transformation, oclPhysicalInterface phInterface,
            int detectorId
            )
        {
            oclAperture aperture = default(oclAperture);
            aperture.type = oclApertureType.RECTANGLE;
            aperture.ap_x = apertureX;
            aperture.ap_y = apertureY;

            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.PLANE;
            geometry.geoParametersIndex = -1;

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = transformation;            

            oclPhysicalObject obj = default(oclPhysicalObject);
            obj.physicalInterface = phInterface; 
            obj.detectorID = detectorId;
            obj.surfaceGeometry = surfaceGeometry;
            obj.index = this.pObjects.Count;

            this.pObjects.Add(obj);

            return obj.index;
        }
        
        /// <summary>
        /// No aperture and a one-value slice holding the radius; Sphere_GetLocalExtents later
        /// derives the box from that value.
        /// </summary>
        public void AddSphere(double radius, oclAffine transformation, oclPhysicalInterface phInterface)
        {
            oclAperture aperture = default(oclAperture);
            aperture.type = oclApertureType.NONE;
            aperture.ap_x = aperture.ap_y = 0.0;

            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.SPHERE;
            geometry.geoParametersIndex = this.parameters.Count;
            geometry.geoParametersCount = 1;
            this.parameters.Add(radius);

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = transformation;            

            oclPhysicalObject obj = default(oclPhysicalObject);
            obj.physicalInterface = phInterface;
            obj.detectorID = -1;
            obj.surfaceGeometry = surfaceGeometry;
            obj.index = this.pObjects.Count;

            this.pObjects.Add(obj);

        }

        /// <summary>
        /// Places the sphere with a translation-only transformation built from center's x, y and z.
        /// </summary>
        public void AddSphere(double radius, oclVector center, oclPhysicalInterface phInterface)
        {
            oclAffine transformation = new oclAffine();
            InitAffine(center.x, center.y, center.z, ref transformation);

            AddSphere(radius, transformation, phInterface);
        }

        /// <summary>
        /// Writes the same 4-value slice as the cone CreateBound and returns the new object's
        /// position; InitializeLocalBoxes leaves its box unbounded.
        /// </summary>
        public int AddTruncatedCone(double height1, double height2, double radius1, double radius2, oclAffine transformation, oclPhysicalInterface phInterface)
        {
            oclAperture aperture = default(oclAperture);
            aperture.type = oclApertureType.NONE;
            aperture.ap_x = aperture.ap_y = 0;

            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.TRUNCATED_CONE;
            geometry.geoParametersIndex = this.parameters.Count;
            geometry.geoParametersCount = 4;
            this.parameters.Add(height1);
            this.parameters.Add(height2);
            this.parameters.Add(radius1);
            this.parameters.Add(radius2);

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = transformation;

            oclPhysicalObject obj = default(oclPhysicalObject);
            obj.physicalInterface = phInterface;
            obj.detectorID = -1;
            obj.surfaceGeometry = surfaceGeometry;
            obj.index = this.pObjects.Count;

            this.pObjects.Add(obj);

            return obj.index;
        }

        /// <summary>
        /// Elliptical aperture with half-axes apertureX and apertureY and a slice of [rcurv,
        /// kappa]; AddLensArray calls this with the hole radius for both half-axes.
        /// </summary>
        public void AddConicoid(
            double apertureX, double apertureY,
            double rcurv, double kappa,
            oclAffine transformation, oclPhysicalInterface phInterface
            )
        {
            oclAperture aperture = default(oclAperture);
            aperture.type = oclApertureType.ELLIPSE;
            aperture.ap_x = apertureX;
            aperture.ap_y = apertureY;

            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.CONICOID;
            geometry.geoParametersIndex = this.parameters.Count;
            geometry.geoParametersCount = 2;
            this.parameters.Add(rcurv);
            this.parameters.Add(kappa);

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;

            surfaceGeometry.transformation = transformation;

            oclPhysicalObject obj = default(oclPhysicalObject);
            obj.physicalInterface = phInterface;
            obj.detectorID = -1;
            obj.surfaceGeometry = surfaceGeometry;
            obj.index = this.pObjects.Count;

            this.pObjects.Add(obj);
        }

        /// <summary>
        /// Same as the other overload but takes any aperture; the aperture does not affect the
        /// bounding box, since conicoids get an unbounded one.
        /// </summary>
        public void AddConicoid(
            oclAperture aperture,
            double rcurv, double kappa,
            oclAffine transformation, oclPhysicalInterface phInterface
            )
        {
            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.CONICOID;
            geometry.geoParametersIndex = this.parameters.Count;
            geometry.geoParametersCount = 2;
            this.parameters.Add(rcurv);
            this.parameters.Add(kappa);

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = transformation;

            oclPhysicalObject obj = default(oclPhysicalObject);
            obj.physicalInterface = phInterface;
            obj.detectorID = -1;
            obj.surfaceGeometry = surfaceGeometry;
            obj.index = this.pObjects.Count;

            this.pObjects.Add(obj);
        }

        /// <summary>
        /// Writes the same [count, types, indices, args] slice as GetParamsForEdgeSpline and places
        /// the surface with edgeFill's transformation. The box InitializeLocalBoxes computes later
        /// comes from this slice.
        /// </summary>
        public void AddEdgeFill(EdgeSpline edgeSpline, EdgeFill edgeFill, oclPhysicalInterface phInterface)
        {
            oclAperture aperture = default(oclAperture);
            aperture.type = oclApertureType.NONE;
            aperture.ap_x = aperture.ap_y = 0;

            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.EDGE_FILL;
            int[] types, indices;
            double[] cParameters;
            edgeSpline.GetData(out types, out indices, out cParameters);
            if (types.Length != indices.Length)
                throw new Exception("incorrect edge fill object");
            geometry.geoParametersIndex = this.parameters.Count;
            double valuesCount = types.Length;

            parameters.Add(valuesCount);
            parameters.AddRange(types.Select(x => (double)x));
            parameters.AddRange(indices.Select(x => (double)x));
            parameters.AddRange(cParameters.Select(x => (double)x));

            geometry.geoParametersCount = this.parameters.Count - geometry.geoParametersIndex;

            var edgeFill_transformation = edgeFill.Transformation.ToOCL();

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = edgeFill_transformation;

            oclPhysicalObject obj = default(oclPhysicalObject);
            obj.physicalInterface = phInterface;
            obj.detectorID = -1;
            obj.surfaceGeometry = surfaceGeometry;
            obj.index = this.pObjects.Count;

            this.pObjects.Add(obj);
        }

        /// <summary>
        /// Same slice as AddEdgeFill, but typed EXTRUDED_EDGE_FILL and placed by the sweep
        /// direction's transformation; its box is unbounded.
        /// </summary>
        public void AddExtrudedEdgeFill(EdgeSpline edgeSpline, EdgeSweepDir edgeSweepDir, oclPhysicalInterface phInterface)
        {
            oclAperture aperture = default(oclAperture);
            aperture.type = oclApertureType.NONE;
            aperture.ap_x = aperture.ap_y = 0;

            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.EXTRUDED_EDGE_FILL;
            int[] types, indices;
            double[] cParameters;
            edgeSpline.GetData(out types, out indices, out cParameters);

            if (types.Length != indices.Length)
                throw new Exception("incorrect edge fill object");

            geometry.geoParametersIndex = this.parameters.Count;
            double valuesCount = types.Length;

            parameters.Add(valuesCount);
            parameters.AddRange(types.Select(x => (double)x));
            parameters.AddRange(indices.Select(x => (double)x));
            parameters.AddRange(cParameters.Select(x => (double)x));

            geometry.geoParametersCount = this.parameters.Count - geometry.geoParametersIndex;

            var edgeFill_transformation = edgeSweepDir.Transformation.ToOCL();

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = edgeFill_transformation;

            oclPhysicalObject obj = default(oclPhysicalObject);
            obj.physicalInterface = phInterface;
            obj.detectorID = -1;
            obj.surfaceGeometry = surfaceGeometry;
            obj.index = this.pObjects.Count;

            this.pObjects.Add(obj);
        }

        /// <summary>
        /// Slice is [rotationAngle, count, types..., indices..., args...] with args from GetDataXZ,
        /// one leading value more than the edge-fill layout. The caller's aperture is kept, and
        /// InitializeLocalBoxes gives this type an unbounded box.
        /// </summary>
        public void AddEdgeRevolved(EdgeSpline edgeSpline, EdgeRevolved edgeRevolved, double rotationAngle, oclPhysicalInterface phInterface, oclAperture aperture)
        {
            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.REVOLVED_EDGE_FILL;
            int[] types, indices;
            double[] cParameters;
            edgeSpline.GetDataXZ(out types, out indices, out cParameters);
            if (types.Length != indices.Length)
                throw new Exception("incorrect edge revolved object");
            geometry.geoParametersIndex = this.parameters.Count;
            this.parameters.Add(rotationAngle);
            double count = types.Length;
            this.parameters.Add(count);
            this.parameters.AddRange(types.Select(x => (double)x));
            this.parameters.AddRange(indices.Select(x => (double)x));
            this.parameters.AddRange(cParameters.Select(x => (double)x));

            geometry.geoParametersCount = this.parameters.Count - geometry.geoParametersIndex;

            var edgeRevolved_transformation = edgeRevolved.Transformation.ToOCL();
            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;

            surfaceGeometry.transformation = edgeRevolved_transformation;


            oclPhysicalObject obj = default(oclPhysicalObject);
            obj.physicalInterface = phInterface;
            obj.detectorID = -1;
            obj.surfaceGeometry = surfaceGeometry;
            obj.index = this.pObjects.Count;

            this.pObjects.Add(obj);
        }

        /// <summary>
        /// A single LENS_ARRAY surface on a rectangle with slice [cols, rows, radius, height];
        /// unlike the other AddLensArray overloads it adds no bounds and no separate caps.
        /// </summary>
        public void AddLensArray(
            double apertureX, double apertureY,
            oclAffine transformation, oclPhysicalInterface phInterface,
            int cols, int rows, double radius, double height
            )
        {
            oclAperture aperture = default(oclAperture);
            aperture.type = oclApertureType.RECTANGLE;
            aperture.ap_x = apertureX;
            aperture.ap_y = apertureY;

            oclGeometry geometry = default(oclGeometry);
            geometry.aperture = aperture;
            geometry.type = oclGeometryType.LENS_ARRAY;
            geometry.geoParametersIndex = this.parameters.Count;
            this.parameters.Add(cols);
            this.parameters.Add(rows);
            this.parameters.Add(radius);
            this.parameters.Add(height);
            geometry.geoParametersCount = this.parameters.Count - geometry.geoParametersIndex;

            oclSurfaceGeometry surfaceGeometry = default(oclSurfaceGeometry);
            surfaceGeometry.geometry = geometry;
            surfaceGeometry.transformation = transformation;

            oclPhysicalObject obj = default(oclPhysicalObject);
            obj.physicalInterface = phInterface;
            obj.detectorID = -1;
            obj.surfaceGeometry = surfaceGeometry;
            obj.index = this.pObjects.Count;

            this.pObjects.Add(obj);
        }

        /// <summary>
        /// The 10-sample spectrum (at the wavelengths above) of a color, split as in
        /// GetTotalSpectrumIntensityFromColor: white for the smallest channel, the secondary color
        /// of the two larger channels for the middle one, the primary of the largest for the rest.
        /// </summary>
        public static double[] GetSpectrumFromColor(double R, double G, double B)
        {
            // Example: R 200, G 100, B 50 reaches the last branch with min B 50, mid G 100 and max
            // R 200, giving 50 * white + 50 * yellow + 100 * red. With R = G = B the first branch
            // wins and only white remains, since mid - min and max - mid are both 0.
            double min, mid, max;
            double[] secondary, primary;
            if (R <= G && R <= B)
            {
                min = R; secondary = cyan;
                if (G <= B) { mid = G; max = B; primary = blue; } else { mid = B; max = G; primary = green; }
            }
            else if (G <= R && G <= B)
            {
                min = G; secondary = magenta;
                if (R <= B) { mid = R; max = B; primary = blue; } else { mid = B; max = R; primary = red; }
            }
            else
            {
                min = B; secondary = yellow;
                if (G <= R) { mid = G; max = R; primary = red; } else { mid = R; max = G; primary = green; }
            }

            // The length follows the wavelengths table, which has as many entries as each basis
            // table.
            double[] spectrum = new double[wavelengths.Length];
            for (int i = 0; i < spectrum.Length; i++)
                spectrum[i] = min * white[i] + (mid - min) * secondary[i] + (max - mid) * primary[i];
            return spectrum;
        }

        /// <summary>
        /// Uses the same split into white, secondary and primary as GetSpectrumFromColor, on 0–255
        /// channel values, but sums the ten samples into one number. White 255, 255, 255 gives 255
        /// times the white table's sum of 9.9982, about 2549.5, and black gives 0.
        /// AddLightSourceImage adds this up over all pixels to rescale light power.
        /// </summary>
        private static double GetTotalSpectrumIntensityFromColor(Color inputColor)
        {
            double R = inputColor.R;
            double G = inputColor.G;
            double B = inputColor.B;

            double[] tempSpect = new double[10];

            // color - standardized spectrums ratio calculating
            if (R <= G && R <= B)
            {
                for (int i = 0; i < tempSpect.Length; i++)
                {
                    tempSpect[i] += R * white[i];
                }

                if (G <= B)
                {
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (G - R) * cyan[i];
                    }
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (B - G) * blue[i];
                    }
                }
                else
                {
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (B - R) * cyan[i];
                    }
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (G - B) * green[i];
                    }
                }
            }
            else if (G <= R && G <= B)
            {
                for (int i = 0; i < tempSpect.Length; i++)
                {
                    tempSpect[i] += G * white[i];
                }

                if (R <= B)
                {
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (R - G) * magenta[i];
                    }
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (B - R) * blue[i];
                    }
                }
                else
                {
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (B - G) * magenta[i];
                    }
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (R - B) * red[i];
                    }
                }
            }
            else if (B <= R && B <= G)
            {
                for (int i = 0; i < tempSpect.Length; i++)
                {
                    tempSpect[i] += B * white[i];
                }


                if (G <= R)
                {
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (G - B) * yellow[i];
                    }
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (R - G) * red[i];
                    }
                }
                else
                {
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (R - B) * yellow[i];
                    }
                    for (int i = 0; i < tempSpect.Length; i++)
                    {
                        tempSpect[i] += (G - R) * green[i];
                    }
                }
            }

            // The last condition holds whenever the first two fail, so every channel ordering
            // fills tempSpect; ties go to the earlier branch.
            return tempSpect.Sum();
        }


        /// <summary>
        /// Final preparation, run after every addition: it pads empty lists and throws on bad
        /// spectral data, then computes the boxes, then gives a light whose grid has a zero side a
        /// 1 by 1 grid. The product test catches either side, so gridCols 0 with gridRows 5 also
        /// becomes 1 by 1. Repeated calls recompute every box from its geometry.
        /// </summary>
        public void FixSceneIfNecessary()
        {
            //data correctness checking
            CheckCollections();

            InitializeLocalBoxes();

            for (int i = 0; i < lights.Count; i++)
            {
                oclLightSource source = lights[i];
                if (source.gridCols * source.gridRows == 0)
                {
                    source.gridCols = 1;
                    source.gridRows = 1;
                }

                // The light is a struct read out of the list, so it is written back even when
                // unchanged.
                lights[i] = source;
            }
        }

        /// <summary>
        /// Puts one default element into each empty structural list, and three zero bytes, one
        /// black BGR pixel, into an empty image list, so each of these lists holds at least one
        /// element. Spectra and waves have no such fallback and throw when empty. The media padding
        /// runs before the refractive-index comparison, so a scene with no media needs exactly
        /// waves.Count indices.
        /// </summary>
        private void CheckCollections()
        {
            if (parameters.Count == 0) parameters.Add(0);

            if (media.Count == 0) media.Add(default(oclMedium));
            if (pObjects.Count == 0) pObjects.Add(default(oclPhysicalObject));
            if (bounds.Count == 0) bounds.Add(default(oclBoundEntity));
            if (detectors.Count == 0) detectors.Add(default(oclDetector));
            if (lights.Count == 0) lights.Add(default(oclLightSource));
            if (spectrums.Count == 0)
            {
                throw new Exception("Scene Validation failed: bad Spectrums collection.");
            }
            if (waves.Count == 0)
            {
                throw new Exception("Scene Validation failed: bad Waves collection.");
            }
            if (refractiveIndices.Count == 0 || refractiveIndices.Count != media.Count * waves.Count)
            {
                throw new Exception("Scene Validation failed: bad Refractive Indices collection.");
            }
            if (IESData.Count == 0)
            {
                IESData.Add(0);
            }
            if (lightImages.Count == 0)
            {
                lightImages.Add(0);
                lightImages.Add(0);
                lightImages.Add(0);
            }
        }

        /// <summary>
        /// A plane's box is that of its aperture.
        /// </summary>
        private static oclBox Plane_GetLocalExtents(oclGeometry geometry)
        {
            return Aperture_GetLocalExtents(geometry.aperture);
        }

        /// <summary>
        /// Flat box in the local z = 0 plane, offset by the decentre. Rectangle and ellipse both
        /// give ±ap_x by ±ap_y, and a hexagon narrows x to ap_x·√3/2, so ap_x 2 gives ±1.732. Any
        /// other aperture type, NONE included, gets the unbounded box.
        /// </summary>
        private static oclBox Aperture_GetLocalExtents(oclAperture aperture)
        {
            oclBox localBox = default(oclBox);

            switch (aperture.type)
            {
                case oclApertureType.HEXAGON:

                    localBox.minExtents =
                        new oclVector(-aperture.ap_x * Math.Sqrt(3) / 2 + aperture.decenter_x,
                                      -aperture.ap_y + aperture.decenter_y,
                                      0,
                                      1);

                    localBox.maxExtents =
                        new oclVector(aperture.ap_x * Math.Sqrt(3) / 2 + aperture.decenter_x,
                                      aperture.ap_y + aperture.decenter_y,
                                      0,
                                      1);
                    break;
                case oclApertureType.RECTANGLE:

                    localBox.minExtents =
                        new oclVector(-aperture.ap_x + aperture.decenter_x,
                                      -aperture.ap_y + aperture.decenter_y,
                                      0,
                                      1);

                    localBox.maxExtents =
                        new oclVector(aperture.ap_x + aperture.decenter_x,
                                      aperture.ap_y + aperture.decenter_y,
                                      0,
                                      1);
                    break;
                case oclApertureType.ELLIPSE:

                    localBox.minExtents =
                        new oclVector(-aperture.ap_x + aperture.decenter_x,
                                      -aperture.ap_y + aperture.decenter_y,
                                      0, 1);

                    localBox.maxExtents =
                        new oclVector(aperture.ap_x + aperture.decenter_x,
                                      aperture.ap_y + aperture.decenter_y,
                                      0, 1);
                    break;
                default:
                    localBox = GetLocalExtents_Infinite();
                    break;
            }

            return localBox;
        }

        /// <summary>
        /// Widens each side by 2e-10, so a flat box at z = 0 spans ±2e-10 in z instead of having
        /// zero thickness; sides at ±1e20 are left unchanged in double precision.
        /// </summary>
        private static void Box_ResizeByEPS(ref oclBox box)
        {
            box.minExtents.x -= 2 * TAU_EPS;
            box.minExtents.y -= 2 * TAU_EPS;
            box.minExtents.z -= 2 * TAU_EPS;

            box.maxExtents.x += 2 * TAU_EPS;
            box.maxExtents.y += 2 * TAU_EPS;
            box.maxExtents.z += 2 * TAU_EPS;

        }

        /// <summary>
        /// Box held as a corner plus three edge vectors; transforming these four and re-reading all
        /// eight corners yields the axis-aligned box around the transformed cuboid.
        /// </summary>
        private class Cuboid
        {
            private oclVector origin;
            private oclVector xVector;
            private oclVector yVector;
            private oclVector zVector;

            public Cuboid(): this(new oclVector(), new oclVector())
            {
            }

            public Cuboid(oclVector minExtents, oclVector maxExtents)
            {
                // origin is the minimum corner and each edge vector carries one extent: min
                // (0,0,0) and max (2,1,1) give edges (2,0,0), (0,1,0) and (0,0,1).
                this.origin = new oclVector(minExtents);
                oclVector dim = maxExtents - minExtents;
                
                xVector = new oclVector(dim.x, 0, 0, 1);
                yVector = new oclVector(0, dim.y, 0, 1);
                zVector = new oclVector(0, 0, dim.z, 1);
            }

            /// <summary>
            /// The corners are origin and the seven sums of edge vectors, the last being origin + x
            /// + y + z. Only x, y and z are compared, and the w of both outputs comes from origin.
            /// </summary>
            public void FindExtents(ref oclVector minExtents, ref oclVector maxExtents)
            {
                minExtents.Set( origin );
                maxExtents.Set( origin );

                oclVector[] vectors =  new oclVector[7];
                vectors[0] = origin + (xVector);
                vectors[1] = origin + (yVector);
                vectors[2] = origin + (zVector);
                vectors[3] = vectors[0] + (yVector);
                vectors[4] = vectors[0] + (zVector);
                vectors[5] = vectors[1] + (zVector);
                vectors[6] = vectors[5] + (xVector);
                
                for(int j = 0; j < 7; j++ )
                {
                    for( int k = 0; k < 3; k++ )
                    {
                        if ( vectors[j][k] < minExtents[k])
                            minExtents[k] = vectors[j][k];
                        if ( vectors[j][k] > maxExtents[k])
                            maxExtents[k] = vectors[j][k];
                    }
                }
            }

            /// <summary>
            /// origin is passed with the flag true and the edges with false; FindExtents then adds
            /// the edges to the transformed origin, so they act as offsets from it.
            /// </summary>
            public void Transform(oclAffine by)
            {
                origin = Extentions.ApplyTransformation(by, origin, true);
                xVector = Extentions.ApplyTransformation(by, xVector, false);
                yVector = Extentions.ApplyTransformation(by, yVector, false);
                zVector = Extentions.ApplyTransformation(by, zVector, false);
            }
        }

        /// <summary>
        /// The result can be larger than a tight bound on the shape, since a rotated box is
        /// enclosed by a wider axis-aligned one; a 1 by 1 square turned 45 degrees about z gets an
        /// x and y width of about 1.414.
        /// </summary>
        private static void Box_Transform(ref oclBox orig_box, oclAffine by)
        {
            Cuboid cuboid = new Cuboid(orig_box.minExtents, orig_box.maxExtents);

            cuboid.Transform(by);
            cuboid.FindExtents(ref orig_box.minExtents, ref orig_box.maxExtents);
        }

        /// <summary>
        /// Cube of half-size r centred on the local origin, with r the first value of the sphere's
        /// slice.
        /// </summary>
        private static oclBox Sphere_GetLocalExtents(oclGeometry geometry, List<double> parameters)
        {
            var index = geometry.geoParametersIndex;
            double r = parameters[index];

            return new oclBox()
            {
                minExtents = new oclVector(-r, -r, -r, 1.0),
                maxExtents = new oclVector(r, r, r, 1.0)
            };
        }

        
        /// <summary>
        /// Reads back the [count, types, indices, args] slice: the args length is the slice length
        /// minus 1 + 2n, and each segment index is an offset into args. An ENDPOINT contributes two
        /// points and a BEZIER its start, control and end points; for positive weights the Bézier
        /// convex-hull property keeps the curve inside their box. z stays 0, so depth comes only
        /// from padding, and with n 0 the bounds stay at +INF and -INF.
        /// </summary>
        private static oclBox EdgeFill_GetLocalExtents(oclGeometry geometry, List<double> parameters)
        {
            int paramsStartIndex = geometry.geoParametersIndex;
            int pCount = (int)parameters[paramsStartIndex];
            int indexToTypes = paramsStartIndex + 1;

            List<EdgeSegmentType> edgeTypes = parameters.GetRange(indexToTypes, pCount).Select(x => (EdgeSegmentType)(int)x).ToList();
            int indexToIndices = indexToTypes + pCount;
            List<int> edgeIndices = parameters.GetRange(indexToIndices, pCount).Select(x => (int)x).ToList();
            int indexToData = indexToIndices + pCount;
            List<double> args = parameters.GetRange(indexToData, geometry.geoParametersCount - 1 - 2 * pCount);


            List<oclVector> vertices = new List<oclVector>();

            for (int i = 0; i < pCount; i++)
            {
                int index = edgeIndices[i];

                switch (edgeTypes[i])
                {
                    case EdgeSegmentType.ENDPOINT:
                        {
                            double vertX = args[index];
                            double vertY = args[index + 1];
                            double startPX = args[index + 2];
                            double startPY = args[index + 3];

                            vertices.Add(new oclVector(vertX, vertY, 0.0, 1.0));
                            vertices.Add(new oclVector(startPX, startPY, 0.0, 1.0));
                        }
                        break;
                    case EdgeSegmentType.BEZIER:
                        {
                            double vertX = args[index];
                            double vertY = args[index + 1];
                            double controlX = args[index + 2];
                            double controlY = args[index + 3];
                            double endPX = args[index + 4];
                            double endPY = args[index + 5];

                            vertices.Add(new oclVector(vertX, vertY, 0.0, 1.0));
                            vertices.Add(new oclVector(controlX, controlY, 0.0, 1.0));
                            vertices.Add(new oclVector(endPX, endPY, 0.0, 1.0));
                        }
                        break;
                    default:
                        throw new Exception("Unknown Segment Type in EdgeFill_GetLocalExtents()");
                }
            }

            double minX = INF;
            double minY = INF;
            double minZ = INF;
            double maxX = -INF;
            double maxY = -INF;
            double maxZ = -INF;

            for (int i = 0; i < vertices.Count; i++)
            {
                minX = Math.Min(minX, vertices[i].x);
                maxX = Math.Max(maxX, vertices[i].x);
                minY = Math.Min(minY, vertices[i].y);
                maxY = Math.Max(maxY, vertices[i].y);
                minZ = Math.Min(minZ, vertices[i].z);
                maxZ = Math.Max(maxZ, vertices[i].z);
            }

            return new oclBox()
            {
                minExtents = new oclVector(minX, minY, minZ, 1.0),
                maxExtents = new oclVector(maxX, maxY, maxZ, 1.0)
            };
        }

        /// <summary>
        /// Box spanning ±1e20 on every axis, used for shapes whose extent is not computed.
        /// </summary>
        private static oclBox GetLocalExtents_Infinite()
        {
            return new oclBox()
            {
                minExtents = new oclVector(-INF, -INF, -INF, 1.0),
                maxExtents = new oclVector(INF, INF, INF, 1.0)
            };
        }

        /// <summary>
        /// Multiplies m by mi in both orders and accepts the pair when each of the four diagonal
        /// elements lies within 1e-15 of 1; off-diagonal elements are not compared.
        /// </summary>
        private static bool CheckTransformation(oclAffine transformation)
        {
            string debug;
            oclMatrix m = transformation.m, mi = transformation.mi;
            debug = m.ToString();
            debug = mi.ToString();

            oclMatrix matrElem = m * mi, invMatrixElem = mi * m;
            debug = matrElem.ToString();
            debug = invMatrixElem.ToString();
            
            bool valid = true;

            //проверяем элемент матрицы
            valid &= Math.Abs(matrElem.m0 - 1.0) < ABS_EPS;
            valid &= Math.Abs(matrElem.m5 - 1.0) < ABS_EPS;
            valid &= Math.Abs(matrElem.m10 - 1.0) < ABS_EPS;
            valid &= Math.Abs(matrElem.m15 - 1.0) < ABS_EPS;

            //проверяем обратный элемент матрицы
            valid &= Math.Abs(invMatrixElem.m0 - 1.0) < ABS_EPS;
            valid &= Math.Abs(invMatrixElem.m5 - 1.0) < ABS_EPS;
            valid &= Math.Abs(invMatrixElem.m10 - 1.0) < ABS_EPS;
            valid &= Math.Abs(invMatrixElem.m15 - 1.0) < ABS_EPS;

            return valid;
        }

        /// <summary>
        /// Works on the scene passed in, not on this one. For each object that fails
        /// CheckTransformation, m is replaced by the inverse of mi; if the pair still fails, an
        /// exception is thrown. Returns whether any object's m was replaced.
        /// </summary>
        private bool CheckSceneValidity(ref SceneDefinition_OpenCL scene)
        {
            bool needToRebuild = false;
            for (int i = 0; i < scene.pObjects.Count; ++i)
            {
                oclPhysicalObject obj = scene.pObjects[i];
                bool validTransformation = CheckTransformation(obj.surfaceGeometry.transformation);

                if (!validTransformation)
                {
                    oclMatrix origInverse = obj.surfaceGeometry.transformation.mi.GetInverted();
                    obj.surfaceGeometry.transformation.m = origInverse;
                    needToRebuild = true;

                    validTransformation = CheckTransformation(obj.surfaceGeometry.transformation);
                    if (!validTransformation)
                    {
                        throw new Exception("Inverted matrix is still wrong!");
                    }

                    scene.pObjects[i] = obj;
                }
            }

            return needToRebuild;
        }

        /// <summary>
        /// For each object, picks a local box by geometry type, pads it, maps it through the
        /// object's transformation and stores the result in localBox. Sphere and edge-fill boxes
        /// read the shared parameters, so this must run after those slices exist. Planes use their
        /// aperture, every other listed type gets the unbounded box, and an unlisted type throws.
        /// </summary>
        private void InitializeLocalBoxes()
        {
            for (int i = 0; i < pObjects.Count; ++i)
            {
                oclPhysicalObject obj = pObjects[i];
                oclBox localBox;
                switch (obj.surfaceGeometry.geometry.type)
                {
                    case oclGeometryType.PLANE:
                        localBox = Plane_GetLocalExtents(obj.surfaceGeometry.geometry);
                        break;
                    case oclGeometryType.SPHERE:
                        localBox = Sphere_GetLocalExtents(obj.surfaceGeometry.geometry, parameters);
                        break;
                    case oclGeometryType.CONICOID:
                        localBox = GetLocalExtents_Infinite();
                        break;
                    case oclGeometryType.TRUNCATED_CONE:
                        localBox = GetLocalExtents_Infinite();
                        break;
                    case oclGeometryType.EDGE_FILL:
                        localBox = EdgeFill_GetLocalExtents(obj.surfaceGeometry.geometry, parameters);
                        break;
                    case oclGeometryType.EXTRUDED_EDGE_FILL:
                        localBox = GetLocalExtents_Infinite();
                        break;
                    case oclGeometryType.REVOLVED_EDGE_FILL:
                        localBox = GetLocalExtents_Infinite();
                        break;
                    case oclGeometryType.TORUS:
                        localBox = GetLocalExtents_Infinite();
                        break;
                    case oclGeometryType.LENS_ARRAY:
                        localBox = GetLocalExtents_Infinite();
                        break;
                    case oclGeometryType.ASPHERE:
                        localBox = GetLocalExtents_Infinite();
                        break;
                    case oclGeometryType.TRI_MESH:
                    case oclGeometryType.GEOMETRY_NONE:
                        localBox = GetLocalExtents_Infinite();
                        break;
                    default:
                        throw new Exception("Unknown Geometry Type in InitializeLocalBoxes()");
                }

                Box_ResizeByEPS(ref localBox);
                Box_Transform(ref localBox, obj.surfaceGeometry.transformation);

                obj.surfaceGeometry.localBox = localBox;

                // The object is a struct copied out of the list, so the new box is stored only by
                // this write-back.
                pObjects[i] = obj;

            }
        }
    }
}
