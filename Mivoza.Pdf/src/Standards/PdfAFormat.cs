namespace Mivoza.Pdf.Standards
{
	/// <summary>
	/// Specifies the PDF/A format.
	/// </summary>
	public enum PdfAFormat
	{
		/// <summary>
		/// ISO28500-2 compliant documents based on PDF 1.4.
		/// </summary>
		PdfA1b = 0,

		/// <summary>
		/// Tagged documents based on PDF 1.7.
		/// </summary>
		PdfA2a = 1,

		/// <summary>
		/// Level B-conforming document based on PDF 1.7.
		/// </summary>
		PdfA2b = 2,

		/// <summary>
		/// Level U-conforming document based on PDF 1.7.
		/// </summary>
		PdfA2u = 3,

		/// <summary>
		/// Tagged document that can contain attachments of any PDF/A and any non-PDF/A version and format.
		/// </summary>
		PdfA3a = 4,

		/// <summary>
		/// Level B-conforming document that can contain attachments of any PDF/A and any non-PDF/A version and format.
		/// </summary>
		PdfA3b = 5,

		/// <summary>
		/// Level U-conforming document that can contain attachments of any PDF/A and any non-PDF/A version and format.
		/// </summary>
		PdfA3u = 6
	}
}
