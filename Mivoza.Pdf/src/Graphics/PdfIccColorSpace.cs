using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a ICC-based colorspace.
    /// </summary>
    public class PdfIccColorSpace : PdfColorSpace
    {
        private PdfColorSpace alternateColorSpace;

        /// <summary>
        /// Initializes a new instance of PdfIccColorSpace class.
        /// </summary>
        /// <param name="colorSpaceArray">An PdfCosArray containig the colorspace options map.</param>
        internal PdfIccColorSpace(PdfCosArray colorSpaceArray) : base(colorSpaceArray)
        {
            // Entry 1 of [/ICCBased, stream] is the profile stream; /Alternate and /N are read
            // from its dictionary.
            PdfCosStream iccProfileStream = this.ColorSpaceArray[1] as PdfCosStream;
            PdfCosObject alternateCosColorSpace = iccProfileStream[PdfNames.Alternate];
            if(alternateCosColorSpace != null)
            {
                alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(alternateCosColorSpace);
            }
            // When there is no usable /Alternate, the device space is chosen from /N. Any /N other
            // than 1, 3 or 4 leaves the alternate null.
            if(alternateColorSpace == null)
            {
                int colorComponents = iccProfileStream.GetIntValue("/N", 0);
                switch (colorComponents)
                {
                    case 1:
                        alternateColorSpace = new PdfGrayColorSpace();
                        break;
                    case 3:
                        alternateColorSpace = new PdfRgbColorSpace();
                        break;
                    case 4:
                        alternateColorSpace = new PdfCmykColorSpace();
                        break;
                }
            }
            type = PdfColorSpaceType.IccBased;
            strokeOperator = "SCN";
            fillOperator = "scn";
        }

        /// <summary>
        /// Initializes a new instance of the PdfIccColorSpace class
        /// </summary>
        public PdfIccColorSpace() : base(new PdfCosArray())
        {
            this.ColorSpaceArray.Add(new PdfCosName("/ICCBased"));
            PdfCosStream iccProfileStream = new PdfCosStream();
            this.ColorSpaceArray.Add(iccProfileStream);
            // The property setters are used so that /Alternate and /N are written into the stream
            // dictionary. /N 3 matches the RGB alternate.
            AlternateColorSpace = new PdfRgbColorSpace();
            ColorComponents = 3;
            type = PdfColorSpaceType.IccBased;
            strokeOperator = "SCN";
            fillOperator = "scn";
        }

        /// <summary>
        /// Gets a PdfCosArray containing the definition of this colorspace.
        /// </summary>
        internal PdfCosArray ColorSpaceArray
        {
            get { return this.FileObject as PdfCosArray; }
        }

        /// <summary>
        /// Gets or sets the contents of the ICC profile stream.
        /// </summary>
        public byte[] IccProfile
        {
            get
            {
                PdfCosStream iccProfileStream = this.ColorSpaceArray[1] as PdfCosStream;
                return iccProfileStream.Stream;
            }
            set
            {
                PdfCosStream iccProfileStream = this.ColorSpaceArray[1] as PdfCosStream;
                iccProfileStream.Stream = value;
            }
        }

        /// <summary>
        /// Gets or sets the alternate colorspace.
        /// </summary>
        public PdfColorSpace AlternateColorSpace
        {
            get
            {
                return alternateColorSpace;
            }
            set
            {
                PdfCosStream iccProfileStream = this.ColorSpaceArray[1] as PdfCosStream;
                if (value == null)
                {
                    // Assigning null clears /Alternate in the stream dictionary.
                    iccProfileStream[PdfNames.Alternate] = null;
                }
                
                alternateColorSpace = value;

                if (alternateColorSpace != null)
                {
                    iccProfileStream[PdfNames.Alternate] = alternateColorSpace.FileObject;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of color components in this colorspace which must be 1, 3 or 4.
        /// </summary>
        public int ColorComponents
        {
            get
            {
                PdfCosStream iccProfileStream = this.ColorSpaceArray[1] as PdfCosStream;
                // A missing /N reads as 0.
                return iccProfileStream.GetIntValue("/N", 0);
 
            }
            set
            {
                switch (value)
                {
                    case 1:
                    case 3:
                    case 4:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("ColorComponents", "ColorComponents must be 1, 3 or 4.");
                }
                PdfCosStream iccProfileStream = this.ColorSpaceArray[1] as PdfCosStream;
                // Only 1, 3 or 4 reach this point, so /N always holds a count that the loading
                // constructor can map to a device space.
                iccProfileStream[PdfNames.N] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the array specifying the minimum and maximum values of colorspace component.
        /// This array must have "2 x numComponents" elements.
        /// </summary>
        public double[] Range
        {
            get
            {
                double[] range = null;
                PdfCosStream iccProfileStream = this.ColorSpaceArray[1] as PdfCosStream;
                PdfCosArray rangeArray = iccProfileStream[PdfNames.Range] as PdfCosArray;
                if (rangeArray != null)
                {
                    range = rangeArray.ToDoubleArray();
                }
                return range;
            }
            set
            {
                PdfCosStream iccProfileStream = this.ColorSpaceArray[1] as PdfCosStream;
                if (value != null)
                {
                    // Range must hold two values per component. For example, /N 3 needs six
                    // values.
                    iccProfileStream[PdfNames.Range] = new PdfCosArray(value);
                }
                else
                {
                    iccProfileStream[PdfNames.Range] = null;
                }
            }
        }

        /// <summary>
        /// Gets the number of color components associated with current color space.
        /// </summary>
        public override int ColorComponentCount
        {
            get
            {
                return this.ColorComponents;
            }
        }

        /// <summary>
        /// Gets the type of the colorspace for color spliting.
        /// </summary>
        internal override PdfColorSpaceType SplitColorSpaceType
        {
            get
            {
                return alternateColorSpace.SplitColorSpaceType;
            }
        }

        /// <summary>
        /// Converts specified color to RGB color representation.
        /// </summary>
        /// <param name="color">An array of double containing the color information to be converted.</param>
        /// <param name="colorOffset">The start index to get color information in the given color array.</param>
        /// <param name="rgb">An array of byte containing the resulting RGB color. This array must be at least 3 bytes.</param>
        /// <param name="rgbOffset">The start index to cpet the color information in the given color array.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            // Conversion uses only the alternate space; the profile bytes are not used.
            alternateColorSpace.ConvertToRgb(color, colorOffset, rgb, rgbOffset);
        }

        /// <summary>
        /// Gets the color representation of the given color based on the colorspace color transform.
        /// </summary>
        /// <param name="color">An array of double containing the color information to be converted.</param>
        /// <param name="colorOffset">The start index to get color information in the given color array.</param>
        /// <param name="inColor">An array of double containing the resulting color. This array must be at least the colorspace NumberOfColorComponents.</param>
        /// <param name="inColorOffset">The start index to cpet the color information in the given color array.</param>
        internal override void ConvertToBaseColor(double[] color, int colorOffset, double[] inColor, int inColorOffset)
        {
            alternateColorSpace.ConvertToBaseColor(color, colorOffset, inColor, inColorOffset);
        }

        /// <summary>
        /// Gets a PdfColor representation of this colorspace.
        /// </summary>
        /// <param name="components">An array of double containing the color information.</param>
        /// <returns>A color based on the specified colorspace.</returns>
        internal override PdfColor GetColor(double[] components)
        {
            PdfIccColor color = new PdfIccColor(this);
            // Only /N values are taken from components.
            color.ColorComponents = new double[ColorComponents];
            Array.Copy(components, color.ColorComponents, color.ColorComponents.Length);
            return color;
        }
    }
}
