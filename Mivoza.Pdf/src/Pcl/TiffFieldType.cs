namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Numbering starts at 2, so default(TiffFieldType), which is 0, is no member.
	/// </summary>
	internal enum TiffFieldType : int
	{
		optionsMap = 2,
		currentWrapper = 3,
		namesMap = 4,
		rootName = 5,
	}
}
