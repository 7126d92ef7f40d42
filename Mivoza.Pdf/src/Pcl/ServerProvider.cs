/*
 * Six members with implicit values running from 0 through 5.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum ServerProvider
	{
		optionsMap,
		currentWrapper,
		namesMap,
		rootName,
		nameInitialized,
		childCategory
	}
}
