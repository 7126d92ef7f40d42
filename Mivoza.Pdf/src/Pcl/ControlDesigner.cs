/*
 * Static class holding only int constants.
 */
namespace Mivoza.Pdf.Pcl
{
	internal static class ControlDesigner
	{
		/// <summary>
		/// (1 &lt;&lt; 4) - 1 = 15, the same as currentWrapper; rootOptions is 1 &lt;&lt; 14 =
		/// 16384 and currentName is 1 &lt;&lt; 10 = 1024.
		/// </summary>
		internal const int optionsMap = (1 << 4) - 1;
		internal const int currentWrapper = (1 << 4) - 1;
		internal const int namesMap = 0;
		internal const int rootName = 1;
		internal const int nameInitialized = 2;
		internal const int childCategory = -2;
		internal const int valuesHeader = -3;
		internal const int reasonHeader = -5;
		internal const int rootOptions = 1 << 14;
		internal const int currentName = 1 << 10;
	}
}
