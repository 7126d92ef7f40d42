/*
 * Models a PDF form widget annotation whose settings are stored in its annotation dictionary.
 * Border style and width go in /BS, and border color, background color and rotation go in /MK.
 * Text font and color go in the /DA string, with the font registered under /DR, and focus and blur
 * actions go in /AA. Most property setters write those entries and then call
 * BuildNormalAppearance, so the drawn appearance follows each change. The color, width and
 * rotation getters read the dictionary back rather than cached fields. A widget loaded from an
 * existing dictionary gets its font from the Tf operator in /DA through LoadNormalAppearance, and
 * its actions through LoadAdditionalActions. DrawBackground and DrawBorder write appearance-stream
 * content and report how far the border reaches into the widget box.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents a form field widget annotation.
    /// </summary>
    /// <seealso cref="Mivoza.Pdf.Annotations.PdfAnnotation" />
    public class PdfFieldWidget : PdfAnnotation
    {
        /// <summary>
        /// Owning field, set only through the internal setter of Field; Flatten uses it to decide
        /// whether the whole field or just this widget is removed.
        /// </summary>
        PdfField field;
        /// <summary>
        /// Cached /Fo and /Bl actions; LoadAdditionalActions fills them from /AA, and the Focus and
        /// Blur setters keep /AA in step with them.
        /// </summary>
        PdfAction focus;
        PdfAction blur;

        /// <summary>
        /// Font named in /DA, set by the Font property or recovered by LoadNormalAppearance; the
        /// TextColor setter reuses it, so changing the color keeps the font.
        /// </summary>
        PdfFont font;
        /// <summary>
        /// Only stored and returned by AppearanceFont; it is protected so derived widgets can read
        /// it.
        /// </summary>
        protected PdfFont appearanceFont;

        /// <summary>
        /// A new widget starts as a /Widget annotation with a /BS dictionary of style /S (solid)
        /// and width 1, which matches the default BorderWidth returns when /BS is missing.
        /// </summary>
        internal PdfFieldWidget()
        {
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.Widget;

            var bsDict = new PdfCosDictionary();
            bsDict[PdfNames.S] = PdfNames.S;
            bsDict[PdfNames.W] = new PdfCosNumber(1);
            AnnotationDictionary[PdfNames.BS] = bsDict;

            annotationType = PdfAnnotationType.Widget;
        }

        /// <summary>
        /// Wraps an existing dictionary; the /AA actions are loaded at once, so Focus and Blur
        /// reflect the file before any setter runs.
        /// </summary>
        internal PdfFieldWidget(PdfCosDictionary dictionary) : base(dictionary)
        {
            annotationType = PdfAnnotationType.Widget;

            LoadAdditionalActions();
        }

        /// <summary>
        /// Gets the field.
        /// </summary>
        /// <value>The field.</value>
        public PdfField Field
        {
            get
            {
                return field;
            }
            // Only library code links a widget to its field.
            internal set
            {
                field = value;
            }
        }

        /// <summary>
        /// Gets or sets an action to be performed when the annotation receives the input focus.
        /// </summary>
        /// <value>Focus action.</value>
        /// <remarks>Focus action is the /Fo action in the /AA dictionary.</remarks>
        public PdfAction Focus
        {
            get
            {
                return focus;
            }
            set
            {
                focus = value;
                // Besides caching the action, this writes it under /Fo in /AA so it becomes part
                // of the document.
                SetAdditionalAction("/Fo", focus);
            }
        }

        /// <summary>
        /// Gets or sets an action to be performed when the annotation loses the input focus.
        /// </summary>
        /// <value>Blur action.</value>
        /// <remarks>Blur action is the /Bl action in the /AA dictionary.</remarks>
        public PdfAction Blur
        {
            get
            {
                return blur;
            }
            set
            {
                blur = value;
                // Writes the action under /Bl in /AA, as Focus does for /Fo.
                SetAdditionalAction("/Bl", blur);
            }
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        /// <value>The border color.</value>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor result = null;
                // Reads /MK /BC; a missing /MK or /BC gives null.
                var mk = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
                if (mk != null)
                {
                    var bcCosArray = mk.GetKeyValueAsArray("/BC", null);
                    if (bcCosArray != null)
                    {
                        var bc = bcCosArray.ToDoubleArray();

                        // The number of components chooses the color type; any other length, such
                        // as 0 or 2, leaves the result null.
                        switch (bc.Length)
                        {
                            case 1:
                                result = new PdfGrayColor(bc[0]);
                                break;

                            case 3:

                                // RGB components in 0..1 are scaled to bytes with rounding: 0.5
                                // gives 255*0.5+0.5 = 128.0, which casts to 128.
                                result = new PdfRgbColor((byte)(255 * bc[0] + .5), (byte)(255 * bc[1] + .5), (byte)(255 * bc[2] + .5));
                                break;

                            case 4:
                                result = new PdfCmykColor(bc[0], bc[1], bc[2], bc[3]);
                                break;
                        }
                    }
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    // Only these three color spaces can be written as a plain /BC array of 1, 3 or
                    // 4 numbers, which is what the getter reads back.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
                        value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
                        value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                    }

                    // /MK is created on demand and shared with /BG and /R, so those entries stay
                    // untouched.
                    var mk = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
                    if (mk == null)
                    {
                        mk = new PdfCosDictionary();
                        AnnotationDictionary[PdfNames.MK] = mk;
                    }

                    var val = value.ComponentValues;
                    var bcArr = new PdfCosArray(val);
                    mk[PdfNames.BC] = bcArr;
                }
                else
                {
                    var mk = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
                    if (mk != null)
                    {
                        // Setting the key to null clears /BC; the check below then drops /MK only
                        // when nothing else, such as /BG or /R, is left in it.
                        mk[PdfNames.BC] = null;
                        // remove only if empty
                        if (mk.Count == 0)
                        {
                            AnnotationDictionary[PdfNames.MK] = null;
                        }
                    }
                }

                // The appearance is rebuilt on every set, including setting null when there was no
                // border color.
                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        /// <value>The width of the border.</value>
        public double BorderWidth
        {
            get
            {
                // 1 is the default when /BS or its /W entry is missing, matching the constructor.
                double bs = 1;
                var bsDict = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                if (bsDict != null)
                {
                    bs = bsDict.GetNumberValue("/W", 1d);
                }
                return bs;
            }
            set
            {
                // Zero is allowed and makes DrawBorder skip the border; only negative values
                // throw.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }
                // Setting the current value again writes nothing and skips the rebuild.
                if (value != BorderWidth)
                {
                    var bsDict = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                    if (bsDict == null)
                    {
                        bsDict = new PdfCosDictionary();
                        AnnotationDictionary[PdfNames.BS] = bsDict;
                        // A newly created /BS gets style /S, as in the constructor.
                        bsDict[PdfNames.S] = PdfNames.S;
                    }
                    bsDict[PdfNames.W] = new PdfCosNumber(value);

                    BuildNormalAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>The color of the background.</value>
        public PdfColor BackgroundColor
        {
            get
            {
                PdfColor result = null;
                // Same scheme as BorderColor, but reading /MK /BG.
                var mk = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
                if (mk != null)
                {
                    var bgCosArray = mk.GetKeyValueAsArray("/BG", null);
                    if (bgCosArray != null)
                    {
                        var bg = bgCosArray.ToDoubleArray();

                        switch (bg.Length)
                        {
                            case 1:
                                result = new PdfGrayColor(bg[0]);
                                break;

                            case 3:

                                // Same byte rounding as BorderColor: 0.2 gives 51.5, which casts
                                // to 51.
                                result = new PdfRgbColor((byte)(255 * bg[0] + .5), (byte)(255 * bg[1] + .5), (byte)(255 * bg[2] + .5));
                                break;

                            case 4:
                                result = new PdfCmykColor(bg[0], bg[1], bg[2], bg[3]);
                                break;
                        }
                    }
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
                        value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
                        value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("BackgroundColor", "BackgroundColor must be Gray, RGB or CMYK.");
                    }

                    // Shares the /MK dictionary with /BC and /R.
                    var mk = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
                    if (mk == null)
                    {
                        mk = new PdfCosDictionary();
                        AnnotationDictionary[PdfNames.MK] = mk;
                    }

                    var val = value.ComponentValues;
                    var bgArr = new PdfCosArray(val);
                    mk[PdfNames.BG] = bgArr;
                }
                else
                {
                    var mk = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
                    if (mk != null)
                    {
                        mk[PdfNames.BG] = null;
                        // remove only if empty
                        if (mk.Count == 0)
                        {
                            AnnotationDictionary[PdfNames.MK] = null;
                        }
                    }
                }

                // Rebuilt after every set, as with BorderColor.
                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>The color of the text.</value>
        public PdfColor TextColor
        {
            get
            {
                PdfColor result = null;
                // The default appearance string comes from FormFieldLoader.FindDefaultAppearance;
                // an empty string means no text color.
                var da = FormFieldLoader.FindDefaultAppearance(AnnotationDictionary);

                if (da != "")
                {
                    // Splits on spaces and line breaks and scans from the last token, so the last
                    // color operator in the string wins; in 'X 12 Tf 0 g 1 0 0 rg' the rg at the
                    // end is met first and gives red.
                    var dayParts = da.Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = dayParts.Length - 1; i >= 0; --i)
                    {
                        switch (dayParts[i])
                        {
                            case "g":
                                // g takes the one gray operand right before it.
                                var gray = double.Parse(dayParts[i - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                result = new PdfGrayColor(gray);
                                break;

                            case "rg":

                                // The token just before rg is the last (blue) operand, so the
                                // variable named r holds blue and b holds red; the constructor
                                // gets them in reverse, which puts red first. For '1 0 0 rg', r =
                                // 0, g = 0, b = 1, giving bytes (255, 0, 0).
                                var r = double.Parse(dayParts[i - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                var g = double.Parse(dayParts[i - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                var b = double.Parse(dayParts[i - 3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                result = new PdfRgbColor((byte)(b * 255 + .5), (byte)(g * 255 + .5), (byte)(r * 255 + .5));
                                break;

                            case "k":

                                // k reads four operands backwards: key is the last operand and c
                                // the first.
                                var key = double.Parse(dayParts[i - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                var y = double.Parse(dayParts[i - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                var m = double.Parse(dayParts[i - 3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                                var c = double.Parse(dayParts[i - 4], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

                                result = new PdfCmykColor(c, m, y, key);
                                break;

                            case "sc":
                                // sc has a variable number of operands, so numbers are gathered
                                // backwards until a non-number and inserted at the front to keep
                                // their order; in 'X 12 Tf 0.2 0.4 0.6 sc' the walk stops at Tf
                                // with three values.
                                var doubles = new List<double>();
                                for (int j = i - 1; j >= 0; --j)
                                {
                                    double v = 0;
                                    if (!double.TryParse(dayParts[j], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v))
                                    {
                                        break; // no more doubles
                                    }
                                    doubles.Insert(0, v);
                                }

                                // Counts other than 1, 3 or 4 leave result null, so the backward
                                // scan goes on to any earlier operator.
                                switch (doubles.Count)
                                {
                                    case 1:
                                        result = new PdfGrayColor(doubles[0]);
                                        break;

                                    case 3:
                                        result = new PdfRgbColor((byte)(doubles[0] * 255 + .5), (byte)(doubles[1] * 255 + .5), (byte)(doubles[2] * 255 + .5));
                                        break;

                                    case 4:
                                        result = new PdfCmykColor(doubles[0], doubles[1], doubles[2], doubles[3]);
                                        break;

                                }
                                break;

                            default:
                                break;
                        }


                        // Stops at the first operator that produced a color; operands and unknown
                        // tokens fall through the default case.
                        if (result != null)
                        {
                            break;
                        }
                    }
                }

                return result;
            }

            set
            {
                // null passes this check and leads to a /DA with no color operator.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
                        value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
                        value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("TextColor", "TextColor must be Gray, RGB or CMYK.");
                    }
                }

                // The cached font is kept in the new /DA; if it is null, /DA holds only the color.
                SetDefaultAppearance(font, value);
                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the rotation to apply to the widget when it is rendered.
        /// </summary>
        /// <value>The rotation.</value>
        public override int Rotation
        {
            get
            {
                var rotation = 0;
                var mk = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
                if (mk != null)
                {
                    // /MK /R holds the rotation; without /MK it is 0.
                    rotation = mk.GetIntValue("/R", 0);
                }
                return rotation;
            }
            set
            {
                // Only 0, 90, 180 and 270 are accepted; values such as 360 or -90 throw.
                switch (value)
                {
                    case 0:
                    case 90:
                    case 180:
                    case 270:

                        // An unchanged value skips both the write and the appearance rebuild.
                        if (value != Rotation)
                        {
                            var mk = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
                            if (mk == null)
                            {
                                mk = new PdfCosDictionary();
                                AnnotationDictionary[PdfNames.MK] = mk;
                            }

                            mk[PdfNames.R] = new PdfCosNumber(value);

                            BuildNormalAppearance();
                        }

                        break;

                    default:
                        throw new ArgumentOutOfRangeException("Rotation");
                }
            }
        }

        /// <summary>
        /// Gets or sets the font to be used to render the text.
        /// </summary>
        /// <value>The font.</value>
        public PdfFont Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;

                // TrueType fonts have IsSubset cleared before the font is written into /DR.
                var truetypeFont = font as PdfTrueTypeFont;
                if (truetypeFont != null)
                {
                    truetypeFont.IsSubset = false;
                }

                // TextColor is read from the old /DA before SetDefaultAppearance replaces it, so
                // the text color survives a font change.
                SetDefaultAppearance(font, TextColor);
                BuildNormalAppearance();
            }
        }

        /// <summary>
        /// Gets or set a font for variable text strings.
        /// </summary>
        /// <value>The appearance font.</value>
        public PdfFont AppearanceFont
        {
            get
            {
                return appearanceFont;
            }
            set
            {
                appearanceFont = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating when and how the widget is visible.
        /// </summary>
        /// <value>The visibility.</value>
        public PdfFieldWidgetVisibility Visibility
        {
            get
            {
                // Flags are checked in the order Hidden, NoView, Print: a widget with both Hidden
                // and NoView reports Hidden, and one with none of the three reports
                // VisibleNonPrintable.
                PdfFieldWidgetVisibility result = PdfFieldWidgetVisibility.Visible;

                if (Hidden)
                {
                    result = PdfFieldWidgetVisibility.Hidden;
                }
                else if (NoView)
                {
                    result = PdfFieldWidgetVisibility.HiddenPrintable;
                }
                else if (Print)
                {
                    result = PdfFieldWidgetVisibility.Visible;
                }
                else
                {
                    result = PdfFieldWidgetVisibility.VisibleNonPrintable;
                }

                return result;
            }
            set
            {
                // Overwrites the whole /F entry with the enum's integer, so any other annotation
                // flags already in /F are replaced.
                AnnotationDictionary[PdfNames.F] = new PdfCosNumber((int)value);
            }
        }

        /// <summary>
        /// Gets or sets the widget tab order.
        /// </summary>
        /// <value>The order in which the widget will be selected if Tab key pressed.</value>
        internal int TabOrder
        {
            get
            {
                // Counts widgets up to and including this one, starting from -1 so the first
                // widget gets 0; with annotations [widget A, text, this] the result is 1. Without
                // a page the result is -1.
                int tabOrder = -1;
                if (page != null)
                {
                    for (int i = 0; i < page.Annotations.Count; ++i)
                    {
                        if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                        {
                            ++tabOrder;
                        }

                        if (page.Annotations[i] == this)
                        {
                            break;
                        }
                    }
                }

                return tabOrder;
            }
            set
            {
                // Negative orders are clamped to 0 instead of throwing.
                if (value < 0)
                {
                    value = 0;
                }

                var tabOrder = TabOrder;
                if (tabOrder != value)
                {
                    if (page != null)
                    {
                        // delta counts widgets still to pass; moveDelta counts list positions,
                        // including non-widget annotations.
                        var delta = value - tabOrder;
                        var moveDelta = 0;

                        var index = page.Annotations.IndexOf(this);

                        // Example: list [widget A, text, this] with this at tab order 1 and value
                        // 0 gives delta = -1. Stepping to index 1 (text) makes moveDelta -1, and
                        // stepping to index 0 (widget) makes moveDelta -2 and delta 0, so this
                        // moves two places toward the front.
                        if (delta < 0)
                        {
                            for (int i = index - 1; i >= 0; --i)
                            {
                                --moveDelta;
                                if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                                {
                                    ++delta;
                                }
                                if (delta == 0)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Moving later works the same way forwards; if value exceeds the
                            // number of widgets, the loop runs to the end of the list and moves
                            // this past every remaining annotation.
                            for (int i = index + 1; i < page.Annotations.Count; ++i)
                            {
                                ++moveDelta;
                                if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                                {
                                    --delta;
                                }
                                if (delta == 0)
                                {
                                    break;
                                }
                            }
                        }

                        // MoveAnnotation reorders the list by the signed position offset.
                        page.Annotations.MoveAnnotation(this, moveDelta);
                    }
                }
            }
        }

        /// <summary>
        /// Flatten this annotation.
        /// </summary>
        public override void Flatten()
        {
            // Page is captured before base.Flatten and put back into the page field afterwards, so
            // the removal below has the page; the field is cleared again at the end.
            var p = Page;

            base.Flatten();

            page = p;

            // A field whose only widget is this one is removed from the page's Fields as a whole;
            // otherwise only this widget is detached and the field keeps its others.
            if (Field.Widgets.Count == 1)
            {
                p.Fields.Remove(Field);
            }
            else
            {
                Field.Widgets.Remove(this);
            }

            page = null;
        }

        internal override void LoadNormalAppearance()
        {
            base.LoadNormalAppearance();

            // fontName stays empty and fontSize 0 when /DA has no Tf.
            var fontName = "";
            double fontSize = 0;
            var defaultAppearance = FormFieldLoader.FindDefaultAppearance(AnnotationDictionary);
            // Line breaks are split on as well as spaces, since the string may spread operators
            // over several lines. The scan goes backwards without stopping, so the last Tf seen in that
            // scan, which is the first one in the string, decides the font.
            if (defaultAppearance != "")
            {
                var tfParts = defaultAppearance.Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = tfParts.Length - 1; i >= 0; --i)
                {
                    if (tfParts[i] == "Tf")
                    {
                        // The font name is the operand two tokens before Tf; a failed size parse
                        // leaves fontSize at 0.
                        if (i - 2 >= 0)
                        {
                            fontName = tfParts[i - 2];
                        }
                        double.TryParse(tfParts[i - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fontSize);
                    }
                }
            }

            if (fontName != "")
            {
                // The name is looked up in the font resources; if nothing is found, or
                // PdfFont.FromDictionary returns null, the font field keeps its previous value.
                var resources = FormFieldLoader.FindFontResource(AnnotationDictionary, fontName);
                if (resources != null)
                {
                    font = PdfFont.FromDictionary(resources);
                    if (font != null)
                    {
                        // The Tf size is copied to the loaded font, so 'X 12 Tf' yields a font of
                        // size 12.
                        font.Size = fontSize;
                    }
                }
            }
        }

        internal override void LoadAdditionalActions()
        {
            base.LoadAdditionalActions();

            // Only /Fo and /Bl are read here, into the focus and blur fields by reference; without
            // /AA both keep their current values.
            var aaDict = AnnotationDictionary[PdfNames.AA] as PdfCosDictionary;
            if (aaDict != null)
            {
                InitAdditionalAction(aaDict, "/Fo", ref focus);
                InitAdditionalAction(aaDict, "/Bl", ref blur);
            }
        }

        internal virtual string BuildDefaultAppearance(PdfFont font, PdfColor textColor)
        {
            // Builds '[name] [size] Tf ' followed by a color operator; either part is empty when
            // its argument is null, so both null gives an empty string.
            var da = "";

            if (font != null)
            {
                // Sizes print with up to six decimals, no trailing zeros and invariant culture:
                // BaseFontName X at size 12 gives 'X 12 Tf '. BaseFontName is also the resource
                // key that SetDefaultAppearance registers.
                da = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1:0.######} Tf ", font.BaseFontName, font.Size);
            }

            var textColorVal = "";
            if (textColor != null)
            {
                var componentCount = textColor.GetComponents(doubleBuffer, 0);

                // The component count picks g, rg or k, and each part ends with a space; gray 0.5
                // gives '0.5 g ', so with the font above the whole string is 'X 12 Tf 0.5 g '.
                // Other counts add no color.
                switch (componentCount)
                {
                    case 1:
                        textColorVal = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.######} g ", doubleBuffer[0]);
                        break;

                    case 3:
                        textColorVal = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} rg ", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2]);
                        break;

                    case 4:
                        textColorVal = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} k ", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2], doubleBuffer[3]);
                        break;
                }
            }

            return da + textColorVal;
        }

        internal void SetDefaultAppearance(PdfFont font, PdfColor textColor)
        {
            var da = BuildDefaultAppearance(font, textColor);
            // /DA is always rewritten, even with an empty string when both arguments are null.
            AnnotationDictionary[PdfNames.DA] = new PdfCosString(da);

            if (font != null)
            {
                var dr = AnnotationDictionary[PdfNames.DR] as PdfCosDictionary;
                if (dr == null)
                {
                    dr = new PdfCosDictionary();
                    AnnotationDictionary[PdfNames.DR] = dr;
                }

                // A new Font dictionary holding only this font replaces /DR /Font, so fonts
                // registered there before are dropped; its key equals the name in Tf, which is
                // what LoadNormalAppearance looks up.
                var fontDict = new PdfCosDictionary();
                fontDict[font.BaseFontName] = font.FontDictionary;

                dr[PdfNames.Font] = fontDict;
            }
        }

        internal virtual void DrawBackground(PdfAnnotationAppearance appearance)
        {
            // Nothing is drawn without a background color.
            var bg = BackgroundColor;
            if (bg != null)
            {
                var width = appearance.Width;
                var height = appearance.Height;

                // draw background
                ContentOperatorWriter.MoveTo(appearance.Graphics.ContentStream.InternalStream, 0, 0);
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width, 0);
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width, height);
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, 0, height);
                ContentOperatorWriter.ClosePath(appearance.Graphics.ContentStream.InternalStream);
                // The filled path covers the whole appearance box, from (0,0) to (width,height),
                // in the family of the color's own space.
                ContentOperatorWriter.SetFillColorSpace(appearance.Graphics.ContentStream.InternalStream, bg.ColorSpace.FamilyName);
                // GetComponents fills the shared buffer and returns how many values SetFillColor
                // should take.
                var componentCount = bg.GetComponents(doubleBuffer, 0);
                ContentOperatorWriter.SetFillColor(appearance.Graphics.ContentStream.InternalStream, bg.ColorSpace, doubleBuffer, 0, componentCount);
                ContentOperatorWriter.FillPath(appearance.Graphics.ContentStream.InternalStream);
            }
        }


        internal virtual double[] DrawBorder(PdfAnnotationAppearance appearance, bool isDown)
        {
            var bc = BorderColor;
            var bw = BorderWidth;

            var rectDiffLeft = 0d;
            var rectDiffBottom = 0d;
            var rectDiffRight = 0d;
            var rectDiffTop = 0d;

            // A border is drawn only when there is a color and a positive width.
            if ((bc != null) && (bw > 0))
            {
                var width = appearance.Width;
                var height = appearance.Height;

                // draw border
                ContentOperatorWriter.MoveTo(appearance.Graphics.ContentStream.InternalStream, bw / 2, bw / 2);
                // The path is inset by half the width because the stroke is centered on it: with
                // width 100 and bw 2 the path runs from x = 1 to 99 and the stroke covers 0 to
                // 100.
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width - bw / 2, bw / 2);
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width - bw / 2, height - bw / 2);
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, bw / 2, height - bw / 2);
                ContentOperatorWriter.ClosePath(appearance.Graphics.ContentStream.InternalStream);
                ContentOperatorWriter.SetStrokeColorSpace(appearance.Graphics.ContentStream.InternalStream, bc.ColorSpace.FamilyName);
                var componentCount = bc.GetComponents(doubleBuffer, 0);
                ContentOperatorWriter.SetStrokeColor(appearance.Graphics.ContentStream.InternalStream, bc.ColorSpace, doubleBuffer, 0, componentCount);
                ContentOperatorWriter.SetLineWidth(appearance.Graphics.ContentStream.InternalStream, bw);
                ContentOperatorWriter.StrokePath(appearance.Graphics.ContentStream.InternalStream);

                // Each side reports the full border width as the inset that content drawn inside
                // must keep clear of.
                rectDiffRight = rectDiffTop = rectDiffLeft = rectDiffBottom = bw;
            }

            // Order is left, bottom, right, top, for example {2, 2, 2, 2} for bw 2, and all zeros
            // when no border was drawn.
            return new[] { rectDiffLeft, rectDiffBottom, rectDiffRight, rectDiffTop };
        }
    }
}
