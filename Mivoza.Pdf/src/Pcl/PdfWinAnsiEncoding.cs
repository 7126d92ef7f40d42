using System.Text;

using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// WinAnsi (Windows-1252) encoding, also used for the standard encoding and for the bytes of
    /// PDF syntax. Instance is a shared instance that is not changed.
    /// </summary>
    internal class PdfWinAnsiEncoding : PdfEncoding
    {
        private static readonly PdfWinAnsiEncoding shared = new PdfWinAnsiEncoding();

        internal PdfWinAnsiEncoding()
            : base("/WinAnsiEncoding", CodePagesEncodingProvider.Instance.GetEncoding(1252))
        {
        }

        internal static PdfWinAnsiEncoding Instance
        {
            get
            {
                return shared;
            }
        }
    }
}
