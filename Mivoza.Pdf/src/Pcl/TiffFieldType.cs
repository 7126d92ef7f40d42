namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Numbering starts at 2, so default(TiffFieldType), which is 0, is no member.
	/// </summary>
	internal enum TiffFieldType : int
	{
		Ascii = 2,
		Short = 3,
		Long = 4,
		Rational = 5,
	}
}
