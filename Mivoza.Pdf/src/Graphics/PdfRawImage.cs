using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Imaging.Tiff;
using Mivoza.Pdf.Pcl;
using System.IO;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents the image containing image data from raw image data.
	/// </summary>
    public class PdfRawImage : PdfImage
    {
        /// <summary>
        /// Initializes a new instance of the PdfRawImage class with the specified image stream. 
        /// </summary>
        /// <param name="stream">Image stream.</param>
        public PdfRawImage(Stream stream)
        {
            LoadImage(stream);
        }

        private void LoadImage(Stream stream)
        {
            // we'll use FlateDecode filter by default
            this.CosStream.InternalStream = StreamFilters.FlateEncode(stream);
            // Only /Filter is set here. /Width, /Height and color data must be supplied through
            // the properties or the dictionary before the image is usable.
            this.CosStream[PdfNames.Filter] = PdfNames.FlateDecode;
        }

        /// <summary>
        /// Gets width in pixels.
        /// </summary>
        public override int Width
        {
            get
            {
                // Returns 0 until a width has been set, because raw data carries no header to read
                // it from.
                return this.CosStream.GetIntValue("/Width", 0);
            }
            set
            {
                // Zero and negative sizes are rejected; any positive value is stored as given.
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

                // The value is written directly to the dictionary and is not checked against the
                // length of the raw data.
                this.CosStream[PdfNames.Height] = new PdfCosNumber(value);
            }
        }
    }

	/// <summary>
	/// Represents the image containing image data from tag image file format (TIFF).
	/// </summary>
    public class PdfTiffImage : PdfImage
    {
        private TiffFile tiffFile;
        private int frameCount;
        private int activeFrame;

        /// <summary>
        /// Initializes a new instance of the PdfTiffImage class with the specified image stream. 
        /// </summary>
        /// <param name="stream">Image stream.</param>
        public PdfTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfTiffImage class with the specified image stream and index of the image frame to read from. 
        /// </summary>
        /// <param name="stream">Image stream.</param>
        /// <param name="frameIndex">Index of the image frame to read from.</param>
        public PdfTiffImage(Stream stream, int frameIndex)
        {
            this.LoadImage(stream, frameIndex);
        }

        private void LoadImage(Stream stream, int frameIndex)
        {
            tiffFile = new TiffFile();
            tiffFile.Load(stream);
            frameCount = tiffFile.Frames.Count;
            // Setting -1 first makes the ActiveFrame setter see a change even when frameIndex is
            // 0, so the first frame is always loaded. Without it, a request for frame 0 would be
            // skipped and FormatFile would stay unset.
            activeFrame = -1;
            // Goes through the setter so that clamping and validation apply on load exactly as
            // they do later.
            this.ActiveFrame = frameIndex;
        }

        /// <summary>
        /// Gets the number of image frames.
        /// </summary>
        public int FrameCount
        {
            get { return frameCount; }
        }


        /// <summary>
        /// Frame of image that will be used on document saving.
        /// </summary>
        public int ActiveFrame
        {
            get { return activeFrame; }
            set
            {
                // Assigning the current frame again does nothing, so FormatFile is not rebuilt.
                if (value != activeFrame)
                {
                    // The raw value is stored first and then clamped. A getter read after an
                    // out-of-range set returns the clamped index, not the requested one.
                    activeFrame = value;
                    if (activeFrame > tiffFile.Frames.Count - 1)
                    {
                        activeFrame = tiffFile.Frames.Count - 1;
                    }
                    if (activeFrame < 0)
                    {
                        // With zero frames the upper clamp gives -1, and this step brings it back
                        // to 0 before the lookup.
                        activeFrame = 0;
                    }

                    TiffFrame frame = tiffFile.Frames[activeFrame];
                    if (frame.TagsData.ContainsKey(TiffTag.Compression))
                    {
                        TiffDirectoryEntry compressionTag = frame.TagsData[TiffTag.Compression];
                        TiffCompression compression = (TiffCompression)(int)compressionTag.ValueOrOffset;
                        if (compression == TiffCompression.OldJpeg || compression == TiffCompression.Jpeg || compression == TiffCompression.PackBits)
                        {
                            // The frame index has already been changed at this point, so if this
                            // throws, ActiveFrame reports the new frame while FormatFile still
                            // belongs to the old one.
                            throw new TiffDecodeException("Unsupported compression mode in TIFF image.");
                        }
                    }

                    int width = frame.Width;
                    int height = frame.Height;
                    if (width * height == 0)
                    {
                        throw new TiffDecodeException("Invalid TIFF image, width or height is zero.");
                    }

                    // Passing false means frame data is read without disposing the stream, which
                    // keeps later frame switches possible.
                    this.CosStream = frame.ToPdfImage(false);
                    this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(this.CosStream[PdfNames.ColorSpace]);
                }
            }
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
