using System.Text;

using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Mac OS Roman encoding (/MacRomanEncoding). Instance is a shared instance.
    /// </summary>
    internal class MacRomanEncoding : PdfEncoding
    {
        private static readonly MacRomanEncoding shared = new MacRomanEncoding();

        internal MacRomanEncoding()
            : base("/MacRomanEncoding", CodePagesEncodingProvider.Instance.GetEncoding(10000))
        {
        }

        internal static MacRomanEncoding Instance
        {
            get
            {
                return shared;
            }
        }
    }
}
