/*
 * Values run 0 to 6; rootName (3) equals currentWrapper | namesMap.
 */
using System;

namespace Mivoza.Pdf.Pcl
{
	[Flags]
	internal enum StoreDesigner
	{
		optionsMap = 0,
		currentWrapper = 1,
		namesMap = 2,
		rootName = 3,
		nameInitialized = 4,
		childCategory = 5,
		valuesHeader = 6
	}
}
