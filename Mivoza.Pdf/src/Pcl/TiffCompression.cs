namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Sequential from 1 to 8, then two larger explicit values; no member is 0.
	/// </summary>
	internal enum TiffCompression : int
	{
		optionsMap = 0x00000001,
		currentWrapper = 0x00000002,
		namesMap = 0x00000003,
		rootName = 0x00000004,
		nameInitialized = 0x00000005,
		childCategory = 0x00000006,
		valuesHeader = 0x00000007,
		reasonHeader = 0x00000008,
		rootOptions = 0x000080B2,
		currentName = 0x8005,
	}
}
