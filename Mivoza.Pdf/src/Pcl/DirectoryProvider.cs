/*
 * Internal flag set of int values combinable with bitwise OR; no member is 0.
 */
using System;

namespace Mivoza.Pdf.Pcl
{
	[Flags]
	internal enum DirectoryProvider : int
	{
		optionsMap = 0x00000001,
		currentWrapper = 0x00000002,
		namesMap = 0x00000004,
		rootName = 0x00004000,
		nameInitialized = 0x00008000,
		childCategory = 0x00010000,
		/// <summary>
		/// valuesHeader and captionHeader share 0x02000000, so they are one bit and cannot be told
		/// apart once set.
		/// </summary>
		valuesHeader = 0x02000000,
		reasonHeader = 0x00001000,
		rootOptions = 0x00002000,
		currentName = 0x00100000,
		syncObjectEnabled = 0x00400000,
		versionToken = 0x00800000,
		log = 0x01000000,
		captionHeader = 0x02000000,
		dataCollection = 0x00020000,
		logLength = 0x00040000,
		currentVersion = 0x00080000,
		captionPosition = 0x00200000,
		nextNames = 0x04000000,
	}
}
