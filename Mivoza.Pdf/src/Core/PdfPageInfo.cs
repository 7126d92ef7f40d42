#region Using directives

using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
#endregion

namespace Mivoza.Pdf.Core
{

    /// <summary>
    /// Class representing attributes of the PDF page.
    /// </summary>
    public class PdfPageInfo
    {
        /// <summary>
        /// Kept in the range 0 to 359 whenever it is assigned through the Rotation setter.
        /// </summary>
        private int rotation;

        /// <summary>
        /// Gets or sets canonical rotation of the PDF page.
        /// </summary>
        /// <value></value>
        public int Rotation
        {
            get
            {
                return this.rotation;
            }

            internal set
            {
                this.rotation = value;
                // Adds or subtracts whole turns until the value is in range, so -90 becomes 270
                // and 450 becomes 90.
                while (this.rotation < 0)
                {
                    this.rotation += 360;
                }
                while (this.rotation >= 360)
                {
                    this.rotation -= 360;
                }
            }
        }

        /// <summary>
        /// Reads each page box that is present as an array. A box that is missing or not an array
        /// leaves its property null.
        /// </summary>
        internal PdfPageInfo(PdfCosDictionary pageDictionary)
        {
            PdfCosArray mediaBox = Pcl.PageCoordinateHelper.GetInheritedValue(pageDictionary, PdfNames.MediaBox) as PdfCosArray;
            if (mediaBox != null)
            {
                this.mediaBox = new PdfStandardRectangle(mediaBox);
            }

            var value = Pcl.PageCoordinateHelper.GetInheritedValue(pageDictionary, PdfNames.CropBox) as PdfCosArray;
            if (value != null)
            {
                cropBox = new PdfStandardRectangle(value);
            }

            value = Pcl.PageCoordinateHelper.GetInheritedValue(pageDictionary, PdfNames.ArtBox) as PdfCosArray;
            if (value != null)
            {
                this.artBox = new PdfStandardRectangle(value);
            }

            value = Pcl.PageCoordinateHelper.GetInheritedValue(pageDictionary, PdfNames.TrimBox) as PdfCosArray;
            if (value != null)
            {
                trimBox = new PdfStandardRectangle(value);
            }

            value = Pcl.PageCoordinateHelper.GetInheritedValue(pageDictionary, PdfNames.BleedBox) as PdfCosArray;
            if (value != null)
            {
                bleedBox = new PdfStandardRectangle(value);
            }

            // The cast drops any fractional part. Without a Rotate number, the rotation stays 0.
            var rotValue = Pcl.PageCoordinateHelper.GetInheritedValue(pageDictionary, PdfNames.Rotate) as PdfCosNumber;
            if (rotValue != null)
            {
                this.Rotation = (int)rotValue.Value;
            }
        }

        /// <summary>
        /// Gets requested size (bounding box) of the page.
        /// </summary>
        /// <value></value>
        public PdfStandardRectangle MediaBox
        {
            get
            {
                return this.mediaBox;
            }
        }
        private PdfStandardRectangle mediaBox;
        private PdfStandardRectangle cropBox;
        /// <summary>
        /// Gets maximum size of the page's visible region when the page is imposed.
        /// </summary>
        /// <value></value>
        public PdfStandardRectangle CropBox
        {
            get
            {
                return this.cropBox;
            }
        }

        /// <summary>
        /// Gets bounding box to which page's content should be clipped on the production devices.
        /// </summary>
        /// <value></value>
        public PdfStandardRectangle ArtBox
        {
            get
            {
                return this.artBox;
            }
        }
        private PdfStandardRectangle artBox;

        /// <summary>
        /// Gets bounding box to which page's content should be clipped for production devices that support imposition of output pages on sheets.
        /// </summary>
        /// <value></value>
        public PdfStandardRectangle TrimBox
        {
            get
            {
                return this.trimBox;
            }
        }
        private PdfStandardRectangle trimBox;

        /// <summary>
        /// Gets clipping box to which page's content should be clipped on output device for the purpose of production.
        /// </summary>
        /// <value></value>
        public PdfStandardRectangle BleedBox
        {
            get
            {
                return this.bleedBox;
            }
        }
        private PdfStandardRectangle bleedBox;

        public double Width
        {
            get
            {
                var angle = Math.Abs(this.Rotation);
                // The crop box is used when present. Otherwise the media box is used.
                var rect = this.CropBox ?? this.MediaBox;

                // For 90 and 270, width and height swap, so a 612 x 792 box rotated 90 reports a
                // width of 792. Any angle other than 0 or 180 also takes the swapped branch.
                switch (angle)
                {
                    case 0:
                    case 180:
                        return rect.Width;
                    case 90:
                    case 270:
                    default:
                        return rect.Height;
                }
            }
        }

        public double Height
        {
            get
            {
                var angle = Math.Abs(this.Rotation);
                var rect = this.CropBox ?? this.MediaBox;

                // This mirrors Width: only 0 and 180 keep the box height, and every other angle
                // returns the box width.
                switch (angle)
                {
                    case 0:
                    case 180:
                        return rect.Height;
                    case 90:
                    case 270:
                    default:
                        return rect.Width;
                }
            }
        }
    }
}
