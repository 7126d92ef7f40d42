/*
 * Decodes a DCT stream into a PdfStream through JpegDecoder. It first works out from the decode
 * parameters whether the colour space is CMYK, and hands that flag to SetInvertCmyk.
 */
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
	internal class DctDecoder
	{
		private PdfCosDictionary parameters;
		private bool isCmyk;
		private bool alternateMode;

		internal DctDecoder(PdfCosDictionary decodeParameters)
		{
			parameters = decodeParameters;

			if (parameters != null)
			{
				parameters.GetStringValue("/ColorSpace", "");
			    isCmyk = IsCmykColorSpace(parameters);
			}
		}

		internal bool AlternateMode
		{
			get { return alternateMode; }
			set { alternateMode = value; }
		}

		/// <summary>
		/// A name counts as CMYK when it is /DeviceCMYK or /CMYK. An array counts only when it
		/// starts with /ICCBased and its second element is a stream with N equal to 4. Every other
		/// form, and null parameters, leave the flag false.
		/// </summary>
		private bool IsCmykColorSpace(PdfCosDictionary dictionary)
		{
			var isCMYK = false;

			var colorSpaceName = dictionary[PdfNames.ColorSpace] as PdfCosName;

			if (colorSpaceName != null)
			{
				isCMYK = colorSpaceName.Value == "/DeviceCMYK" ||
						 colorSpaceName.Value == "/CMYK";
			}
			else
			{

				var colorSpaceArray = dictionary[PdfNames.ColorSpace] as PdfCosArray;

				if (colorSpaceArray != null && colorSpaceArray.Length > 0)
				{
					colorSpaceName = colorSpaceArray[0] as PdfCosName;

					if (colorSpaceName != null)
					{
						if (colorSpaceName.Value == "/ICCBased")
						{
							var stream = colorSpaceArray[1] as PdfCosStream;

							if (stream != null)
							{
								isCMYK = stream.GetIntValue(PdfNames.N, 0) == 4;
							}
						}
					}
				}
			}

			return isCMYK;
		}

		/// <summary>
		/// invertAdobeCmyk reaches the decoder separately from the CMYK flag.
		/// </summary>
		internal void Decode(Stream input, PdfStream output, bool invertAdobeCmyk)
		{

			var jpegDecoder = new JpegDecoder(input);
			jpegDecoder.SetInvertCmyk(isCmyk);
			jpegDecoder.Decode(output, invertAdobeCmyk);

		}
	}
}
