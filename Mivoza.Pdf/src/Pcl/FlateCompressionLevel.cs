namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// Several names share a value (0, 1, 6 and 9), so ToString returns only one name for each
	/// shared value.
	/// </summary>
	internal enum FlateCompressionLevel
	{
		optionsMap = 0,
		currentWrapper = 0,
		namesMap = 1,
		rootName = 1,
		nameInitialized = 2,
		childCategory = 3,
		valuesHeader = 4,
		reasonHeader = 5,
		rootOptions = 6,
		currentName = 6,
		syncObjectEnabled = 7,
		versionToken = 8,
		log = 9,
		captionHeader = 9
	}
}
