/*
 * Ten shared static lookup tables mapping strings to ints, with no instance state.
 */
using System.Collections.Generic;

namespace Mivoza.Pdf.Pcl
{
	internal class PostScriptOperatorTables
	{
		/// <summary>
		/// None of these fields has an initializer, so each stays null until assigned, and a lookup
		/// before then throws NullReferenceException.
		/// </summary>
		internal static Dictionary<string, int> currentName;

		internal static Dictionary<string, int> syncObjectCollection;

		internal static Dictionary<string, int> operatorCodes;

		internal static Dictionary<string, int> windowAndnamesMap;

		internal static Dictionary<string, int> colorTokenAndnamesMap;

		internal static Dictionary<string, int> nodeAndnamesMap;

		internal static Dictionary<string, int> queryPositionAndnamesMap;

		internal static Dictionary<string, int> lockIDAndnamesMap;

		internal static Dictionary<string, int> wrapperInitializedAndnamesMap;

		internal static Dictionary<string, int> logEnabledAndnamesMap;
	}
}
