/*
 * Version strings kept as constants, two of them internal to the assembly.
 */
namespace Mivoza.Pdf.Pcl
{
    internal class LibraryVersion
    {
        private const string assemblyShortVersion = "8.4.0";
        internal const string currentWrapper = "8.4.0.19";
        internal const string namesMap = "8.4.0";
    }
}
