/*
 * Internal enum of two members, numbered 0 and 1.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum DiskTable
	{
		optionsMap,
		currentWrapper,
	}
}
