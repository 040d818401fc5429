/*
 * Holds records pairing a description and wavelength with a refractive index, and a wrapper whose
 * data property carries a list of them.
 */
using System.Collections.Generic;

namespace ralneDex
{
	class RefindexInputList
	{
		public List<RefindexInput> data {  get; set; }
	}

	class RefindexInput
	{
		public string Description { get; set; }
		public double Wavelength { get; set; }
		public double RefractiveIndex { get; set; }

		public RefindexInput()
		{

		}

		/// <summary>
		/// Omitting RefractiveIndex stores 0.
		/// </summary>
		public RefindexInput(string Description, double Wavelength, double RefractiveIndex = 0)
		{
			this.Description = Description;
			this.Wavelength = Wavelength;
			this.RefractiveIndex = RefractiveIndex;
		}
	}
}
