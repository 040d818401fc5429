namespace RayTracerDataModel
{
	#region RAYTRACERGLOBALPROPERTIES
	/// <summary>
	/// This is the class that will contain any global properties that
	/// concerns raytracing processes.
	/// </summary>
	public class RayTracerGlobalProperties
	{
		//--------------PROPERTIES----------------//
		/// <summary>
		/// This property is a flag for determining which surface approximation method is going to
		/// be used when calculating surface normals of a geometrical surface.
		/// <li>If true, then the normal is approximated with double precision.
		/// <li>If false, then the normal is approximated with dif precision.
		/// </summary>
		public bool DOUBLE_APPROXIMATION { get; set; } // defaults to false

		/// <summary>
		/// Every example creates this with the default constructor, so DOUBLE_APPROXIMATION stays
		/// false and surface normals are approximated with dif precision.
		/// </summary>
		public RayTracerGlobalProperties()
		{

		}
	}
	#endregion // RAYTRACERGLOBALPROPERTIES
}
