/*
 * Gives an image XObject uniform transparency through its /SMask, either by building a new 8-bit
 * DeviceGray mask or by rewriting an existing one.
 */
namespace Mivoza.Pdf.Pcl
{
  using Mivoza.Pdf.Core;

  using Mivoza.Pdf.Core.Cos;
class SoftMaskHelper
	{
		internal static void ApplyConstantAlpha (PdfCosStream image, double alpha) {
			int width = image.GetIntValue ("/Width", 0);
			int height = image.GetIntValue ("/Height", 0);
			PdfCosStream softMask = image [PdfNames.SMask] as PdfCosStream;
			PdfBlockStream maskData;
			int i;
			// Without a mask, width*height bytes of round(255*alpha) are written, so alpha 0.5
			// gives 128; zero width or height yields an empty mask.
			if (softMask == null) {
				maskData = new PdfBlockStream ();
				for (i = 0; i < width * height; i++) {
					maskData.WriteByte (((byte)(255 * alpha + 0.5)));
				}

				softMask = new PdfCosStream ();
				softMask [PdfNames.Width] = new PdfCosNumber ((double)width);
				softMask [PdfNames.Height] = new PdfCosNumber ((double)height);
				softMask [PdfNames.BitsPerComponent] = new PdfCosNumber ((double)8);
				softMask [PdfNames.Filter] = PdfNames.FlateDecode;
				softMask [PdfNames.Subtype] = PdfNames.Image;
				softMask [PdfNames.ColorSpace] = PdfNames.DeviceGray;
				softMask.InternalStream = StreamFilters.FlateEncode (maskData);
				softMask [PdfNames.Length] = new PdfCosNumber ((double)softMask.Stream.Length);
				image [PdfNames.SMask] = softMask;
			} else {
				// An existing mask keeps its shape: bytes read as zero stay 0, all others become
				// the alpha byte, and the data is then Flate-encoded again.
				PdfStream decodedMask = softMask.DecodedStream;
				byte alphaByte = ((byte)(255 * alpha + 0.5));
				for (int j = 0; j < decodedMask.Length; j++) {
					if (decodedMask.Peek () != 0) {
						decodedMask.WriteByte (alphaByte);
					} else {
						decodedMask.WriteByte ((byte)0);
					}
				}

				softMask.InternalStream = StreamFilters.FlateEncode (decodedMask);
				softMask [PdfNames.Length] = new PdfCosNumber ((double)softMask.Stream.Length);

			}

		}
	}
}
