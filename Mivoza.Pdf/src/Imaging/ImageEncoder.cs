/*
 * Base class for image encoders: it holds the pixel size, bits per component and input stream, and
 * exposes them as settable properties. Encode does nothing here and is virtual, so output comes
 * only from subclasses that override it. The constructor does not set bitsPerComponent, which
 * stays 0 until BitsPerComponent is assigned, so callers must set it before encoding. Every public
 * member is hidden from editor listings.
 */
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Imaging
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageEncoder
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImageEncoder(int width, int height, PdfStream input)
        {
            this.width = width;
            this.height = height;
            this.input = input;
        }

        /// <summary>
        /// The fields are protected so overriding Encode methods can read them directly instead of
        /// going through the properties.
        /// </summary>
        protected int width;

        protected int height;

        protected int bitsPerComponent;

        protected PdfStream input;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int BitsPerComponent
        {
            get
            {
                return bitsPerComponent;
            }
            set
            {
                bitsPerComponent = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfStream Input
        {
            get
            {
                return input;
            }
            set
            {
                input = value;
            }
        }

        /// <summary>
        /// Writes nothing in the base class; a subclass must override this to produce encoded
        /// output.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Encode(Stream outputStream)
        {

        }
    }
}
