/*
 * Draws the appearance of a signature field widget as text describing the signature.
 * BuildNormalAppearance, which the owning field calls when its signature is set, sizes the
 * appearance from the widget rectangle and rotation. It then writes up to four lines, for signer
 * contact, reason, location and signing date, into a layer form. That layer is nested with an
 * empty one inside a 100 by 100 form, which is stretched over the whole appearance.
 */
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.DigitalSignatures;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;
using System.Globalization;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents a PDF signature widget aspect. It is an interactive form widget that appears on a PDF page and represents field data.
    /// </summary>
	public class PdfSignatureWidget : PdfFieldWidget
    {
        #region Methods
        /// <summary>
        /// Creates new instance of the PdfSignatureWidget class.
        /// </summary>
        public PdfSignatureWidget()
        {
        }

        internal PdfSignatureWidget(PdfCosDictionary dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Returns the owning field, or null when Field is some other type.
        /// </summary>
        internal PdfSignatureField SignatureField
        {
            get
            {
                return this.Field as PdfSignatureField;
            }
        }

        internal override void BuildNormalAppearance()
        {
            // Without a signature, no appearance is built here; the field itself clears
            // NormalAppearance in that case.
            if (this.SignatureField.Signature == null)
            {
                return;
            }

            PdfStandardRectangle rect = this.StandardRectangle;

            int rotation = this.Rotation;

            double width = rect.Width;
            double height = rect.Height;

            // A quarter-turn rotation swaps the sides, so a 200 by 50 rectangle rotated 90 gives a
            // 50 by 200 appearance.
            switch (rotation)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    width = rect.Height;
                    height = rect.Width;
                    break;
            }

            this.NormalAppearance = new PdfAnnotationAppearance(width, height);

            // The fit matrix is stored as the Matrix entry of the appearance's content stream.
            PdfCosArray matrix = this.BuildFitMatrix();

            this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            // The text always uses Helvetica at size 10, whatever font the widget holds, and it is
            // drawn in black when TextColor is null.
            PdfStandardFont font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);

            PdfBrush textBrush = new PdfBrush(this.TextColor != null ? this.TextColor : new PdfRgbColor(0, 0, 0));

            // Each line is empty when its signature value is null or empty, and empty lines are
            // skipped when drawing.
            string first = string.IsNullOrEmpty(this.SignatureField.Signature.ContactInfo) ? "" : "Digitally signed by " + this.SignatureField.Signature.ContactInfo;
            string second = string.IsNullOrEmpty(this.SignatureField.Signature.Reason) ? "" : "Reason: " + this.SignatureField.Signature.Reason;
            string third = string.IsNullOrEmpty(this.SignatureField.Signature.Location) ? "" : "Location: " + this.SignatureField.Signature.Location;
            string fourth = "";

            PdfCosString m = this.SignatureField.Signature.SignatureDictionary[PdfNames.M] as PdfCosString;

            if (m != null)
            {
                // The M entry is parsed as a PDF date and formatted with the invariant culture, so
                // the text does not depend on the machine's locale.
                fourth = string.Format(CultureInfo.InvariantCulture, "{0}", PdfValueConverter.ParsePdfDate(m.Value));
            }

            double firstLength = font.GetTextWidth(first);
            double secondLength = font.GetTextWidth(second);
            double thirdLength = font.GetTextWidth(third);
            double fourthLength = font.GetTextWidth(fourth);

            double length = System.Math.Max(firstLength, secondLength);
            length = System.Math.Max(length, thirdLength);
            length = System.Math.Max(length, fourthLength);

            // The layer is as wide as the widest line plus 2, so lines of 120 and 80 units give a
            // width of 122.
            length += 2;

            PdfFormXObject layer2 = new PdfFormXObject(length, 40);
            layer2.ContentStreamContainer[PdfNames.Name] = new PdfCosName("/n2");
            double left = 1;
            double top = 1;

            // Lines start at (1, 1) and move down 10 only after a line is drawn, so skipped lines
            // leave no gap. Four lines sit at tops 1, 11, 21 and 31 within the layer's height of
            // 40.
            if (first != "")
            {
                layer2.Graphics.DrawString(first, font, textBrush, left, top);
                top += 10;
            }

            if (second != "")
            {
                layer2.Graphics.DrawString(second, font, textBrush, left, top);
                top += 10;
            }

            if (third != "")
            {
                layer2.Graphics.DrawString(third, font, textBrush, left, top);
                top += 10;
            }

            if (fourth != "")
            {
                layer2.Graphics.DrawString(fourth, font, textBrush, left, top);
                top += 10;
            }

            PdfFormXObject layer0 = new PdfFormXObject(length, 40);
            layer0.ContentStreamContainer[PdfNames.Name] = new PdfCosName("/n0");

            // Both layers are stretched onto a 100 by 100 form, which is then stretched onto the
            // full appearance size.
            PdfFormXObject layer4 = new PdfFormXObject(100, 100);
            layer4.Graphics.DrawFormXObject(layer0, 0, 0, layer4.Width, layer4.Height);
            layer4.Graphics.DrawFormXObject(layer2, 0, 0, layer4.Width, layer4.Height);

            this.appearance.Graphics.DrawFormXObject(layer4, 0, 0, width, height);
        }
        #endregion
    }
}
