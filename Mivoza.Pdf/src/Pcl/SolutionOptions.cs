/*
 * Flags over five single bits; valuesHeader (0x1F) sets all five.
 */
using System;

namespace Mivoza.Pdf.Pcl
{
	[Flags]
	internal enum SolutionOptions
	{
		optionsMap = 0,
		currentWrapper = 1,
		namesMap = 2,
		rootName = 4,
		nameInitialized = 8,
		childCategory = 0x10,
		valuesHeader = 0x1F
	}
}
