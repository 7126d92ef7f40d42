using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Spatial
{
    /// <summary>
    /// Defines a rectangular region of the page that can be magnified.
    /// </summary>
    public class PdfViewport
    {
        PdfCosDictionary viewportDictionary;
        PdfStandardRectangle bounds;
        PdfMeasure measure;
        PdfPointData pointData;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfViewport()
        {
            // Bounds is assigned through the property so that /BBox is written into the new
            // dictionary, with an empty 0,0,0,0 rectangle until the caller sets one.
            viewportDictionary = new PdfCosDictionaryContainer();
            viewportDictionary[PdfNames.Type] = PdfNames.Viewport;
            Bounds = new PdfStandardRectangle(0, 0, 0, 0);
        }

        // constructor used to wrap existing cos dictionary with this instance
        internal PdfViewport(PdfCosDictionary viewportDictionary)
        {
            this.viewportDictionary = viewportDictionary;

            // Missing or non-array entries leave the matching field null, so Bounds, Measure and
            // PointData can be null on a wrapped viewport.
            PdfCosArray boundsArray = viewportDictionary[PdfNames.BBox] as PdfCosArray;
            if (boundsArray != null)
            {
                bounds = new PdfStandardRectangle();
                bounds.Boundary = boundsArray;
            }

            PdfCosDictionary measureCosDict = viewportDictionary[PdfNames.Measure] as PdfCosDictionary;
            if (measureCosDict != null)
            {
                // The factory chooses the concrete measure type from the dictionary.
                measure = PdfMeasure.FromCosDictionary(measureCosDict);
            }

            PdfCosDictionary pointDataCosDict = viewportDictionary[PdfNames.PtData] as PdfCosDictionary;
            if (pointDataCosDict != null)
            {
                pointData = new PdfPointData(pointDataCosDict);
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return viewportDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the rectangle in which the viewport will be displayed.
        /// </summary>
        public PdfStandardRectangle Bounds
        {
            get
            {
                return bounds;
            }

            set
            {
                // BBox is required in a viewport dictionary, so it can be replaced but never
                // removed.
                if (value == null) throw new System.ArgumentNullException("Bounds");
                bounds = value;
                viewportDictionary[PdfNames.BBox] = value.Boundary;
            }
        }

        /// <summary>
        /// Gets or sets the name of the viewport (optional).
        /// </summary>
        public string Name
        {
            get
            {
                return viewportDictionary.GetStringValue("/Name", null);
            }

            set
            {
                // Null removes /Name instead of storing an empty string.
                if (value != null)
                {
                    viewportDictionary[PdfNames.Name] = new PdfCosString(value);
                }
                else
                {
                    viewportDictionary[PdfNames.Name] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the viewport measure dictionary (optional).
        /// </summary>
        public PdfMeasure Measure
        {
            get
            {
                return measure;
            }

            set
            {
                measure = value;
                if (measure != null)
                {
                    // The measure's own dictionary is stored, so later changes to the measure show
                    // up in this viewport.
                    viewportDictionary[PdfNames.Measure] = measure.CosDictionary;
                }
                else
                {
                    viewportDictionary[PdfNames.Measure] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the point data that relates to the measure dictionary.
        /// </summary>
        public PdfPointData PointData
        {
            get
            {
                return pointData;
            }

            set
            {
                pointData = value;
                if (pointData != null)
                {
                    viewportDictionary[PdfNames.PtData] = pointData.CosDictionary;
                }
                else
                {
                    // Null removes /PtData from the dictionary.
                    viewportDictionary[PdfNames.PtData] = null;
                }
            }
        }
    }
}
