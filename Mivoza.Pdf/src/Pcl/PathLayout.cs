/*
 * Values run from -1 through 6, so currentWrapper is 0.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum PathLayout
	{
		optionsMap = -1,
		currentWrapper,
		namesMap,
		rootName,
		nameInitialized,
		childCategory,
		valuesHeader,
		reasonHeader
	}
}
