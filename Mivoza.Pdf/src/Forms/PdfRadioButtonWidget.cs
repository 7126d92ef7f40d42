/*
 * Builds the widget annotation for a radio button and paints its background and border as a circle
 * for the Circle check style or as a rectangle otherwise. The public constructor fills a new
 * annotation dictionary with defaults, while the internal one wraps a dictionary that already
 * exists. The two draw overrides take an appearance whose Width and Height set the size of the
 * shape drawn.
 */
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using System;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents a PDF radio button widget aspect. It is an interactive form widget that appears on a PDF page and represents field data.
    /// </summary>
    public class PdfRadioButtonWidget : PdfCheckWidget
    {
        #region Methods
        /// <summary>
        /// Creates new instance of the PdfRadioButtonWidget class.
        /// </summary>
        public PdfRadioButtonWidget()
            : base()
        {
            this.AnnotationDictionary[PdfNames.Type] = PdfNames.Annot;
            this.AnnotationDictionary[PdfNames.Subtype] = PdfNames.Widget;
            this.AnnotationDictionary[PdfNames.H] = PdfNames.I;
            // The widget starts in the Off state, and the only on-state entry in the AP/N
            // dictionary built below is Yes, which holds null.
            this.AnnotationDictionary[PdfNames.AS] = PdfNames.Off;

            this.AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
            this.AnnotationDictionary[PdfNames.F] = new PdfCosNumber(4);

            PdfCosDictionary dictionary = new PdfCosDictionary();
            dictionary[PdfNames.Yes] = PdfCosNull.Instance;
            PdfCosDictionary appearances = new PdfCosDictionary();
            appearances[PdfNames.N] = dictionary;
            this.AnnotationDictionary[PdfNames.AP] = appearances;

            this.Font = new PdfStandardFont(PdfStandardFontFace.ZapfDingbats, 1);
            this.TextColor = new PdfRgbColor(0, 0, 0);

            // Both states get 1 by 1 appearances, matching the 1 by 1 placeholder Rect set above.
            this.CheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
            this.UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
        }

        /// <summary>
        /// Wraps an existing dictionary as it is, so none of the defaults above are written.
        /// </summary>
        internal PdfRadioButtonWidget(PdfCosDictionary dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Fills the whole appearance with BackgroundColor, as an ellipse for the Circle style and
        /// as a rectangle otherwise. When there is no background color, nothing is drawn.
        /// </summary>
        internal override void DrawBackground(PdfAnnotationAppearance appearance)
        {
            PdfColor backColor = this.BackgroundColor;

            if (backColor != null)
            {
                PdfBrush backBrush = new PdfBrush(backColor);

                if (this.CheckStyle == PdfCheckStyle.Circle)
                {
                    appearance.Graphics.DrawEllipse(backBrush, 0, 0, appearance.Width, appearance.Height);
                }
                else
                {
                    appearance.Graphics.DrawRectangle(backBrush, 0, 0, appearance.Width, appearance.Height);
                }
            }
        }

        /// <summary>
        /// Each missing border setting is filled in from the other: a color with zero width gets
        /// width 1, and a width with no color gets black. When both are absent, nothing is drawn
        /// and all four returned insets are 0.
        /// </summary>
        internal override double[] DrawBorder(PdfAnnotationAppearance appearance, bool isDown)
        {
            PdfColor borderColor = this.BorderColor;
            double borderWidth = this.BorderWidth;

            if (borderWidth == 0 && borderColor != null)
            {
                borderWidth = 1;
            }

            if (borderWidth != 0 && borderColor == null)
            {
                borderColor = new PdfRgbColor(0, 0, 0);
            }

            double left = 0;
            double top = 0;
            double right = 0;
            double bottom = 0;

            if (borderColor != null)
            {
                PdfPen borderPen = new PdfPen(borderColor, borderWidth);

                if (this.CheckStyle == PdfCheckStyle.Circle)
                {
                    // The stroke is centred on a path inset by half the width so it stays inside
                    // the box. For example, width 2 on a 20 by 20 appearance strokes an 18 by 18
                    // shape at (1, 1), which covers 0 to 20.
                    appearance.Graphics.DrawEllipse(borderPen, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
                }
                else
                {
                    appearance.Graphics.DrawRectangle(borderPen, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
                }

                // The returned array is left, top, right, bottom, and each entry equals the border
                // width used.
                left = borderWidth;
                right = borderWidth;
                top = borderWidth;
                bottom = borderWidth;
            }

            return new double[] { left, top, right, bottom };
        }
        #endregion
    }
}
