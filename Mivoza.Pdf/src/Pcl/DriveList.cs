/*
 * Internal int enum of five members, numbered 0 to 4.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum DriveList : int
	{
		optionsMap = 0,
		currentWrapper,
		namesMap,
		rootName,
		nameInitialized,
	}
}
