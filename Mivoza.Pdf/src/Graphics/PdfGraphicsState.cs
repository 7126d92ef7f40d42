/*
 * Tracks the current PDF graphics and text state: stroke and fill colors with their color spaces,
 * line style, dashes, alpha, blend mode, the CTM and text matrices, font and text parameters, and
 * clip data. ApplyPen and ApplyBrush use these cached values to skip operators for values already
 * in effect. The default constructor starts from the PDF initial state. The copy constructor gives
 * a new state whose color and dash arrays are cloned. ApplyPen and ApplyBrush register the needed
 * color space and pattern resources, write operators for the values that differ from the cache,
 * and then update the cache. The cache stays accurate only while state changes reach the stream
 * through this object; operators written elsewhere without updating it can make later calls skip
 * output that is needed.
 */
using System;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Pcl;
using System.ComponentModel;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// EditorBrowsableState.Never hides the type from code completion in editors, while the type
    /// stays public.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfGraphicsState
    {
        /// <summary>
        /// Stroke color cache: the color space object, its name string (for example /DeviceGray), a
        /// pattern name string, and the current component values.
        /// </summary>
        private PdfColorSpace strokeColorSpace;
        private string strokeColorSpaceID;
        private string strokePatternColorID;
        private double[] strokeColor;

        private PdfColorSpace fillColorSpace;
        private string fillColorSpaceID;
        private string fillPatternColorID;
        private double[] fillColor;

        private double lineWidth;
        private double miterLimit;
        private PdfLineCap lineCap;
        private PdfLineJoin lineJoin;

        private PdfBlendMode blendMode;

        private double strokeAlpha;
        private double fillAlpha;

        /// <summary>
        /// A null dashPattern stands for a solid line; ApplyPen compares it against the pen's
        /// pattern.
        /// </summary>
        private double dashPhase;
        private double[] dashPattern;

        private PdfMatrix ctm;

        /// <summary>
        /// The default constructor leaves fontSize at 0 and fontDictionary and fontDictionaryID at
        /// null, so a font must be set before these are relied on. GetFontName returns an empty
        /// string while fontDictionary is null.
        /// </summary>
        private PdfCosDictionary fontDictionary;
        private double fontSize;
        private string fontDictionaryID;
        private PdfMatrix tm;
        private PdfMatrix tlm;
        private double characterSpacing;
        private double wordSpacing;
        /// <summary>
        /// horizontalScaling is kept as a factor, so 1.0 means unscaled text.
        /// </summary>
        private double horizontalScaling;
        private double textLeading;
        private PdfTextRenderingMode textRenderingMode;
        private double textRise;
        private int clipDepth;

        /// <summary>
        /// A null clippingPath means no clip path is recorded. The copy constructor shares the same
        /// object instead of cloning it.
        /// </summary>
        private PdfPathVisualObject clippingPath;
        private string pageID;

        public PdfGraphicsState()
        {
            // These defaults follow the PDF initial graphics state: DeviceGray black for both
            // stroke and fill, fully opaque, line width 1, flat cap, miter join, a solid line and
            // a miter limit of 10.
            this.strokeColorSpace = new PdfGrayColorSpace();
            this.strokeColorSpaceID = "/DeviceGray";
            this.strokePatternColorID = "";
            this.strokeColor = new double[] { 0d };

            this.fillColorSpace = new PdfGrayColorSpace();
            this.fillColorSpaceID = "/DeviceGray";
            this.fillPatternColorID = "";
            this.fillColor = new double[] { 0d };

            this.strokeAlpha = 1.0;
            this.fillAlpha = 1.0;

            this.lineWidth = 1.0;
            this.lineCap = PdfLineCap.Flat;
            this.lineJoin = PdfLineJoin.Miter;

            this.dashPhase = 0d;
            this.dashPattern = null;

            this.miterLimit = 10.0;
            this.ctm = new PdfMatrix();

            this.Tm = new PdfMatrix();
            this.Tlm = new PdfMatrix();

            this.characterSpacing = 0;
            this.wordSpacing = 0;
            this.horizontalScaling = 1.0;
            this.textLeading = 0;

            this.textRenderingMode = PdfTextRenderingMode.FillText;
            this.textRise = 0;

            this.clipDepth = 0;

            this.blendMode = PdfBlendMode.Normal;

            this.pageID = "";

            this.clippingPath = null;
        }

        /// <summary>
        /// Color and dash arrays are cloned, and the three matrices are rebuilt through the
        /// PdfMatrix constructor. Color space objects, the font dictionary and the clipping path
        /// are copied as shared references. A null source throws NullReferenceException on the
        /// first property read.
        /// </summary>
        public PdfGraphicsState(PdfGraphicsState source)
        {
            this.strokeColorSpace = source.StrokeColorSpace;
            this.strokeColorSpaceID = source.StrokeColorSpaceID;
            this.strokePatternColorID = source.StrokePatternColorID;
            // A null array in the source leaves the new field null as well. Clone on a double[]
            // copies every element, so later edits to either array do not affect the other.
            if (source.StrokeColor != null)
            {
                this.strokeColor = (double[])source.StrokeColor.Clone();
            }

            this.fillColorSpace = source.FillColorSpace;
            this.fillColorSpaceID = source.FillColorSpaceID;
            this.fillPatternColorID = source.FillPatternColorID;
            if (source.FillColor != null)
            {
                this.fillColor = (double[])source.FillColor.Clone();
            }

            this.strokeAlpha = source.StrokeAlpha;
            this.fillAlpha = source.FillAlpha;

            this.lineWidth = source.LineWidth;
            this.lineCap = source.LineCap;
            this.lineJoin = source.LineJoin;

            this.dashPhase = source.DashPhase;
            if (source.DashPattern != null)
            {
                this.dashPattern = (double[])source.DashPattern.Clone();
            }

            this.miterLimit = source.MiterLimit;

            this.ctm = new PdfMatrix(source.CTM);

            this.tm = new PdfMatrix(source.Tm);
            this.tlm = new PdfMatrix(source.Tlm);
            this.characterSpacing = source.CharacterSpacing;
            this.wordSpacing = source.WordSpacing;
            this.horizontalScaling = source.HorizontalScaling;
            this.textLeading = source.TextLeading;

            this.textRenderingMode = source.TextRenderingMode;
            this.textRise = source.TextRise;
            this.fontSize = source.FontSize;
            this.fontDictionaryID = source.FontDictionaryID;
            this.fontDictionary = source.FontDictionary;

            this.clipDepth = source.ClipDepth;

            this.blendMode = source.BlendMode;

            this.pageID = source.PageID;

            // This reads the field directly instead of going through the internal property; both
            // give the same reference, which the copy then shares with source.
            this.clippingPath = source.clippingPath;
        }

        internal PdfPathVisualObject ClippingPath
        {
            get
            {
                return this.clippingPath;
            }
            set
            {
                this.clippingPath = value;
            }
        }

        internal string PageID
        {
            get
            {
                return this.pageID;
            }
            set
            {
                this.pageID = value;
            }
        }

        /// <summary>
        /// StrokeColor and FillColor are virtual, and the copy constructor reads them through the
        /// properties. The setters store the given array reference without copying it.
        /// </summary>
        public virtual double[] StrokeColor
        {
            get
            {
                return this.strokeColor;
            }
            set
            {
                this.strokeColor = value;
            }
        }

        public PdfColorSpace StrokeColorSpace
        {
            get
            {
                return this.strokeColorSpace;
            }
            set
            {
                this.strokeColorSpace = value;
            }
        }

        public string StrokePatternColorID
        {
            get
            {
                return this.strokePatternColorID;
            }
            set
            {
                this.strokePatternColorID = value;
            }
        }

        public string StrokeColorSpaceID
        {
            get
            {
                return this.strokeColorSpaceID;
            }
            set
            {
                this.strokeColorSpaceID = value;
            }
        }

        public virtual double[] FillColor
        {
            get
            {
                return this.fillColor;
            }
            set
            {
                this.fillColor = value;
            }
        }

        public PdfColorSpace FillColorSpace
        {
            get
            {
                return this.fillColorSpace;
            }
            set
            {
                this.fillColorSpace = value;
            }
        }

        public string FillPatternColorID
        {
            get
            {
                return this.fillPatternColorID;
            }
            set
            {
                this.fillPatternColorID = value;
            }
        }

        public string FillColorSpaceID
        {
            get
            {
                return this.fillColorSpaceID;
            }
            set
            {
                this.fillColorSpaceID = value;
            }
        }

        public double LineWidth
        {
            get
            {
                return this.lineWidth;
            }
            set
            {
                this.lineWidth = value;
            }
        }

        public double MiterLimit
        {
            get
            {
                return this.miterLimit;
            }
            set
            {
                this.miterLimit = value;
            }
        }

        public PdfLineCap LineCap
        {
            get
            {
                return this.lineCap;
            }
            set
            {
                this.lineCap = value;
            }
        }

        public PdfLineJoin LineJoin
        {
            get
            {
                return this.lineJoin;
            }
            set
            {
                this.lineJoin = value;
            }
        }

        public PdfBlendMode BlendMode
        {
            get
            {
                return this.blendMode;
            }
            set
            {
                this.blendMode = value;
            }
        }

        public double StrokeAlpha
        {
            get
            {
                return this.strokeAlpha;
            }
            set
            {
                this.strokeAlpha = value;
            }
        }

        public double FillAlpha
        {
            get
            {
                return this.fillAlpha;
            }
            set
            {
                this.fillAlpha = value;
            }
        }

        public double DashPhase
        {
            get
            {
                return this.dashPhase;
            }
            set
            {
                this.dashPhase = value;
            }
        }

        public double[] DashPattern
        {
            get
            {
                return this.dashPattern;
            }
            set
            {
                this.dashPattern = value;
            }
        }

        public PdfMatrix CTM
        {
            get
            {
                return this.ctm;
            }
            set
            {
                this.ctm = value;
            }
        }

        public PdfCosDictionary FontDictionary
        {
            get
            {
                return this.fontDictionary;
            }
            set
            {
                this.fontDictionary = value;
            }
        }

        public double FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                this.fontSize = value;
            }
        }

        public string FontDictionaryID
        {
            get
            {
                return this.fontDictionaryID;
            }
            set
            {
                this.fontDictionaryID = value;
            }
        }

        public PdfMatrix Tm
        {
            get
            {
                return this.tm;
            }
            set
            {
                this.tm = value;
            }
        }

        public PdfMatrix Tlm
        {
            get
            {
                return this.tlm;
            }
            set
            {
                this.tlm = value;
            }
        }

        public double CharacterSpacing
        {
            get
            {
                return this.characterSpacing;
            }
            set
            {
                this.characterSpacing = value;
            }
        }

        public double WordSpacing
        {
            get
            {
                return this.wordSpacing;
            }
            set
            {
                this.wordSpacing = value;
            }
        }

        public double HorizontalScaling
        {
            get
            {
                return this.horizontalScaling;
            }
            set
            {
                this.horizontalScaling = value;
            }
        }

        public double TextLeading
        {
            get
            {
                return this.textLeading;
            }
            set
            {
                this.textLeading = value;
            }
        }

        public PdfTextRenderingMode TextRenderingMode
        {
            get
            {
                return this.textRenderingMode;
            }
            set
            {
                this.textRenderingMode = value;
            }
        }

        public double TextRise
        {
            get
            {
                return this.textRise;
            }
            set
            {
                this.textRise = value;
            }
        }

        public int ClipDepth
        {
            get
            {
                return this.clipDepth;
            }
            set
            {
                this.clipDepth = value;
            }
        }

        /// <summary>
        /// Brings the stroke part of the state in line with pen, writing to output the operators
        /// whose values differ from the cache and updating the cache as it goes. A null pen writes
        /// nothing. resources supplies the names under which color spaces and patterns are
        /// referenced in the content stream.
        /// </summary>
        internal void ApplyPen(System.IO.Stream output, PdfPen pen, PdfContentStreamContainer resources)
        {
            if (pen != null)
            {
                if (pen.Color != null)
                {
                    string si_colorspace = "";
                    string pattern_name = null;
                    double[] uncolored_pattern_components = null;

                    // Pattern colors need a pattern resource name. Uncolored tiling patterns also
                    // need the concrete color to paint them with and that color's base color
                    // space.
                    if (pen.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        var pattern = (pen.Color.ColorSpace as PdfPatternColorSpace).Pattern;

                        if (pattern is PdfUncoloredTilingPattern)
                        {
                            // Uncolored tiling patterns are handled through PdfPatternPen, which
                            // carries the paint color. A missing paint color raises
                            // ArgumentException before anything is written.
                            var ppen = pen as PdfPatternPen;

                            if (ppen.UncoloredPatternPaintColor == null)
                            {
                                throw new ArgumentException("The pattern pen uses an uncolored pattern but it does not specify a color for painting the pattern.");
                            }

                            uncolored_pattern_components = ppen.UncoloredPatternPaintColor.ComponentValues;

                            // Both the paint color's base space and the pattern color space are
                            // registered. Then element 1 of the pattern space's ColorSpaceArray is
                            // set to the base space's registered name, which changes that color
                            // space object itself.
                            string baseColorSpaceName = resources.RegisterColorSpace(ppen.UncoloredPatternPaintColor.ColorSpace);

                            si_colorspace = resources.RegisterColorSpace(pen.Color.ColorSpace);


                            PdfPatternColorSpace patternColorSpace = pen.Color.ColorSpace as PdfPatternColorSpace;
                            patternColorSpace.ColorSpaceArray[1] = new PdfCosName(baseColorSpaceName);
                        }
                        else
                        {
                            // Colored patterns use the Pattern color space name directly instead
                            // of a registered resource.
                            si_colorspace = "/Pattern";
                        }

                        pattern_name = resources.RegisterPattern(pattern);
                    }
                    else
                    {
                        // Plain colors register their color space to obtain its resource name.
                        si_colorspace = resources.RegisterColorSpace(pen.Color.ColorSpace);
                    }

                    // Registration above runs on every call, but color operators are written only
                    // when the pen's color does not report the cached component values. The color
                    // space operator is added only when the space object also differs by Equals.
                    if (!pen.Color.HasComponentValues(this.strokeColor))
                    {
                        if (!pen.Color.ColorSpace.Equals(this.strokeColorSpace))
                        {
                            ContentOperatorWriter.SetStrokeColorSpace(output, si_colorspace);
                        }

                        // The cache is updated first, so the operator below is written from the
                        // new values.
                        this.strokeColor = pen.Color.ComponentValues;
                        this.strokeColorSpace = pen.Color.ColorSpace;

                        // There are three cases. Without a pattern, the component values are
                        // written. A colored pattern writes only its name. An uncolored pattern
                        // writes its name together with the paint color components.
                        if (pattern_name == null)
                        {
                            ContentOperatorWriter.SetStrokeColor(output, this.strokeColorSpace, this.strokeColor, 0, this.strokeColor.Length);
                        }
                        else if (uncolored_pattern_components == null)
                        {
                            ContentOperatorWriter.SetStrokeColorN(output, this.strokeColorSpace, pattern_name, null, 0, 0);
                        }
                        else
                        {
                            ContentOperatorWriter.SetStrokeColorN(output, this.strokeColorSpace, pattern_name, uncolored_pattern_components, 0, uncolored_pattern_components.Length);
                        }
                    }
                }

                // Width, cap and join are each compared by value and written only when they
                // change. Cap and join are written as their integer enum values.
                if (pen.Width != this.lineWidth)
                {
                    this.lineWidth = pen.Width;
                    ContentOperatorWriter.SetLineWidth(output, this.lineWidth);
                }

                if (pen.LineCap != this.lineCap)
                {
                    this.lineCap = pen.LineCap;
                    ContentOperatorWriter.SetLineCap(output, (int)this.lineCap);
                }

                if (pen.LineJoin != this.lineJoin)
                {
                    this.lineJoin = pen.LineJoin;
                    ContentOperatorWriter.SetLineJoin(output, (int)this.lineJoin);
                }

                // Dash arrays are compared by reference, and the cache holds a clone. So a
                // non-null pen pattern counts as a change on every call and the dash operator is
                // written again, while a null pattern with an equal offset writes nothing. The
                // clone keeps later edits to the pen's array from altering the cache.
                if (pen.DashOffset != this.dashPhase || pen.DashPattern != this.dashPattern)
                {
                    this.dashPhase = pen.DashOffset;
                    this.dashPattern = (pen.DashPattern != null) ? (double[])pen.DashPattern.Clone() : null;
                    ContentOperatorWriter.SetDashPattern(output, this.dashPattern, this.dashPhase);
                }
            }
        }

        /// <summary>
        /// Fill counterpart of ApplyPen, with the same resource registration, the same
        /// uncolored-pattern handling and the same compare-then-write rule, applied to the fill
        /// cache. It touches no line properties. A null brush or a null brush color writes nothing.
        /// </summary>
        internal void ApplyBrush(System.IO.Stream output, PdfBrush brush, PdfContentStreamContainer resources)
        {
            if (brush != null)
            {
                if (brush.Color != null)
                {
                    string si_colorspace = "";
                    string pattern_name = null;
                    double[] uncolored_pattern_components = null;

                    if (brush.Color.ColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        var pattern = (brush.Color.ColorSpace as PdfPatternColorSpace).Pattern;

                        if (pattern is PdfUncoloredTilingPattern)
                        {
                            // Uncolored patterns are handled through PdfPatternBrush, which
                            // carries the paint color. Without a paint color, ArgumentException
                            // stops the call before any output.
                            var pbrush = brush as PdfPatternBrush;

                            if (pbrush.UncoloredPatternPaintColor == null)
                            {
                                throw new ArgumentException("The pattern brush uses an uncolored pattern but it does not specify a color for painting the pattern.");
                            }

                            uncolored_pattern_components = pbrush.UncoloredPatternPaintColor.ComponentValues;

                            string baseColorSpaceName = resources.RegisterColorSpace(pbrush.UncoloredPatternPaintColor.ColorSpace);

                            si_colorspace = resources.RegisterColorSpace(brush.Color.ColorSpace);


                            PdfPatternColorSpace patternColorSpace = brush.Color.ColorSpace as PdfPatternColorSpace;
                            // As in ApplyPen, element 1 of the pattern space's array is replaced
                            // by the registered name of the paint color's space.
                            patternColorSpace.ColorSpaceArray[1] = new PdfCosName(baseColorSpaceName);
                        }
                        else
                        {
                            si_colorspace = "/Pattern";
                        }

                        pattern_name = resources.RegisterPattern(pattern);
                    }
                    else
                    {
                        si_colorspace = resources.RegisterColorSpace(brush.Color.ColorSpace);
                    }

                    // No fill operators are written when the brush color reports the cached fill
                    // components.
                    if (!brush.Color.HasComponentValues(this.fillColor))
                    {
                        if (!brush.Color.ColorSpace.Equals(this.fillColorSpace))
                        {
                            ContentOperatorWriter.SetFillColorSpace(output, si_colorspace);
                        }

                        this.fillColor = brush.Color.ComponentValues;
                        this.fillColorSpace = brush.Color.ColorSpace;

                        if (pattern_name == null)
                        {
                            ContentOperatorWriter.SetFillColor(output, this.fillColorSpace, this.fillColor, 0, this.fillColor.Length);
                        }
                        else if (uncolored_pattern_components == null)
                        {
                            ContentOperatorWriter.SetFillColorN(output, this.fillColorSpace, pattern_name, null, 0, 0);
                        }
                        else
                        {
                            ContentOperatorWriter.SetFillColorN(output, this.fillColorSpace, pattern_name, uncolored_pattern_components, 0, uncolored_pattern_components.Length);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the font's /BaseFont name, or an empty string when no font dictionary is set or
        /// the entry is absent.
        /// </summary>
        internal string GetFontName()
        {
            var ret_val = "";

            if (this.fontDictionary != null)
            {
                ret_val = this.fontDictionary.GetStringValue("/BaseFont", "");

                // A '+' marks a subset prefix, and everything up to and including it is dropped,
                // which also removes any leading slash. For example, /AAAAAA+Serif has '+' at
                // index 7, so the result is Serif. /Serif, which has no '+', loses only its slash
                // and also becomes Serif.
                int idx_ss = ret_val.IndexOf("+");

                if (idx_ss >= 0)
                {
                    ret_val = ret_val.Substring(idx_ss + 1);
                }
                else if (ret_val.StartsWith("/"))
                {
                    ret_val = ret_val.Substring(1);
                }
            }

            return ret_val;
        }
    }
}
