using System;
using Mivoza.Pdf;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System.ComponentModel;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// TIling pattern class.
    /// </summary>
    public abstract class PdfTilingPattern : PdfPattern
    {
        /// <summary>
        /// Gets a reference to a pattern container.
        /// </summary>
        protected PdfFormXObject patternContainer;

        /// <summary>
        /// Tiling pattern class constructor.
        /// </summary>
        /// <param name="width">Tile width in user space units.</param>
        /// <param name="height">Tile height in user space units.</param>
        public PdfTilingPattern(double width, double height)
        {
            // The tile is a form XObject whose stream dictionary is reused as the pattern
            // dictionary, so the form's entries are changed below to make it a pattern.
            patternContainer = new PdfFormXObject(width, height);

            patternContainer.ContentStreamContainer[PdfNames.Type] = PdfNames.Pattern;
            // Setting the entry to null removes the form Subtype, which a pattern dictionary must
            // not carry.
            patternContainer.ContentStreamContainer[PdfNames.Subtype] = null; //patterns must not use subtype                      
            patternContainer.ContentStreamContainer[PdfNames.PatternType] = new PdfCosNumber(1); //type=1 (tiling pattern)
            patternContainer.ContentStreamContainer[PdfNames.TilingType] = new PdfCosNumber(1); //tile distortion = 1
            // Step values start equal to the tile size, so tiles sit edge to edge; for example, a
            // 10 by 20 tile repeats every 10 units across and every 20 units down.
            patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(width); //horizontal spacing in user space units
            patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(height); //vertical spacing in user space units
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        /// <summary>
        /// Gets or sets a PDF form XObject which is used as a tile.
        /// </summary>
        public PdfFormXObject PatternContainer
        {
            get
            {
                return patternContainer;
            }
            set
            {
                patternContainer = value;
            }
        }

        /// <summary>
        /// Returns the tile's own stream dictionary, so any change made through XStep, YStep or
        /// Matrix is written straight into it.
        /// </summary>
        internal override PdfCosDictionaryContainer PatternDictionary
        {
            get
            {
                return patternContainer.ContentStreamContainer;
            }
        }

        /// <summary>
        /// Gets a reference to PDF graphics used to draw on a pattern.
        /// </summary>
        public PdfGraphics Graphics
        {
            get
            {
                return patternContainer.Graphics;
            }
        }

        /// <summary>
        /// Gets a pattern width.
        /// </summary>
        public double Width
        {
            get
            {
                return patternContainer.Width;
            }
        }

        /// <summary>
        /// Gets a pattern height.
        /// </summary>
        public double Height
        {
            get
            {
                return patternContainer.Height;
            }
        }

        /// <summary>
        /// Gets or sets a horizontal spacing in user space units.
        /// </summary>
        public double XStep
        {
            get
            {
                // Reads 0 when the entry is absent.
                return patternContainer.ContentStreamContainer.GetNumberValue("/XStep", 0);
            }
            set
            {
                patternContainer.ContentStreamContainer[PdfNames.XStep] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets a vertical spacing in user space units.
        /// </summary>
        public double YStep
        {
            get
            {
                return patternContainer.ContentStreamContainer.GetNumberValue("/YStep", 0);
            }
            set
            {
                patternContainer.ContentStreamContainer[PdfNames.YStep] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets a pattern matrix, which maps the pattern's internal coordinate system to the default coordinate system of the pattern's parent.
        /// </summary>
        public PdfMatrix Matrix
        {
            get
            {
                PdfMatrix returnValue = null;
                // Null when no Matrix entry exists.
                PdfCosArray matrixArray = patternContainer.ContentStreamContainer[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    double[] matrixValues = matrixArray.ToDoubleArray();
                    returnValue = new PdfMatrix(matrixValues);
                }
                return returnValue;
            }
            set
            {
                PdfCosArray matrixArray = null;
                if (value != null)
                {
                    // Stored in PDF order a b c d e f, from the M11, M12, M21, M22, TX, TY fields.
                    double[] matrixValues = { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY };
                    matrixArray = new PdfCosArray(matrixValues);
                }
                // Assigning null removes the Matrix entry.
                patternContainer.ContentStreamContainer[PdfNames.Matrix] = matrixArray;
            }
        }
    }
}
