/*
 * Turns an Inventor component occurrence into a ray-tracing light source: settings live as
 * attributes on the occurrence, the emitting faces are marked faces of its first body, and GetRays
 * turns those faces into FX64_LightRay start points and directions. InitializeFromOccurrence, run
 * by the constructor, must fill LightFaces and LightBeam before GetRays is used. Per face, GetRays
 * first fills adVertexCoords and adNormalVectors with sample points and surface normals (over the
 * area via CalculateParams, on a line, along the edges or at the centre), then rewrites the
 * normals into directions from the deviation angles and distribution type. Static fields hold
 * scratch values shared by every instance and call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using RayTracerOpenCL;
using Inventor;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using OpticData;
using ralneDex.Classes;

namespace ralneDex
{
    /// <summary>
    /// One light source per occurrence. GetRays and its helpers pass per-face state through
    /// instance fields (adVertexCoords, adNormalVectors, numberOfRays, oRays), and every call
    /// overwrites them.
    /// </summary>
    public class FX64_LightSourceCustom : FX64_ILightSource
    {
        /// <summary>
        /// Constructor with an Inventor occurrence
        /// </summary>
        /// <param name="inventorOccurrence"></param>
		public FX64_LightSourceCustom(ComponentOccurrence inventorOccurrence)
		{
            // All state comes from the occurrence's attributes. Failures while reading faces or
            // beam are logged, not thrown, so the object is still created from an incomplete
            // occurrence; only the final bool.Parse can still throw.
            InitializeFromOccurrence(inventorOccurrence);
        }

        /// <summary>
		/// Speichert alle Lichtquellenattribute im LightSourceOccurrence
		/// </summary>
		public void SaveDataToOccurrence()
		{
			// All writes run inside one Inventor transaction, so they form a single undo step.
			Transaction oTransaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "LS Save Attributes");
			try
			{
				// Only the spectrum's name is stored, not the spectrum data.
				LightSourceOccurrence.SetAttribute("FX64_LightSource_SpectrumName", LightBeam.InitialSpectrum.Name, ValueTypeEnum.kStringType);
				LightSourceOccurrence.SetAttribute("FX64_LightSource_Intensity", LightBeam.Intensity, ValueTypeEnum.kDoubleType);
				// Written as the text of bool.ToString ("True" or "False"), which bool.Parse in
				// InitializeFromOccurrence reads back without regard to case.
				LightSourceOccurrence.SetAttribute("FX64_LightSource_Intensity_In_Watt", this.bIntensityInWatt.ToString(), ValueTypeEnum.kStringType);
				LightSourceOccurrence.SetAttribute("FX64_LightSource_RayDirection", LightBeam.RayDirection, ValueTypeEnum.kStringType);
				// Enums are stored as their integer values, so renumbering DeviationTypeEnum or
				// DebugRayEnum would change the meaning of attributes already saved.
				LightSourceOccurrence.SetAttribute("FX64_LightSource_DeviationType", (int)LightBeam.DeviationType, ValueTypeEnum.kIntegerType);
				LightSourceOccurrence.SetAttribute("FX64_LightSource_SquareDeviationX", LightBeam.DeviationAngleX, ValueTypeEnum.kDoubleType);
				LightSourceOccurrence.SetAttribute("FX64_LightSource_SquareDeviationY", LightBeam.DeviationAngleY, ValueTypeEnum.kDoubleType);
				// The sun vector is flattened to text by StringFromDoubleArray; for example [0, 0,
				// -1] is stored as "0||0||-1||".
				LightSourceOccurrence.SetAttribute("FX64_LightSource_SunVector", FX64_LightSourceCustom.StringFromDoubleArray(LightBeam.SunVector), ValueTypeEnum.kStringType);
				LightSourceOccurrence.SetAttribute("FX64_LightSource_DebugRaysType", (int)LightBeam.DebugRayType, ValueTypeEnum.kIntegerType);
				// Stored as the enum name; InitializeFromOccurrence matches ISOTROPIC and
				// LASER_BEAM and treats any other text as LAMBERTIAN.
				LightSourceOccurrence.SetAttribute("FX64_LightSource_DirType", this.DirType.ToString(), ValueTypeEnum.kStringType);

				oTransaction.End();
			}
			catch (Exception exception)
			{
				FX64_Utility.LogException(exception);
				// Abort instead of End rolls back every attribute already set in this call, so the
				// occurrence never keeps a partial save.
				oTransaction.Abort();
			}
		}

		/// <summary>
		/// Readout of the light source attributes from occurrence
		/// </summary>
		/// <param name="sourceOccurrence"></param>
		public void InitializeFromOccurrence(ComponentOccurrence sourceOccurrence)
		{
            // The occurrence is stored first so the LightSourceGUID property and later steps can
            // reach it even if reading faces or beam fails.
            LightSourceOccurrence = sourceOccurrence;
            try
            {
                // A failure leaves LightFaces unchanged, which on construction is the empty list
                // the field starts with; GetRays then makes no rays for this source.
                LightFaces = GetLightFaces(sourceOccurrence);
            }
            catch (Exception e) 
            {
                FX64_Utility.Log("Exception in GetLightFaces: " + e.ToString());
            }
            try
            {
                // FX64_Beam reads its own settings from the occurrence; if that throws, a default
                // beam built from the first loaded spectrum takes its place.
                LightBeam = new FX64_Beam(sourceOccurrence);
            }
            catch (Exception e)
            {
                FX64_Utility.Log("Exception in new FX64_Beam(sourceOccurrence): " + e.ToString());

                try
                {
                    // Uses the cached _lightSourceGUID field rather than the property, so no
                    // attribute lookup happens here; the field holds whatever the property last
                    // stored.
                    LightBeam = new FX64_Beam(FX64_Utility.Spectrums[0], _lightSourceGUID);
                }
                catch (Exception ex) 
                {
                    FX64_Utility.Log("Exception in FX64_LightSourceCustom > InitializeFromOccurrence: " + ex.ToString());
                }
                
            }
			// The match is on exact text; anything other than the two names, a missing attribute
			// included, ends in LAMBERTIAN.
			switch (sourceOccurrence.GetAttribute<string>("FX64_LightSource_DirType", "LAMBERTIAN"))
			{
				case "ISOTROPIC":
					this.DirType = oclLightDistributionType.ISOTROPIC;
					break;
                case "LASER_BEAM":
                    this.DirType = oclLightDistributionType.LASER_BEAM;
                    break;

                default:
					this.DirType = oclLightDistributionType.LAMBERTIAN;
					break;
			}
			// bool.Parse accepts True or False in any case with surrounding spaces; any other
			// stored text throws a FormatException out of this method, which, unlike the steps
			// above, is not caught.
			this.bIntensityInWatt = bool.Parse(sourceOccurrence.GetAttribute<string>("FX64_LightSource_Intensity_In_Watt", "true"));

		}

        #region Properties

        /// <summary>
        /// Gets or sets the light source occurrence
        /// </summary>
        public ComponentOccurrence LightSourceOccurrence
        {
            get
            {
                return this._lightSourceOccurrence;
            }
            set
            {
				this._lightSourceOccurrence = value;
            }
        }

        /// <summary>
		/// Returns/Sets the light source GUID
		/// </summary>
		public string LightSourceGUID
		{
            // Read again from the occurrence's FX64_Optic_Attributes set on every get and cached
            // in _lightSourceGUID. If the set or the attribute is missing, the exception is logged
            // and a new random GUID is returned without being written back, so each get on such an
            // occurrence yields a different value.
            get
            {
                try
                {
                    this._lightSourceGUID = this.LightSourceOccurrence.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("FX64_LightSource_GUID").Value.ToString();
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    this._lightSourceGUID = Guid.NewGuid().ToString();
                }
                return this._lightSourceGUID;
            }
        }

        /// <summary>
        /// Beam settings (spectrum, intensity, ray density, deviation, debug ray type) that
        /// SaveDataToOccurrence persists and GetRays reads.
        /// </summary>
        public FX64_Beam LightBeam
		{
			get
			{
				return this.lightBeam;
			}
			set
			{
				this.lightBeam = value;
			}
		}

		/// <summary>
		/// Persisted as FX64_LightSource_Intensity_In_Watt; the field initializer makes it true
		/// until something is read.
		/// </summary>
		public bool bIntensityInWatt
		{
			get
			{
				return this._bIntensityInWatt;
			}
			set
			{
				this._bIntensityInWatt = value;
			}
		}

		/// <summary>
		/// Angular distribution GetRays uses when it resamples directions: ISOTROPIC, LASER_BEAM,
		/// or Lambertian for anything else.
		/// </summary>
		public oclLightDistributionType DirType
		{
			get
			{
				return this.dirType;
			}
			set
			{
				this.dirType = value;
			}
		}
        #endregion Properties

        /// <summary>
        /// Shows the occurrence name; it reads the field directly, so it throws if no occurrence
        /// was set.
        /// </summary>
        public override string ToString()
		{
			return _lightSourceOccurrence.Name;
		}

		/// <summary>
		/// Initializes the beam with default settings
		/// </summary>
		/// <param name="caller"></param>
		/// <returns></returns>
		public bool InitializeBeam(FX64_LightSimClass caller)
		{
			// Replaces any configured beam with a default one built from the first loaded spectrum
			// and the cached GUID field, then reads the marked faces again. It always returns
			// true; failures surface as exceptions.
			LightBeam = new FX64_Beam(FX64_Utility.Spectrums[0], this._lightSourceGUID);
			LightFaces = GetLightFaces(this.LightSourceOccurrence);
			return true;
		}

		/// <summary>
		/// Returns/Sets the stored solid faces
		/// </summary>
		public List<FaceProxy> LightFaces
		{
			get
			{
				return this._lightFaces;
			}
			set
			{
				this._lightFaces = value;
			}
		}

		/// <summary>
		/// Get all faces, that are to be defined by the customer and marked
		/// to be used for the lightsource
		/// </summary>
		/// <param name="argLightSourceOccurrence"></param>
		/// <returns></returns>
		public static List<FaceProxy> GetLightFaces(ComponentOccurrence argLightSourceOccurrence)
		{
			// SurfaceBodies is 1-based, so [1] is the first body only, and faces of other bodies
			// are never light faces. A face qualifies when its FX64_Optic_Attributes set has
			// FX64_LightSource_LightFace and either lacks FX64_LightSource_Checked or that value
			// converts to true. A face marked unchecked is therefore excluded, while a face that
			// never got the checked flag is included.
			return 	argLightSourceOccurrence.SurfaceBodies[1].Faces
					.OfType<FaceProxy>()
					.Where(fp => (fp.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes") &&
								fp.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("FX64_LightSource_LightFace") &&
							   (!fp.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("FX64_LightSource_Checked") ||
							   System.Convert.ToBoolean(fp.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("FX64_LightSource_Checked").Value)))).ToList();
		}

		/// <summary>
		/// Returns array of double values
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static double[] DoubleArrayFromString(string input)
		{
			// Empty entries are dropped so the trailing "||" written by StringFromDoubleArray adds
			// no element. Example: "1.5||2||" gives [1.5, 2]. Values are written with the invariant
			// culture and read under any culture, also those stored with a decimal comma.
			string[] arrayofstrings = input.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
			// Sized to the non-empty pieces, so an input made only of separators gives an empty
			// array.
			double[] doublearray = new double[arrayofstrings.Length];
			int num = 0;
			foreach (string s in arrayofstrings)
			{
				doublearray[num] = Convert.ToDouble(s.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
				num++;
			}
			return doublearray;
		}

		/// <summary>
		/// ReturnsString based on array of double
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static string StringFromDoubleArray(double[] input)
		{
			// Every value, the last one included, is followed by "||": [1.5, 2] becomes
			// "1.5||2||", and an empty array gives an empty string.
			StringBuilder stringbuilder = new StringBuilder();
			foreach (double d in input)
			{
				// The invariant culture keeps the point as decimal separator, matching the
				// invariant parse in DoubleArrayFromString.
				stringbuilder.Append(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
				stringbuilder.Append("||");
			}
			return stringbuilder.ToString();
		}

		/// <summary>
		/// Removes light source demarcation from all faces
		/// </summary>
		/// <param name="LightSourceOccurrence"></param>
		public static void RemoveLightSourceAttributesFromOccurrence(ComponentOccurrence LightSourceOccurrence)
		{
			try
			{
				// Suppressed occurrences are left untouched, and nothing happens unless the active
				// document is an assembly, because the search runs through that document's
				// AttributeManager.
				if (!LightSourceOccurrence.Suppressed)
				{
					AssemblyDocument assemblyDocument;
					if ((assemblyDocument = (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument)) == null)
					{
						return;
					}
					// Finds every object in the assembly carrying an attribute whose name starts
					// with FX64_LightSource in the FX64_Optic_Attributes set. The loop then keeps
					// only the given occurrence itself and the faces whose ContainingOccurrence is
					// that occurrence.
					ObjectCollection objectCollection = assemblyDocument.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource*");
					ComponentOccurrence componentOccurrence = null;
					FaceProxy faceProxy = null;
					AttributeSet attributeSet = null;
					foreach (object _tmp in objectCollection)
					{
						if (_tmp is ComponentOccurrence)
						{
							componentOccurrence = (_tmp as ComponentOccurrence);
							if (componentOccurrence == LightSourceOccurrence)
							{
								attributeSet = componentOccurrence.AttributeSets["FX64_Optic_Attributes"];
								// Each name is deleted only when get_NameIsUsed reports it, so
								// attributes that were never written are skipped. Only the names
								// listed here are removed; the attribute set itself stays.
								if (attributeSet.get_NameIsUsed("FX64_LightSource_SpectrumName"))
								{
									attributeSet["FX64_LightSource_SpectrumName"].Delete();
								}
								if (attributeSet.get_NameIsUsed("FX64_LightSource_BeamLength"))
								{
									attributeSet["FX64_LightSource_BeamLength"].Delete();
								}
								if (attributeSet.get_NameIsUsed("FX64_LightSource_MinIlluminance"))
								{
									attributeSet["FX64_LightSource_MinIlluminance"].Delete();
								}
								if (attributeSet.get_NameIsUsed("FX64_LightSource_Intensity"))
								{
									attributeSet["FX64_LightSource_Intensity"].Delete();
								}
								if (attributeSet.get_NameIsUsed("FX64_LightSource_Parallel"))
								{
									attributeSet["FX64_LightSource_Parallel"].Delete();
								}
								if (attributeSet.get_NameIsUsed("FX64_LightSource_GUID"))
								{
									attributeSet["FX64_LightSource_GUID"].Delete();
								}
							}
						}
						else if (_tmp is FaceProxy)
						{
							// Face proxies of this occurrence lose their light-face mark and
							// tolerances, after which GetLightFaces no longer returns them.
							faceProxy = (_tmp as FaceProxy);
							if (faceProxy.ContainingOccurrence == LightSourceOccurrence)
							{
								attributeSet = faceProxy.AttributeSets["FX64_Optic_Attributes"];
								if (attributeSet.get_NameIsUsed("FX64_LightSource_LightFace"))
								{
									attributeSet["FX64_LightSource_LightFace"].Delete();
								}
								if (attributeSet.get_NameIsUsed("FX64_LightSource_FaceTolerances"))
								{
									attributeSet["FX64_LightSource_FaceTolerances"].Delete();
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// A failure partway through is logged. Deletions already made are kept, since no
				// transaction wraps this method.
				FX64_Utility.LogException(e);
                FX64_Utility.Log("Exception in FX64_LightSourceCustom > RemoveLightSource");
            }
		}

		/// <summary>
		/// Call without caller-Process for stopping option
		/// </summary>
		/// <param name="argSrc"></param>
		/// <param name="argSettings"></param>
		/// <returns></returns>
		public List<FX64_LightRay> GetRays(FX64_ILightSource argSrc, FX64_LightSimSettings argSettings, Process CalculationStopper = null)
		{
			// Convenience overload that produces full rays, with bOnlyCoords false.
			return GetRays(argSrc, argSettings, false, CalculationStopper);
		}

		/// <summary>
		/// Creates a list of rays to be shot
		/// </summary>
		/// <param name="argISrc"></param>
		/// <param name="argSettings"></param>
		/// <param name="bOnlyCoords">Flag to tell function to only return coordinates list</param>
		/// <param name="CalculationStopper"></param>
		public List<FX64_LightRay> GetRays(FX64_ILightSource argISrc, FX64_LightSimSettings argSettings, bool bOnlyCoords = false, Process CalculationStopper = null)
		{
            // Faces, occurrence and beam are taken from the passed source, not from this instance.
            // argISrc must be an FX64_LightSourceCustom: any other implementation leaves argSrc
            // null, and the next line throws before the try block is reached.
            this.argSrc = argISrc as FX64_LightSourceCustom;
			this.argLightFaces = argSrc.LightFaces;
			this.contaningOccurrence = argSrc.LightSourceOccurrence;
			this.argBeam = argSrc.LightBeam;
			// Resets the per-call buffers. adVertexCoords and adNormalVectors are replaced again
			// for each face, while oRays collects the rays of all faces.
			this.adVertexCoords = new double[0];
			this.adNormalVectors = new double[0];
			this.aiVertexIndices = new int[0];
			this.oRays = new List<FX64_LightRay>();
			try
			{
				foreach (FaceProxy faceProxy in this.argLightFaces)
				{
					// Cancellation is checked once per face. A stopper that has exited makes the
					// whole call return null, and rays from earlier faces are discarded.
					if (CalculationStopper != null && CalculationStopper.HasExited)
					{
						this.oRays = null;
						return null;
					}
					// With DefinedTotal each face gets the full TotalRays, not a share of it.
					// Coordinate-only runs multiply the count by GpuRaysMultiplier.
					if (argSrc.LightBeam.DensityType == FX64_Beam.DensityTypeEnum.DefinedTotal)
					{
						if (bOnlyCoords)
						{
							this.numberOfRays = Convert.ToInt64((double)argSrc.LightBeam.TotalRays * FX64_Utility.LambdaSpectApplication.GeneralSettings.GpuRaysMultiplier);
						}
						else
						{
							this.numberOfRays = Convert.ToInt64(argSrc.LightBeam.TotalRays);
						}
					}
					else if (bOnlyCoords)
					{
						// Face areas from the Inventor API are in square centimetres, so the
						// factor 100 gives mm² for RaysPerMM2. Example: RaysPerMM2 2 on a 3 cm²
						// face gives 2·3·100 = 600 rays. Convert.ToInt64 rounds to the nearest
						// whole ray.
						this.numberOfRays = Convert.ToInt64((double)argSrc.LightBeam.RaysPerMM2 * faceProxy.Evaluator.Area * (double)100 * FX64_Utility.LambdaSpectApplication.GeneralSettings.GpuRaysMultiplier);
					}
					else
					{
						this.numberOfRays = Convert.ToInt64((double)argSrc.LightBeam.RaysPerMM2 * faceProxy.Evaluator.Area * 100);
					}
					// Coordinate-only runs always sample the whole area, whatever DebugRayType
					// says.
					if (bOnlyCoords)
					{
						this.PointsOnArea(argISrc, CalculationStopper, faceProxy);
					}
					else
					{
						// DebugRayType picks how start points are placed: spread over the area, on
						// a line through the face centre, along the boundary edges, or all at the
						// centre.
						switch (argISrc.LightBeam.DebugRayType)
						{
							case FX64_Beam.DebugRayEnum.Area:
								this.PointsOnArea(argISrc, CalculationStopper, faceProxy);
								break;

							case FX64_Beam.DebugRayEnum.LineX:
							case FX64_Beam.DebugRayEnum.LineY:
							{
								// Line sampling is refused for non-planar faces: a message box is
								// shown and the call returns null with no rays at all.
								if (faceProxy.SurfaceType != SurfaceTypeEnum.kPlaneSurface)
								{
									string message = "";
									if (FX64_Utility.Language == "Deutsch")
									{
										message = "Die Linienverteilung funktioniert nur bei planaren Flächen.";
									}
									else
									{
										message = Lang.Tr("The Line Distribution option requires a planar face");
									}
									MessageBox.Show(message, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Hand);
									return null;
								}
								double[] array = new double[0];
								double[] array2 = new double[0];
								// The line runs through the centre of the parameter rectangle.
								// array2 gets the 3D centre point; array gets the line's start at
								// minimum u (LineX) or minimum v (LineY), each at the middle of
								// the other parameter.
								Box2d paramRangeRect = faceProxy.Evaluator.ParamRangeRect;
								double[] array3 = new double[]
								{
									(paramRangeRect.MaxPoint.X + paramRangeRect.MinPoint.X) / (double)2,
									(paramRangeRect.MaxPoint.Y + paramRangeRect.MinPoint.Y) / (double)2
								};
								faceProxy.Evaluator.GetPointAtParam(ref array3, ref array2);
								if (argISrc.LightBeam.DebugRayType == FX64_Beam.DebugRayEnum.LineX)
								{
									array3 = new double[]
									{
										paramRangeRect.MinPoint.X,
										(paramRangeRect.MaxPoint.Y + paramRangeRect.MinPoint.Y) / (double)2
									};
								}
								else
								{
									array3 = new double[]
									{
										(paramRangeRect.MaxPoint.X + paramRangeRect.MinPoint.X) / (double)2,
										paramRangeRect.MinPoint.Y
									};
								}
								faceProxy.Evaluator.GetPointAtParam(ref array3, ref array);
								// DistributePointsOnLine mirrors the start point through the
								// centre, so the points span from one side of the face to the
								// opposite side.
								FX64_LightSourceCustom.DistributePointsOnLine(this.numberOfRays, array, array2, ref this.adVertexCoords);
								// Normals get the same length as the coordinates, three values per
								// point.
								Array.Resize<double>(ref this.adNormalVectors, this.adVertexCoords.Length);
								double[] array4 = new double[3];
								SolutionNatureEnum[] array5 = new SolutionNatureEnum[3];
								double[] array6 = new double[3];
								double[] array7 = new double[1];
								double[] array8 = new double[2];
								try
								{
									// One normal is taken at the face's own PointOnFace, and
									// because the face is planar it serves every point on the
									// line. If the lookup fails, the normal stays a zero vector.
									faceProxy.PointOnFace.GetPointData(ref array6);
									faceProxy.Evaluator.GetParamAtPoint(ref array6, ref array8, ref array7, ref array8, ref array5);
									faceProxy.Evaluator.GetNormal(ref array8, ref array4);
								}
								catch (Exception _Ex_)
								{
                                    FX64_Utility.LogException(_Ex_);
									FX64_Utility.Log("Exception in LightSourceCustom > GetRays");
								}
								// Copies that single normal into each triple of adNormalVectors.
								for (int j = 0; j < numberOfRays; j++)
								{
									array4.CopyTo(this.adNormalVectors, (int)(j * 3));
								}
								break;
							}
							case FX64_Beam.DebugRayEnum.Edge:
							{
								SolutionNatureEnum[] array5 = new SolutionNatureEnum[3];
								double[] array7 = new double[1];
								double[] array10 = new double[2];
								double item = 0;
								double num = 0;
								List<double> list = new List<double>();
								List<double> edgeLengths = new List<double>();
								// First pass: records the length of each edge in the order of
								// faceProxy.Edges and sums them.
								foreach (Edge edge in faceProxy.Edges)
								{
									edge.Evaluator.GetParamExtents(out double num6, out double num7);
									edge.Evaluator.GetLengthAtParam(num6, num7, out item);

									edgeLengths.Add(item);
									num += item;
								}
								// Points are placed at equal arc-length spacing around the whole
								// boundary; with zero or fewer rays no point is made.
								int num8 = (int)this.numberOfRays;
								if (num8 > 0)
								{
									// Example: a boundary of total length 40 with 8 rays gives a
									// spacing of 5.
									double num10 = num / (double)num8;
									double num11 = 0;
									double[] array17 = new double[1];
									double[] array18 = new double[3];
									double num12 = 0;
									// Edges is 1-based, hence Edges[j + 1] next to the 0-based
									// edgeLengths[j].
									for (int j = 0; j < faceProxy.Edges.Count; j++)
									{
										if (list.Count / 3 >= num8)
										{
											break;
										}
										faceProxy.Edges[(j + 1)].Evaluator.GetParamExtents(out var value, out var value2);
										// Walks along the edge from the carried-over offset num12
										// in steps of num10, and stops once num8 points are
										// stored.
										while (num12 < edgeLengths[j])
										{
											faceProxy.Edges[(j + 1)].Evaluator.GetParamAtLength(value, num12, out num11);

											array17[0] = num11;

											faceProxy.Edges[(j + 1)].Evaluator.GetPointAtParam(ref array17, ref array18);

											if (list.Count / 3 >= num8)
											{
												break;
											}
											list.AddRange(array18);
											num12 += num10;
										}
										// The leftover past this edge carries into the next one.
										// With spacing 5 and an edge of length 12, points fall at
										// 0, 5 and 10, num12 reaches 15, and the next edge starts
										// at 3, so the spacing stays even across corners.
										num12 -= edgeLengths[j];
									}
								}
								// Normals for all boundary points come from one batched
								// GetParamAtPoint and GetNormal call on a copy of the coordinates;
								// if that fails they stay zero vectors.
								this.adVertexCoords = list.ToArray();
								double[] array19 = new double[0];
								array19 = (double[])this.adVertexCoords.Clone();
								this.adNormalVectors = new double[this.adVertexCoords.Length];
								array5 = new SolutionNatureEnum[0];
								array7 = new double[0];
								array10 = new double[this.adVertexCoords.Length / 3 * 2];
								try
								{
									faceProxy.Evaluator.GetParamAtPoint(ref array19, ref array10, ref array7, ref array10, ref array5);

									faceProxy.Evaluator.GetNormal(ref array10, ref this.adNormalVectors);
								}
								catch (Exception _Ex_)
								{
                                    FX64_Utility.LogException(_Ex_);
									FX64_Utility.Log("Exception: FX64_LightSourceCustom > GetRays");
								}
								break;
							}
							case FX64_Beam.DebugRayEnum.Point:
							{
								double[] array17 = new double[3];
								double[] array18 = new double[3];
								List<double> list2 = new List<double>();
								List<double> list3 = new List<double>();
								// In Point mode every ray starts at the centre of the parameter
								// rectangle with the normal there; their directions may still be
								// spread later.
								Box2d paramRangeRect3 = faceProxy.Evaluator.ParamRangeRect;
								double[] array20 = new double[]
								{
									(paramRangeRect3.MaxPoint.X + paramRangeRect3.MinPoint.X) / (double)2,
									(paramRangeRect3.MaxPoint.Y + paramRangeRect3.MinPoint.Y) / (double)2
								};
								faceProxy.Evaluator.GetPointAtParam(ref array20, ref array17);

								faceProxy.Evaluator.GetNormal(ref array20, ref array18);

								for (int j = 0; j < numberOfRays; j++)
								{
									list2.AddRange(array17);
									list3.AddRange(array18);
								}
								this.adVertexCoords = list2.ToArray();
								this.adNormalVectors = list3.ToArray();
								break;
							}
							default:
								// Any other DebugRayType ends the call with null.
								return null;
						}
					}
					double[] array21 = new double[16];
					double[] array22 = new double[3];
					double[] array23 = new double[3];
					double[] array24 = new double[3];
					double num13 = 0;
					double num14 = 0;
					double num15 = 0;
					double num16 = 0;
					bool flag = false;
					// A fresh Random is created for each face without a fixed seed.
					Random random = new Random();
					double[] direction_X = new double[3];
					double[] direction_Y = new double[3];
					// Face X and Y directions are needed only for the Plane deviation type with a
					// positive angle.
					if (argBeam.DeviationType == FX64_Beam.DeviationTypeEnum.Plane && (argBeam.DeviationAngleX > 0 || argBeam.DeviationAngleY > 0))
					{
						FX64_LightSourceCustom.CalculateXYDirections(out direction_X, out direction_Y, faceProxy);
					}
					// Area and Point samples, and coordinate-only runs, get directions drawn from
					// the distribution. Edge and Line modes use their own fixed tilts in the
					// branches further down.
					if (bOnlyCoords || this.argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.Area || this.argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.Point)
					{
						// Deviation angles in degrees become cone cosines; for example 30° gives
						// about 0.866, the lowest cosine the samplers may draw.
						num13 = Math.Cos(this.argSrc.LightBeam.DeviationAngleX * 3.1415926535897931 / 180);
						num14 = Math.Cos(this.argSrc.LightBeam.DeviationAngleY * 3.1415926535897931 / 180);
						// On a plane one local frame serves every point, so it is built once here;
						// on curved faces a frame is built for each point below.
						if (faceProxy.Geometry is Plane)
						{
							FX64_LightSourceCustom.GetTransformation(faceProxy, ref array21);
							flag = true;
						}
						List<double> list4 = new List<double>();
						OpticData.FX64_Spectrum initialSpectrum = this.argSrc.LightBeam.InitialSpectrum;
						// Per-ray intensity scale; it stays 1 unless set below.
						double value3 = 1;
						FX64_LaserBeam laserBeam;
						// A laser definition stored on the occurrence replaces the DirType
						// resampling. FX64_LaserBeam.Sample receives the face centre point and
						// normal, the Point flag, both buffers and the shared Random.
						if (!bOnlyCoords && FX64_LaserBeam.TryRead(this.argSrc.LightSourceOccurrence, out laserBeam))
						{
							Box2d paramRangeRect4 = faceProxy.Evaluator.ParamRangeRect;
							double[] array25 = new double[]
							{
                                (paramRangeRect4.MaxPoint.X + paramRangeRect4.MinPoint.X) / 2.0,
                                (paramRangeRect4.MaxPoint.Y + paramRangeRect4.MinPoint.Y) / 2.0
							};
							double[] point = new double[3];
							double[] normal = new double[3];
							faceProxy.Evaluator.GetPointAtParam(ref array25, ref point);
							faceProxy.Evaluator.GetNormal(ref array25, ref normal);
							// Makes the normal buffer as long as the coordinate buffer before both
							// are handed to Sample.
							if (this.adNormalVectors.Length != this.adVertexCoords.Length)
							{
								this.adNormalVectors = new double[this.adVertexCoords.Length];
							}
							laserBeam.Sample(point, normal, this.argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.Point, this.adVertexCoords, this.adNormalVectors, random);

						}
						else if (this.argSrc.DirType != default(oclLightDistributionType) && argISrc.LightBeam.DeviationAngleX != (double)0 && argISrc.LightBeam.DeviationAngleY != (double)0)
						{
							num15 = this.argSrc.LightBeam.DeviationAngleX * 3.1415926535897931 / 180;
							num16 = this.argSrc.LightBeam.DeviationAngleY * 3.1415926535897931 / 180;
							list4 = new List<double>();
							for (int j = 0; j < this.adVertexCoords.Length; j += 3)
							{
								// The stopper is polled once per 100 points, since j steps by 3
								// and j % 300 is zero every hundredth point.
								if (j % 300 == 0 && CalculationStopper != null && CalculationStopper.HasExited)
								{
									this.oRays = null;
									return null;
								}
								// Plane deviation tilts each normal by independent random angles
								// along the face's X and Y directions, then brings it back to unit
								// length.
								if (argBeam.DeviationType == FX64_Beam.DeviationTypeEnum.Plane && (argBeam.DeviationAngleX > 0 || argBeam.DeviationAngleY > 0))
								{
									array24[0] = this.adNormalVectors[j];
									array24[1] = this.adNormalVectors[j + 1];
									array24[2] = this.adNormalVectors[j + 2];
									FX64_LightSourceCustom.GetVectorRectangle(direction_X, direction_Y, num15, num16, ref array24, ref random);
									array24 = FX64_Math.SetVectorLength(array24, 1);
								}
								else
								{
									// Otherwise a direction is drawn in a local frame whose z axis
									// is the emission axis, then rotated into model space.
									if (argSrc.DirType == oclLightDistributionType.ISOTROPIC)
									{
										FX64_LightSourceCustom.GetVectorIsotropic2DA(ref num13, ref num14, ref random, out array24);
									}
									else if (argSrc.DirType == oclLightDistributionType.LASER_BEAM)
									{
										// Laser directions also yield a Gaussian weight, one per
										// point, which list4 keeps for the intensity split.
										double intensity;
										FX64_LightSourceCustom.GetVectorGaussian2DA(ref num13, ref num14, ref random, out array24, out intensity);
										list4.Add(intensity);
									}
									else
									{
										FX64_LightSourceCustom.GetVectorLambertian2DA(ref num13, ref num14, ref random, out array24);
									}
									// On curved faces each point gets its own frame with its
									// surface normal as z; the random x axis leaves the frame's
									// turn about the normal arbitrary.
									if (!flag)
									{
										array22[0] = this.adVertexCoords[j];
										array22[1] = this.adVertexCoords[j + 1];
										array22[2] = this.adVertexCoords[j + 2];
										array23[0] = this.adNormalVectors[j];
										array23[1] = this.adNormalVectors[j + 1];
										array23[2] = this.adNormalVectors[j + 2];
										FX64_LightSourceCustom.GetTransformation(ref array22, ref array23, ref array21, ref random);
									}
									array24 = FX64_Math.SetVectorLength(array24, 1);
									// Only the rotation part of the matrix is applied, so the
									// direction is turned but not moved.
									FX64_LightSourceCustom.ApplyTransformation(ref array21, ref array24);
								}
								this.adNormalVectors[j] = array24[0];
								this.adNormalVectors[j + 1] = array24[1];
								this.adNormalVectors[j + 2] = array24[2];
							}
							if (list4.Count > 0)
							{
								// The weights are scaled so they sum to the beam intensity:
								// weights 2, 1 and 1 with Intensity 8 give a scale of 2, so the
								// rays carry 4, 2 and 2.
								value3 = this.argSrc.LightBeam.Intensity / list4.Sum();
							}
						}
						if (list4.Count == 0 && this.adVertexCoords.Length >= 3)
						{
							// Without weights the intensity is split evenly: Intensity 10 over 500
							// points gives 0.02 per ray. With fewer than three coordinates the
							// scale stays 1.
							value3 = this.argSrc.LightBeam.Intensity / ((double)this.adVertexCoords.Length / 3.0);
						}
						if (bOnlyCoords)
						{
							// Coordinate-only runs stop here after the first face. They return
							// null and leave the points and directions in adVertexCoords and
							// adNormalVectors.
							return null;
						}
						for (int j = 0; j <= this.adVertexCoords.Length - 3; j += 3)
						{
							if (j % 300 == 0 && CalculationStopper != null && CalculationStopper.HasExited)
							{
								this.oRays = null;
								return null;
							}
							// Each triple becomes a ray with one start vertex and its direction.
							// WaveColorID 0 stays unless the laser branch below assigns a per-ray
							// spectrum.
							this.oRays.Add(new FX64_LightRay(this.argBeam));
							this.oRays[this.oRays.Count - 1].WaveColorID = 0;
							this.oRays[this.oRays.Count - 1].Vertices.Add(new double[]
							{
								this.adVertexCoords[j],
								this.adVertexCoords[j + 1],
								this.adVertexCoords[j + 2]
							});
							this.oRays[this.oRays.Count - 1].Direction = new double[]
							{
								this.adNormalVectors[j],
								this.adNormalVectors[j + 1],
								this.adNormalVectors[j + 2]
							};
							// For LASER_BEAM each ray gets its own spectrum, scaled by its weight
							// times value3 (or by value3 alone without weights) and registered on
							// the beam. The returned id serves as both the initial and the current
							// colour id.
							if (this.argSrc.DirType == oclLightDistributionType.LASER_BEAM)
							{
								if (list4.Count != 0)
								{
									this.oRays[this.oRays.Count - 1].InitialSpectrumID = (this.oRays[this.oRays.Count - 1].WaveColorID = this.argSrc.LightBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(list4[j / 3] * value3, initialSpectrum)));
								}
								else
								{
									this.oRays[this.oRays.Count - 1].InitialSpectrumID = (this.oRays[this.oRays.Count - 1].WaveColorID = this.argSrc.LightBeam.AddSubRaySpectrum(FX64_Beam.AdjustSpectrumIntensities(1 * value3, initialSpectrum)));
								}
							}
						}
					}
					else if (this.argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.Edge)
					{
						// Edge rays fan out with a tilt that grows with the point's distance from
						// the face centre in parameter space.
						if (this.argBeam.DeviationAngleX > 0 || this.argBeam.DeviationAngleY > 0)
						{
							SolutionNatureEnum[] array16 = new SolutionNatureEnum[3];
							double[] param = new double[1];
							double[] array13 = new double[0];
							double[] array6 = new double[0];
							double[] array11 = new double[0];
							Box2d paramRangeRect5 = faceProxy.Evaluator.ParamRangeRect;
							double[] array26 = new double[]
							{
								(paramRangeRect5.MaxPoint.X + paramRangeRect5.MinPoint.X) / (double)2,
								(paramRangeRect5.MaxPoint.Y + paramRangeRect5.MinPoint.Y) / (double)2
							};
							double[] array27 = new double[]
							{
								(paramRangeRect5.MaxPoint.X + paramRangeRect5.MinPoint.X) / (double)2,
								paramRangeRect5.MinPoint.Y
							};
							double[] array28 = new double[]
							{
								paramRangeRect5.MinPoint.X,
								(paramRangeRect5.MaxPoint.Y + paramRangeRect5.MinPoint.Y) / (double)2
							};

							// array11 gets the centre point, array6 the point at (mid u, min v)
							// and array13 the point at (min u, mid v). a and b are the vectors
							// between those points and the centre, running along v and along u.
							faceProxy.Evaluator.GetPointAtParam(ref array26, ref array11);

							faceProxy.Evaluator.GetPointAtParam(ref array27, ref array6);
							faceProxy.Evaluator.GetPointAtParam(ref array28, ref array13);

							double[] a = FX64_Math.VectorTo(array6, array11);
							double[] b = FX64_Math.VectorTo(array13, array11);
							double[] c = new double[3];
							double[] incoming_Direction = new double[3];
							double num17 = 0;
							double num18 = 0;
							double num19 = 0;
							double num20 = 0;
							for (int j = 0; j < this.adVertexCoords.Length; j += 3)
							{
								if (j % 300 == 0 && CalculationStopper != null && CalculationStopper.HasExited)
								{
									this.oRays = null;
									return null;
								}
								double[] array29 = new double[3];
								array29[0] = this.adNormalVectors[j];
								array29[1] = this.adNormalVectors[j + 1];
								array29[2] = this.adNormalVectors[j + 2];
								double[] array30 = new double[3];
								array30[0] = this.adVertexCoords[j];
								array30[1] = this.adVertexCoords[j + 1];
								array30[2] = this.adVertexCoords[j + 2];

								// array11 is reused here to receive this point's (u, v)
								// parameters.
								faceProxy.Evaluator.GetParamAtPoint(ref array30, ref array11, ref param, ref array11, ref array16);
								array30[0] = this.adVertexCoords[j];
								array30[1] = this.adVertexCoords[j + 1];
								array30[2] = this.adVertexCoords[j + 2];
								num19 = array11[0] - array26[0];
								num20 = array11[1] - array26[1];
								// The tilt scales linearly with the parameter offset from the
								// centre, measured against half the parameter range: 0 at the
								// centre, the full deviation angle at the boundary. Example:
								// DeviationAngleX 10° with u at the edge gives tan(10°) ≈ 0.176
								// along b.
								num17 = Math.Tan(argBeam.DeviationAngleX * 3.1415926535897931 / 180 * (num19 / (Math.Abs(paramRangeRect5.MinPoint.X - paramRangeRect5.MaxPoint.X) / (double)2)));
								num18 = Math.Tan(argBeam.DeviationAngleY * 3.1415926535897931 / 180 * (num20 / (Math.Abs(paramRangeRect5.MinPoint.Y - paramRangeRect5.MaxPoint.Y) / (double)2)));
								// The tip is built as start point plus normal plus the tan-scaled
								// offsets along b and a, and the direction is the vector from the
								// start point to that tip, left without normalizing.
								c = FX64_Math.TranslatePoint(array30, array29);
								incoming_Direction = FX64_Math.SetVectorLength(b, num17);
								c = FX64_Math.TranslatePoint(c, incoming_Direction);
								incoming_Direction = FX64_Math.SetVectorLength(a, num18);
								c = FX64_Math.TranslatePoint(c, incoming_Direction);
								array29 = FX64_Math.VectorTo(array30, c);
								this.oRays.Add(new FX64_LightRay(this.argBeam));
								this.oRays[this.oRays.Count - 1].WaveColorID = 0;
								this.oRays[this.oRays.Count - 1].Vertices.Add(array30);
								this.oRays[this.oRays.Count - 1].Direction = array29;
							}
						}
						else
						{
							// Without deviation the edge normals are used unchanged.
							for (int j = 0; j <= this.adVertexCoords.Length - 3; j += 3)
							{
								this.oRays.Add(new FX64_LightRay(this.argBeam));
								this.oRays[this.oRays.Count - 1].WaveColorID = 0;
								this.oRays[this.oRays.Count - 1].Vertices.Add(new double[]
								{
									this.adVertexCoords[j],
									this.adVertexCoords[j + 1],
									this.adVertexCoords[j + 2]
								});
								this.oRays[this.oRays.Count - 1].Direction = new double[]
								{
									this.adNormalVectors[j],
									this.adNormalVectors[j + 1],
									this.adNormalVectors[j + 2]
								};
							}
						}
					}
					else if (this.argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.LineX || this.argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.LineY)
					{
						double num21 = 0;
						// LineX fans rays by the X angle, LineY by the Y angle.
						if (this.argSrc.argBeam.DebugRayType == FX64_Beam.DebugRayEnum.LineX)
						{
							num21 = this.argBeam.DeviationAngleX;
						}
						else
						{
							num21 = this.argBeam.DeviationAngleY;
						}
						double[] incoming_Direction = new double[]
						{
							this.adNormalVectors[0],
							this.adNormalVectors[1],
							this.adNormalVectors[2]
						};
						// The first point's unit normal is the base direction of every line ray,
						// which holds on a planar face.
						incoming_Direction = FX64_Math.SetVectorLength(incoming_Direction, 1);
						double num22 = num21;
						// Angles run from +angle down to −angle in equal steps, since (Length − 1)
						// / 3 in integer division is n − 1 for n points. Example: 5 points and 10°
						// give a step of 5°, so 10°, 5°, 0°, −5°, −10°.
						double num23 = num21 * (double)2 / (double)((this.adVertexCoords.Length - 1) / 3);
						double[] array31 = new double[]
						{
							this.adVertexCoords[0],
							this.adVertexCoords[1],
							this.adVertexCoords[2]
						};
						double[] array32 = new double[]
						{
							this.adVertexCoords[this.adVertexCoords.Length - 3],
							this.adVertexCoords[this.adVertexCoords.Length - 2],
							this.adVertexCoords[this.adVertexCoords.Length - 1]
						};
						// The tilt runs along the line itself, between its last and first points.
						double[] array33 = FX64_Math.VectorTo(array32, array31);
						double[] array34 = FX64_Math.VectorTo(array32, array31);
						double[] array35 = new double[3];
						double[] array36 = new double[3];
						double[] param2 = new double[3];
						for (int j = 0; j < this.adVertexCoords.Length; j += 3)
						{
							if (j % 300 == 0 && CalculationStopper != null && CalculationStopper.HasExited)
							{
								this.oRays = null;
								return null;
							}
							double f = Math.Tan(num22 * 3.1415926535897931 / 180);
                            array33 = FX64_Math.SetVectorLength(array34, f);
                            array35 = new double[]
							{
								this.adVertexCoords[j],
								this.adVertexCoords[j + 1],
								this.adVertexCoords[j + 2]
							};
							// Each direction is the unit normal plus tan(angle) along the line,
							// taken from the start point.
							array36 = FX64_Math.TranslatePoint(array35, incoming_Direction);
							array36 = FX64_Math.TranslatePoint(array36, array33);
							param2 = FX64_Math.VectorTo(array35, array36);
							this.oRays.Add(new FX64_LightRay(this.argBeam));
							this.oRays[this.oRays.Count - 1].WaveColorID = 0;
							this.oRays[this.oRays.Count - 1].Vertices.Add(array35);
							this.oRays[this.oRays.Count - 1].Direction = param2;
							num22 -= num23;
						}
					}
				}
				// Returns the rays of all faces together.
				return this.oRays;
			}
			catch (Exception e)
			{
				FX64_Utility.LogException(e);
                FX64_Utility.Log("Exception: FX64_LightSourceCustom > GetRays");
            }
			// Any exception is logged and ends in null, just as cancellation does.
			return null;
		}

		/// <summary>
		/// Returns a ray with conical deviation
		/// </summary>
		/// <param name="direction_X">direction, in which the light deviation is calculated</param>
		/// <param name="direction_Y">direction, in which the light deviation is calculated</param>
		/// <param name="theta_max_X">in radian</param>
		/// <param name="theta_max_Y">in radian</param>
		/// <param name="rayDirection">ray direction vector, to be assigned with X and Y deviation angles</param>
		/// <param name="rng"></param>
		private static void GetVectorRectangle(double[] direction_X, double[] direction_Y, double theta_max_X, double theta_max_Y, ref double[] rayDirection, ref Random rng)
		{
			// Each angle is drawn uniformly in [−max, +max], so a maximum of 0.1 rad gives
			// anything from −0.1 to 0.1. The axis vectors are scaled to the tangent of that angle
			// and added to the direction.
			theta_max_X *= (rng.NextDouble() * 2 - 1);
			theta_max_Y *= (rng.NextDouble() * 2 - 1);
			direction_X = FX64_Math.SetVectorLength(direction_X, Math.Tan(theta_max_X));
			direction_Y = FX64_Math.SetVectorLength(direction_Y, Math.Tan(theta_max_Y));
			rayDirection = FX64_Math.TranslatePoint(rayDirection, direction_X);
			rayDirection = FX64_Math.TranslatePoint(rayDirection, direction_Y);
		}

		/// <summary>
		/// Returns the ray coordinates and the ray direction
		/// </summary>
		/// <param name="argISrc"></param>
		/// <param name="CalculationStopper"></param>
		/// <param name="lightFace"></param>
		private void PointsOnArea(FX64_ILightSource argISrc, Process CalculationStopper, FaceProxy lightFace)
		{
			Vector vector = FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 0);
			SolutionNatureEnum[] array2 = new SolutionNatureEnum[3];
			double[] array3 = new double[3];
			double[] param = new double[1];
			double[] array5 = new double[2];
			double[] array6 = new double[3];
			try
			{
				lightFace.PointOnFace.GetPointData(ref array3);

				lightFace.Evaluator.GetParamAtPoint(ref array3, ref array5, ref param, ref array5, ref array2);

				lightFace.Evaluator.GetNormal(ref array5, ref array6);

				vector.PutVectorData(ref array6);
			}
			catch (Exception e)
			{
				FX64_Utility.LogException(e);
                FX64_Utility.Log("Exception in LightSourceCustom > GetRays");
            }
			try
			{
				// CalculateParams returns flat (u, v) pairs, so n points need 2n parameters and 3n
				// coordinates.
				FX64_LightSourceCustom.CalculateParams(lightFace, this.numberOfRays, FX64_Utility.LambdaSpectApplication.GeneralSettings.Distribution, out var param2, CalculationStopper);
				if (CalculationStopper != null)
				{
					try
					{
						// Tells the stopper to reset its progress with the "-1;-1;reset" line,
						// then waits briefly.
						CalculationStopper.StandardInput.WriteLine(Convert.ToString(-1) + ";" + Convert.ToString(-1) + ";" + "reset");
						Thread.Sleep(50);
					}
					catch (Exception e)
					{
						FX64_Utility.LogException(e);
					}
				}
				// Two parameters become three coordinates: 1,000 pairs (2,000 values) give 3,000
				// coordinates.
				this.adVertexCoords = new double[param2.Length / 2 * 3];
				this.adNormalVectors = new double[param2.Length / 2 * 3];
				lightFace.Evaluator.GetPointAtParam(ref param2, ref this.adVertexCoords);

				lightFace.Evaluator.GetNormal(ref param2, ref this.adNormalVectors);

			}
			catch (Exception e)
			{
				FX64_Utility.LogException(e);
				// On failure the buffers hold a single point at the origin with a zero normal, so
				// one such ray is still produced.
				this.adVertexCoords = new double[3];
				this.adNormalVectors = new double[3];
			}
		}

		/// <summary>
		/// Applies a transformation matrix to the ray direction calculation based on
		/// conical deviation
		/// </summary>
		/// <param name="transformation"></param>
		/// <param name="rayDirection"></param>
		private static void ApplyTransformation(ref double[] transformation, ref double[] rayDirection)
		{
			// Multiplies by the upper-left 3×3 block of a row-major 4×4 matrix; the translation
			// column is ignored. The columns are the local axes, so local (0, 0, 1) maps onto the
			// frame's z axis, the face normal.
			rayDirection = new double[]
			{
				transformation[0] * rayDirection[0] + transformation[1] * rayDirection[1] + transformation[2] * rayDirection[2],
				transformation[4] * rayDirection[0] + transformation[5] * rayDirection[1] + transformation[6] * rayDirection[2],
				transformation[8] * rayDirection[0] + transformation[9] * rayDirection[1] + transformation[10] * rayDirection[2]
			};
		}

		/// <summary>
		/// Returns the transformation matrix to be applied to the cone light source
		/// </summary>
		/// <param name="lightFace"></param>
		/// <param name="transformation"></param>
		private static void GetTransformation(FaceProxy lightFace, ref double[] transformation)
		{
			double[] array = new double[0];
			double[] array2 = new double[0];
			double[] array3 = new double[0];
			// Edges is 1-based; the start vertex of the first edge sets the in-plane x axis,
			// measured from the plane's root point.
			lightFace.Edges[1].StartVertex.GetPoint(ref array);

			(lightFace.Geometry as Plane).GetPlaneData(ref array2, ref array3);

			double[] a = FX64_Math.SetVectorLength(new double[]
			{
				array[0] - array2[0],
				array[1] - array2[1],
				array[2] - array2[2]
			}, 1);
			// y is x cross normal and z the unit normal, giving a frame whose z points along the
			// plane normal.
			double[] a2 = FX64_Math.SetVectorLength(FX64_Math.CrossProduct(a, array3), 1);
			double[] a3 = FX64_Math.SetVectorLength(array3, 1);
			// Row-major with the axes as columns, the layout ApplyTransformation expects.
			transformation = new double[]
			{
				a[0],
				a2[0],
				a3[0],
				array2[0],
				a[1],
				a2[1],
				a3[1],
				array2[0],
				a[2],
				a2[2],
				a3[2],
				array2[0],
				0,
				0,
				0,
				1
			};
		}

		/// <summary>
		/// Returns the transformation matrix to be applied to the cone light source
		/// </summary>
		/// <param name="point"></param>
		/// <param name="normalDirection"></param>
		/// <param name="transformation"></param>
		/// <param name="rng"></param>
		private static void GetTransformation(ref double[] point, ref double[] normalDirection, ref double[] transformation, ref Random rng)
		{
            // A random vector is drawn again until FX64_Math.VectorParallel no longer reports it
            // parallel to the normal, so the cross product below is not zero.
            randomVector = new double[]
			{
				rng.NextDouble() - 0.5,
				rng.NextDouble() - 0.5,
				rng.NextDouble() - 0.5
			};
			while (FX64_Math.VectorParallel(randomVector, normalDirection, 2))
			{
				randomVector = new double[]
				{
					rng.NextDouble() - 0.5,
					rng.NextDouble() - 0.5,
					rng.NextDouble() - 0.5
				};
			}

            // The axes go into the shared static xAxis, yAxis and zAxis fields before being copied
            // into the matrix.
            xAxis = FX64_Math.SetVectorLength(FX64_Math.CrossProduct(randomVector, normalDirection), 1);
			yAxis = FX64_Math.SetVectorLength(FX64_Math.CrossProduct(xAxis, normalDirection), 1);
			zAxis = FX64_Math.SetVectorLength(normalDirection, 1);
			transformation = new double[]
			{
				xAxis[0],
				yAxis[0],
				zAxis[0],
				point[0],
				xAxis[1],
				yAxis[1],
				zAxis[1],
				point[1],
				xAxis[2],
				yAxis[2],
				zAxis[2],
				point[2],
				0,
				0,
				0,
				1
			};
		}

        /// <summary>
		/// Calculates a random ray direction based on an isotropic cosine distribution
		/// </summary>
		internal static void GetVectorIsotropic(ref double cos_thetaMax, ref Random rng, out double[] rayDirection)
		{
			// A cos θ uniform in [cos_thetaMax, 1] spreads directions evenly over the cone's solid
			// angle. With cos_thetaMax 0 this covers the whole hemisphere, and r = 0.5 gives cos θ
			// = 0.5, that is 60°; z is the cone axis.
			randomR = rng.NextDouble();
			randomPhi = rng.NextDouble() * 2 * Math.PI;
			cth = cos_thetaMax * (1 - randomR) + randomR;
			sth = Math.Sqrt((1 - cth) * (1 + cth));
			cph = Math.Cos(randomPhi);
			sph = Math.Sin(randomPhi);
			rayDirection = new double[]
			{
				cph * sth,
				sph * sth,
				cth
			};
		}

		/// <summary>
		/// Calculates a random ray direction based on an isotropic cosine distribution
		/// </summary>
		/// <param name="cos_theta1Max">Cosine of maximum deviation for x axis</param>
		/// <param name="cos_theta2Max">Cosine of maximum deviation for y axis</param>
		/// <param name="rng"></param>
		/// <param name="rayDirection">Random ray direction based on a 2D isotropic cosine distribution</param>
		internal static void GetVectorIsotropic2DA(ref double cos_theta1Max, ref double cos_theta2Max, ref Random rng, out double[] rayDirection)
		{
			double num = 1; // aperture angle in X-direction for 2D-Lambert
			double num2 = 1; // aperture angle in Y-direction for 2D-Lambert
			// One random number, num3, serves both axes, so the X and Y polar cosines move
			// together and z is their average. Example: cosines 0.8 and 0.6 with num3 0.5 give 0.9
			// and 0.8, so z = 0.85. The vector is not unit length; GetRays normalizes it.
			randomPhi = rng.NextDouble() * 2 * Math.PI;
			double num3 = rng.NextDouble(); // for X-direction
			double num4 = cos_theta1Max * (1 - num3) + num * num3;
			double num5 = Math.Sqrt((1 - num4) * (1 + num4));
			double num6 = num3;     // for Y-direction
			double num7 = cos_theta2Max * (1 - num6) + num2 * num6;
			double num8 = Math.Sqrt((1 - num7) * (1 + num7));
			double num9 = Math.Cos(randomPhi);
			double num10 = Math.Sin(randomPhi);
			rayDirection = new double[]
			{
				num9 * num5,
				num10 * num8,
				(num4 + num7)/2
			};
		}

		/// <summary>
		/// Calculates a random ray direction based on a lambert cosine distribution
		/// </summary>
		internal static void GetVectorLambertian(ref double cos_thetaMax, ref Random rng, out double[] rayDirection)
		{
			randomR = rng.NextDouble();
			randomPhi = rng.NextDouble() * 2 * Math.PI;
			// cth = sqrt(1 − r(1 − cos²θmax)) makes cos²θ uniform, the cosine-weighted Lambert law
			// within the cone. Example: cos_thetaMax 0 and r 0.75 give cth 0.5, that is 60°.
			cth = Math.Sqrt(randomR * (cos_thetaMax + 1) * (cos_thetaMax - 1) + 1);
			sth = Math.Sqrt((1 - cth) * (1 + cth));
			cph = Math.Cos(randomPhi);
			sph = Math.Sin(randomPhi);
			rayDirection = new double[]
			{
				cph * sth,
				sph * sth,
				cth
			};
		}

		/// <summary>
		/// Calculates a random ray direction based on a lambert cosine distribution
		/// </summary>
		/// <param name="cos_theta1Max"></param>
		/// <param name="cos_theta2Max"></param>
		/// <param name="rng"></param>
		/// <param name="rayDirection"></param>
		internal static void GetVectorLambertian2DA(ref double cos_theta1Max, ref double cos_theta2Max, ref Random rng, out double[] rayDirection)
		{
			double num = 1; // aperture angle in X-direction for 2D-Lambert
			double num2 = 1; // aperture angle in Y-direction for 2D-Lambert
			randomPhi = rng.NextDouble() * 2 * Math.PI;
			double num3 = rng.NextDouble();
			// The same Lambert draw per axis with one shared random number; z averages the two
			// cosines, and the caller brings the vector back to unit length.
			double num4 = Math.Sqrt(num3 * (cos_theta1Max + num) * (cos_theta1Max - num) + num * num);
			double num5 = Math.Sqrt((1 - num4) * (1 + num4));
			double num6 = Math.Sqrt(num3 * (cos_theta2Max + num2) * (cos_theta2Max - num2) + num2 * num2);
			double num7 = Math.Sqrt((1 - num6) * (1 + num6));
			double num8 = Math.Cos(randomPhi);
			double num9 = Math.Sin(randomPhi);
			rayDirection = new double[]
			{
				num8 * num5,
				num9 * num7,
				(num4 + num6)/2
			};
		}

		/// <summary>
		/// Calculates a random ray direction based on a 2D gaussian distribution
		/// </summary>
		/// <param name="cos_theta1Max"></param>
		/// <param name="cos_theta2Max"></param>
		/// <param name="rng"></param>
		/// <param name="rayDirection"></param>
		internal static void GetVectorGaussian2DA(ref double cos_theta1Max, ref double cos_theta2Max, ref Random rng, out double[] rayDirection, out double intensity)
		{
            // The cone cosines are turned back into degrees: num3 is the X aperture, num4 the Y
            // aperture. The X cone used for sampling is capped at 90°.
            double num3 = Math.Acos(cos_theta1Max) * 180 / Math.PI; // aperture angle in X-direction for 2D-Lambert
            double num4 = Math.Acos(cos_theta2Max) * 180 / Math.PI; // aperture angle in Y-direction for 2D-Lambert
            double num = num3 / 180 * Math.PI; // aperture angle x-axis 
			if (num > Math.PI/2) num = Math.PI/2;
            double num1 = Math.Cos(num); // cosine of the maximum deviation to be considered in X direction

			
			randomR = rng.NextDouble();
			randomPhi = rng.NextDouble() * 2 * Math.PI;
			// The direction is drawn as in GetVectorIsotropic, within the X cone.
			cth = num1 * (1 - randomR) + randomR;  // randomly chosen cosine between num1 and 1
			sth = Math.Sqrt((1 - cth) * (1 + cth));
			cph = Math.Cos(randomPhi);
			sph = Math.Sin(randomPhi);
			rayDirection = new double[]
			{
				cph * sth,
				sph * sth,
				cth
			};
			// Polar angle of the drawn direction in degrees, from atan(radial / z).
			double num2 = Math.Atan(Math.Sqrt(rayDirection[0] * rayDirection[0] + rayDirection[1] * rayDirection[1]) / rayDirection[2]) * 180 / Math.PI;
            // The weight uses the X aperture as the Gaussian's full width at half maximum.
            intensity = GetFxGaussian(num2, num3); // Intensity is calculated for X-difection only
            // Stretching y by the ratio of the apertures turns the round cone into an elliptical
            // one: X 10° and Y 5° halve every y component.
            double ky = num4 / num3;
			rayDirection[1] *= ky;
        }

		/// <summary>
		/// Returns intensity for a gaussian profile
		/// </summary>
		/// <param name="x"></param>
		/// <param name="fwhm"></param>
		/// <returns></returns>
		private static double GetFxGaussian(double x, double fwhm)
		{
			// 2.354820045 is 2√(2 ln 2), which turns the full width at half maximum into the
			// standard deviation σ. The result is proportional to exp(−x²/2σ²): at x = fwhm/2 it
			// is half of its value at x = 0. The constant factor cancels in GetRays, which
			// normalizes the weights.
			double num = fwhm / 2.354820045;
			return 1 / num * Math.Sqrt(2 * Math.PI) * Math.Exp(-(x * x) / (2 * num * num));
		}

		/// <summary>
		/// Returns the ray coordinates starting from a given center point, when an area is given using 
		/// two axis to define x and y axes
		/// </summary>
		/// <param name="centerpoint"></param>
		/// <param name="radius"></param>
		/// <param name="xVector"></param>
		/// <param name="yVector"></param>
		/// <returns></returns>
		private double[] CreateRandomRay(double[] centerpoint, double radius, double[] xVector, double[] yVector)
		{
			// rng is created on first use and kept in the instance.
			if (this.rng == null)
			{
				this.rng = new Random();
			}
			// x and y are drawn in [0, radius), then a random quadrant is picked: modifier ≤ 0.25
			// negates both, ≤ 0.5 only x, ≤ 0.75 only y, and otherwise both stay positive.
			this.x = rng.NextDouble() * radius;
			this.y = rng.NextDouble() * radius;
			this.modifier = rng.NextDouble();
			if (this.modifier <= 0.25)
			{
				this.x *= -1;
				this.y *= -1;
			}
			else if (this.modifier > 0.25 && this.modifier <= 0.5)
			{
				this.x *= -1;
			}
			else if (this.modifier > 0.5 && this.modifier <= 0.75)
			{
				this.y *= -1;
			}
			// Points outside the disc are rejected and the method calls itself again; about 21% of
			// draws (1 − π/4) miss.
			if (FX64_Math.PointDistance(new double[3], new double[]
			{
				this.x,
				this.y,
				0
			}) < radius)
			{
				this.result = new double[3];
				// The accepted offset is applied along xVector and yVector, scaled to x and y.
				this.result = FX64_Math.TranslatePoint(centerpoint, FX64_Math.SetVectorLength(xVector, this.x));
				this.result = FX64_Math.TranslatePoint(this.result, FX64_Math.SetVectorLength(yVector, this.y));
				return this.result;
			}
			return this.CreateRandomRay(centerpoint, radius, xVector, yVector);
		}

		/// <summary>
		/// Returns the smallest and biggest edge, that may be used, when the 
		/// planar light source is used as a lens
		/// </summary>
		/// <param name="entities"></param>
		/// <param name="locationpoints"></param>
		/// <param name="componentOccurrence"></param>
		/// <param name="VertexCoords"></param>
		/// <param name="normal"></param>
		/// <param name="percentage"></param>
		/// <returns></returns>
		private static Point[] GetLensExtremes(ref ObjectsEnumerator entities, ref ObjectsEnumerator locationpoints, ComponentOccurrence componentOccurrence, double[] VertexCoords, double[] normal, double percentage)
		{
			FaceProxy faceProxy = null;
			ObjectsEnumerator objectsEnumerator = null;
			Point[] array = new Point[3];
			// At least two vertices are needed; with fewer the method returns null.
			if (VertexCoords.Length >= 6)
			{
				// The plane passes through the first two vertices and the first vertex moved along
				// the normal.
				double[] array2 = FX64_Math.TranslatePoint(new double[]
				{
					VertexCoords[0],
					VertexCoords[1],
					VertexCoords[2]
				}, normal);
				Plane plane = FX64_Utility.InvApp.TransientGeometry.CreatePlaneByThreePoints(FX64_Utility.InvApp.TransientGeometry.CreatePoint(VertexCoords[0], VertexCoords[1], VertexCoords[2]), FX64_Utility.InvApp.TransientGeometry.CreatePoint(VertexCoords[3], VertexCoords[4], VertexCoords[5]), FX64_Utility.InvApp.TransientGeometry.CreatePoint(array2[0], array2[1], array2[2]));
				// ObjectsEnumerator is 1-based. Only the first matching face counts: a face of
				// another occurrence whose first edge is a circle.
				for (int i = 1; i <= entities.Count; i++)
				{
					faceProxy = (entities[i] as FaceProxy);
					if (faceProxy != null && faceProxy.ContainingOccurrence != componentOccurrence && faceProxy.Edges[1].GeometryType == CurveTypeEnum.kCircleCurve)
					{
						// The plane cuts that circle in two points, which become the ends; the
						// middle point is the face point closest to the matching location point.
						objectsEnumerator = plane.IntersectWithCurve(faceProxy.Edges[1].Geometry as Circle, 0);
						array[0] = (objectsEnumerator[1] as Point);
						array[2] = (objectsEnumerator[2] as Point);
						array[1] = faceProxy.GetClosestPointTo(locationpoints[i] as Point);
						double[] array3 = new double[3];
						double[] source = new double[3];
						double[] array4 = new double[3];

						array[0].GetPointData(ref array3);

						array[1].GetPointData(ref source);

						array[2].GetPointData(ref array4);

						if (percentage < 100)
						{
							// num reduces to percentage / 100: with 80, both end points move to
							// 80% of their distance from the middle point.
							double num = 1 - (100 - percentage) / 100;
							array3 = FX64_Math.TranslatePoint(source, FX64_Math.SetVectorLength(FX64_Math.VectorTo(source, array3), FX64_Math.PointDistance(array3, source) * num));
							array4 = FX64_Math.TranslatePoint(source, FX64_Math.SetVectorLength(FX64_Math.VectorTo(source, array4), FX64_Math.PointDistance(array4, source) * num));

							array[0].PutPointData(ref array3);

							array[2].PutPointData(ref array4);

							break;
						}
						break;
					}
				}
			}
			else
			{
				array = null;
			}
			return array;
		}

		/// <summary>
		/// Distributes points along a straigth line
		/// </summary>
		/// <param name="numberOfRays"></param>
		/// <param name="EdgePointCoords"></param>
		/// <param name="CenterPointCoords"></param>
		/// <param name="resultPoints"></param>
		private static void DistributePointsOnLine(long numberOfRays, double[] EdgePointCoords, double[] CenterPointCoords, ref double[] resultPoints)
		{
			// The buffer is resized to three values per point. With zero points it becomes empty
			// and no branch below writes anything.
			Array.Resize<double>(ref resultPoints, (int)(numberOfRays * (long)3));
			if (numberOfRays == 1L)
			{
				CenterPointCoords.CopyTo(resultPoints, 0);
				return;
			}
			if (numberOfRays == 2L)
			{
				EdgePointCoords.CopyTo(resultPoints, 0);
				FX64_LightSourceCustom.MirrorPoint(EdgePointCoords, CenterPointCoords).CopyTo(resultPoints, 3);
				return;
			}
			// Odd counts put the edge point first, the centre in the middle slot and the mirror
			// last, then fill symmetric pairs. Example: 5 points with an edge-to-centre distance d
			// step by d/2: edge, edge + d/2, centre, mirror of the second point, mirror of the
			// edge.
			if (numberOfRays >= 3L && numberOfRays % 2L == 1L)
			{
				EdgePointCoords.CopyTo(resultPoints, 0);
				CenterPointCoords.CopyTo(resultPoints, (numberOfRays - 1L) / 2L * 3L);
				FX64_LightSourceCustom.MirrorPoint(EdgePointCoords, CenterPointCoords).CopyTo(resultPoints, (numberOfRays - 1L) * 3L);
				double[] vector = FX64_Math.SetVectorLength(FX64_Math.VectorTo(EdgePointCoords, CenterPointCoords), FX64_Math.PointDistance(EdgePointCoords, CenterPointCoords) / (double)((numberOfRays - 3L) / 2L + 1L));
				double[] source = EdgePointCoords;
				for (int i = 1; i < (numberOfRays - 1L) / 2L; i++)
				{
					source = FX64_Math.TranslatePoint(source, vector);
					source.CopyTo(resultPoints, i * 3);
					FX64_LightSourceCustom.MirrorPoint(source, CenterPointCoords).CopyTo(resultPoints, (numberOfRays - 1L - (long)i) * 3L);
				}
				return;
			}
			// Even counts spread points evenly from edge to mirror: 4 points over a length of 2d
			// step by 2d/3, and no point falls on the centre.
			if (numberOfRays >= 4L && numberOfRays % 2L == 0L)
			{
				EdgePointCoords.CopyTo(resultPoints, 0);
				double[] array = FX64_LightSourceCustom.MirrorPoint(EdgePointCoords, CenterPointCoords);
				array.CopyTo(resultPoints, (numberOfRays - 1L) * 3L);
				double[] vector2 = FX64_Math.SetVectorLength(FX64_Math.VectorTo(EdgePointCoords, array), FX64_Math.PointDistance(EdgePointCoords, array) / (double)(numberOfRays - 1L));
				double[] source2 = EdgePointCoords;
				for (int i = 1; i < numberOfRays - 1L; i++)
				{
					source2 = FX64_Math.TranslatePoint(source2, vector2);
					source2.CopyTo(resultPoints, i * 3);
				}
			}
		}

		/// <summary>
		/// Returns the mirrored point to 'point' at 'center'
		/// </summary>
		/// <param name="point"></param>
		/// <param name="center"></param>
		/// <returns></returns>
		private static double[] MirrorPoint(double[] point, double[] center)
		{
			// Moves the point twice its distance toward the centre, giving 2·center − point; (0,
			// 0, 0) mirrored at (1, 2, 3) gives (2, 4, 6).
			return FX64_Math.TranslatePoint(point, FX64_Math.SetVectorLength(FX64_Math.VectorTo(point, center), FX64_Math.PointDistance(point, center) * (double)2));
		}

		/// <summary>
		/// Returns direction vectors for light distribution along one surface
		/// </summary>
		/// <param name="VectorX"></param>
		/// <param name="VectorY"></param>
		/// <param name="lightFace"></param>
		private static void CalculateXYDirections(out double[] VectorX, out double[] VectorY, FaceProxy lightFace)
		{
			// Four parameter points are evaluated at once: (minU, 0), (maxU, 0), (0, minV), (0,
			// maxV), giving 12 coordinates.
			double[] array = new double[12];
			double[] array2 = new double[]
			{
				lightFace.Evaluator.ParamRangeRect.MinPoint.X,
				0,
				lightFace.Evaluator.ParamRangeRect.MaxPoint.X,
				0,
				0,
				lightFace.Evaluator.ParamRangeRect.MinPoint.Y,
				0,
				lightFace.Evaluator.ParamRangeRect.MaxPoint.Y
			};

			lightFace.Evaluator.GetPointAtParam(ref array2, ref array);
			// The vectors span the face along u and v in model space. Their length does not
			// matter, because GetVectorRectangle rescales them.
			VectorX = new double[]
			{
				array[3] - array[0],
				array[4] - array[1],
				array[5] - array[2]
			};
			VectorY = new double[]
			{
				array[9] - array[6],
				array[10] - array[7],
				array[11] - array[8]
			};
		}

		/// <summary>
		/// Points per face are calculated based on the faces area compared to the sum of all faces' areas.
		/// !!! This will result in a different distribution over the area, so the direction calculation will be done otherwise
		/// </summary>
		/// <param name="argLightFaces"></param>
		/// <param name="lightFace"></param>
		/// <param name="numberOfRays"></param>
		/// <returns></returns>
		[Obsolete]
		private static long GetNumberOfFacePoints(List<FaceProxy> argLightFaces, FaceProxy lightFace, long numberOfRays)
		{
			// Gives the face a share of numberOfRays by area: 1,000 rays for a face of area 2 out
			// of a total of 8 give 250.
			return Convert.ToInt64(Convert.ToDouble(numberOfRays) * lightFace.Evaluator.Area / argLightFaces.Sum((FaceProxy face) => face.Evaluator.Area));
		}

		/// <summary>
		/// Auxiliangly calculated params for every light face
		/// </summary>
		/// <param name="lightFace"></param>
		/// <param name="numberOfPoints"></param>
		/// <param name="distributionMethod"></param>
		/// <param name="returnParams"></param>
		/// <param name="CalculationStopper"></param>
		/// <returns></returns>
		public static bool CalculateParams(FaceProxy lightFace, long numberOfPoints, FX64_Beam.PointDistributionEnum distributionMethod, out double[] returnParams, Process CalculationStopper = null)
		{
			// At 1,000 points or fewer, every distribution method falls back to random sampling.
			if (numberOfPoints <= 1000L)
			{
				distributionMethod = FX64_Beam.PointDistributionEnum.RandomDistribution;
			}
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			double[] param = new double[2];
			double circleRadius2D = 0;
			double[] array = new double[2];
			double ellipseRadiusX = 0;
			double ellipseRadiusY = 0;
			double ellipseRotation = 0;
			// Shape detection runs in the order rectangle, circle, ellipse and stops at the first
			// match. The flags pick the inside test the loops below use.
			flag = FX64_LightSourceCustom.CheckForRectangular(lightFace);
			if (!flag)
			{
                flag2 = FX64_LightSourceCustom.CheckForCircle(lightFace, ref param, ref circleRadius2D);
            }
			if (!flag && !flag2)
			{
				flag3 = FX64_LightSourceCustom.CheckForEllipse(lightFace, ref array, ref ellipseRadiusX, ref ellipseRadiusY, ref ellipseRotation);
			}
			returnParams = new double[0];
			// Only a stopper passed in gets progress lines on its standard input; one found by
			// process name is only polled for HasExited.
			bool stopperInputRedirected = CalculationStopper != null;
			if (CalculationStopper == null)
			{
				using (IEnumerator<Process> enumerator = ((IEnumerable<Process>)Process.GetProcesses()).AsEnumerable<Process>().Where((Process p) => p.ProcessName == "CalculationStopper").GetEnumerator())
				{
					if (enumerator.MoveNext())
					{
						CalculationStopper = enumerator.Current;
					}
				}
			}
			Box2d paramRangeRect = lightFace.Evaluator.ParamRangeRect;
			if (numberOfPoints == 1L)
			{
				returnParams = new double[]
				{
					(paramRangeRect.MaxPoint.X + paramRangeRect.MinPoint.X) / (double)2,
					(paramRangeRect.MaxPoint.Y + paramRangeRect.MinPoint.Y) / (double)2
				};
			}
			// Width and height of the face's parameter rectangle.
			double num = paramRangeRect.MaxPoint.X - paramRangeRect.MinPoint.X;
			double num2 = paramRangeRect.MaxPoint.Y - paramRangeRect.MinPoint.Y;
			// num3 keeps the requested count as the target of the ±10% acceptance test.
			long num3 = numberOfPoints;
			if (distributionMethod == FX64_Beam.PointDistributionEnum.EvenDistribution || distributionMethod == FX64_Beam.PointDistributionEnum.GridRandomDistribution)
			{
				bool flag4 = false;
				int num4 = 1;
				long num5 = 0L;
				// Up to three grid passes, each adjusting numberOfPoints until the number of
				// points inside comes within 10% of the target.
				while (!flag4 && num4 <= 3)
				{
					if (num4 == 1)
					{
						if (flag2)
						{
							// The grid covers the bounding rectangle, so for a circle the count is
							// raised by 4/π (1,000 becomes 1,273) so that about the requested
							// number lands inside. The ellipse factor is the same ratio of box
							// area to ellipse area.
							numberOfPoints = Convert.ToInt64((double)numberOfPoints * 4 / 3.1415926535897931);
						}
						else if (flag3)
						{
							numberOfPoints = Convert.ToInt64(numberOfPoints * (ellipseRadiusX * 2 * ellipseRadiusY * 2) / (ellipseRadiusX * ellipseRadiusY * 3.1415926535897931));
						}
					}
					if (CalculationStopper != null && CalculationStopper.HasExited)
					{
						returnParams = null;
						return false;
					}
					// Grid spacing example: a 10 × 10 parameter rectangle with 10,000 points gives
					// distance = 10 / 101 ≈ 0.099, so hCount = vCount = 101. The loops then visit
					// i, j = 1…100, which is 10,000 points, none on the boundary.
					distance = Math.Sqrt(num * num2) / (Math.Sqrt(Convert.ToDouble(numberOfPoints)) + 1);
					HorizontalCount = num / distance;
					VerticalCount = num2 / distance;
					hCount = Convert.ToInt64(HorizontalCount);
					vCount = Convert.ToInt64(VerticalCount);
					hRatio = hCount / num;
					vRatio = vCount / num2;
					xStart = paramRangeRect.MinPoint.X;
					yStart = paramRangeRect.MinPoint.Y;
					// FoundList is sized for the whole grid; counter counts stored values, two per
					// accepted point.
					FoundList = new double[hCount * vCount * 2L];
					testParam = new double[2];
					if (CalculationStopper != null)
					{
						if (stopperInputRedirected) CalculationStopper.StandardInput.WriteLine(numberOfPoints + ";" + 0 + ";" + "Create Rays");
					}

					counter = 0L;
					for (int i = 1; (long)i < hCount; i++)
					{
						for (int j = 1; (long)j < vCount; j++)
						{
							testParam[0] = xStart + i / hRatio;
							testParam[1] = yStart + j / vRatio;
							if (flag2)
							{
								if (FX64_LightSourceCustom.WithinCircle(ref param, ref circleRadius2D, ref testParam))
								{
									FoundList[counter] = testParam[0];
									counter += (long)1;
									FoundList[counter] = testParam[1];
									counter += (long)1;
								}
							}
							else if (flag3)
							{
								if (FX64_LightSourceCustom.WithinEllipse(ref testParam, ref array, ref ellipseRadiusX, ref ellipseRadiusY, ref ellipseRotation))
								{
									FoundList[counter] = testParam[0];
									counter += (long)1;
									FoundList[counter] = testParam[1];
									counter += (long)1;
								}
							}
							else if (flag || lightFace.Evaluator.get_IsParamOnFace(ref testParam))
							{
								FoundList[counter] = testParam[0];
								counter += (long)1;
								FoundList[counter] = testParam[1];
								counter += (long)1;
							}
							if (counter > 0L)
							{
								// Progress goes out every 1,000,000 points for rectangles and
								// circles and every 10,000 points otherwise, since counter holds
								// two values per point.
								if (((flag | flag2) && counter % 2000000L == 0L) || (!(flag | flag2) && counter % 20000L == 0L))
								{
									num5 = counter / 2L;
									if (CalculationStopper != null)
									{
										if (stopperInputRedirected) CalculationStopper.StandardInput.WriteLine(numberOfPoints + ";" + num5 + ";" + "Create Rays");
										Thread.Sleep(50);
										if (CalculationStopper.HasExited)
										{
											return false;
										}
									}
								}
							}
						}
					}
					// Trims FoundList down to the accepted values.
					returnParams = new double[counter];
					for (int j = 0; j < counter; j++)
					{
						returnParams[j] = FoundList[j];
					}
					FoundList = null;
					// A pass is accepted between 90% and 110% of the target. Otherwise, with a
					// target of 1,000 and 850 found, numberOfPoints is scaled by 1000/850 for the
					// next pass. After three passes the last result is kept whatever its count.
					if (Convert.ToDouble(returnParams.Length) / 2.0 < Convert.ToDouble(num3) * 1.1 && Convert.ToDouble(returnParams.Length) / 2.0 > Convert.ToDouble(num3) * 0.9)
					{
						flag4 = true;
					}
					else
					{
						flag4 = false;
						FX64_LightSourceCustom.newNumberOfPoints = Convert.ToDouble(num3) / (Convert.ToDouble(returnParams.Length) / 2.0) * Convert.ToDouble(numberOfPoints);
						numberOfPoints = Convert.ToInt64(FX64_LightSourceCustom.newNumberOfPoints);
					}
					num4++;
				}
				// EvenDistribution keeps the regular grid; GridRandomDistribution jitters each
				// point below.
				if (distributionMethod == FX64_Beam.PointDistributionEnum.EvenDistribution)
				{
					return true;
				}
				Random random = new Random();
				testParam = new double[2];
				for (int i = 0; i < returnParams.Length; i += 2)
				{
					// Each point moves by up to ±distance/2 on each axis. A moved point outside
					// the shape is drawn again (i -= 2 repeats the same slot) until one lands
					// inside.
					testParam[0] = returnParams[i] + (random.NextDouble() - 0.5) * distance;
					testParam[1] = returnParams[i + 1] + (random.NextDouble() - 0.5) * distance;
					if (flag2)
					{
						if (FX64_LightSourceCustom.WithinCircle(ref param, ref circleRadius2D, ref testParam))
						{
							returnParams[i] = testParam[0];
							returnParams[i + 1] = testParam[1];
						}
						else
						{
							i -= 2;
						}
					}
					else if (flag3)
					{
						if (FX64_LightSourceCustom.WithinEllipse(ref testParam, ref array, ref ellipseRadiusX, ref ellipseRadiusY, ref ellipseRotation))
						{
							returnParams[i] = testParam[0];
							returnParams[i + 1] = testParam[1];
						}
						else
						{
							i -= 2;
						}
					}
					else if (flag || lightFace.Evaluator.get_IsParamOnFace(ref testParam))
					{
						returnParams[i] = testParam[0];
						returnParams[i + 1] = testParam[1];
					}
					else
					{
						i -= 2;
					}
					if (i > 0)
					{
						if (((flag | flag2) && i % 2000000 == 0) || (!(flag | flag2) && i % 20000 == 0))
						{
							if (CalculationStopper != null)
							{
								if (stopperInputRedirected) CalculationStopper.StandardInput.WriteLine(returnParams.Length + ";" + i + ";" + "Randomize Rays");
								Thread.Sleep(50);
								if (CalculationStopper.HasExited)
								{
									return false;
								}
							}
						}
					}
				}
				return true;
			}
			if (distributionMethod == FX64_Beam.PointDistributionEnum.RandomDistribution)
			{
				xStart = paramRangeRect.MinPoint.X;
				yStart = paramRangeRect.MinPoint.Y;
				// Rejection sampling: points are drawn uniformly in the parameter rectangle, and
				// j-- repeats the slot when a point misses the shape, so exactly numberOfPoints
				// points are returned.
				returnParams = new double[numberOfPoints * 2L];
				double[] array2 = new double[2];
				Random random2 = new Random();
				for (int j = 0; j < numberOfPoints; j++)
				{
					array2[0] = xStart + num * random2.NextDouble();
					array2[1] = yStart + num2 * random2.NextDouble();
					if (flag2)
					{
						if (FX64_LightSourceCustom.WithinCircle(ref param, ref circleRadius2D, ref array2))
						{
							returnParams[j * 2] = array2[0];
							returnParams[j * 2 + 1] = array2[1];
						}
						else
						{
							j--;
						}
					}
					else if (flag3)
					{
						if (FX64_LightSourceCustom.WithinEllipse(ref array2, ref array, ref ellipseRadiusX, ref ellipseRadiusY, ref ellipseRotation))
						{
							returnParams[j * 2] = array2[0];
							returnParams[j * 2 + 1] = array2[1];
						}
						else
						{
							j--;
						}
					}
					else if (flag || lightFace.Evaluator.get_IsParamOnFace(ref array2))
					{
						returnParams[j * 2] = array2[0];
						returnParams[j * 2 + 1] = array2[1];
					}
					else
					{
						j--;
					}
					if (j > 0)
					{
						if (((flag | flag2) && j % 1000000 == 0) || (!(flag | flag2) && j % 10000 == 0))
						{
							if (CalculationStopper != null)
							{
								if (stopperInputRedirected) CalculationStopper.StandardInput.WriteLine(numberOfPoints + ";" + j + ";" + "Create Random Rays");
								Thread.Sleep(50);
								if (CalculationStopper.HasExited)
								{
									return false;
								}
							}
						}
					}
				}
				return true;
			}
			// Any other distribution method returns false with an empty result.
			return false;
		}

		/// <summary>
		/// Detects, if lightFace has an elliptical geometry
		/// </summary>
		/// <param name="lightFace"></param>
		/// <param name="ellipseCenter2D"></param>
		/// <param name="ellipseRadiusX"></param>
		/// <param name="ellipseRadiusY"></param>
		/// <param name="ellipseRotation"></param>
		/// <returns></returns>
		internal static bool CheckForEllipse(FaceProxy lightFace, ref double[] ellipseCenter2D, ref double ellipseRadiusX, ref double ellipseRadiusY, ref double ellipseRotation)
		{
			// Only a planar face bounded by a single full ellipse qualifies; Edges is 1-based.
			if (lightFace.Geometry is Plane && lightFace.Edges.Count == 1 && lightFace.Edges[1].Geometry is EllipseFull)
			{
				Plane plane = lightFace.Geometry as Plane;
				EllipseFull ellipseFull = lightFace.Edges[1].Geometry as EllipseFull;
				double[] array = new double[3];
				ellipseFull.Center.GetPointData(ref array);
				double[] array2 = new double[3];
				ellipseFull.MajorAxisVector.GetVectorData(ref array2);
				double[] array3 = new double[3];
				array3 = FX64_Math.TranslatePoint(array, array2);
				double[] array4 = new double[6];
				array4[0] = array[0];
				array4[1] = array[1];
				array4[2] = array[2];
				array4[3] = array3[0];
				array4[4] = array3[1];
				array4[5] = array3[2];
				double[] array5 = new double[0];
				double[] array6 = new double[0];
				double[] array7 = new double[0];
				SolutionNatureEnum[] array8 = new SolutionNatureEnum[0];
				// The centre and the centre plus the major axis are mapped to (u, v) together; the
				// fourth array receives the four parameters.
				plane.Evaluator.GetParamAtPoint(ref array4, ref array5, ref array6, ref array7, ref array8);

				double[] array9 = new double[]
				{
					array7[0] - array7[2],
					array7[1] - array7[3]
				};
				// The major radius is the parameter distance between the two points, and the minor
				// radius follows from MinorMajorRatio: 4 and 0.5 give 2.
				ellipseRadiusX = Math.Sqrt(array9[0] * array9[0] + array9[1] * array9[1]);
				ellipseRadiusY = ellipseFull.MinorMajorRatio * ellipseRadiusX;
				ellipseCenter2D = new double[]
				{
					array7[0],
					array7[1]
				};
				double[] vector = new double[]
				{
					1,
					0,
					0
				};
				double[] vector2 = new double[]
				{
					array9[0],
					array9[1],
					0
				};
				// The rotation is the angle of the major axis from the u direction; WithinEllipse
				// uses it to turn test points back.
				ellipseRotation = FX64_Math.AngleTo(vector, vector2);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Detects, if lightFace has an elliptical geometry
		/// </summary>
		/// <param name="lightFace"></param>
		/// <returns></returns>
		internal static bool IsEllipse(FaceProxy lightFace)
		{
            return lightFace.Geometry is Plane && lightFace.Edges.Count == 1 && lightFace.Edges[1].Geometry is EllipseFull;
        }

		/// <summary>
		/// Detects, if lightFace has a circular geometry
		/// </summary>
		/// <param name="lightFace"></param>
		/// <returns></returns>
		internal static bool IsCircle(FaceProxy lightFace)
		{
            return lightFace.Geometry is Plane && lightFace.Edges.Count == 1 && lightFace.Edges[1].Geometry is Circle;
        }

		/// <summary>
		/// Tests, if a given 2D-ellipse contains the test point
		/// </summary>
		/// <param name="TestPoint"></param>
		/// <param name="ellipseCenter2D"></param>
		/// <param name="ellipseRadiusX"></param>
		/// <param name="ellipseRadiusY"></param>
		/// <param name="ellipseRotation"></param>
		/// <returns></returns>
		private static bool WithinEllipse(ref double[] TestPoint, ref double[] ellipseCenter2D, ref double ellipseRadiusX, ref double ellipseRadiusY, ref double ellipseRotation)
		{
			double[] array = new double[]
			{
				TestPoint[0],
				TestPoint[1]
			};
			if (ellipseRotation != 0)
			{
				// Rotates the point by −rotation around the centre, so the ellipse axes line up
				// with u and v.
				array[0] = ellipseCenter2D[0] + (TestPoint[0] - ellipseCenter2D[0]) * Math.Cos(-ellipseRotation) - (TestPoint[1] - ellipseCenter2D[1]) * Math.Sin(-ellipseRotation);
				array[1] = ellipseCenter2D[1] + (TestPoint[0] - ellipseCenter2D[0]) * Math.Sin(-ellipseRotation) + (TestPoint[1] - ellipseCenter2D[1]) * Math.Cos(-ellipseRotation);
			}
			// Standard ellipse inequality with the boundary included: radii 2 and 1 with an offset
			// of (1.5, 0.5) give 0.5625 + 0.25 = 0.8125, so the point is inside.
			return Math.Pow(array[0] - ellipseCenter2D[0], 2) / Math.Pow(ellipseRadiusX, 2) + Math.Pow(array[1] - ellipseCenter2D[1], 2) / Math.Pow(ellipseRadiusY, 2) <= 1;
		}

		/// <summary>
		/// Tests, if a given 2D-circle contains the test point
		/// </summary>
		/// <param name="TestPoint"></param>
		/// <param name="circleCenter2D"></param>
		/// <param name="circleRadius2D"></param>
		/// <returns></returns>
		private static bool WithinCircle(ref double[] circleCenter2D, ref double circleRadius2D, ref double[] TestPoint)
		{
			// Strictly inside: points exactly on the radius are rejected.
			return Math.Sqrt((circleCenter2D[0] - TestPoint[0]) * (circleCenter2D[0] - TestPoint[0]) + (circleCenter2D[1] - TestPoint[1]) * (circleCenter2D[1] - TestPoint[1])) < circleRadius2D;
		}

		/// <summary>
		/// Detects, if lightFace has a circular geometry
		/// </summary>
		/// <param name="lightFace"></param>
		/// <returns></returns>
		internal static bool CheckForCircle(FaceProxy lightFace, ref double[] circleCenter2D, ref double circleRadius2D)
		{
			// Only a planar face bounded by a single circle qualifies. A point on the edge and the
			// circle centre are mapped to (u, v); the centre's parameters become the 2D centre,
			// and their distance becomes the 2D radius.
			if (lightFace.Geometry is Plane && lightFace.Edges.Count == 1 && lightFace.Edges[1].Geometry is Circle)
			{
				Plane plane = lightFace.Geometry as Plane;
				Circle circle = lightFace.Edges[1].Geometry as Circle;
				double[] array = new double[6];
				double[] array2 = new double[3];
				lightFace.Edges[1].PointOnEdge.GetPointData(ref array2);
				array[0] = array2[0];
				array[1] = array2[1];
				array[2] = array2[2];
				circle.Center.GetPointData(ref array2);
				array[3] = array2[0];
				array[4] = array2[1];
				array[5] = array2[2];
				double[] array3 = new double[0];
				double[] array4 = new double[0];
				double[] array5 = new double[0];
				SolutionNatureEnum[] array6 = new SolutionNatureEnum[0];
				plane.Evaluator.GetParamAtPoint(ref array, ref array3, ref array4, ref array5, ref array6);

				double[] array7 = new double[]
				{
					array5[0] - array5[2],
					array5[1] - array5[3]
				};
				circleCenter2D = new double[]
				{
					array5[2],
					array5[3]
				};
				circleRadius2D = Math.Sqrt(array7[0] * array7[0] + array7[1] * array7[1]);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Detects, if the lightface is rectangular
		/// </summary>
		/// <param name="lightFace"></param>
		/// <returns></returns>
		internal static bool CheckForRectangular(FaceProxy lightFace)
		{
			if (lightFace.Geometry is Plane)
			{
				// A planar face needs exactly four straight edges.
				if (lightFace.Edges.Count != 4)
				{
					return false;
				}
				if (lightFace.Edges.OfType<Edge>().Any((Edge edge) => !(edge.Geometry is LineSegment)))
				{
					return false;
				}
				double num;
				// The tolerance is 1e-5 rad; edges 2 to 4 must each be parallel, antiparallel or
				// perpendicular to edge 1.
				double num5 = 10 / 1000000d;
				for (int num2 = 2; num2 < 5; num2++)
				{
					num = FX64_LightSourceCustom.GetAngle(lightFace.Edges[1].Geometry as LineSegment, lightFace.Edges[num2].Geometry as LineSegment);
					if ((Math.Abs(num) > num5) && (Math.Abs(num - Math.PI / 2) > num5) && (Math.Abs(num - Math.PI) > num5))
						return false;
				}
				return true;
			}
			// A cylindrical face bounded by two circles also counts, so its whole parameter range
			// is accepted without an on-face test.
			return lightFace.Geometry is Cylinder &&
				   (lightFace.Edges.Count == 2 &&
					lightFace.Edges[1].Geometry is Circle &&
					lightFace.Edges[2].Geometry is Circle);
		}

		/// <summary>
		/// Return the angle between lineSegement1 and lineSegment2
		/// </summary>
		/// <param name="lineSegment1"></param>
		/// <param name="lineSegment2"></param>
		/// <returns></returns>
		private static double GetAngle(LineSegment lineSegment1, LineSegment lineSegment2)
		{
			double[] derivs = new double[3];
			double[] expr = new double[3];
			double[] direction1 = new double[3];
			double[] direction2 = new double[3];
			lineSegment1.Evaluator.GetEndPoints(ref derivs, ref expr);
			direction1 = new double[]
			{
				expr[0] - derivs[0],
				expr[1] - derivs[1],
				expr[2] - derivs[2]
			};
			lineSegment2.Evaluator.GetEndPoints(ref derivs, ref expr);
			direction2 = new double[]
			{
				expr[0] - derivs[0],
				expr[1] - derivs[1],
				expr[2] - derivs[2]
			};
			// Cosine of the angle between the two edge direction vectors.
			double num = (direction1[0] * direction2[0] + direction1[1] * direction2[1] + direction1[2] * direction2[2]) / (Math.Sqrt(direction1[0] * direction1[0] + direction1[1] * direction1[1] + direction1[2] * direction1[2]) * Math.Sqrt(direction2[0] * direction2[0] + direction2[1] * direction2[1] + direction2[2] * direction2[2]));
			// Clamping keeps rounding just outside [−1, 1] from making Acos return NaN; the result
			// lies in [0, π].
			if (num >= 1)
			{
				return 0;
			}
			if (num <= -1)
			{
				return Math.PI;
			}
			return Math.Acos(num);
		}

		/// <summary>
		/// Scratch axes for GetTransformation; being static, they are shared by every instance.
		/// </summary>
		private static double[] randomVector = new double[3];
		private static double[] xAxis = new double[3];
		private static double[] yAxis = new double[3];
		private static double[] zAxis = new double[3];
		/// <summary>
		/// Grid state of CalculateParams, kept in static fields between its passes and shared
		/// across instances and calls.
		/// </summary>
		private static double distance;
		private static double HorizontalCount;
		private static double VerticalCount;
		private static long hCount;
		private static long vCount;
		private static double hRatio;
		private static double vRatio;
		private static double xStart;
		private static double yStart;
		private static double[] FoundList = null;
		private static double[] testParam = null;
		private static long counter = 0L;
		private static double newNumberOfPoints;
		private ComponentOccurrence _lightSourceOccurrence;
		/// <summary>
		/// Cached by the LightSourceGUID getter, and read directly by InitializeFromOccurrence and
		/// InitializeBeam.
		/// </summary>
		private string _lightSourceGUID = "";
		private bool _bIntensityInWatt = true;
		private FX64_Beam lightBeam;
		/// <summary>
		/// argBeam, argSrc, argLightFaces and contaningOccurrence are copies taken from the source
		/// passed to GetRays.
		/// </summary>
		private FX64_Beam argBeam;
		private FX64_LightSourceCustom argSrc;
		/// <summary>
		/// Flat xyz triples, one per sample point, rewritten for each face. adNormalVectors first
		/// holds surface normals and later the emission directions.
		/// </summary>
		internal double[] adVertexCoords = new double[0];
		internal double[] adNormalVectors = new double[0];
		private oclLightDistributionType dirType = oclLightDistributionType.LAMBERTIAN;
		private List<FaceProxy> _lightFaces = new List<FaceProxy>();
		private List<FaceProxy> argLightFaces;
		private ComponentOccurrence contaningOccurrence;
		private int[] aiVertexIndices = new int[0];
		private List<FX64_LightRay> oRays = new List<FX64_LightRay>();
		private long numberOfRays;
		/// <summary>
		/// Scratch values of the direction samplers; static and shared.
		/// </summary>
		private static double randomR;
		private static double randomPhi;
		private static double cth;
		private static double sth;
		private static double cph;
		private static double sph;
		/// <summary>
		/// Created on first use by CreateRandomRay; x, y, modifier and result below hold its last
		/// draw.
		/// </summary>
		internal Random rng;
		private double x;
		private double y;
		private double modifier;
		private double[] result = new double[3];
	}
}
