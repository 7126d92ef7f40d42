/*
 * Internal int enum of four members, numbered 0 to 3.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum DeploymentAttribute : int
	{
		optionsMap,
		currentWrapper,
		namesMap,
		rootName,
	}
}
