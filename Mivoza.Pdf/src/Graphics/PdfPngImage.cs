using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;
using System.IO;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents image containing image data from single png image.
	/// </summary>
    public class PdfPngImage : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the PdfPngImage class with the specified image stream. 
        /// </summary>
        /// <param name="stream">Image stream.</param>
        public PdfPngImage(Stream stream)
        {
            LoadImage(stream);
        }

        private void LoadImage(Stream stream)
        {
            // The decoder result becomes FormatFile before the name and color space are derived
            // from it.
            PngDecoder decoder = new PngDecoder();
            decoder.ReadImage(stream);
            this.CosStream = decoder.ToPdfImage();

            // A GUID in "N" format is 32 hex digits with no dashes; upper-casing gives each image
            // a distinct name, for example "/Image_" followed by those 32 characters.
            string s = Guid.NewGuid().ToString("N").ToUpper();
            var imageName = "/Image_" + s;
            this.CosStream[PdfNames.Name] = new PdfCosName(imageName);
            // The color space must be read after FormatFile is assigned, because it comes from
            // that dictionary's /ColorSpace entry.
            this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(this.CosStream[PdfNames.ColorSpace]);
        }

        /// <summary>
        /// Gets width in pixels.
        /// </summary>
        public override int Width
        {
            get
            {
                return this.CosStream.GetIntValue("/Width", 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Width", "Width cannot be less than or equal to zero.");
                }

                this.CosStream[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets height in pixels.
        /// </summary>
        public override int Height
        {
            get
            {
                return this.CosStream.GetIntValue("/Height", 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Height", "Height cannot be less than or equal to zero.");
                }

                this.CosStream[PdfNames.Height] = new PdfCosNumber(value);
            }
        }
    }
}
