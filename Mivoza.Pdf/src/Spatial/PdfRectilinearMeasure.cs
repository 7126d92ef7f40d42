using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Spatial
{
    /// <summary>
    /// Defines a measure type with orthogonal X and Y axes and support for separate scale units for X and Y axes.
    /// </summary>
    public class PdfRectilinearMeasure : PdfMeasure
    {
        PdfNumberFormatCollection xAxisFormats;
        PdfNumberFormatCollection yAxisFormats;
        PdfNumberFormatCollection distanceFormats;
        PdfNumberFormatCollection areaFormats;
        PdfNumberFormatCollection angleFormats;
        PdfNumberFormatCollection slopeFormats;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfRectilinearMeasure() : base()
        {
            // Marks the dictionary as a rectilinear measure; the RL subtype is what tells a reader
            // to expect the X/Y/D/A format arrays below.
            cosMeasure[PdfNames.Subtype] = PdfNames.RL;
        }

        // constructor used to wrap existing cos dictionary with this instance
        internal PdfRectilinearMeasure(PdfCosDictionary measureDictionary)
        {
            // Each format array the dictionary holds is wrapped in a typed collection; a missing
            // one leaves its property null until set.
            cosMeasure = measureDictionary;
            xAxisFormats = WrapFormats(measureDictionary[PdfNames.X]);
            yAxisFormats = WrapFormats(measureDictionary[PdfNames.Y]);
            distanceFormats = WrapFormats(measureDictionary[PdfNames.D]);
            areaFormats = WrapFormats(measureDictionary[PdfNames.A]);
            angleFormats = WrapFormats(measureDictionary[PdfNames.T]);
            slopeFormats = WrapFormats(measureDictionary[PdfNames.S]);
        }

        static PdfNumberFormatCollection WrapFormats(PdfCosObject formats)
        {
            PdfCosArray formatsArray = formats as PdfCosArray;
            return formatsArray != null ? new PdfNumberFormatCollection(formatsArray) : null;
        }

        /// <summary>
        /// Gets or sets the ratio of the scale unit expressed in the secondary unit to the scale unit expressed in the primary unit (X axis).
        /// </summary>
        public string ScaleRatio
        {
            get
            {
                // Returns null when the dictionary has no /R entry; the setter never stores null.
                return cosMeasure.GetStringValue("/R", null);
            }
            set
            {
                // R is required, so null is rejected rather than removing the entry.
                if (value == null) throw new System.ArgumentNullException("ScaleRatio");
                cosMeasure[PdfNames.R] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets an array of directional displacements.
        /// </summary>
        public PdfNumberFormatCollection X
        {
            get
            {
                return xAxisFormats;
            }

            set
            {
                // X is required; a null would leave the dictionary without its primary axis
                // formats.
                if (value == null) throw new System.ArgumentNullException("X");
                xAxisFormats = value;
                // The typed collection and its cos array are both kept, so later edits to the
                // collection show up in the dictionary.
                cosMeasure[PdfNames.X] = xAxisFormats.CosArray;
            }
        }

        /// <summary>
        /// Gets or sets an array of directional displacements that define the Y axis (optional).
        /// </summary>
        public PdfNumberFormatCollection Y
        {
            get
            {
                return yAxisFormats;
            }

            set
            {
                // Y is optional: null removes the /Y entry so X formats apply to both axes.
                yAxisFormats = value;
                if (yAxisFormats != null)
                {
                    cosMeasure[PdfNames.Y] = yAxisFormats.CosArray;
                }
                else
                {
                    cosMeasure[PdfNames.Y] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets an array of numbering formats that is used to construct distance for annotations.
        /// </summary>
        public PdfNumberFormatCollection Distance
        {
            get
            {
                return distanceFormats;
            }

            set
            {
                // Distance formats are required for the measure, so null is rejected.
                if (value == null) throw new System.ArgumentNullException("Distance");
                distanceFormats = value;
                cosMeasure[PdfNames.D] = distanceFormats.CosArray;
            }
        }

        /// <summary>
        /// Gets or sets an array of numbering formats that is used to construct area for annotations.
        /// </summary>
        public PdfNumberFormatCollection Area
        {
            get
            {
                return areaFormats;
            }

            set
            {
                // Area formats are required for the measure, so null is rejected.
                if (value == null) throw new System.ArgumentNullException("Area");
                areaFormats = value;
                cosMeasure[PdfNames.A] = areaFormats.CosArray;
            }
        }

        /// <summary>
        /// Gets or sets an array of numbering formats that is used to construct angle for annotations (optional).
        /// </summary>
        public PdfNumberFormatCollection Angle
        {
            get
            {
                return angleFormats;
            }

            set
            {
                // Angle is optional; null removes the /T entry.
                angleFormats = value;
                if (angleFormats != null)
                {
                    cosMeasure[PdfNames.T] = angleFormats.CosArray;
                }
                else
                {
                    cosMeasure[PdfNames.T] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets an array of number formats that is used to construct slope for annotations (optional).
        /// </summary>
        public PdfNumberFormatCollection Slope
        {
            get
            {
                return slopeFormats;
            }

            set
            {
                // Slope is optional; null removes the /S entry.
                slopeFormats = value;
                if (slopeFormats != null)
                {
                    cosMeasure[PdfNames.S] = slopeFormats.CosArray;
                }
                else
                {
                    cosMeasure[PdfNames.S] = null;
                }
            }
        }

        /// <summary>
        /// Gets the measurement origin.
        /// </summary>
        public PdfPoint Origin
        {
            get
            {
                // Null is returned when /O is absent, not an array, or not exactly two numbers;
                // e.g. [10 20] gives point (10, 20), [10] gives null.
                PdfPoint point = null;
                PdfCosArray originCosArray = cosMeasure[PdfNames.O] as PdfCosArray;
                if (originCosArray != null)
                {
                    double[] valueArray = originCosArray.ToDoubleArray();
                    if (valueArray.Length == 2)
                    {
                        point = new PdfPoint(valueArray[0], valueArray[1]);
                    }
                }
                return point;
            }
        }

        /// <summary>
        /// Gets or sets the projection cube size (just meaningful for a 3D measure).
        /// </summary>
        public double CXY
        {
            get
            {
                // Defaults to 0 when /CXY is absent.
                return cosMeasure.GetNumberValue("/CXY", 0d);
            }

            set
            {
                cosMeasure[PdfNames.CXY] = new PdfCosNumber(value);
            }
        }
    }
}
