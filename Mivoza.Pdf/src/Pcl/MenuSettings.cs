/*
 * Internal int enum of six members, numbered 0 to 5.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum MenuSettings : int
	{
		optionsMap = 0,
		currentWrapper = 1,
		namesMap = 2,
		rootName = 3,
		nameInitialized = 4,
		childCategory = 5,
	}
}
