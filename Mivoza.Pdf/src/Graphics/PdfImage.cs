using System;
using System.Collections.ObjectModel;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Spatial;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// The abstract class that contains common logic for all types of image masks.
    /// </summary>
    public abstract class PdfImageMask
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfImageMask"/> class.
        /// </summary>
        public PdfImageMask()
        {
        }

        /// <summary>
        /// Returns the object written under the image's Mask or SMask entry; it may be null, in
        /// which case no mask entry is written.
        /// </summary>
        internal abstract PdfCosObject GetMaskObject();
    }

    /// <summary>
    /// Color key mask.
    /// </summary>
    /// <remarks>
	/// Number of colors cannot exceeds 2 ^ ("number of bits per component" / "number of color components in current colorspace")
    /// </remarks>
    public class PdfColorMask : PdfImageMask
    {
        private PdfColor startColor;
        private PdfColor endColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfColorMask"/> class.
        /// </summary>
        public PdfColorMask()
        {
            // Both ends default to white, so a new mask covers only pure white pixels until the
            // range is changed.
            this.startColor = new PdfRgbColor(255, 255, 255);
            this.endColor = new PdfRgbColor(255, 255, 255);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfColorMask"/> class.
        /// </summary>
        public PdfColorMask(PdfColor startColor, PdfColor endColor)
        {
            this.startColor = startColor;
            this.endColor = endColor;
        }

        /// <summary>
        /// Gets or sets the start color of the masked color range.
        /// </summary>
        public PdfColor StartColor
        {
            get
            {
                return this.startColor;
            }

            set
            {
                this.startColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the end color of the masked color range.
        /// </summary>
        public PdfColor EndColor
        {
            get
            {
                return this.endColor;
            }

            set
            {
                this.endColor = value;
            }
        }

        internal override PdfCosObject GetMaskObject()
        {
            PdfCosArray maskCosArray = null;

            // If either colour is null the method returns null and the image gets no mask entry.
            if (this.startColor != null && this.endColor != null)
            {
                var startColorData = this.startColor.ComponentValues;
                var endColorData = this.endColor.ComponentValues;

                // RGB components are scaled to the 0..255 integer range and rounded to nearest,
                // for example 0.5 becomes (int)(127.5 + 0.5) = 128. Other colour spaces keep their
                // component values as they are.
                if (this.startColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
                {
                    startColorData = new double[] { (int)((startColorData[0] * 255d) + 0.5), (int)((startColorData[1] * 255d) + 0.5), (int)((startColorData[2] * 255d) + 0.5) };
                }

                if (this.endColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
                {
                    endColorData = new double[] { (int)((endColorData[0] * 255d) + 0.5), (int)((endColorData[1] * 255d) + 0.5), (int)((endColorData[2] * 255d) + 0.5) };
                }

                maskCosArray = new PdfCosArray();
                // The array holds pairs of min and max values per component, for example RGB gives
                // six numbers: rmin rmax gmin gmax bmin bmax. Extra components of the longer
                // colour are dropped.
                int maxIndex = Math.Min(startColorData.Length, endColorData.Length);
                for (int i = 0; i < maxIndex; i++)
                {
                    maskCosArray.Add(new PdfCosNumber(startColorData[i]));
                    maskCosArray.Add(new PdfCosNumber(endColorData[i]));
                }
            }

            return maskCosArray;
        }
    }

    /// <summary>
    /// Represents the stencil image mask.
    /// </summary>
    public class PdfStencilMask : PdfImageMask
    {
        /// <summary>
        /// Pdf mask object.
        /// </summary>
        protected PdfCosStream maskObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStencilMask"/> class.
        /// </summary>
        protected PdfStencilMask()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStencilMask"/> class.
        /// </summary>
        /// <param name="sourceImage">Source image.</param>
        /// <remarks>
        /// Note, that source image will be changed to grayscale.
        /// </remarks>
		public PdfStencilMask(PdfImage sourceImage)
        {
            if (sourceImage == null)
            {
                throw new ArgumentNullException("Source image cannot be null.");
            }

            if (sourceImage.ColorSpace == null)
            {
                throw new ArgumentNullException("Source image colorspace cannot be null.");
            }

            // Only one bit per pixel in total is accepted: one component at one bit.
            if ((sourceImage.BitsPerComponent * sourceImage.ColorSpace.ColorComponentCount) != 1)
            {
                throw new ArgumentOutOfRangeException("image", "Stencil masks can be created only from 1bpp images.");
            }

			// The source image's own stream becomes the mask object, so the source is changed in
			// place and should not also be used as an ordinary image.
			sourceImage.ColorSpace = new PdfGrayColorSpace();
            sourceImage.CosStream[PdfNames.ImageMask] = new PdfCosBoolean(true);
            this.maskObject = sourceImage.CosStream;
        }

        internal override PdfCosObject GetMaskObject()
        {
            return this.maskObject;
        }
    }

    /// <summary>
    /// Represents the image soft mask.
    /// </summary>
    /// <remarks>
    /// Note, that source image will be changed to grayscale.
    /// </remarks>
    public class PdfSoftMask : PdfStencilMask
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSoftMask"/> class.
        /// </summary>
        /// <param name="sourceImage">Source image.</param>
        public PdfSoftMask(PdfImage sourceImage)
        {
            if (sourceImage == null)
            {
                throw new ArgumentNullException("Source image cannot be null.");
            }

            if (sourceImage.ColorSpace == null)
            {
                throw new ArgumentNullException("Source image colorspace cannot be null.");
            }

            // Exactly one 8-bit component is required; soft masks need grayscale alpha values.
            if ((sourceImage.BitsPerComponent != 8) || (sourceImage.ColorSpace.ColorComponentCount != 1))
            {
                throw new ArgumentOutOfRangeException("sourceImage", "Soft masks can be created only from 8bpp images.");
            }

            sourceImage.ColorSpace = new PdfGrayColorSpace();
            // Unlike the stencil mask, no ImageMask flag is set, because a soft mask is a
            // grayscale image rather than a stencil.
            this.maskObject = sourceImage.CosStream;
        }
    }

    /// <summary>
    /// Represents the alternate image for specific output.
    /// </summary>
    public class PdfAlternateImage
    {
        private PdfCosDictionary cosDictionary;
        private PdfImage image;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfAlternateImage"/> class.
        /// </summary>
        /// <param name="image">Alternate image.</param>
        public PdfAlternateImage(PdfImage image)
        {
            this.cosDictionary = new PdfCosDictionary();
            // Going through the setter rejects null and stores the image stream in the dictionary
            // at construction.
            this.Image = image;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.cosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets alternate image.
        /// </summary>
        public PdfImage Image
        {
            get
            {
                return this.image;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Image");
                }

                this.image = value;
                // The dictionary points at the image's current stream; if the image later replaces
                // its stream, this entry still holds the old one.
                this.cosDictionary[PdfNames.Image] = this.image.CosStream;
            }
        }

        /// <summary>
		/// Gets or sets if value is <c>true</c>, the image will be used for printing.
        /// </summary>
        public bool DefaultForPrinting
        {
            get
            {
				return this.cosDictionary.GetBoolValue("/DefaultForPrinting", false);
            }

            set
            {
                this.cosDictionary[PdfNames.DefaultForPrinting] = new PdfCosBoolean(value);
            }
        }
    }

    /// <summary>
    /// Represents the collection of alternate images.
    /// </summary>
    public class PdfAlternateImageCollection : Collection<PdfAlternateImage>
    {
        private PdfCosArray cosArray;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfAlternateImageCollection"/> class.
        /// </summary>
        public PdfAlternateImageCollection()
        {
            this.cosArray = new PdfCosArray();
        }

        internal PdfCosArray CosArray
        {
            get
            {
                return this.cosArray;
            }
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="alternateImage">The alternate image to insert.</param>
        protected override void InsertItem(int index, PdfAlternateImage alternateImage)
        {
            // An alternate image whose dictionary is already present is ignored silently, so the
            // list and the array never hold the same entry twice.
            if (this.cosArray.IndexOf(alternateImage.CosDictionary) == -1)
            {
                base.InsertItem(index, alternateImage);
                // The base list and the array are changed at the same index so their positions
                // stay aligned.
                this.cosArray.Insert(index, alternateImage.CosDictionary);
            }
        }

        /// <summary>
        /// Replaces the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="alternateImage">The new alternate image</param>
        protected override void SetItem(int index, PdfAlternateImage alternateImage)
        {
            base.SetItem(index, alternateImage);
            this.cosArray[index] = alternateImage.CosDictionary;
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            PdfAlternateImage removedImage = this[index];
            base.RemoveItem(index);
            // The entry is removed by value, not by index; this is correct because InsertItem
            // keeps dictionaries unique.
            this.cosArray.Remove(removedImage.CosDictionary);
        }

        /// <summary>
        /// Removes all images.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            this.cosArray.Clear();
        }
    }

    /// <summary>
    /// The base class that contains common logic for all types of images.
    /// </summary>
    public class PdfImage
    {
        private PdfCosStream cosStream;
        private PdfImageOrientation orientation;

        /// <summary>
        /// Colorspace of image
        /// </summary>
        protected PdfColorSpace colorSpace;

        private PdfImageMask mask;
        private PdfAlternateImageCollection alternateImages;
        private PdfMeasure measure;
        private PdfPointData pointData;

        internal PdfImage()
        {
            this.cosStream = new PdfCosStream();
            // Every image stream is tagged as an Image subtype from the start; subclasses that
            // replace the stream must set it again.
            this.cosStream[PdfNames.Subtype] = PdfNames.Image;
            this.orientation = PdfImageOrientation.TopLeft;
        }

        /// <summary>
        /// Gets or sets an instance of <see cref="PdfCosStream"/> class
        /// </summary>
        internal PdfCosStream CosStream
        {
            get
            {
                return this.cosStream;
            }

            set
            {
                this.cosStream = value;
            }
        }

        /// <summary>
        /// Gets the graphics state of the source image.
        /// </summary>
        /// <remarks>
        /// This image orientation does not describe new graphics state of the drawn image.
        /// But it may be useful in some cases, where it is important how source image will be drawn.
        /// This orientation also means the portrait and landscape of the PDF image orientation.
        /// </remarks>
        public PdfImageOrientation Orientation
        {
            get
            {
                return this.orientation;
            }

            internal set
            {
                this.orientation = value;
            }
        }

        /// <summary>
        /// Gets width of an image with current orientation.
        /// </summary>
        /// <remarks>
        /// This width does not describes actual image width in pixels.
        /// The actual width may be obtained with Width property.
        /// If graphics state of the image is Left 90/Right 90 degrees,
        /// difference in width and height is obvious.
        /// </remarks>
        public int LogicalWidth
        {
            get
            {
                // The four unrotated orientations keep width and height; every other orientation
                // is treated as rotated by 90 degrees, so the sides swap.
                if ((this.orientation == PdfImageOrientation.TopLeft) || (this.orientation == PdfImageOrientation.TopRight) ||
                    (this.orientation == PdfImageOrientation.BottomLeft) || (this.orientation == PdfImageOrientation.BottomRight))
                {
                    return this.Width;
                }
                else
                {
                    return this.Height;
                }
            }
        }

        /// <summary>
        /// Gets height of an image with current orientation.
        /// </summary>
        /// <remarks>
        /// This height does not describe actual image height in pixels.
        /// The actual height may be obtained with Height property.
        /// If graphics state of the image is Left 90/Right 90 degrees,
        /// difference in width and height is obvious.
        /// </remarks>
        public int LogicalHeight
        {
            get
            {
                if ((this.orientation == PdfImageOrientation.TopLeft) || (this.orientation == PdfImageOrientation.TopRight) ||
                    (this.orientation == PdfImageOrientation.BottomLeft) || (this.orientation == PdfImageOrientation.BottomRight))
                {
                    return this.Height;
                }
                else
                {
                    return this.Width;
                }
            }
        }

        /// <summary>
        /// Gets the pdf object that corresponds to this image.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return this.cosStream;
            }
        }

        /// <summary>
        /// Gets or sets width of an image.
        /// </summary>
        public virtual int Width
        {
            get
            {
				return this.cosStream.GetIntValue("/Width", 0);
            }

            // The base class ignores assignments; only subclasses store a size.
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets height of an image.
        /// </summary>
        public virtual int Height
        {
            get
            {
				return this.cosStream.GetIntValue("/Height", 0);
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the value of interpolate filter.
        /// </summary>
        public bool Interpolate
        {
            get
            {
				return this.cosStream.GetBoolValue("/Interpolate", false);
            }

            set
            {
                this.cosStream[PdfNames.Interpolate] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets the image color space.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get
            {
                return this.colorSpace;
            }

            set
            {
                this.colorSpace = value;
                // Setting null removes the ColorSpace entry instead of leaving a stale value.
                if (this.colorSpace != null)
                {
                    this.CosStream[PdfNames.ColorSpace] = this.colorSpace.FileObject;
                }
                else
                {
                    this.CosStream[PdfNames.ColorSpace] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of bits per color component in the image.
        /// </summary>
        public int BitsPerComponent
        {
            get
            {
				return this.CosStream.GetIntValue("/BitsPerComponent", 0);
            }

            set
            {
                // Only the bit depths 1, 2, 4, 8 and 16 are accepted; any other value throws
                // before the stream is changed.
                if ((value != 1) && (value != 2) && (value != 4) && (value != 8) && (value != 16))
                {
                    throw new ArgumentOutOfRangeException("BitsPerComponent", "BitsPerComponent must be 1, 2, 4, 8 or 16.");
                }

                this.CosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the image mask.
        /// </summary>
        public PdfImageMask Mask
        {
            get
            {
                return this.mask;
            }

            set
            {
                // Both entries are cleared first so that switching between a soft mask and another
                // mask never leaves both written.
                this.cosStream[PdfNames.Mask] = null;
                this.cosStream[PdfNames.SMask] = null;

                this.mask = value;

                if (this.mask != null)
                {
                    PdfCosObject maskObject = this.mask.GetMaskObject();

                    if (maskObject != null)
                    {
                        // A soft mask is checked before the stream case because PdfSoftMask
                        // derives from PdfStencilMask and also returns a stream.
                        if (this.mask as PdfSoftMask != null)
                        {
                            this.cosStream[PdfNames.SMask] = maskObject;
                        }
                        else
                        {
                            // A stencil stream must carry ImageMask true and no ColorSpace; a
                            // colour-key mask is an array and is written as it is.
                            if (maskObject as PdfCosStream != null)
                            {
                                var streamMaskObject = maskObject as PdfCosStream;
                                streamMaskObject[PdfNames.ImageMask] = new PdfCosBoolean(true);
                                streamMaskObject[PdfNames.ColorSpace] = null;
                            }

                            this.cosStream[PdfNames.Mask] = maskObject;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets collections of alternate images.
        /// </summary>
        public PdfAlternateImageCollection AlternateImages
        {
            get
            {
                return this.alternateImages;
            }

            set
            {
                this.alternateImages = value;

                if (this.alternateImages == null)
                {
                    this.cosStream[PdfNames.Alternates] = null;
                }
                else
                {
                    // The collection's own array is written, so later edits to the collection show
                    // up in the stream without setting the property again.
                    this.cosStream[PdfNames.Alternates] = this.alternateImages.CosArray;
                }
            }
        }

        /// <summary>
        /// Gets or sets the measurement dictionary.
        /// </summary>
        public PdfMeasure Measure
        {
            get
            {
                return this.measure;
            }

            set
            {
                this.measure = value;

                if (this.measure != null)
                {
                    this.cosStream[PdfNames.Measure] = this.measure.CosDictionary;
                }
                else
                {
                    this.cosStream[PdfNames.Measure] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets supplementary geospatial point data of an image.
        /// </summary>
        public PdfPointData PointData
        {
            get
            {
                return this.pointData;
            }

            set
            {
                this.pointData = value;

                if (this.pointData != null)
                {
                    this.cosStream[PdfNames.PtData] = this.pointData.CosDictionary;
                }
                else
                {
                    this.cosStream[PdfNames.PtData] = null;
                }
            }
        }
    }

    /// <summary>
    /// Represents the JPEG 2000 image.
    /// </summary>
	public class PdfJpeg2000Image : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfJpeg2000Image"/> class.
        /// </summary>
        /// <param name="stream">JPEG 2000 stream.</param>
        public PdfJpeg2000Image(Stream stream)
        {
            this.LoadImage(stream);
        }

        private void LoadImage(Stream stream)
        {
            // The input is copied in 64 KB pieces until Read returns zero, so streams that return
            // short reads are still fully copied.
            byte[] buffer = new byte[65536];

            this.CosStream.InternalStream = new PdfBlockStream();

            int readedBytes = stream.Read(buffer, 0, buffer.Length);
            while (readedBytes > 0)
            {
                this.CosStream.InternalStream.Write(buffer, 0, readedBytes);
                readedBytes = stream.Read(buffer, 0, buffer.Length);
            }

            // The position is reset so the header parser reads from the first byte.
            this.CosStream.InternalStream.Position = 0;

            var jpxParser = new Jpeg2000Decoder();
            int imageWidth = 0;
            int imageHeight = 0;
            // If the header cannot be read, width and height stay 0 and three components are
            // assumed, giving DeviceRGB.
            int componentsCount = 3;

            try
            {
                jpxParser.ReadSize(this.CosStream.InternalStream, out imageWidth, out imageHeight, out componentsCount);
            }
            catch
            {
                // header could not be read, the default values are used
            }

            // The position is reset again so the stream is written from its start after parsing.
            this.CosStream.InternalStream.Position = 0;

            this.CosStream[PdfNames.Filter] = PdfNames.JPXDecode;
            this.CosStream[PdfNames.Width] = new PdfCosNumber(imageWidth);
            this.CosStream[PdfNames.Height] = new PdfCosNumber(imageHeight);
            this.CosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // Any other component count leaves ColorSpace unset. The typed ColorSpace property is
            // not set here and stays null.
            switch (componentsCount)
            {
                case 1:
                    this.CosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;

                case 3:
                    this.CosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;

                case 4:
                    this.CosStream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;
            }
        }

        /// <summary>
        /// Gets or sets width of an image.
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
        /// Gets or sets height of an image.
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

    /// <summary>
    /// Represents the JPEG image.
    /// </summary>
	public class PdfJpegImage : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfJpegImage"/> class.
        /// </summary>
        /// <param name="stream">The stream containing the image data.</param>
        /// <remarks>
		/// When calling this function, make sure that the image stream is available through the lifetime of the <see cref="PdfJpegImage"/> object.
        /// </remarks>
        public PdfJpegImage(Stream stream)
        {
            this.LoadImage(stream);
        }

        private void LoadImage(Stream stream)
        {
            this.CosStream = new PdfCosStream();
            this.CosStream[PdfNames.Subtype] = PdfNames.Image;

            // A PdfBlockStream is used directly without copying, so the caller must keep it open
            // for the life of the image.
            var pdfBlockStream = stream as PdfBlockStream;
            if (pdfBlockStream != null)
            {
                this.CosStream.InternalStream = pdfBlockStream;
            }
            else
            {
                byte[] buffer = new byte[65536];

                this.CosStream.InternalStream = new PdfBlockStream();

                int readedBytes = stream.Read(buffer, 0, buffer.Length);
                while (readedBytes > 0)
                {
                    this.CosStream.InternalStream.Write(buffer, 0, readedBytes);
                    readedBytes = stream.Read(buffer, 0, buffer.Length);
                }

                this.CosStream.InternalStream.Position = 0;
            }

            this.CosStream[PdfNames.Filter] = PdfNames.DCTDecode;

            JpegDecoder imageParser = new JpegDecoder(this.CosStream.InternalStream);
            imageParser.ReadHeader();

            int minDecodeValue = 0;
            int maxDecodeValue = 1;

            // Four-component JPEGs with this flag set store inverted values, so every Decode pair
            // becomes 1 0 to invert them back.
            if (imageParser.HasAdobeMarker && imageParser.ComponentCount == 4)
            {
                minDecodeValue = 1;
                maxDecodeValue = 0;
            }

            // One min/max pair per component, for example CMYK gives eight numbers.
            PdfCosArray decodeArray = new PdfCosArray();
            for (int i = 0; i < imageParser.ComponentCount; i++)
            {
                decodeArray.Add(new PdfCosNumber(minDecodeValue));
                decodeArray.Add(new PdfCosNumber(maxDecodeValue));
            }

            this.CosStream[PdfNames.Decode] = decodeArray;

            this.Orientation = (PdfImageOrientation)imageParser.Orientation;
            // These setters throw if the parser reports a size of zero or less.
            this.Width = imageParser.Width;
            this.Height = imageParser.Height;
            this.CosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // Unlike the JPEG 2000 path, this goes through the ColorSpace property, so both the
            // field and the stream entry are set; other counts leave both unset.
            switch (imageParser.ComponentCount)
            {
                case 1:
                    this.ColorSpace = new PdfGrayColorSpace();
                    break;

                case 3:
                    this.ColorSpace = new PdfRgbColorSpace();
                    break;

                case 4:
                    this.ColorSpace = new PdfCmykColorSpace();
                    break;
            }
        }

        /// <summary>
        /// Gets or sets width of an image.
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
        /// Gets or sets height of an image.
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

    /// <summary>
    /// Represents JPEG image.
    /// </summary>
	public class PdfXLJpegImage : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfXLJpegImage"/> class.
        /// </summary>
        /// <param name="stream">JPEG image stream.</param>
        /// <remarks>
		/// When calling this function, make sure that the image stream is available through the lifetime of the <see cref="PdfXLJpegImage"/> object.
        /// </remarks>
        public PdfXLJpegImage(Stream stream)
            : this(stream, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfXLJpegImage"/> class.
        /// </summary>
        /// <param name="stream">JPEG image stream.</param>
        /// <param name="disposeStream">Flag describes should the stream be disposed with this image or not.</param>
        /// <remarks>
		/// When calling this function when <paramref name="disposeStream"/> is <c>false</c>,
		/// ensure that the image stream is accessible throughout the lifetime of the <see cref="PdfXLJpegImage"/> object.
        /// </remarks>
        public PdfXLJpegImage(Stream stream, bool disposeStream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            this.LoadImage(stream, disposeStream);
        }

        private void LoadImage(Stream stream, bool disposeStream)
        {
            // The stream is read twice, once by the parser and once when the image is written, so
            // its start position is saved here.
            long imageStreamStartPosition = stream.Position;
            // The data is not copied; the returned stream reads from the caller's stream when the
            // image is written, and disposes it only if disposeStream is true.
            PdfCosDeferredStream encodedResourceStream = new PdfCosDeferredStream(stream, disposeStream);
            // The handler writes the image data out at write time rather than holding it in
            // memory.
            encodedResourceStream.DataWriters += this.WriteImageData;
            this.CosStream = encodedResourceStream;

            this.CosStream[PdfNames.Subtype] = PdfNames.Image;
            this.CosStream[PdfNames.Filter] = PdfNames.DCTDecode;

            JpegDecoder imageParser = new JpegDecoder(stream);
            imageParser.ReadHeader();

            // Restore the image start position.
            stream.Position = imageStreamStartPosition;

            int minDecodeValue = 0;
            int maxDecodeValue = 1;

            if (imageParser.HasAdobeMarker && imageParser.ComponentCount == 4)
            {
                minDecodeValue = 1;
                maxDecodeValue = 0;
            }

            PdfCosArray decodeArray = new PdfCosArray();
            for (int i = 0; i < imageParser.ComponentCount; i++)
            {
                decodeArray.Add(new PdfCosNumber(minDecodeValue));
                decodeArray.Add(new PdfCosNumber(maxDecodeValue));
            }

            this.CosStream[PdfNames.Decode] = decodeArray;

            this.Orientation = (PdfImageOrientation)imageParser.Orientation;
            this.Width = imageParser.Width;
            this.Height = imageParser.Height;
            this.CosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            switch (imageParser.ComponentCount)
            {
                case 1:
                    this.ColorSpace = new PdfGrayColorSpace();
                    break;

                case 3:
                    this.ColorSpace = new PdfRgbColorSpace();
                    break;

                case 4:
                    this.ColorSpace = new PdfCmykColorSpace();
                    break;
            }
        }

        /// <summary>
        /// Gets or sets width of an image.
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
        /// Gets or sets height of an image.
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

        private void WriteImageData(Stream stream, SaveContext info, long length)
        {
            // The length is narrowed to int, so data longer than int.MaxValue bytes gets a wrong
            // length.
            info.SecurityHandler.EncryptStream(stream, info.Output, (int)length, 0);
        }
    }
}
