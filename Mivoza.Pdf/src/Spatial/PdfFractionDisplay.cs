namespace Mivoza.Pdf.Spatial
{
	/// <summary>
	/// Specifies fraction display.
	/// </summary>
	public enum PdfFractionDisplay
	{
		/// <summary>
		/// Show fractions with decimal extension.
		/// </summary>
		Decimal,

		/// <summary>
		/// Show fractions as fractions, if possible.
		/// </summary>
		Fraction,

		/// <summary>
		/// Round fractions.
		/// </summary>
		Round,

		/// <summary>
		/// Truncate fractions.
		/// </summary>
		Truncate
	}
}
