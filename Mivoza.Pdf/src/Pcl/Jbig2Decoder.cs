using System;
using System.IO;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// JBIG2 decoding of image data. Not available in this build: decoding fails with
    /// NotSupportedException, which the filter chain turns into empty image data.
    /// </summary>
    internal class Jbig2Decoder
    {
        private readonly PdfCosDictionary parameters;

        internal Jbig2Decoder(PdfCosDictionary parameters)
        {
            this.parameters = parameters;
        }

        internal void Decode(Stream input, PdfBlockStream output)
        {
            throw new NotSupportedException("JBIG2 image data cannot be decoded.");
        }
    }
}
