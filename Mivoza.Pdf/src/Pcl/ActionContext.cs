/*
 * Internal int enum of four members, numbered 0 to 3 in order.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum ActionContext : int
	{
		optionsMap,
		currentWrapper,
		namesMap,
		rootName
	}
}
