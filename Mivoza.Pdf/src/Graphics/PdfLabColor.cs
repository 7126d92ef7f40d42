using System;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a CIE colorspace based color
    /// </summary>
    public class PdfLabColor : PdfColor
    {
        private double l;
        private double a;
        private double b;

        /// <summary>
        /// Initializes a new instance of the PdfLabColor class with the specified colorspace.
        /// </summary>
        /// <param name="colorSpace">A PdfLabColorSpace colorspace.</param>
        public PdfLabColor(PdfLabColorSpace colorSpace)
            : base(colorSpace)
        {
            
        }

        /// <summary>
        /// Gets or sets the L value of the color. L cannot be less than 0  or greater than 100.
        /// </summary>
        public double L
        {
            get { return l; }
            set
            {
                if (value < 0 || value > 100)
                {
                    throw new ArgumentOutOfRangeException("L", "L cannot be less than 0 or greater than 100");
                }

                l = value;
            }
        }

        /// <summary>
        /// Gets or sets the A value of the color. A cannot be outside CIE colorspace range.
        /// </summary>
        public double A
        {
             // A is checked against Range[0..1] and B against Range[2..3]. When Range is null, no
             // check is made.
             get { return a; }
            set
            {
                PdfLabColorSpace labColorSpace = this.ColorSpace as PdfLabColorSpace;
                if(labColorSpace.Range != null)
                {
                    if (value < labColorSpace.Range[0] || value > labColorSpace.Range[1])
                    {
                        throw new ArgumentOutOfRangeException("A", "A cannot be outside the Lab colorspace range.");
                    }
                }

                a = value;
            }
        }

        /// <summary>
        /// Gets or sets the B value of the color. B cannot be outside CIE colorspace range.
        /// </summary>
        public double B
        {
             get { return b; }
            set
            {
                PdfLabColorSpace labColorSpace = this.ColorSpace as PdfLabColorSpace;
                if (labColorSpace.Range != null)
                {
                    if (value < labColorSpace.Range[2] || value > labColorSpace.Range[3])
                    {
                        throw new ArgumentOutOfRangeException("B", "B cannot be outside the Lab colorspace range.");
                    }
                }

                b = value;
            }
        }

        /// <summary>
        /// Determines whether the specified PdfLabColor instance have the same color space and the same color value.
        /// </summary>
        /// <param name="obj">The color to compare with the current.</param>
        /// <returns>true if the current color has the same color space and the same color value as the specified color. Otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            PdfLabColor color = obj as PdfLabColor;
            if(color == null)
            {
                return false;
            }
            if(!this.ColorSpace.Equals(color.ColorSpace))
            {
                return false;
            }
            // Components are compared with exact double equality.
            return color.L == this.l && color.A == this.a && color.B == this.b;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. GetHashCode is suitable for use in hashing algorithms
        /// and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            // L, A and B are weighted 100, 10 and 1. For example, L 50, A 10, B 5 gives 5000 + 100
            // + 5 = 5105.
            double hash = (l * 100.0) + (a * 10) + b;
            return hash.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of the specified color.
        /// </summary>
        /// <returns>
        /// A copy of the specified color.
        /// </returns>
        public override PdfColor Copy()
        {
            PdfLabColor color = new PdfLabColor(this.ColorSpace as PdfLabColorSpace);
            // The copy goes through the setters, so the values are checked again against the
            // shared space's current Range and can throw.
            color.L = this.l;
            color.A = this.a;
            color.B = this.b;
            return color;
        }

        /// <summary>
        /// Gets the color components of this color.
        /// </summary>
        /// <param name="buffer">An array of double where color components will be set.</param>
        /// <param name="offset">The zero-based index in array at which copying begins.</param>
        /// <returns>Number of color components.</returns>
        internal override int GetComponents(double[] buffer, int offset)
        {
            buffer[offset] = this.l;
            buffer[offset + 1] = this.a;
            buffer[offset + 2] = this.b;
            // Lab always writes three components in L, A, B order.
            return 3;
        }
    }
}
