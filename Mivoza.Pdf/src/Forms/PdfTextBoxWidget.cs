using System;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using System.Collections.Generic;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents a field widget that contains single or multiline text as a field's value.
    /// </summary>
    public class PdfTextBoxWidget : PdfFieldWidget
    {
        #region Constructors

        /// <summary>
        /// Creates new PdfTextBoxWidget instance.
        /// </summary>
        public PdfTextBoxWidget()
        {
        }

        /// <summary>
        /// Wraps an existing widget dictionary read from a document, so nothing is generated or
        /// overwritten here.
        /// </summary>
        internal PdfTextBoxWidget(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
        }

        #endregion // Constructors

        /// <summary>
        /// Null when the owning field is not a text box field; BuildNormalAppearance dereferences it
        /// without a check.
        /// </summary>
        internal PdfTextBoxField TextBoxField
        {
            get
            {
                return Field as PdfTextBoxField;
            }
        }

        /// <summary>
        /// Gets and sets horizontal alignment of the field's value in the viewer.
        /// </summary>
        public PdfStringHorizontalAlign Align
        {
            get
            {
                // Search Q entry in field object dictionary first.
                PdfCosDictionary fieldDictionary = AnnotationDictionary[PdfNames.Parent] as PdfCosDictionary;

                // The widget's own Q wins; -1 marks "not present" so the parent chain is searched
                // next.
                int q = AnnotationDictionary.GetIntValue(PdfNames.Q, -1);

                // Search Q entry in parent hierarchy if not found.
                while (q == -1 && fieldDictionary != null)
                {
                    q = fieldDictionary.GetIntValue(PdfNames.Q, -1);

                    // Walks up through /Parent until some ancestor supplies Q, or the chain ends
                    // in a non-dictionary.
                    fieldDictionary = fieldDictionary[PdfNames.Parent] as PdfCosDictionary;
                }

                // Assume left alignment (default) if Q is not found.
                if (q == -1)
                {
                    q = 0;
                }

                // Q values 0, 1 and 2 map to the enum by number, so the enum order must stay Left,
                // Center, Right.
                return (PdfStringHorizontalAlign)q;
            }
            set
            {
                // Compares against the inherited value, so setting the value a parent already
                // supplies writes nothing and skips regeneration.
                if (value != Align)
                {
                    // Q is always written on this widget's own dictionary, shadowing any inherited
                    // value from then on.
                    AnnotationDictionary[PdfNames.Q] = new PdfCosNumber((double)value);
                    BuildNormalAppearance();
                }
            }
        }

        internal override void BuildNormalAppearance()
        {
            // Do not generate appearance if it is not supposed to have appearance.
            if (StandardRectangle.IsEmpty)
            {
                return;
            }

            PdfStandardRectangle rect = StandardRectangle;
            double width = rect.Width;
            double height = rect.Height;

            // Swap width and height if rotated.
            int rotation = Rotation;

            // Quarter-turn rotations draw the box sideways, so the appearance box takes the
            // rectangle with its sides exchanged.
            if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
            {
                double tmp = width;

                width = height;
                height = tmp;
            }

            // Generate appearance stream.
            NormalAppearance = new PdfAnnotationAppearance(width, height);
            NormalAppearance.Graphics.ClearContent();

            PdfCosArray matrixArray = BuildFitMatrix();

            // Set appearance stream matrix.
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrixArray;

            // Generate appearance stream resources.
            DrawBackground(appearance);

            // Get appearance stream padding.
            double[] padding = DrawBorder(appearance, false);

            // The inner area is the box minus padding on each side; padding holds left, top,
            // right, bottom in that order.
            ContentOperatorWriter.DrawRotatedRectangle(appearance.Graphics.ContentStream.InternalStream, padding[0], padding[1], (width - padding[0] - padding[2]), (height - padding[1] - padding[3]), 0);

            ContentOperatorWriter.ClipNonZero(appearance.Graphics.ContentStream.InternalStream);

            // If this is a comb, draw comb guides before initiating text.
            double combSpacing = 0;

            if (TextBoxField.Comb)
            {
                // One cell per allowed character, e.g. width 100 and MaxLength 5 give 20-unit
                // cells; a MaxLength of 0 gives an infinite spacing.
                combSpacing = width / TextBoxField.MaxLength;

                // Draw comb guides.
                if (TextBoxField.CosFieldDictionary["/XFld"] != null && padding[0] > 0)
                {
                    PdfPen guidePen = new PdfPen(BorderColor, 1);

                    // Draw a visual aids for each cell
                    for (int i = 1; i < TextBoxField.MaxLength; i++)
                    {
                        // Separators go between cells only, so MaxLength cells need MaxLength - 1
                        // lines, starting at i = 1.
                        appearance.Graphics.DrawLine(guidePen, i * combSpacing, 0, i * combSpacing, height);
                    }
                }
            }

            // Get font.
            PdfFont font = Font;

            if (font == null)
            {
                // Without a font no text can be drawn; the border and background above are kept as
                // they are.
                return;
            }

            // Set default appearance string resources for form.
            PdfCosDictionary formResources = AnnotationDictionary[PdfNames.DR] as PdfCosDictionary;

            if (formResources == null)
            {
                formResources = new PdfCosDictionary();
                AnnotationDictionary[PdfNames.DR] = formResources;
            }

            // A fresh font dictionary replaces any existing one, so /DR/Font ends up holding only
            // this font.
            PdfCosDictionary formResourceFonts = new PdfCosDictionary();
            formResources[PdfNames.Font] = formResourceFonts;

            formResourceFonts[font.BaseFontName] = font.FontDictionary;

            // Generate default appearance string.
            string daTextColorString = BuildDefaultAppearance(font, TextColor);

            AnnotationDictionary[PdfNames.DA] = new PdfCosString(daTextColorString);

            // Get field contents.
            string fieldText = TextBoxField.Text ?? "";

            // Subset font by field contents.
            PdfFont appearanceFont = this.appearanceFont;

            if (appearanceFont == null)
            {
                appearanceFont = font;

                PdfTrueTypeFont ttf = appearanceFont as PdfTrueTypeFont;

                if (ttf != null)
                {
                    bool hasUnicodeSymbols = false;

                    for (int i = 0; i < fieldText.Length; i++)
                    {
                        // Any character above 255 cannot be encoded in a single byte, which forces
                        // the alternative font below.
                        if (fieldText[i] > 255)
                        {
                            hasUnicodeSymbols = true;

                            break;
                        }
                    }

                    // The alternative font is also used when the characters fit in a byte but the
                    // current font cannot show them.
                    if (hasUnicodeSymbols || !ttf.Encoding.CanEncode(fieldText))
                    {
                        appearanceFont = ttf.RebuildFromFontFile();

                        appearanceFont.RecordUsedText(fieldText);
                    }
                }
            }
            else
            {
                // An appearance font already set is extended with the glyphs of the current text
                // rather than replaced.
                appearanceFont.RecordUsedText(fieldText);
            }

            // Set appearane stream resources.
            PdfCosDictionary appearanceResources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (appearanceResources == null)
            {
                appearanceResources = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = appearanceResources;
            }

            PdfCosDictionary appearanceResourceFonts = appearanceResources[PdfNames.Font] as PdfCosDictionary;

            if (appearanceResourceFonts == null)
            {
                appearanceResourceFonts = new PdfCosDictionary();
                appearanceResources[PdfNames.Font] = appearanceResourceFonts;
            }

            appearanceResourceFonts[appearanceFont.BaseFontName] = appearanceFont.FontDictionary;

            PdfCosArray procSetArray = new PdfCosArray();

            procSetArray.Add(PdfNames.PDF);
            procSetArray.Add(PdfNames.Text);
            procSetArray.Add(PdfNames.ImageC);
            procSetArray.Add(PdfNames.ImageB);
            procSetArray.Add(PdfNames.ImageI);

            appearanceResources[PdfNames.ProcSet] = procSetArray;

            // Start text drawing operations.
            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\nBT\n");

            string textColorString = BuildDefaultAppearance(appearanceFont, TextColor);

            // A font size of 0 means auto-size; the size is computed here and reset to 0 at the
            // end so the stored setting stays "auto".
            bool fontAdjustmentRequired = (font.Size == 0);

            if (fontAdjustmentRequired)
            {
                // Set initial font size for correct calculations.
                appearanceFont.Size = 10;

                // Adjust font size so that single line text fits in the textbox.
                if (!TextBoxField.Multiline && fieldText != "")
                {
                    // Get text width :
                    double txtWidth = appearanceFont.GetTextWidth(fieldText);

                    // Decrease total width by horizontal margins : 2 px left + 2 px right
                    double textboxWidth = width - 2 * 2;

                    // Calc how width this text fit into the field rectangle :
                    double newAutoSize = textboxWidth / txtWidth;

                    // Calc control font size :
                    appearanceFont.Size *= newAutoSize;

                    // Minimum size
                    if (appearanceFont.Size < 4)
                    {
                        // The size is never allowed below 4, however long the text is.
                        appearanceFont.Size = 4;
                    }

                    // Calc text height for the font :
                    const double DEFAULT_FONT_SIZE = 1000.0;

                    // Bounding-box units are per 1000 em, so a box height of 1000 at size 12 gives
                    // 12 units of height.
                    double txtHeight = (appearanceFont.Metrics.BoundingBox.URY - appearanceFont.Metrics.BoundingBox.LLY) * appearanceFont.Size / DEFAULT_FONT_SIZE;

                    // If text height reaches textbox height then resize
                    // - change font size to 80 % of the rectangle height
                    if (txtHeight >= height)
                    {
                        // Scales the size so the text takes 80% of the box height, e.g. text 30
                        // high in a 24-high box scales the size by 0.64.
                        appearanceFont.Size *= 0.8 * height / txtHeight;
                    }
                }

                // Restate the text color String (Font size was changed)
                textColorString = BuildDefaultAppearance(appearanceFont, TextColor);
            }

            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, textColorString);

            // Make sure the text is on a new line.
            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "\n");

            // XFA forms place the first line from the font baseline; AcroForms place it from the
            // top of the font.
            bool xfaForm = Field.Form != null && Field.Form.AcroForm[PdfNames.XFA] != null;

            // Split multiline text into lines :
            List<string> strParts = null;
            double lineTopMargin = 0;

            const double lineSpacingFactor = 1.2f; // Inline 'line-height' factor

            // Create string parts :
            if (TextBoxField.Multiline)
            {
                // Get parts (lines) splitting by word wrapping :
                PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions(); // Multiline (wrap by word)
                // Lines wrap within the width minus a 2-unit margin on each side; words too long
                // for a line are broken anyway.
                layoutOptions.Width = width - 2 * 2;

                layoutOptions.ForceLongWordsWrap = true;

                strParts = TextLayoutHelper.BreakLines(fieldText, appearanceFont, layoutOptions);

                if (!xfaForm)
                {
                    // AP for AcroForm (using font top edge position)
                    lineTopMargin = height - 1 * 2 - appearanceFont.Size * lineSpacingFactor; // First visible line Y 'padding' (from the top)
                }
                else
                {
                    // AP for XFA (using font baseline position)
                    lineTopMargin = height - 1 - appearanceFont.ScaledAscent;
                }
            }
            else
            {
                strParts = new List<string>();
                strParts.Add(fieldText);

                // Single line AP (center aligned text
                lineTopMargin = (height - appearanceFont.ScaledAscent) / 2; // First visible line Y 'padding' (from the top)
            }

            // Safe TextBox padding :
            if (lineTopMargin < 0)
            {
                // A box too short for one line would give a negative offset, so the text is pinned
                // 1 unit from the edge instead.
                lineTopMargin = 1;
            }

            // Apply line top padding :
            double nTD_posY = lineTopMargin;

            // Only used by the comb branch when no alignment case applies; the plain-text loop
            // overwrites it for each line.
            double XFAtextLeftMargin = padding[0] * 2.0f;

            double nTD_posX = 0; // Relative X position for first string part (same line)

            if (!TextBoxField.Comb)
            {
                // Place all text lines in textboxrectangle and align horizontally
                for (int i = 0; i < strParts.Count; i++)
                {
                    // Calculate txt line start X pos
                    switch (Align)
                    {
                        case PdfStringHorizontalAlign.Left:
                        case PdfStringHorizontalAlign.Justified: // There is no justified string in PDF
                            // Left text starts at twice the left padding, but never less than 2
                            // units in.
                            XFAtextLeftMargin = Math.Max(padding[0] * 2, 2);
                            break;
                        case PdfStringHorizontalAlign.Center:
                            XFAtextLeftMargin = (width - appearanceFont.GetTextWidth(strParts[i])) / 2;
                            break;
                        case PdfStringHorizontalAlign.Right:
                            // Right text ends the right padding plus 2 units short of the edge;
                            // centred and right text use the measured width of each line.
                            XFAtextLeftMargin = width - (padding[2] + 2 /* right margin */ ) - appearanceFont.GetTextWidth(strParts[i]);
                            break;
                    }

                    // Move to new line :
                    PdfTokenWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, new double[] { XFAtextLeftMargin - nTD_posX, nTD_posY });
                    // Td moves relative to the previous line start, so the X move is the new
                    // margin minus the previous one.
                    PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "Td\n");

                    // Add text string :
                    byte[] byteStr = appearanceFont.EncodeText(strParts[i].TrimEnd('\r', '\n'));

                    appearance.Graphics.ContentStream.InternalStream.Write(byteStr, 0, byteStr.Length);
                    PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, " Tj\n");

                    nTD_posX = XFAtextLeftMargin;
                    // After the first line, each move drops by the font size times 1.2, e.g. 12 ×
                    // 1.2 = 14.4 units.
                    nTD_posY = -appearanceFont.Size * lineSpacingFactor; // Only for full AP (nTD_posY was used for header margin)
                }
            }
            else // Comb
            {
                // Calculate cell offset :
                int charOffset = 0;

                switch (Align)
                {
                    case PdfStringHorizontalAlign.Left:
                        charOffset = 0;
                        break;
                    case PdfStringHorizontalAlign.Right:
                        // Right alignment fills the last cells, e.g. MaxLength 6 and 4 characters
                        // start at cell 2; centre alignment falls back to the left.
                        charOffset = TextBoxField.MaxLength - fieldText.Length;
                        break;
                }

                // Draw text string :
                double prevPosX = 0;

                // Place each char in its own cell :
                for (int i = 0; i < fieldText.Length; i++)
                {
                    // Get single char string :
                    string charStr = TextBoxField.Text.Substring(i, 1);

                    // Get char width :
                    double charWidth = appearanceFont.GetTextWidth(charStr);

                    // Calc cell char offset :
                    double charPosX = (charOffset + i) * combSpacing + (combSpacing - charWidth) / 2;

                    // Move to new position :
                    PdfTokenWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, new double[] { charPosX - prevPosX, nTD_posY });
                    // Each character is centred in its cell; Td is relative, so the move uses the
                    // difference from the previous character.
                    PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "Td\n");

                    // Add char string :
                    byte[] cnt = appearanceFont.EncodeText(fieldText.Substring(i, 1));

                    appearance.Graphics.ContentStream.InternalStream.Write(cnt, 0, cnt.Length);
                    PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, " Tj\n");

                    prevPosX = charPosX;
                    // Only the first character carries the vertical offset; the rest stay on that
                    // baseline.
                    nTD_posY = 0; // Stay on the same line.
                }
            }

            if (fontAdjustmentRequired && font == appearanceFont)
            {
                // Restores the auto-size marker only when the shared font was resized; a separate
                // appearance font keeps its computed size.
                font.Size = 0;
            }

            // End text drawing operations.
            PdfTokenWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n");

            // Compress and close appearance stream.
            appearance.Graphics.CompressAndClose();
        }
    }
}
