namespace Catalog
{
	/// <summary>
	/// This is the enumeration of the chemical symbols.
	/// </summary>
	public enum ChemicalSymbolEnum
	{
		/// <summary>
		/// The chemical symbol is unknown.
		/// </summary>
		Unknown,

		/// <summary>
		/// SF means "Silica(Flint)" glass.
		/// </summary>
		SF,

		/// <summary>
		/// LASF means "Lanthanum Silica(Flint)" glass.
		/// </summary>
		LASF,

		/// <summary>
		/// LAF means "Lanthanum (Heavy) Flint" glass.
		/// </summary>
		LAF,

		/// <summary>
		/// LAK means "Lanthanum Crown" glass.
		/// The LAK includes LaK, LAK and LASK.
		/// </summary>
		LAK,

		/// <summary>
		/// BASF means "Barium Silica(Flint)" glass.
		/// </summary>
		BASF,

		/// <summary>
		/// BAF means "Barium Flint" glass.
		/// </summary>
		BAF,

		/// <summary>
		/// BALF means "Barium Light Flint" glass.
		/// </summary>
		BALF,

		/// <summary>
		/// BAK means "Barium Crown" glass.
		/// The BAK includes BaK and BAK.
		/// </summary>
		BAK,

		/// <summary>
		/// SSK takes the implicit value 9. No member has an explicit value, so inserting, removing
		/// or reordering any member above shifts the numbers of every member after it. Any stored
		/// or compared integer values would then point at a different glass.
		/// </summary>
		SSK,

		SK,

		PSK,

		/// <summary>
		/// PK means "Pale Crown" glass.
		/// The PK includes PK and PCD.
		/// </summary>
		PK,

		/// <summary>
		/// BK means "Borosilicate Crown" glass.
		/// </summary>
		BK,

		/// <summary>
		/// K means "Crown" glass.
		/// </summary>
		K,

		/// <summary>
		/// KF means "Potash Flint" glass.
		/// </summary>
		KF,

		/// <summary>
		/// LLF means "Light Flint" glass
		/// The LLF includes LLF and LLFP.
		/// </summary>
		LLF,

		/// <summary>
		/// LF means "Light Flint" glass.
		/// </summary>
		LF,

		/// <summary>
		/// F means "Flint" glass.
		/// </summary>
		F,

		/// <summary>
		/// FK is the last member and takes the implicit value 19. A member added after it gets 20
		/// and leaves the existing values unchanged.
		/// </summary>
		FK
	}

	/// <summary>
	/// This is the enumeration of the glass types.
	/// The glass type name is set to this enumeration.
	/// </summary>
	public enum GlassTypeEnum
	{
		/// <summary>
		/// The glass type is unknown.
		/// </summary>
		Unknown,

		/// <summary>
		/// The glass is "N glass" containing Ta2O5(t-1.5%)
		/// or "P glass" containing Ta2O5(t-3.0%).
		/// </summary>
		NGlassOrPGlass,

		/// <summary>
		/// The glass is "Lead-Containing glass".
		/// </summary>
		LeadContainingGlass,

		/// <summary>
		/// The glass is "N glass" containing Ta2O5(t-1.5%)
		/// or "Internal Code F glass" which is a replacement for a lead-containing flint glass.
		/// </summary>
		NGlassOrLeadContainingGlass,

		/// <summary>
		/// The glass is "CaF2 glass" or "Quartz glass".
		/// </summary>
		CaF2OrQuartzGlass
	}
}
