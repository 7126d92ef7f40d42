/*
 * Declares static character tables as fields of a partial class; no code here assigns them, so
 * each field stays null until something sets it.
 */
namespace Mivoza.Pdf.Pcl
{
    internal partial class SaslPrepTables
    {
        /// <summary>
        /// As a jagged array, each entry of this table is its own char array, and entries may
        /// differ in length, unlike flat fields such as MappedToNothing.
        /// </summary>
        internal static char[][] Unassigned;
        internal static char[] MappedToNothing;
        internal static char[] namesMap;
        /// <summary>
        /// This field and childCategory hold strings rather than single characters.
        /// </summary>
        internal static string[] rootName;
        internal static char[] nameInitialized;
        internal static string[] childCategory;
        internal static char[] valuesHeader;
        internal static char[] NonAsciiSpaces;
        internal static char[][] AsciiControls;
        internal static char[][] NonAsciiControls;
        internal static char[][] PrivateUse;
        internal static char[][] NonCharacters;
        internal static char[][] Surrogates;
        internal static char[][] NotPlainText;
        internal static char[][] NotCanonical;
        internal static char[][] DisplayProperties;
        internal static char[][] RightToLeft;
        internal static char[][] LeftToRight;
    }
}
