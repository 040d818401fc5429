using System;
using System.Collections.Generic;

namespace RayTracerData
{
	/// <summary>
	/// Difraction pattern detector encompassing a number of <see cref="DetectorEntity"/> entries,
	/// each of them recording an incident/emitted <see cref="DifRay"/> tuple.
	/// Entries can be selected or deselected by condition functions.
	/// </summary>
	public class DifDetector
	{
		List<DetectorEntity> detectorEntities;
		int id;
		int physicalObjectId;

		/// <summary>
		/// Global identifier of this <see cref="DifDetector"/>. It is required that each and every ID is unique in a single simulation
		/// run.
		/// </summary>
		public int Id
		{
			get
			{
				return id;
			}
		}

		/// <summary>
		/// Identifier of a physical object, which monitors this detector. It may well happen that different physical objects
		/// match the same <see cref="DifDetector" />. 
		/// </summary>
		public int PhysicalObjectId
		{
			set
			{
				physicalObjectId = value;
			}
			
			get
			{
				return physicalObjectId;
			}
		}

		/// <summary>
		/// Gives <see cref="DetectorEntity"/>-s belonging to this detector
		/// </summary>
		public List<DetectorEntity> DetectorEntities
		{
			get
			{
				return detectorEntities;
			}
		}


		/// <summary>
		/// Default constructor, which creates an empty detector with unset identifiers
		/// </summary>
		public DifDetector()
		{
			detectorEntities = new List<DetectorEntity>();
			id = -1;
			physicalObjectId = -1;
		}


		/// <summary>
		/// Initializes the detector to the given ID
		/// </summary>
		/// <param name="_id"><see cref="DifDetector.Id"/></param>
		public void Initialize(int _id)
		{
			id = _id;
		}

		/// <summary>
		/// Checks if the detector is valid, or in other words if it's <see cref="Id"/> and <see cref="PhysicalObjectId"/>
		/// were set.
		/// </summary>
		/// <returns></returns>
		public bool IsValid()
		{
			return ( id >= 0 && physicalObjectId >= 0 );
		}


		/// <summary>
		/// Stores an incident - emitted ray tuple as a new detector entity
		/// </summary>
		/// <param name="incidentRay"><see cref="DifRay"/> before propagation</param>
		/// <param name="emittedRay">Emitted <see cref="DifRay"/> after propagation through a physical object</param>
		public void AddRayPair(DifRay incidentRay, DifRay emittedRay)
		{
			// Only the direction of the incident ray is kept; the emitted ray is stored as given,
			// so later changes to it also reach the entity.
			DetectorEntity dEntity = new DetectorEntity();
			dEntity.EmittedRay = emittedRay;
			dEntity.IncidentDirection = incidentRay.Direction;
			// New entries start selected, so SelectIf has no visible effect on them until
			// something deselects them.
			dEntity.Selected = true;

			detectorEntities.Add(dEntity);
		}


		/// <summary>
		/// Selects all pairs for which the condition is true, leaves others in their initial state
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="value"></param>
		public void SelectIf(Func<int, double, bool> condition, double value = 0.0)
		{
			// The condition gets the entry index and the threshold, which matches the signatures
			// of the forwarding methods below, e.g. SelectIf(det.IsXGreater, 2.0).
			for (int i = 0; i < detectorEntities.Count; i++)
				detectorEntities[i].SelectIf(condition(i, value));
		}

		/// <summary>
		/// Selects all pairs by the condition, and deselects those for which conditions are false
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="value"></param>
		public void SelectOnlyIf(Func<int, double, bool> condition, double value = 0.0)
		{
			for (int i = 0; i < detectorEntities.Count; i++)
			{
				// Unlike SelectIf, every entry is rewritten here, so a false condition clears an
				// earlier selection.
				detectorEntities[i].SelectOnlyIf(condition(i, value));
			}

		}

		/// <summary>
		/// Deselects all pairs for which the condition is true, leaves others in their initial state
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="value"></param>
		public void DeselectIf(Func<int, double, bool> condition, double value = 0.0)
		{
			for (int i = 0; i < detectorEntities.Count; i++)
				detectorEntities[i].DeselectIf(condition(i, value));
		}

		/// <summary>
		/// Assigns the given ID if none has been set yet and returns the resulting ID,
		/// or -1 in case neither the current nor the given ID is set.
		/// </summary>
		/// <param name="_id"></param>
		/// <returns></returns>
		public int AddReference(int _id = -1)
		{
			// A negative ID means unset, so both the current and the given ID must be checked
			// before one is adopted.
			if (id < 0 && _id < 0)
				return -1;
			else if (id < 0)
			{
				// The first caller with a valid ID claims the detector; later calls with other IDs
				// leave it unchanged and get the existing ID back.
				id = _id;
				return id;
			}
			else
				return id;
		}

		/// <summary>
		/// Resets the ID if it matches the given one and returns the resulting ID
		/// </summary>
		/// <param name="_id"></param>
		/// <returns></returns>
		public int RemoveReference(int _id)
		{
			// Only the matching ID resets the detector; any other value leaves the ID as it is,
			// and the caller sees the unchanged ID returned.
			if (id == _id)
				id = -1;
			return id;
		}
		
		

		#region Selection function forwarding
		public bool IsXGreater(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsXGreater(x);
		}
		public bool IsXLower(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsXLower(x);
		}
		public bool IsYGreater(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsYGreater(x);
		}
		public bool IsYLower(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsYLower(x);
		}
		public bool IsZGreater(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsZGreater(x);
		}
		public bool IsZLower(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsZLower(x);
		}
		public bool IsAGreater(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsAGreater(x);
		}
		public bool IsALower(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsALower(x);
		}
		public bool IsBGreater(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsBGreater(x);
		}
		public bool IsBLower(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsBLower(x);
		}
		public bool IsCGreater(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsCGreater(x);
		}
		public bool IsCLower(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsCLower(x);
		}
		public bool IsJacobianGreater(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsJacobianGreater(x);
		}
		public bool IsJacobianLower(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsJacobianLower(x);
		}
		public bool IsFluxGreater(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsFluxGreater(x);
		}
		public bool IsFluxLower(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsFluxLower(x);
		}
		public bool IsWavelengthGreater(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsWavelengthGreater(x);
		}
		public bool IsWavelengthLower(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsWavelengthLower(x);
		}
		/// <summary>
		/// The double threshold is truncated to an int identifier here and in the next three
		/// methods, so 2.9 is treated as 2.
		/// </summary>
		public bool IsPropagated(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsPropagated((int)x);
		}
		public bool IsInMedium(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsInMedium((int)x);
		}
		public bool ComesFromObject(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].ComesFromObject((int)x);
		}
		public bool ComesFromSource(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].ComesFromSource((int)x);
		}
		/// <summary>
		/// The threshold is ignored; the signature only has to fit the condition delegate.
		/// </summary>
		public bool IsAlive(int dEntityPos, double x)
		{
			return detectorEntities[dEntityPos].IsAlive();
		}
		public bool IsEvery(int dEntityPos, double x)
		{
			// Selects every x-th entry by index, e.g. x = 3 gives 0, 3, 6. An x below 1 truncates
			// to 0 and the modulo throws DivideByZeroException.
			return (dEntityPos % (int)x == 0);
		}
		#endregion
	}
}
