/*
 * Draws the normal appearance of a combo box widget. The box is sized to the widget rectangle,
 * with width and height swapped for quarter-turn rotations, then gets a background and border and
 * is clipped to the area inside the border. When a font is set and an item is selected, the font
 * is registered in the widget's DR and in the appearance's own resources, and the DA string is
 * written. The selected item's text is then drawn once inside a /Tx marked-content block, offset
 * from the lower left of the clip area.
 */
using System;
using System.Linq;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;
using Mivoza.Pdf.Annotations;

namespace Mivoza.Pdf.Forms
{
    /// <summary>Represents a PdfComboBoxField widget.</summary>
    public class PdfComboBoxWidget : PdfFieldWidget
    {
        /// <summary>Creates a new instance of the PdfComboBoxWidget.</summary>
        public PdfComboBoxWidget()
            : base()
        {
        }

        internal PdfComboBoxWidget(PdfCosDictionary widgetDictionary)
            : base(widgetDictionary)
        {
        }

        internal PdfComboBoxField ComboBoxField
        {
            get
            {
                return this.Field as PdfComboBoxField;
            }
        }

        internal override void BuildNormalAppearance()
        {
            // Nothing is drawn when the rectangle reports IsEmpty.
            if (this.StandardRectangle.IsEmpty) { return; }

            PdfStandardRectangle widgetRect = this.StandardRectangle;
            int angle = this.Rotation;

            double width = widgetRect.Width;
            double height = widgetRect.Height;

            // For 90 and 270 degrees of either sign the appearance is built unrotated, so a widget
            // 100 wide and 20 tall at Rotation 90 gets a 20 by 100 appearance; other angles keep
            // the rectangle's size.
            switch (angle)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    {
                        double tmp = width;
                        width = height;
                        height = tmp;
                    }
                    break;
            }

            // Create normal appearance.
            this.NormalAppearance = new PdfAnnotationAppearance(width, height); // W x H
            this.NormalAppearance.Graphics.ClearContent();

            // matrix
            PdfCosArray matrixArray = this.BuildFitMatrix();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrixArray;

            // translate graphic to appearance.
            this.DrawBackground(appearance);
            // The returned insets are used as the left, bottom, right and top margins of the clip
            // rectangle, and the left one also sets the text offset.
            double[] margins = this.DrawBorder(appearance, false);

            // Clip
            ContentOperatorWriter.DrawRotatedRectangle(appearance.Graphics.ContentStream.InternalStream, margins[0], margins[1], width - margins[0] - margins[2], height - margins[1] - margins[3], 0);

            ContentOperatorWriter.ClipNonZero(appearance.Graphics.ContentStream.InternalStream);

            // With no font or no selected item, the appearance keeps only the background, border
            // and clip.
            if (this.Font == null) { return; }
            if (ComboBoxField.SelectedIndex == -1) { return; }

            PdfCosDictionary drDictionary = this.AnnotationDictionary[PdfNames.DR] as PdfCosDictionary;
            if (drDictionary == null)
            {
                drDictionary = new PdfCosDictionary();
                this.AnnotationDictionary[PdfNames.DR] = drDictionary;
            }

            // A fresh Font dictionary replaces any earlier one in DR on every build, so DR lists
            // only the current font, keyed by its base font name.
            PdfCosDictionary fDictionary = new PdfCosDictionary();

            drDictionary[PdfNames.Font] = fDictionary;

            fDictionary[Font.BaseFontName] = Font.FontDictionary;

            // DA is built with the font's own size, so a size of 0 (auto size) is kept in the
            // field's DA even though the stream below needs a real size.
            string fontAppearance = this.BuildDefaultAppearance(Font, TextColor);
            this.AnnotationDictionary[PdfNames.DA] = new PdfCosString(fontAppearance);

            // resources
            PdfCosDictionary resources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = resources;
            }

            // Font
            PdfCosDictionary fontDictionary = resources[PdfNames.Font] as PdfCosDictionary;
            if (fontDictionary == null)
            {
                fontDictionary = new PdfCosDictionary();
                resources[PdfNames.Font] = fontDictionary;
            }

            // The same font is registered in the appearance resources under the same name, so the
            // font operator written from the DA string can be resolved inside the stream.
            fontDictionary[Font.BaseFontName] = Font.FontDictionary;

            // ProcSet
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            procSet.Add(PdfNames.Text);
            procSet.Add(PdfNames.ImageC);
            procSet.Add(PdfNames.ImageB);
            procSet.Add(PdfNames.ImageI);

            resources[PdfNames.ProcSet] = procSet;

            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\nBT\n");
            string fontAppearance2 = this.BuildDefaultAppearance(Font, TextColor);
            // A size of 0 cannot be drawn, so the stream gets a DA built at size 10, and Font.Size
            // is put back to 0 at once.
            if (Font.Size == 0) { Font.Size = 10; fontAppearance2 = this.BuildDefaultAppearance(Font, TextColor); Font.Size = 0; }
            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, fontAppearance2);
            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "\n");

            // The text is centred vertically; for example, a height of 20 and ScaledAscent of 10
            // give offsetY 5. If the text is taller than the box, offsetY falls back to 1.
            double offsetY = (height - Font.ScaledAscent) / 2.0;
            if (offsetY < 0) { offsetY = 1; }

            // The text starts at twice the left inset but never less than 2; a left inset of 1
            // gives 2 and an inset of 3 gives 6.
            double offsetX = Math.Max(margins[0] * 2, 2);
            PdfTokenWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, new double[] { offsetX, offsetY });
            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "Td\n");

            // The item's Name, not its export Value, is the text the box shows.
            byte[] textByte = Font.EncodeText(ComboBoxField.SelectedItem.Name);
            appearance.Graphics.ContentStream.InternalStream.Write(textByte, 0, textByte.Length);

            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, " Tj\n");

            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n");
            appearance.Graphics.CompressAndClose();
        }
    }
}
