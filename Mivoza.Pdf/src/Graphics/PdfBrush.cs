using System;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents a Pdf brush.
	/// </summary>
	public class PdfBrush
	{
        /// <summary>
        /// Pdf brush class constructor.
        /// </summary>
        public PdfBrush() : this(new PdfRgbColor(0, 0, 0))
        {
        }

        /// <summary>
        /// Pdf brush class constructor.
        /// </summary>
        /// <param name="color">Color of the brush.</param>
        public PdfBrush(PdfColor color)
        {
            // The call goes through the virtual setter, so the pattern-color check also applies to
            // the constructor argument.
            Color = color;
        }

        /// <summary>
        /// Represents the Pdf brush color.
        /// </summary>
        protected PdfColor color;

        /// <summary>
        /// Gets or sets a Pdf brush color. 
        /// </summary>
        public virtual PdfColor Color
        {
            get
            {
                return color;
            }
            set
            {
                // Pattern colors are rejected for a plain brush, and the previous color is left
                // unchanged when one is passed in.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("A pattern color can be used only with a pattern brush.");
                }
                else
                {
                    color = value;
                }
            }
        }
	}
}
