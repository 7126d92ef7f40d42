namespace Mivoza.Pdf.Portfolios
{
	/// <summary>
	/// Specifies the attribute definition type for a portfolio attribute.
	/// </summary>
	public enum PdfPortfolioAttributeDefinitionType
	{
		/// <summary>
		/// No type.
		/// </summary>
		NoType = -2,

		/// <summary>
		/// Unknown
		/// </summary>
		Unknown = -1,

		/// <summary>
		/// String
		/// </summary>
		String,

		/// <summary>
		/// Date
		/// </summary>
		Date,

		/// <summary>
		/// Number
		/// </summary>
		Number,

		/// <summary>
		/// File name
		/// </summary>
		FileName,

		/// <summary>
		/// Description
		/// </summary>
		Description,

		/// <summary>
		/// Modification date
		/// </summary>
		ModDate,

		/// <summary>
		/// Creation date
		/// </summary>
		CreationDate,

		/// <summary>
		/// Size
		/// </summary>
		Size
	}
}
