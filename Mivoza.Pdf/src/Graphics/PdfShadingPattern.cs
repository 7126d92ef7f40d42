using System;
using Mivoza.Pdf;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Shading pattern class.
    /// </summary>
    public class PdfShadingPattern : PdfPattern
    {
        /// <summary>
        /// This plain dictionary, not a stream, is what gets written for the pattern; the Shading
        /// and Matrix setters keep it in step with their values.
        /// </summary>
        private PdfCosDictionaryContainer patternDictionary;
        private PdfShading shading;

        /// <summary>
        /// Pattern class constructor.
        /// </summary>
        public PdfShadingPattern()
        {
            patternDictionary = new PdfCosDictionaryContainer();
            patternDictionary[PdfNames.Type] = PdfNames.Pattern;
            // A shading pattern has no TilingType, PaintType or step entries.
            patternDictionary[PdfNames.PatternType] = new PdfCosNumber(2); //shading pattern type
        }

        /// <summary>
        /// Pattern class constructor.
        /// </summary>
        /// <param name="shading">PDF shading used by the pattern.</param>
        public PdfShadingPattern(PdfShading shading) : this()
        {
            // The call goes through the property setter, so the Shading entry in the dictionary is
            // filled in as well.
            Shading = shading;
        }

        internal override PdfCosDictionaryContainer PatternDictionary
        {
            get
            {
                return patternDictionary;
            }
        }

        /// <summary>
        /// Gets or sets a shading object associated with pattern.
        /// </summary>
        public PdfShading Shading
        {
            get
            {
                return shading;
            }
            set
            {
                shading = value;

                if (shading != null)
                {
                    // The object placed in the dictionary comes from CosDictionary on the shading.
                    patternDictionary[PdfNames.Shading] = shading.CosDictionary;
                }
                else
                {
                    // A null shading removes the Shading entry rather than keeping the old one.
                    patternDictionary[PdfNames.Shading] = null;
                }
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
                PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    // The array is read as six numbers in a b c d e f order, matching the order
                    // the setter writes.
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
                    double[] matrixValues = { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY };
                    matrixArray = new PdfCosArray(matrixValues);
                }
                patternDictionary[PdfNames.Matrix] = matrixArray;
            }
        }
    }
}
