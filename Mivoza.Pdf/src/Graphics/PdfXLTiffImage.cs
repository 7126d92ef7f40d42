using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Imaging.Tiff;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents the image containing image data from a single frame of a tag image file format (TIFF) image.
	/// </summary>
    public class PdfXLTiffImage : PdfImage
    {
        private TiffFile tiffFile;
        private int frameCount;

        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class with the specified image stream. 
        /// </summary>
        /// <param name="stream">Image stream.</param>
        public PdfXLTiffImage(Stream stream)
            : this(stream, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class with the specified image stream. 
        /// </summary>
        /// <param name="stream">Image stream.</param>
        /// <param name="disposeStream">Whether the image stream is disposed after it has been used.</param>
        public PdfXLTiffImage(Stream stream, bool disposeStream)
            : this(stream, 0, disposeStream)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class with the specified image stream and index of the image frame to read from. 
        /// </summary>
        /// <param name="stream">Image stream.</param>
        /// <param name="frameIndex">Index of the image frame to read from.</param>
        public PdfXLTiffImage(Stream stream, int frameIndex)
            : this(stream, frameIndex, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfXLTiffImage class with the specified image stream and index of the image frame to read from. 
        /// </summary>
        /// <param name="stream">Image stream.</param>
        /// <param name="frameIndex">Index of the image frame to read from.</param>
        /// <param name="disposeStream">Whether the image stream is disposed after it has been used.</param>
        public PdfXLTiffImage(Stream stream, int frameIndex, bool disposeStream)
        {
            // The stream is read here, so a stream that throws, is empty or holds no frames fails
            // inside the constructor and no instance is returned.
            this.LoadImage(stream, frameIndex, disposeStream);
        }

        private void LoadImage(Stream stream, int frameIndex, bool disposeStream)
        {
            tiffFile = new TiffFile();
            // The extra arguments passed here differ from PdfTiffImage, which calls Load with
            // the stream alone.
            tiffFile.Load(stream, 0L, false, true);
            // The frame count is captured once at load time and is not refreshed afterwards.
            frameCount = tiffFile.Frames.Count;
            // LoadFrame clamps the index, so any integer is accepted here and out-of-range values
            // never throw.
            this.LoadFrame(frameIndex, disposeStream);
        }

        /// <summary>
        /// Gets the number of image frames.
        /// </summary>
        public int FrameCount
        {
            get { return frameCount; }
        }

        /// <summary>
        /// Gets width in pixels.
        /// </summary>
        public override int Width
        {
            get
            {
                // Reads /Width from the image dictionary and returns 0 when the key is absent.
                return this.CosStream.GetIntValue("/Width", 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("Width", "Width cannot be less than or equal to zero.");
                }

                // Writes only the dictionary entry; the pixel data is not resampled to match.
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

        private void LoadFrame(int frameIndex, bool disposeStream)
        {
            // Clamping runs high bound first, then low bound. With zero frames the first step
            // yields -1 and the second turns it into 0, so the lookup below is made with index 0.
            if (frameIndex > tiffFile.Frames.Count - 1)
            {
                frameIndex = tiffFile.Frames.Count - 1;
            }
            if (frameIndex < 0)
            {
                frameIndex = 0;
            }

            TiffFrame frame = tiffFile.Frames[frameIndex];
            // Compression is only checked when the tag is present; a frame with no compression tag
            // goes straight on to the size check.
            if (frame.TagsData.ContainsKey(TiffTag.Compression))
            {
                TiffDirectoryEntry compressionTag = frame.TagsData[TiffTag.Compression];
                // The tag value is cast through int before the enum cast, so it must fit in an
                // int.
                TiffCompression compression = (TiffCompression)(int)compressionTag.ValueOrOffset;
                if (compression == TiffCompression.OldJpeg || compression == TiffCompression.Jpeg || compression == TiffCompression.PackBits)
                {
                    throw new TiffDecodeException("Unsupported compression mode in TIFF image.");
                }
            }

            int width = frame.Width;
            int height = frame.Height;
            // A zero product means width or height is zero. A product that overflows to exactly
            // zero is also rejected here.
            if (width * height == 0)
            {
                throw new TiffDecodeException("Invalid TIFF image, width or height is zero.");
            }

            // FormatFile is replaced before the color space is built from it, so the color space
            // always matches the loaded frame.
            this.CosStream = frame.ToPdfImage(disposeStream);
            this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(this.CosStream[PdfNames.ColorSpace]);
        }
    }
}
