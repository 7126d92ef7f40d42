/*
 * Internal int enum of two members, 0 and 1.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum MenuItemSet : int
	{
		optionsMap = 0,
		currentWrapper = 1,
	}
}
