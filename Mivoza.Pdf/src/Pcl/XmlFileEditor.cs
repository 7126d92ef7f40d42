/*
 * Three members with implicit values running from 0 through 2.
 */
namespace Mivoza.Pdf.Pcl
{
	internal enum XmlFileEditor
	{
		optionsMap,
		currentWrapper,
		namesMap
	}
}
