/*
 * Flags over six single bits; reasonHeader (0x3F) sets all six together.
 */
using System;

namespace Mivoza.Pdf.Pcl
{
	[Flags]
	internal enum OptionsSite
	{
		optionsMap = 0,
		currentWrapper = 1,
		namesMap = 2,
		rootName = 4,
		nameInitialized = 8,
		childCategory = 0x10,
		valuesHeader = 0x20,
		reasonHeader = 0x3F
	}
}
