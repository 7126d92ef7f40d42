/*
 * Five members with implicit values running from 0 through 4.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum StubStack
	{
		optionsMap,
		currentWrapper,
		namesMap,
		rootName,
		nameInitialized
	}
}
