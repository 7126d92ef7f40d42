/*
 * Restricts a brush to pattern colors: the Color setter throws on null and on any non-pattern
 * color. A separate paint color for uncolored patterns may be set, and it must not itself be a
 * pattern color.
 */
using System;
namespace Mivoza.Pdf.Graphics
{
    public class PdfPatternBrush : PdfBrush
    {
        private PdfColor uncoloredPatternPaintColor;

        public PdfPatternBrush(PdfPatternColor color)
            : base(color)
        {
        }

        public override PdfColor Color
        {
            get
            {
                return color;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Color", "Pattern color cannot be null.");
                }

                var pattern_color = value as PdfPatternColor;

                if (pattern_color == null)
                {
                    throw new ArgumentException("Only a pattern color can be used with a pattern brush.");
                }

                color = value;
            }
        }

        public PdfColor UncoloredPatternPaintColor
        {
            get
            {
                return this.uncoloredPatternPaintColor;
            }
            set
            {
                // Null is accepted here; ApplyBrush then throws for an uncolored pattern.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("The paint color for an uncolored pattern cannot be another pattern color.");
                }

                this.uncoloredPatternPaintColor = value;
            }
        }
    }
}
