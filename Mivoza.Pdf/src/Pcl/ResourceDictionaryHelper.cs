using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Helpers on page resource dictionaries.
    /// </summary>
    internal static class ResourceDictionaryHelper
    {
        /// <summary>
        /// Makes sure the resources hold a /Properties dictionary, where marked-content property
        /// lists (optional content groups) are registered.
        /// </summary>
        internal static void CreatePropertyLists(PdfCosDictionary resources)
        {
            if (!(resources[PdfNames.Properties] is PdfCosDictionary))
            {
                resources[PdfNames.Properties] = new PdfCosDictionary();
            }
        }
    }
}
