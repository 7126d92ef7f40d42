namespace Mivoza.Pdf.Pcl
{
	/// <summary>
	/// reasonHeader is set to 8, so no member has the value 7.
	/// </summary>
	internal enum TiffPhotometricInterpretation
	{
		optionsMap,
		currentWrapper,
		namesMap,
		rootName,
		nameInitialized,
		childCategory,
		valuesHeader,
		reasonHeader = 8
	}
}
