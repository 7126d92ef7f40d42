using System;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a gray device color.
    /// </summary>
    public class PdfGrayColor : PdfColor
    {
        private double gray;

        /// <summary>
        /// Initializes a new instance of the PdfGrayColor class.
        /// </summary>
        public PdfGrayColor()
            : base(new PdfGrayColorSpace())
        {
            // A new gray colour defaults to 0.
            gray = 0;
        }

        /// <summary>
        /// Initializes a new instance of the PdfGrayColor class with specified g value.
        /// g cannot be less than 0 or greater than 1.
        /// </summary>
        /// <param name="g">Gray value.</param>
        public PdfGrayColor(double g) : this()
        {
            // The field is assigned directly, so the 0 to 1 check of the G setter is not applied
            // to the constructor argument.
            gray = g;
        }

        /// <summary>
        /// Gets or sets the G value of the current color. G cannot be less than 0 or greater than 1.
        /// </summary>
        public double G
        {
            get { return gray; }
            set
            {
                if(value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException("G", "G cannot be less than 0 or greater than 1");
                }

                gray = value;
            }
        }

        /// <summary>
        /// Determines whether the specified PdfGrayColor instance have the same value.
        /// </summary>
        /// <param name="obj">The color to compare with the current.</param>
        /// <returns>true if the current color have the same value as the specified color. Otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            PdfGrayColor color = obj as PdfGrayColor;
            if (color == null)
            {
                return false;
            }
            // Values are compared with exact double equality, matching the hash of the same field.
            return color.gray == gray;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. GetHashCode is suitable for use in hashing algorithms
        /// and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            return gray.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of the specified color.
        /// </summary>
        /// <returns>
        /// A copy of the specified color.
        /// </returns>
        public override PdfColor Copy()
        {
            PdfGrayColor color = new PdfGrayColor(gray);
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
            buffer[offset] = gray;
            // A gray colour always writes one component.
            return 1;
        }
    }
}
