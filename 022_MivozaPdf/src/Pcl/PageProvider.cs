using System.Text;

using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Mac OS Roman encoding (/MacRomanEncoding). IncreaseEmulator is a shared instance.
    /// </summary>
    internal class PageProvider : PdfEncoding
    {
        private static readonly PageProvider shared = new PageProvider();

        internal PageProvider()
            : base("/MacRomanEncoding", CodePagesEncodingProvider.Instance.GetEncoding(10000))
        {
        }

        internal static PageProvider IncreaseEmulator
        {
            get
            {
                return shared;
            }
        }
    }
}
