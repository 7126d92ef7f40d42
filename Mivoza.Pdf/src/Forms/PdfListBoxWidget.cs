/*
 * Renders the normal appearance stream of a list box widget. It sizes a form to the widget
 * rectangle, swapping width and height for quarter-turn rotations, then draws the background and
 * border and clips to the area inside the border. Next it registers the widget's font in the
 * annotation's DR and in the form's resources, and writes the DA string. Finally it writes a
 * highlight rectangle for each selected item and one text line per visible item. The visible
 * window of items is chosen so that SelectedIndex stays on screen.
 */
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using System;
using System.Linq;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents list box field widget.
    /// </summary>
    public class PdfListBoxWidget : PdfFieldWidget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfListBoxWidget"/> class.
        /// </summary>
        public PdfListBoxWidget() { }

        internal PdfListBoxWidget(PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        internal PdfListBoxField ListBoxField
        {
            get
            {
                // If the owning field is not a PdfListBoxField, this is null, and
                // BuildNormalAppearance would throw at its first item access.
                PdfListBoxField result = this.Field as PdfListBoxField;
                return result;
            }
        }

        /// <summary>
        /// Builds the normal appearance stream. This is skipped when the IsEmpty flag of
        /// StandardRectangle is set.
        /// </summary>
        internal override void BuildNormalAppearance()
        {
            if (this.StandardRectangle.IsEmpty)
            {
                return;
            }
            PdfStandardRectangle rect = this.StandardRectangle;
            int rotate = this.Rotation;
            double w = rect.Width;
            double h = rect.Height;

            // Rotations of plus or minus 90 or 270 swap the form's sides. Example: a 100 by 20
            // rectangle rotated 90 gives a 20 by 100 form.
            switch (rotate)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    double tmp = w;
                    w = h;
                    h = tmp;
                    break;
            }

            this.NormalAppearance = new PdfAnnotationAppearance(w, h);
            this.NormalAppearance.Graphics.ClearContent();

            PdfCosArray matrix = this.BuildFitMatrix();
            this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            //Process border.
            this.DrawBackground(this.appearance);
            // bount holds the border insets. Indexes 0 and 2 are taken from the width and 1 and 3
            // from the height, and the clip rectangle is the area inside them. Anything drawn
            // later outside that area is clipped away.
            double[] bount = this.DrawBorder(this.appearance, false);
            Mivoza.Pdf.Pcl.ContentOperatorWriter.DrawRotatedRectangle(this.appearance.Graphics.ContentStream.InternalStream, bount[0], bount[1], w - bount[0] - bount[2], h - bount[1] - bount[3], 0);
            Mivoza.Pdf.Pcl.ContentOperatorWriter.ClipNonZero(this.appearance.Graphics.ContentStream.InternalStream);

            // Without a font, only the background, border and clip are written.
            if (this.Font == null)
            {
                return;
            }

            //Process appearance stream.
            PdfCosDictionary dr = this.AnnotationDictionary[PdfNames.DR] as PdfCosDictionary;
            if (dr == null)
            {
                dr = new PdfCosDictionary();
                this.AnnotationDictionary[PdfNames.DR] = dr;
            }

            // DR's Font entry is replaced by a new dictionary that holds only this font, so any
            // fonts listed there before are dropped.
            PdfCosDictionary font = new PdfCosDictionary();
            dr[PdfNames.Font] = font;

            font[this.Font.BaseFontName] = this.Font.FontDictionary;

            string daString = this.BuildDefaultAppearance(this.Font, this.TextColor);
            this.AnnotationDictionary[PdfNames.DA] = new PdfCosString(daString);

            //Produce apperance stream.
            PdfCosDictionary res = this.appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (res == null)
            {
                res = new PdfCosDictionary();
                this.appearance.ContentStreamContainer[PdfNames.Resources] = res;
            }

            // The form's resource Font dictionary is reused if present, and this font is added
            // under its base font name.
            PdfCosDictionary fonts = res[PdfNames.Font] as PdfCosDictionary;
            if (fonts == null)
            {
                fonts = new PdfCosDictionary();
                res[PdfNames.Font] = fonts;
            }

            fonts[this.Font.BaseFontName] = this.Font.FontDictionary;

            PdfCosArray procset = new PdfCosArray();
            procset.Add(PdfNames.PDF);
            procset.Add(PdfNames.Text);
            procset.Add(PdfNames.ImageC);
            procset.Add(PdfNames.ImageB);
            procset.Add(PdfNames.ImageI);
            res[PdfNames.ProcSet] = procset;

            double xLeading = 1.2f;
            // Each line is 1.2 times the font size. Example: size 10, inner height 50 with insets
            // 1 at top and bottom, gives itemHeight 12, first baseline y 39, and room for
            // (50-1-1)/12 = 4 items.
            double itemHeight = this.Font.Size * xLeading;
            double y = h - bount[3] - this.Font.Size;
            // With a box shorter than one font size, the first baseline is placed at 1 instead of
            // below the form.
            if (y < 0)
            {
                y = 1;
            }

            int availableItems = (int)((h - bount[1] - bount[3]) / itemHeight);
            int firstItemIndex = 0;
            int lastItemIndex = this.ListBoxField.Items.Count - 1;
            // When items overflow, the window normally shows the first availableItems items. If
            // SelectedIndex falls past that window, the window ends on it instead. Example: 10
            // items, room for 4, SelectedIndex 6 gives items 3 to 6. With room for 4 and
            // SelectedIndex 2, it gives items 0 to 3.
            if (availableItems < this.ListBoxField.Items.Count)
            {
                if (this.ListBoxField.SelectedIndex != -1 && this.ListBoxField.SelectedIndex >= availableItems)
                {
                    lastItemIndex = this.ListBoxField.SelectedIndex;
                    firstItemIndex = lastItemIndex - availableItems + 1;
                }
                else
                {
                    lastItemIndex = availableItems - 1;
                }
            }
            //draw selection - if any
            Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\n");
            int[] indices = this.ListBoxField.SelectedIndexes;
            // SelectedIndexes takes priority. A single SelectedIndex is used only when no index
            // array exists.
            if (indices == null && this.ListBoxField.SelectedIndex != -1)
            {
                indices = new int[] { this.ListBoxField.SelectedIndex };
            }
            if (indices != null)
            {
                for (int i = 0; i < indices.Length; i++)
                {
                    // Highlight positions are relative to the first visible item. Example: h 50,
                    // top inset 1, itemHeight 12 puts localIndex 0 at y 36 and localIndex 1 at y
                    // 24. Selected items outside the window land outside the inner area and are
                    // clipped.
                    int localIndex = indices[i] - firstItemIndex;
                    double selY = h - bount[3] * 2 - itemHeight;
                    double selX = selY - (localIndex) * itemHeight;

                    //highlight selection
                    PdfBrush brush = new PdfBrush(new PdfRgbColor(0, 0, 0xE0));
                    this.appearance.Graphics.DrawRectangle(brush, 0, selX, w, itemHeight);
                }
            }

            Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "BT\n");
            string daFont = this.BuildDefaultAppearance(this.Font, this.TextColor);
            Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, daFont);
            Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "\n");

            double lastY = y;
            double penX = Math.Max(bount[0] * 2, 2);
            // Td moves relative to the previous line start. The first move goes to penX and y,
            // which is at least 2 from the left, and each later move is 0 and minus one line
            // height. Example: size 10 gives steps of -12.
            for (int i = firstItemIndex; i <= lastItemIndex; i++)
            {
                Mivoza.Pdf.Pcl.PdfTokenWriter.WriteNumbers(this.appearance.Graphics.ContentStream.InternalStream, new double[] { penX, lastY });
                Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "Td\n");
                // Item names are encoded by the font and written as they are, followed by Tj. If
                // the field has no items, the loop does not run and only the empty text block is
                // written.
                byte[] encodedName = this.Font.EncodeText(this.ListBoxField.Items[i].Name);
                this.appearance.Graphics.ContentStream.InternalStream.Write(encodedName, 0, encodedName.Length);
                Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, " Tj\n");
                penX = 0;
                lastY = -this.Font.Size * xLeading;
            }

            Mivoza.Pdf.Pcl.PdfTokenWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n");
            this.appearance.Graphics.CompressAndClose();
        }
    }
}
