/*
 * Pairs image bytes with their ImageType; SupplierModel uses it for the logo and the stamp.
 */
using Velsara.Pdf.Constants;

namespace Velsara.Pdf.Model
{
    public class ImageSupport
    {
        public byte[] ImageBytes { get; set; }

        public ImageType ImageType { get; set; }
    }
}
