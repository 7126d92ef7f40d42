using System;

namespace Mivoza.Pdf.Redaction
{
	/// <summary>
	/// Specify the type of content to be redacted.
	/// </summary>
	[Flags]
	public enum PdfContentRedactType
	{
		/// <summary>
		/// Text.
		/// </summary>
		Text = 0x1,

		/// <summary>
		/// Image.
		/// </summary>
		Image = 0x2
	}
}
