/*
 * Internal flag enum with a single member at bit value 1.
 */
using System;

namespace Mivoza.Pdf.Pcl
{
	[Flags]
	internal enum LineType : int
	{
		optionsMap = 0x00000001,
	}
}
