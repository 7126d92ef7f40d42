using System;
using System.IO;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// CCITT fax (Group 3 / Group 4) decoding of image data. Not available in this build: decoding
    /// fails with NotSupportedException.
    /// </summary>
    internal class CcittFaxDecoder
    {
        private readonly PdfCosDictionary parameters;

        internal CcittFaxDecoder(PdfCosDictionary parameters)
        {
            this.parameters = parameters;
        }

        internal void Decode(Stream input, PdfBlockStream output)
        {
            throw new NotSupportedException("CCITT fax image data cannot be decoded.");
        }

        /// <summary>
        /// Resets the decoder before the next strip; there is no decoder state in this build.
        /// </summary>
        internal void Reset()
        {
        }
    }
}
