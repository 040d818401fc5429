/*
 * Collects flags for which geometry types, light position types and light direction distributions
 * an OpenCL kernel must support, and turns them into preprocessor "#define" lines. The scene-based
 * constructor sets each flag by checking whether any object or light in the scene uses that type.
 * Full and Light return fixed presets instead. ToString emits one define per true flag, plus
 * CONF_DEAD_AFTER when DeadAfter is positive. The == operator compares those strings, so two
 * configurations are equal when they would produce the same define text, whatever their
 * infrastructure flags or PreferredBackend.
 */
using RayTracerOpenCL.OCLDouble;
using System.Text;

namespace RayTracerOpenCL
{
	public class Configuration
	{
		/// <summary>
		/// ToString does not write the infrastructure flags, so they never change the define text
		/// or the result of ==.
		/// </summary>
		public bool InfrastructureFloat = false;
		public bool InfrastructureDouble = false;
		public bool InfrastructureCPU = false;

		/// <summary>
		/// Each geometry flag, when true, adds one CONF_GEOM_ line to the text ToString builds.
		/// </summary>
		public bool GeometrySphere = false;
		public bool GeometryConicoid = false;
		public bool GeometryCone = false;
		public bool GeometryEdgeFill = false;
		public bool GeometryExtrudedEdgeFill = false;
		public bool GeometryRevolvedEdgeFill = false;
		public bool GeometryAsphere = false;
		public bool GeometryTriMesh = false;
		public bool GeometryTorus = false;
		public bool GeometryLensArray = false;

		/// <summary>
		/// Each ray position flag, when true, adds one CONF_RAY_POS_ line in ToString.
		/// </summary>
		public bool RayPositionPoint = false;
		public bool RayPositionGrid = false;
		public bool RayPositionRandom = false;
		public bool RayPositionGridRandom = false;
		public bool RayPositionCircleGrid = false;
		public bool RayPositionCircleRandom = false;
		public bool RayPositionCircleGridRandom = false;
		public bool RayPositionEllipseGrid = false;
		public bool RayPositionEllipseRandom = false;
		public bool RayPositionEllipseGridRandom = false;
		public bool RayPositionImage = false;

		/// <summary>
		/// Each ray direction flag, when true, adds one CONF_RAY_DIR_ line in ToString.
		/// </summary>
		public bool RayDirectionConst = false;
		public bool RayDirectionIsotropic = false;
		public bool RayDirectionLambertian = false;
		public bool RayDirectionRectangularIsotropic = false;
		public bool RayDirectionRectangularLambertian = false;
		public bool RayDirectionRectangularBeam = false;
		public bool RayDirectionRectangularTrueBeam = false;
		public bool RayDirectionIES = false;
		public bool RayDirectionLaserBeam = false;

		/// <summary>
		/// The device API the add-in asks for. Only the OpenCL infrastructure is built; a request
		/// for CUDA runs on OpenCL and leaves BaseRayTracer.LastGpuFallbackReason.
		/// </summary>
		public enum GpuBackend { OpenCL, CUDA }
		/// <summary>
		/// PreferredBackend is not part of ToString, so two configurations that differ only here
		/// compare equal under ==.
		/// </summary>
		public GpuBackend PreferredBackend = GpuBackend.OpenCL;
		/// <summary>
		/// Surface interactions after which a ray is dead; 0 keeps the kernel's own limit.
		/// </summary>
		public int DeadAfter = 0;

		/// <summary>
		/// Leaves every flag false and DeadAfter at 0, so ToString on this instance returns an
		/// empty string.
		/// </summary>
		public Configuration() { }

		/// <summary>
		/// Sets only the flags the scene actually uses, so the kernel source is built with only the
		/// code paths it needs. A geometry flag is true when at least one entry of scene.pObjects
		/// has that geometry type. A position or direction flag is true when any entry of
		/// scene.lights uses it. Empty lists leave everything false. For example, two spheres and
		/// one GRID light with LAMBERTIAN distribution set only GeometrySphere, RayPositionGrid and
		/// RayDirectionLambertian. DeadAfter stays 0.
		/// </summary>
		public Configuration(SceneDefinition_OpenCL scene)
		{
			// The scene does not decide the infrastructure, so these stay false and must be set by
			// the caller afterwards if needed.
			InfrastructureFloat = false;
			InfrastructureDouble = false;
			InfrastructureCPU = false;
			// Each Exists call scans its whole list separately: ten passes over pObjects and
			// twenty over lights for one construction.
			GeometrySphere = scene.pObjects.Exists(x => x.surfaceGeometry.geometry.type == oclGeometryType.SPHERE);
			GeometryConicoid = scene.pObjects.Exists(x => x.surfaceGeometry.geometry.type == oclGeometryType.CONICOID);
			GeometryCone = scene.pObjects.Exists(x => x.surfaceGeometry.geometry.type == oclGeometryType.TRUNCATED_CONE);
			GeometryEdgeFill = scene.pObjects.Exists(x => x.surfaceGeometry.geometry.type == oclGeometryType.EDGE_FILL);
			GeometryExtrudedEdgeFill = scene.pObjects.Exists(x => x.surfaceGeometry.geometry.type == oclGeometryType.EXTRUDED_EDGE_FILL);
			GeometryRevolvedEdgeFill = scene.pObjects.Exists(x => x.surfaceGeometry.geometry.type == oclGeometryType.REVOLVED_EDGE_FILL);
			GeometryAsphere = scene.pObjects.Exists(x => x.surfaceGeometry.geometry.type == oclGeometryType.ASPHERE);
			GeometryTriMesh = scene.pObjects.Exists(x => x.surfaceGeometry.geometry.type == oclGeometryType.TRI_MESH);
			GeometryTorus = scene.pObjects.Exists(x => x.surfaceGeometry.geometry.type == oclGeometryType.TORUS);
			GeometryLensArray = scene.pObjects.Exists(x => x.surfaceGeometry.geometry.type == oclGeometryType.LENS_ARRAY);
			RayPositionPoint = scene.lights.Exists(x => x.posType == oclLightPositionType.POINT);
			RayPositionGrid = scene.lights.Exists(x => x.posType == oclLightPositionType.GRID);
			RayPositionRandom = scene.lights.Exists(x => x.posType == oclLightPositionType.RANDOM);
			RayPositionGridRandom = scene.lights.Exists(x => x.posType == oclLightPositionType.GRIDRANDOM);
			RayPositionCircleGrid = scene.lights.Exists(x => x.posType == oclLightPositionType.CIRCLEGRID);
			RayPositionCircleRandom = scene.lights.Exists(x => x.posType == oclLightPositionType.CIRCLERANDOM);
			RayPositionCircleGridRandom = scene.lights.Exists(x => x.posType == oclLightPositionType.CIRCLEGRIDRANDOM);
			RayPositionEllipseGrid = scene.lights.Exists(x => x.posType == oclLightPositionType.ELLIPSEGRID);
			RayPositionEllipseGridRandom = scene.lights.Exists(x => x.posType == oclLightPositionType.ELLIPSEGRIDRANDOM);
			RayPositionEllipseRandom = scene.lights.Exists(x => x.posType == oclLightPositionType.ELLIPSERANDOM);
			RayPositionImage = scene.lights.Exists(x => x.posType == oclLightPositionType.IMAGE);
			RayDirectionConst = scene.lights.Exists(x => x.dirType == oclLightDistributionType.CONST);
			RayDirectionIsotropic = scene.lights.Exists(x => x.dirType == oclLightDistributionType.ISOTROPIC);
			RayDirectionLambertian = scene.lights.Exists(x => x.dirType == oclLightDistributionType.LAMBERTIAN);
			RayDirectionRectangularIsotropic = scene.lights.Exists(x => x.dirType == oclLightDistributionType.RECTANGULAR_ISOTROPIC);
			RayDirectionRectangularLambertian = scene.lights.Exists(x => x.dirType == oclLightDistributionType.RECTANGULAR_LAMBERTIAN);
			RayDirectionRectangularBeam = scene.lights.Exists(x => x.dirType == oclLightDistributionType.RECTANGULAR_BEAM);
			RayDirectionRectangularTrueBeam = scene.lights.Exists(x => x.dirType == oclLightDistributionType.RECTANGULAR_TRUEBEAM);
			RayDirectionIES = scene.lights.Exists(x => x.dirType == oclLightDistributionType.IES);
			RayDirectionLaserBeam = scene.lights.Exists(x => x.dirType == oclLightDistributionType.LASER_BEAM);
		}

		/// <summary>
		/// Builds the define block by appending one line per true flag in a fixed order. Because ==
		/// compares this text exactly, the order and spelling here decide equality. For example,
		/// only GeometrySphere set plus DeadAfter 5 gives "#define CONF_GEOM_SPHERE" followed by
		/// "#define CONF_DEAD_AFTER 5", each ended by AppendLine's line terminator.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			if (GeometrySphere) sb.AppendLine("#define CONF_GEOM_SPHERE");
			if (GeometryConicoid) sb.AppendLine("#define CONF_GEOM_CONICOID");
			if (GeometryCone) sb.AppendLine("#define CONF_GEOM_CONE");
			if (GeometryEdgeFill) sb.AppendLine("#define CONF_GEOM_EDGE_FILL");
			if (GeometryExtrudedEdgeFill) sb.AppendLine("#define CONF_GEOM_EXTRUDED_EDGE_FILL");
			if (GeometryRevolvedEdgeFill) sb.AppendLine("#define CONF_GEOM_REVOLVED_EDGE_FILL");
			if (GeometryAsphere) sb.AppendLine("#define CONF_GEOM_ASPHERE");
			if (GeometryTriMesh) sb.AppendLine("#define CONF_GEOM_TRI_MESH");
			if (GeometryTorus) sb.AppendLine("#define CONF_GEOM_TORUS");
			if (GeometryLensArray) sb.AppendLine("#define CONF_GEOM_LENS_ARRAY");
			if (RayPositionPoint) sb.AppendLine("#define CONF_RAY_POS_POINT");
			if (RayPositionGrid) sb.AppendLine("#define CONF_RAY_POS_GRID");
			if (RayPositionRandom) sb.AppendLine("#define CONF_RAY_POS_RANDOM");
			if (RayPositionGridRandom) sb.AppendLine("#define CONF_RAY_POS_GRIDRANDOM");
			if (RayPositionCircleGrid) sb.AppendLine("#define CONF_RAY_POS_CIRCLEGRID");
			if (RayPositionCircleRandom) sb.AppendLine("#define CONF_RAY_POS_CIRCLERANDOM");
			if (RayPositionCircleGridRandom) sb.AppendLine("#define CONF_RAY_POS_CIRCLEGRIDRANDOM");
			if (RayPositionEllipseGrid) sb.AppendLine("#define CONF_RAY_POS_ELLIPSEGRID");
			// Here, as in the constructor, ellipse grid-random comes before ellipse random;
			// changing this order changes the text that == compares.
			if (RayPositionEllipseGridRandom) sb.AppendLine("#define CONF_RAY_POS_ELLIPSEGRIDRANDOM");
			if (RayPositionEllipseRandom) sb.AppendLine("#define CONF_RAY_POS_ELLIPSERANDOM");
			if (RayPositionImage) sb.AppendLine("#define CONF_RAY_POS_IMAGE");
			if (RayDirectionConst) sb.AppendLine("#define CONF_RAY_DIR_CONST");
			if (RayDirectionIsotropic) sb.AppendLine("#define CONF_RAY_DIR_ISOTROPIC");
			if (RayDirectionLambertian) sb.AppendLine("#define CONF_RAY_DIR_LAMBERTIAN");
			if (RayDirectionRectangularIsotropic) sb.AppendLine("#define CONF_RAY_DIR_RECTANGULAR_ISOTROPIC");
			if (RayDirectionRectangularLambertian) sb.AppendLine("#define CONF_RAY_DIR_RECTANGULAR_LAMBERTIAN");
			if (RayDirectionRectangularBeam) sb.AppendLine("#define CONF_RAY_DIR_RECTANGULAR_BEAM");
			if (RayDirectionRectangularTrueBeam) sb.AppendLine("#define CONF_RAY_DIR_RECTANGULAR_TRUEBEAM");
			if (RayDirectionIES) sb.AppendLine("#define CONF_RAY_DIR_IES");
			if (RayDirectionLaserBeam) sb.AppendLine("#define CONF_RAY_DIR_LASER_BEAM");
			// A DeadAfter of zero or below emits nothing, which leaves the kernel's own limit in
			// place; only positive values are appended as a number.
			if (DeadAfter > 0) sb.AppendLine("#define CONF_DEAD_AFTER " + DeadAfter);
			// With no flag set and DeadAfter not positive, the result is the empty string.
			return sb.ToString();
		}

		/// <summary>
		/// Preset with every geometry, position and direction flag set, float and double
		/// infrastructure on and CPU off. DeadAfter keeps its default of 0, so no CONF_DEAD_AFTER
		/// line is produced.
		/// </summary>
		public static Configuration Full()
		{
			return new Configuration
			{
				InfrastructureFloat = true,
				InfrastructureDouble = true,
				InfrastructureCPU = false,

				GeometrySphere = true,
				GeometryConicoid = true,
				GeometryCone = true,
				GeometryEdgeFill = true,
				GeometryExtrudedEdgeFill = true,
				GeometryRevolvedEdgeFill = true,
				GeometryAsphere = true,
				GeometryTriMesh = true,
				GeometryTorus = true,
				GeometryLensArray = true,

				RayPositionPoint = true,
				RayPositionGrid = true,
				RayPositionRandom = true,
				RayPositionGridRandom = true,
				RayPositionCircleGrid = true,
				RayPositionCircleRandom = true,
				RayPositionCircleGridRandom = true,
				RayPositionEllipseGrid = true,
				RayPositionEllipseGridRandom = true,
				RayPositionEllipseRandom = true,
				RayPositionImage = true,

				RayDirectionConst = true,
				RayDirectionIsotropic = true,
				RayDirectionLambertian = true,
				RayDirectionRectangularIsotropic = true,
				RayDirectionRectangularLambertian = true,
				RayDirectionRectangularBeam = true,
				RayDirectionRectangularTrueBeam = true,
				RayDirectionIES = true,
				RayDirectionLaserBeam = true
			};
		}

		/// <summary>
		/// Same as Full, except that the revolved edge fill, asphere, torus and lens array
		/// geometries stay false. So do the rectangular beam and rectangular true-beam directions.
		/// ToString therefore emits no defines for those six flags.
		/// </summary>
		public static Configuration Light()
		{
			return new Configuration
			{
				InfrastructureFloat = true,
				InfrastructureDouble = true,
				InfrastructureCPU = false,

				GeometrySphere = true,
				GeometryConicoid = true,
				GeometryCone = true,
				GeometryEdgeFill = true,
				GeometryExtrudedEdgeFill = true,
				GeometryTriMesh = true,

				RayPositionPoint = true,
				RayPositionGrid = true,
				RayPositionRandom = true,
				RayPositionGridRandom = true,
				RayPositionCircleGrid = true,
				RayPositionCircleRandom = true,
				RayPositionCircleGridRandom = true,
				RayPositionEllipseGrid = true,
				RayPositionEllipseGridRandom = true,
				RayPositionEllipseRandom = true,
				RayPositionImage = true,

				RayDirectionConst = true,
				RayDirectionIsotropic = true,
				RayDirectionLambertian = true,
				RayDirectionRectangularIsotropic = true,
				RayDirectionRectangularLambertian = true,
				RayDirectionIES = true,
				RayDirectionLaserBeam = true
			};
		}

		/// <summary>
		/// Two references to the same instance, including two nulls, are equal. Exactly one null
		/// makes the result false. Otherwise the generated define strings are compared, so
		/// infrastructure flags and PreferredBackend do not take part.
		/// </summary>
		public static bool operator ==(Configuration confA, Configuration confB)
		{
			if (object.ReferenceEquals(confA, confB)) { return true; }
			// The casts to object keep these null checks from calling this operator again, which
			// would recurse without end.
			if (((object)confA == null) || ((object)confB == null)) { return false; }
			return confA.ToString() == confB.ToString();
		}

		public static bool operator !=(Configuration confA, Configuration confB)
		{
			// Defined as the exact negation of ==, so the null and define-text rules above hold
			// here too.
			return !(confA == confB);
		}
	}
}
