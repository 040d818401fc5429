/*
 * Builds and clears the Inventor client graphics that show a light simulation's traced rays, and
 * turns a traced beam into animation frames. Deletion works by client id across the active
 * assembly's graphics data sets and client graphics. Drawing walks either the current light
 * sources or one stored simulation step and redraws each beam by its GUID. Animation data is built
 * in one of two modes chosen by the impulse length: an incremental mode merges identical segments
 * into growth lines that GrowthStep cuts at each frame's time, and an impulse mode slices every
 * ray into keyframes of equal travel time. InitializeAnimationClientGraphics must run before
 * AnimationLineSet, since it creates the data sets and line node that the per-colour line sets are
 * added to.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ralneDex.Classes;
using ralneDex.Controls;
using Microsoft.Data.Sqlite;
using RayStorage;
using RayTracerData;
using Color = System.Drawing.Color;
using Path = System.IO.Path;

namespace ralneDex
{
	public partial class FX64_LightSimClass
	{
		#region Classes
		/// <summary>
		/// Removes every ray and intersection-point graphic, plus client features whose name
		/// contains "LS Light", from the active assembly; when the active document is not an
		/// assembly it only stops the timer and returns.
		/// </summary>
		public static void DeleteClientGraphics()
		{
			FX64_LogLightSim.DeleteClientGraphics.Start();
			Inventor.AssemblyDocument asm = null;

			if (FX64_Utility.InvApp.ActiveDocument is Inventor.AssemblyDocument)
			{
				asm = FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument;
			}

			if (asm == null)
			{
				FX64_LogLightSim.DeleteClientGraphics.Stop();
				return;
			}

			if (asm.GraphicsDataSetsCollection.Count > 0)
			{
				foreach (Inventor.GraphicsDataSets clientGfx in asm.GraphicsDataSetsCollection.OfType<Inventor.GraphicsDataSets>().Where(a => a.ClientId.Contains("FX64_LambdaSpectLight_") || a.ClientId.Contains("IntersectionPoints_")))
				{
					clientGfx.Delete();
				}
			}

			if (asm.ComponentDefinition.ClientGraphicsCollection.Count > 0)
			{
				foreach (ClientGraphics clientGfx in asm.ComponentDefinition.ClientGraphicsCollection.OfType<ClientGraphics>().Where(a => a.ClientId.Contains("FX64_LambdaSpectLight_") || a.ClientId.Contains("IntersectionPoints_")))
				{
					clientGfx.Delete();
				}
			}

			// The same two sweeps run a second time, so any matching set or graphics still present
			// after the first pass is deleted as well.
			if (asm.GraphicsDataSetsCollection.Count > 0)
			{
				foreach (Inventor.GraphicsDataSets clientGfx in asm.GraphicsDataSetsCollection.OfType<Inventor.GraphicsDataSets>().Where(a => a.ClientId.Contains("FX64_LambdaSpectLight_") || a.ClientId.Contains("IntersectionPoints_")))
				{
					clientGfx.Delete();
				}
			}

			if (asm.ComponentDefinition.ClientGraphicsCollection.Count > 0)
			{
				foreach (ClientGraphics clientGfx in asm.ComponentDefinition.ClientGraphicsCollection.OfType<ClientGraphics>().Where(a => a.ClientId.Contains("FX64_LambdaSpectLight_") || a.ClientId.Contains("IntersectionPoints_")))
				{
					clientGfx.Delete();
				}
			}

			// Only the feature removal is guarded here; its failure is logged and the view update
			// still runs.
			try
			{
				if (asm.ComponentDefinition.Features.ClientFeatures.Count > 0)
				{
					foreach (ClientFeature cF in asm.ComponentDefinition.Features.ClientFeatures.OfType<ClientFeature>().Where(cf=>cf.Name.Contains("LS Light")))
					{
						cF.Delete();
					}
				}
			}
			catch (Exception ex)
			{
				FX64_Utility.LogException(ex, "DeleteClientGraphics");
				FX64_Utility.Log("Exception in LightSimClass > DeleteClientGraphics");
			}

			FX64_Utility.InvApp.ActiveView.Update();

			FX64_LogLightSim.DeleteClientGraphics.Stop();
		}
		/// <summary>
		/// Removes one light source's data set and graphics, looked up by the prefix plus its GUID;
		/// each lookup has its own try so a missing data set does not keep the graphics from being
		/// deleted, and either failure is only logged.
		/// </summary>
		private void DeleteClientGraphics(string LightSourceGUID)
		{
			FX64_LogLightSim.DeleteClientGraphics.Start();

			try
			{
				oAsm.GraphicsDataSetsCollection["FX64_LambdaSpectLight_" + LightSourceGUID].Delete();
			}
			catch (Exception ex)
			{
				FX64_Utility.LogException(ex, "DeleteClientGraphics");
			}

			try
			{
				oAsm.ComponentDefinition.ClientGraphicsCollection["FX64_LambdaSpectLight_" + LightSourceGUID].Delete();
			}
			catch (Exception ex)
			{
				FX64_Utility.LogException(ex, "DeleteClientGraphics");
			}


			_invApp.ActiveView.Update();
			FX64_LogLightSim.DeleteClientGraphics.Stop();
		}
		/// <summary>
		/// Recomputes the emitted-ray total over all light sources first, then redraws each source
		/// by GUID, reporting its occurrence name or, when it has none, "LightSource" with its
		/// position in the list (0, 1, ...).
		/// </summary>
		internal void DrawClientGraphics()
		{
			FX64_LogLightSim.DrawClientGraphics.Start();

			_emittedRaysInResult = LightSources.Sum(ls => CountEmittedRays(ls.LightBeam));
			var count = 0;
			foreach (var item in LightSources)
			{
				LightSimNotificationEvent("Draw Client Graphics: " + (item.LightSourceOccurrence != null ? item.LightSourceOccurrence.Name : "LightSource " + count));
				DrawClientGraphics(item.LightSourceGUID);
				count++;
			}
			FX64_LogLightSim.DrawClientGraphics.Stop();
		}
		/// <summary>
		/// Redraws the beams stored for one simulation step of the active assembly: each beam's old
		/// graphics, keyed by its light source id, is deleted before it is drawn again. Any
		/// exception is logged and ends the redraw of the remaining beams.
		/// </summary>
		internal void DrawClientGraphics(int stepIndex)
		{
			FX64_LogLightSim.DrawClientGraphics.Start();
			try
			{
				var ss = FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as AssemblyDocument][stepIndex];
				_emittedRaysInResult = ss.RaytracingData.Values.Sum(beam => CountEmittedRays(beam));

				foreach (KeyValuePair<string, FX64_Beam> item in FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as AssemblyDocument][stepIndex].RaytracingData)
				{
					DeleteClientGraphics(item.Key);
					DrawClientGraphics(item.Value, item.Key);
				}
			}
			catch (Exception)
			{
				FX64_Utility.Log("Exception in LightSimClass > DrawClientGraphics");
				FX64_LogLightSim.DrawClientGraphics.LogException();
			}
			FX64_LogLightSim.DrawClientGraphics.Stop();
		}

		/// <summary>
		/// Returns false for a missing beam or one without rays; an impulse length of 0 selects the
		/// incremental growth mode, any other value the keyframe impulse mode.
		/// </summary>
		private bool CreateAnimationData(FX64_Beam argOriginalDataset, ref Dictionary<int, List<AnimationStepElement>> animationData)
		{
			if (argOriginalDataset?.Rays == null || argOriginalDataset.Rays.Count == 0)
				return false;

			if (AnimationSettings.ImpulsLength == 0)
				return CreateIncrementalAnimationData(argOriginalDataset, ref animationData);

			return CreateImpulsAnimationData(argOriginalDataset, ref animationData);
		}

		/// <summary>
		/// Collects every sub-ray into a growth line keyed by its two end points, so sub-rays of
		/// different rays that cover the same segment share one line with one part per pass. Each
		/// part stores its start time, end time and colour id, where time is the ray's branch time
		/// plus the distance times refractive index of its earlier sub-rays.
		/// </summary>
		private bool CreateIncrementalAnimationData(FX64_Beam argOriginalDataset, ref Dictionary<int, List<AnimationStepElement>> animationData)
		{
			var lines = new Dictionary<(long, long, long, long, long, long), GrowthLine>();
			double totalChainLength = 0;
			int count = 0;
			foreach (FX64_LightRay ray in argOriginalDataset.Rays)
			{
				// Progress is reported for the first ray and then every 200 rays.
				if (count % 200 == 0)
					LightSimProgressEvent("Creating Animation - ", count, argOriginalDataset.Rays.Count);

				++count;
				double time = 0;
				// Root rays start at time 0; child rays start where their parent chain reaches the
				// branch point.
				if (ray.ParentRay != null)
					RecurseParentRays(ref time, ray);

				foreach (FX64_SubRay subRay in ray.SubRays)
				{
					double subRayLength = FX64_Math.PointDistance(subRay.StartVertex, subRay.EndVertex) * subRay.SurroundingMediumRefractiveIndex;
					var id = FX64_RayColorMixer.Key(subRay.StartVertex, subRay.EndVertex);
					if (!lines.TryGetValue(id, out GrowthLine line))
						lines.Add(id, line = new GrowthLine { Start = subRay.StartVertex, End = subRay.EndVertex });
					line.Parts.Add((time, time + subRayLength, subRay.SubRayColorID));
					line.First = Math.Min(line.First, time);
					line.Last = Math.Max(line.Last, time + subRayLength);
					time += subRayLength;
					totalChainLength = Math.Max(totalChainLength, time);
				}
			}

			_growthLines = lines.Values.ToList();

			// Frames only fix the time step here: the longest chain is split evenly, e.g. a chain
			// of 100 over 4 frames gives a step of 25, and frames 0 to 3 get empty lists. The
			// geometry of a frame is not stored here; GrowthStep derives it from _growthLines and
			// _growthStepTime.
			var stepCount = Math.Max(1, AnimationSettings.FrameCount);
			_growthStepTime = totalChainLength / stepCount;

			for (int step = 0; step < stepCount; ++step)
				animationData.Add(step, new List<AnimationStepElement>());

			return true;
		}

		/// <summary>
		/// Returns, per mixed colour, the flat coordinate list of everything reached by the end of
		/// the given frame, whose time is (step + 1) times the step time. Lines not yet reached are
		/// skipped, lines whose last part has ended are drawn whole in the mix of all their parts,
		/// cached in FullColor, and other lines are split into colour bands.
		/// </summary>
		private Dictionary<Color, List<double>> GrowthStep(int step, FX64_RayColorMixer mixer)
		{
			var now = (step + 1) * _growthStepTime;
			var result = new Dictionary<Color, List<double>>();

			foreach (var line in _growthLines)
			{
				if (line.First >= now)
					continue;

				// The relative tolerance of 1e-9 lets the last frame, whose time can round just
				// below the longest chain, treat finished lines as complete.
				if (line.Last <= now * (1 + 1e-9))
				{
					if (line.FullColor == null)
						line.FullColor = mixer.Mix(line.Parts.Select(part => part.Item3));
					AddGrowthPartToResult(line.FullColor.Value, line, 0.0, 1.0);
				}
				else
				{
					// Parts already started are sorted by start time, newest first. Walking them
					// adds each part's colour to a running mix, and the band from the next older
					// start time (or 0 after the oldest) up to currentLeft is emitted in that mix.
					// For starts 8 (red) and 2 (blue) this gives band 2 to 8 in red and band 0 to
					// 2 in red mixed with blue. Gaps of 1e-3 or less are not emitted alone but are
					// folded into the next band.
					var parts = line.Parts.Where(part => part.Item1 <= now)
						.Select(part => (part.Item1, part.Item3)).OrderByDescending(part => part.Item1).ToList();
					var sum = new FX64_RayColorMixer.Sum(mixer);
					double currentLeft = parts.Count > 0 ? parts[0].Item1 : 0;
					for (int i = 0; i < parts.Count; ++i)
					{
						sum.Add(parts[i].Item2);
						var left = i + 1 < parts.Count ? parts[i + 1].Item1 : 0;
						if (currentLeft - left > 1e-3 || i + 1 == parts.Count && currentLeft > left)
						{
							AddGrowthPartToResult(sum.Color, line, left, currentLeft);
							currentLeft = left;
						}
					}
				}
			}
			return result;

			// Groups coordinates by colour, so all bands of one colour end up in a single list.
			void AddGrowthPartToResult(Color c, GrowthLine line, double left, double right)
			{
				if (!result.TryGetValue(c, out var floatsOfOneColor))
					result.Add(c, floatsOfOneColor = new List<double>());

				floatsOfOneColor.AddRange(GetCoordinatesOfPart(line, left, right));
				
			}
		}

		/// <summary>
		/// Cuts every ray into pieces that each fit one keyframe's time slice and files them under
		/// that keyframe, while an external stopper window can cancel the work.
		/// </summary>
		private bool CreateImpulsAnimationData(FX64_Beam argOriginalDataset, ref Dictionary<int, List<AnimationStepElement>> animationData)
		{
			FX64_LogLightSim.CreateAnimationData.Start();

			LightSimNotificationEvent("Creating Animation...");
			Process p1 = null;
			try
			{
				// The stopper gets the UI language and back colour style as arguments; if it
				// cannot be started, the work runs without a way to abort.
				p1 = Process.Start(new ProcessStartInfo(Path.Combine(FX64_Utility.SystemFolder, "CalculationStopper.exe"), (FX64_Utility.Language == "Deutsch" ? "de" : "en") + " " + FX64_Utility.BackColorStyleString) { UseShellExecute = false, RedirectStandardInput = true });
			}
			catch (Exception ex)
			{
				FX64_Utility.LogException(ex, "CreateImpulsAnimationData");
				p1 = null;
			}
			// Calculate the required travel time

			double travelTime = argOriginalDataset.Rays.Max(r => r.SubRays.Sum(sr => (sr.SurroundingMediumRefractiveIndex != 0) ? sr.Length / sr.SurroundingMediumRefractiveIndex : 0));
			// The slice per keyframe is that longest total divided by the frame count.
			travelTime /= AnimationSettings.FrameCount;

			double lengthToTravel = 0;
			double deltaOld = 0;
			double delta = 0;
			double[] StartVertex;
			double[] EndVertex;

			// Iterate over all rays to calculate the keyframes
			var i = 0;
			foreach (FX64_LightRay ray in argOriginalDataset.Rays)
			{
				if (i % 50 == 0)
					LightSimProgressEvent("Creating Animation - ", i, argOriginalDataset.Rays.Count);

				++i;
				// Closing the stopper ends the run with false and leaves animationData partly
				// filled.
				if (p1 != null && p1.HasExited)
				{
					FX64_LogLightSim.LightSimNotificationEvent.Start();
					LightSimNotificationEvent("Aborted");
					FX64_LogLightSim.LightSimNotificationEvent.Stop();
					return false;
				}

				// Root rays start at -1 so their first piece from the slicing loop lands in
				// keyframe 0. A child ray resumes its parent's keyframe with the slice time still
				// free: with a slice of 10 and a branch time of 23 it continues in keyframe 2 with
				// 7 left.
				int keyframe = -1;
				deltaOld = 0;
				delta = 0;
				double parentTime = 0;
				if (ray.ParentRay != null) // ist ein subRay
				{
					RecurseParentRays(ref parentTime, ray);
					keyframe = (int)Math.Floor(parentTime / travelTime);
					deltaOld = travelTime - (parentTime % travelTime);

				}

				// Loop through all subrays in this parent ray
				foreach (FX64_SubRay subray in ray.SubRays)
				{
					lengthToTravel = FX64_Math.PointDistance(subray.StartVertex, subray.EndVertex) * subray.SurroundingMediumRefractiveIndex;
					FX64_Math.SetVectorLength(subray.Direction, travelTime / subray.SurroundingMediumRefractiveIndex);

					delta = 0;

					// Time left in the current keyframe is filled first: a longer sub-ray gives up
					// a leading piece of that length, a shorter one fits whole and only reduces
					// the time left before the next sub-ray. In these leftover pieces a child
					// ray's piece with colour id 0 is not recorded.
					if (deltaOld > 0)
					{
						StartVertex = subray.StartVertex;
						if (lengthToTravel > deltaOld)
						{
							EndVertex = FX64_Math.TranslatePoint(StartVertex, FX64_Math.SetVectorLength(subray.Direction, deltaOld / subray.SurroundingMediumRefractiveIndex));
							if ((ray.ParentRay == null) || (subray.SubRayColorID != 0))
							{
								if (!animationData.ContainsKey(keyframe))
									animationData.Add(keyframe, new List<AnimationStepElement>());
								animationData[keyframe].Add(new AnimationStepElement(subray.SubRayColorID, StartVertex, EndVertex));
							}
							delta += deltaOld;
							deltaOld = 0;
						}
						else
						{
							EndVertex = subray.EndVertex;

							if ((ray.ParentRay == null) || (subray.SubRayColorID != 0))
							{
								if (!animationData.ContainsKey(keyframe))
									animationData.Add(keyframe, new List<AnimationStepElement>());
								animationData[keyframe].Add(new AnimationStepElement(subray.SubRayColorID, StartVertex, EndVertex));
							}
							deltaOld -= FX64_Math.PointDistance(StartVertex, EndVertex) * subray.SurroundingMediumRefractiveIndex;
							continue;
						}
					}
					else
						EndVertex = subray.StartVertex;

					// Each pass puts one full slice into the next keyframe; the remainder, if any,
					// goes into one more keyframe and the slice time it leaves unused carries
					// over. E.g. a slice of 10 and an optical length of 25 starting fresh give
					// pieces of 10, 10 and 5 in three keyframes, with 5 carried to the next
					// sub-ray.
					while (delta + travelTime < lengthToTravel) // Trennstück
					{
						++keyframe;
						StartVertex = EndVertex;
						EndVertex = FX64_Math.TranslatePoint(StartVertex, FX64_Math.SetVectorLength(subray.Direction, travelTime / subray.SurroundingMediumRefractiveIndex));
						if (!animationData.ContainsKey(keyframe))
							animationData.Add(keyframe, new List<AnimationStepElement>());
						animationData[keyframe].Add(new AnimationStepElement(subray.SubRayColorID, StartVertex, EndVertex));
						delta += travelTime;
					}

					if (lengthToTravel - delta == 0)
						deltaOld = 0;
					else
					{
						++keyframe;
						StartVertex = EndVertex;
						EndVertex = subray.EndVertex;
						if (!animationData.ContainsKey(keyframe))
							animationData.Add(keyframe, new List<AnimationStepElement>());
						animationData[keyframe].Add(new AnimationStepElement(subray.SubRayColorID, StartVertex, EndVertex));
						deltaOld = travelTime - (FX64_Math.PointDistance(StartVertex, EndVertex) * subray.SurroundingMediumRefractiveIndex);
					}
				}

			}

			FX64_LogLightSim.CreateAnimationData.Stop();

			// A stopper still running is closed; a failure to kill it is only logged.
			if (p1 != null && !p1.HasExited)
			{
				try
				{
					p1.Kill();
				}
				catch (Exception ex)
				{
					FX64_Utility.LogException(ex, "CreateImpulsAnimationData");
				}
				p1 = null;
			}
			return true;
		}

		/// <summary>
		/// Adds the distance times refractive index of the parent's sub-rays before the one at
		/// ParentSubRayIndex, where this ray branched off, then does the same for the parent up the
		/// chain. E.g. parent sub-rays of 4 and 6 with index 1 add 4; index 2 adds 10.
		/// </summary>
		private void RecurseParentRays(ref double parentTime, FX64_LightRay ray)
		{
			FX64_LogLightSim.RecurseParentRays.Start();
			for (int i = 0; i < ray.ParentSubRayIndex; i++)
			{
				parentTime += FX64_Math.PointDistance(ray.ParentRay.SubRays[i].StartVertex, ray.ParentRay.SubRays[i].EndVertex) * ray.ParentRay.SubRays[i].SurroundingMediumRefractiveIndex;
			}

			if (ray.ParentRay.ParentRay != null)
				RecurseParentRays(ref parentTime, ray.ParentRay);

			FX64_LogLightSim.RecurseParentRays.Stop();
		}

		/// <summary>
		/// Replaces any earlier animation graphics with a fresh non-transacting data set
		/// collection, client graphics and line node 1, kept in fields for AnimationLineSet. Each
		/// step has its own try, so a failed delete still lets the new ones be created; a failure
		/// during creation is only logged.
		/// </summary>
		internal void InitializeAnimationClientGraphics()
		{
			try
			{
				foreach (GraphicsDataSets set in oAsm.GraphicsDataSetsCollection.OfType<GraphicsDataSets>().Where(set => set.ClientId.Contains("FX64_LambdaSpectAnimation")))
				{
					set.Delete();
				}
			}
			catch (Exception ex)
			{
				FX64_Utility.LogException(ex, "InitializeAnimationClientGraphics");
			}

			try
			{
				foreach (ClientGraphics gfx in oAsm.ComponentDefinition.ClientGraphicsCollection.OfType<ClientGraphics>().Where(gfx => gfx.ClientId.Contains("FX64_LambdaSpectAnimation")))
				{
					gfx.Delete();
				}
			}
			catch (Exception ex)
			{
				FX64_Utility.LogException(ex, "InitializeAnimationClientGraphics");
			}

			try
			{
				oDataSets = oAsm.GraphicsDataSetsCollection.AddNonTransacting("FX64_LambdaSpectAnimation");
				oClientGraphics = oAsm.ComponentDefinition.ClientGraphicsCollection.AddNonTransacting("FX64_LambdaSpectAnimation");
				oLineNode = oClientGraphics.AddNode(1);

				FX64_Utility.InvApp.ActiveView.Update();
			}
			catch (Exception)
			{
				FX64_Utility.Log("Exception in InitializeAnimationClientGraphics");
			}
		}

		/// <summary>
		/// Returns the cached line graphics for a colour, creating on first use a line in the
		/// animation node with its own empty coordinate set and a one-entry colour set; later calls
		/// with the same colour reuse it.
		/// </summary>
		private LineGraphics AnimationLineSet(Color color)
		{
			if (!ColorToLineSetMap.TryGetValue(color, out var lineGfx))
			{
				// Each data set takes the next free id of oDataSets (ids are unique across its
				// coordinate and colour sets).
				GraphicsCoordinateSet coordSet = oDataSets.CreateCoordinateSet(oDataSets.Count + 1);

				lineGfx = oLineNode.AddLineGraphics();
				lineGfx.CoordinateSet = coordSet;
				GraphicsColorSet colSet = oDataSets.CreateColorSet(oDataSets.Count + 1);
				colSet.Add(1, color.R, color.G, color.B);
				lineGfx.ColorSet = colSet;

				ColorToLineSetMap.Add(color, lineGfx);
			}
			return lineGfx;
		}
		#endregion
	}
}
