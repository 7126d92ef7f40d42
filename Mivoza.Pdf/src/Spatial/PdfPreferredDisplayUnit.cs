namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// Specifies the preferred display unit.
	/// </summary>
	public enum PdfPreferredDisplayUnit
	{
		/// <summary>
		/// Metre.
		/// </summary>
		Metre = 1,

		/// <summary>
		/// Kilometre.
		/// </summary>
		Kilometre,

		/// <summary>
		/// Foot.
		/// </summary>
		Foot,

		/// <summary>
		/// US foot.
		/// </summary>
		USFoot,

		/// <summary>
		/// Mile.
		/// </summary>
		Mile,

		/// <summary>
		/// Nautical mile.
		/// </summary>
		NauticalMile,

		/// <summary>
		/// Square metre.
		/// </summary>
		SquareMetre = 101,

		/// <summary>
		/// Hectare.
		/// </summary>
		Hectare,

		/// <summary>
		/// Square kilometre.
		/// </summary>
		SquareKilometre,

		/// <summary>
		/// Square US foot.
		/// </summary>
		SquareUSFoot,

		/// <summary>
		/// Acre.
		/// </summary>
		Acre,

		/// <summary>
		/// Square mile.
		/// </summary>
		SquareMile,

		/// <summary>
		/// Degree.
		/// </summary>
		Degree = 201,

		/// <summary>
		/// Grad.
		/// </summary>
		Grad
	}
}
