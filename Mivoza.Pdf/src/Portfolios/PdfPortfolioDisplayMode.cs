namespace Mivoza.Pdf.Portfolios
{
	/// <summary>
	/// Specifies the PDF portfolio display mode.
	/// </summary>
	public enum PdfPortfolioDisplayMode
	{
		/// <summary>
		/// Details view.
		/// </summary>
		Details,

		/// <summary>
		/// Tile view.
		/// </summary>
		Tile,

		/// <summary>
		/// Hide the document collection.
		/// </summary>
		Hidden
	}
}
