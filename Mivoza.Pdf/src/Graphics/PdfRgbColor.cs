namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an RGB device color; each component is from 0 to 255.
    /// </summary>
    public class PdfRgbColor : PdfColor
    {
        private byte red;

        private byte green;

        private byte blue;

        /// <summary>
        /// Initializes a new black PdfRgbColor.
        /// </summary>
        public PdfRgbColor()
            : base(new PdfRgbColorSpace())
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfRgbColor class with the specified components.
        /// </summary>
        public PdfRgbColor(byte r, byte g, byte b) : this()
        {
            red = r;
            green = g;
            blue = b;
        }

        /// <summary>
        /// Gets the black color.
        /// </summary>
        public static PdfRgbColor Black
        {
            get { return new PdfRgbColor(0, 0, 0); }
        }

        public byte R
        {
            get { return red; }
            set { red = value; }
        }

        public byte G
        {
            get { return green; }
            set { green = value; }
        }

        public byte B
        {
            get { return blue; }
            set { blue = value; }
        }

        public override bool Equals(object obj)
        {
            PdfRgbColor color = obj as PdfRgbColor;
            if (color == null)
            {
                return false;
            }
            return color.red == red && color.green == green && color.blue == blue;
        }

        public override int GetHashCode()
        {
            return (red << 16) | (green << 8) | blue;
        }

        public override PdfColor Copy()
        {
            return new PdfRgbColor(red, green, blue);
        }

        /// <summary>
        /// Writes the three components scaled to 0..1.
        /// </summary>
        internal override int GetComponents(double[] buffer, int offset)
        {
            buffer[offset] = red / 255.0;
            buffer[offset + 1] = green / 255.0;
            buffer[offset + 2] = blue / 255.0;
            return 3;
        }

        public override PdfRgbColor ToRgbColor()
        {
            return new PdfRgbColor(red, green, blue);
        }
    }
}
