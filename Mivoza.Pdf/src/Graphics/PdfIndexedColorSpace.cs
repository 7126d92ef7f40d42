using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an indexed colorspace.
    /// </summary>
    public class PdfIndexedColorSpace : PdfColorSpace
    {
        private PdfColorSpace baseColorSpace;
        private byte[] rgbColorTable;
        private double[] colorTable;

        /// <summary>
        /// Initializes a new instance of PdfIndexedColorSpace class.
        /// </summary>
        /// <param name="colorSpaceArray">A PdfCosArray that represents an Indexed color space.</param>
        internal PdfIndexedColorSpace(PdfCosArray colorSpaceArray)
            : base(colorSpaceArray)
        {
            // The definition array is laid out as [/Indexed, base, hival, lookup]; entry 1 is the
            // base space.
            PdfCosObject baseCosColorSpace = this.ColorSpaceArray.GetElement(1);
            baseColorSpace = PdfColorSpace.CreateFromCosColorSpace(baseCosColorSpace);
            // An ICC base is replaced by a device space of the same type as its alternate, so
            // lookup entries are converted without the profile. Other alternate types keep the ICC
            // space.
            PdfIccColorSpace iccColorSpace = baseColorSpace as PdfIccColorSpace;
            if(iccColorSpace != null)
            {
                switch (iccColorSpace.AlternateColorSpace.Type)
                {
                    case PdfColorSpaceType.Gray:
                        baseColorSpace = new PdfGrayColorSpace();
                        break;
                    case PdfColorSpaceType.Rgb:
                        baseColorSpace = new PdfRgbColorSpace();
                        break;
                    case PdfColorSpaceType.Cmyk:
                        baseColorSpace = new PdfCmykColorSpace();
                        break;
                }
            }
            type = PdfColorSpaceType.Indexed;
        }

        /// <summary>
        /// Initializes a new instance of the PdfIndexedColorSpace class.
        /// </summary>
        public PdfIndexedColorSpace() : base(new PdfCosArray())
        {
            this.ColorSpaceArray.Add(PdfNames.Indexed);
            baseColorSpace = new PdfRgbColorSpace();
            this.ColorSpaceArray.Add(baseColorSpace.FileObject);
            // hival 0 declares one colour, which matches the three-byte RGB lookup below.
            this.ColorSpaceArray.Add(new PdfCosNumber(0));
            PdfCosStream colorTable = new PdfCosStream();
            colorTable.Stream = new byte[3];
            this.ColorSpaceArray.Add(colorTable);
            type = PdfColorSpaceType.Indexed;
        }

        /// <summary>
        /// Gets a PdfCosArray containing the definition of this colorspace.
        /// </summary>
        internal PdfCosArray ColorSpaceArray
        {
            get { return this.FileObject as PdfCosArray; }
        }

        /// <summary>
        /// Gets or sets the base colorspace of this indexed colorspace, cannot be null.
        /// </summary>
        public PdfColorSpace BaseColorSpace
        {
            get
            {
                return baseColorSpace;
            }
            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("BaseColorSpace", "BaseColorSpace cannot be null");
                }
                baseColorSpace = value;
                this.ColorSpaceArray[1] = baseColorSpace.FileObject;
            }
        }

        /// <summary>
        /// Gets or sets the maximum index value (hival) of this indexed colorspace.
        /// ColorCount cannot be less than or equal to zero.
        /// </summary>
        public int ColorCount
        {
            get
            {
                // The stored hival is the highest index, so the count is one more. For example,
                // hival 255 means 256 colours.
                return this.ColorSpaceArray.GetElementAsInt(2) + 1;
            }
            set
            {
                if(value <= 0)
                {
                    throw new ArgumentOutOfRangeException("ColorCount", "ColorCount cannot be less than or equal to zero.");
                }
                // The count is stored back as hival, so 256 is written as 255.
                this.ColorSpaceArray[2] = new PdfCosNumber(value - 1);
            }
        }

        /// <summary>
        /// gets or sets an array or stream of byte containing the indexed colorspace table.
        /// </summary>
        public byte[] ColorTable
        {
            get
            {
                byte[] colorTableData = null;
                PdfCosStream colorTableStream = this.ColorSpaceArray[3] as PdfCosStream;
                if (colorTableStream != null)
                {
                    // The decoded bytes are returned, so filtered lookup streams read as plain
                    // table data.
                    colorTableData = (colorTableStream.DecodedStream as PdfBlockStream).ToArray();
                }
                else
                {
                    PdfCosString colorTableString = this.ColorSpaceArray.GetElement(3) as PdfCosString;
                    if(colorTableString != null)
                    {
                        colorTableData = colorTableString.BinaryValue;
                    }
                }
                return colorTableData;
            }
            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("ColorTable", "ColorTable cannot be null");
                }
                PdfCosStream colorTableStream = this.ColorSpaceArray[3] as PdfCosStream;
                if (colorTableStream != null)
                {
                    // The filter is removed because the new bytes are stored unencoded.
                    colorTableStream[PdfNames.Filter] = null;
                    colorTableStream.Stream = value;
                }
                else
                {
                    PdfCosString colorTableString = this.ColorSpaceArray[3] as PdfCosString;
                    if (colorTableString != null)
                    {
                        colorTableString.BinaryValue = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the representation of the indexed colorspace in RGB color space.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] RgbColorTable
        {
            get
            {
                return rgbColorTable;
            }
        }

        /// <summary>
        /// Gets the representation of the indexed colorspace in its base color space
        /// </summary>
        internal double[] BaseColorTable
        {
            get
            {
                return colorTable;
            }
        }

        /// <summary>
        /// Gets the number of color components associated with current color space.
        /// </summary>
        public override int ColorComponentCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets the type of the colorspace for color spliting.
        /// </summary>
        internal override PdfColorSpaceType SplitColorSpaceType
        {
            get
            {
                return baseColorSpace.SplitColorSpaceType;
            }
        }

        /// <summary>
        /// Initializes color table cache to enable fast access to colors.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Init()
        {
            // The table is built only while it is null, so later changes to ColorTable or
            // BaseColorSpace do not reach it.
            if (rgbColorTable == null)
            {
                PdfColorSpaceType baseColorSpaceType = baseColorSpace.Type;
                switch (baseColorSpaceType)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        {
                            // The RGB lookup is already three bytes per entry, so it is used as
                            // is.
                            rgbColorTable = this.ColorTable;
                            break;
                        }
                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        {
                            byte[] rgbaccum = this.ColorTable;
                            // Each gray byte becomes three equal RGB bytes. For example, 0x80
                            // becomes 0x80 0x80 0x80.
                            rgbColorTable = new byte[3 * rgbaccum.Length];
                            for (int i = 0; i < rgbaccum.Length; i++)
                            {
                                rgbColorTable[3 * i] = rgbaccum[i];
                                rgbColorTable[(3 * i) + 1] = rgbaccum[i];
                                rgbColorTable[(3 * i) + 2] = rgbaccum[i];
                            }
                            break;
                        }
                    default:
                        {
                            byte[] ct = this.ColorTable;
                            int ncomps = baseColorSpace.ColorComponentCount;
                            // Only entries that are both declared and present are converted. This
                            // keeps the indexing into ct within bounds on short tables.
                            int colorCount = GetAvailableColorCount(ct, ncomps);
                            rgbColorTable = new byte[3 * colorCount];
                            double[] cv = new double[ncomps];
                            for (int i = 0; i < colorCount; i++)
                            {
                                for (int j = 0; j < ncomps; j++)
                                {
                                    // Lookup bytes are scaled to 0..1 for the base conversion. For
                                    // example, 255 becomes 1.0.
                                    cv[j] = ct[(i * ncomps) + j] / 255.0;
                                }
                                baseColorSpace.ConvertToRgb(cv, 0, rgbColorTable, i * 3);
                            }
                            break;
                        }
                }
            }

            // This second table holds base-space components as doubles in 0..1, one entry per
            // index.
            if (colorTable == null)
            {
                switch (baseColorSpace.Type)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        {
                            // This also reassigns rgbColorTable to the raw lookup bytes.
                            rgbColorTable = this.ColorTable;
                            colorTable = new double[rgbColorTable.Length];
                            for(int i = 0; i < rgbColorTable.Length; i++)
                            {
                                colorTable[i] = rgbColorTable[i] / 255.0;
                            }
                            break;
                        }
                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        {
                            byte[] rgbaccum = this.ColorTable;
                            colorTable = new double[rgbaccum.Length];
                            for (int i = 0; i < rgbaccum.Length; i++)
                            {
                                colorTable[i] = rgbaccum[i] / 255.0;
                            }
                            break;
                        }
                    case PdfColorSpaceType.DeviceN:
                        {
                            byte[] ct = this.ColorTable;
                            // DeviceN entries expand to the alternate's component count, so the
                            // table stride is that count, not ncomp.
                            int numColorants = (baseColorSpace as PdfDeviceNColorSpace).AlternateColorSpace.ColorComponentCount;
                            int ncomp = baseColorSpace.ColorComponentCount;
                            int colorCount = GetAvailableColorCount(ct, ncomp);
                            double[] acc = new double[ncomp];

                            colorTable = new double[numColorants * colorCount];
                            for (int j = 0; j < colorCount; j++)
                            {
                                for (int k = 0; k < ncomp; k++)
                                {
                                    acc[k] = ct[(j * ncomp) + k] / 255.0;
                                }
                                baseColorSpace.ConvertToBaseColor(acc, 0, colorTable, j * numColorants);
                            }
                            break;
                        }
                    default:
                        {
                            byte[] ct = this.ColorTable;
                            int numColorants = baseColorSpace.ColorComponentCount;
                            int colorCount = GetAvailableColorCount(ct, numColorants);
                            double[] acc = new double[numColorants];

                            int numComp = numColorants;
                            // A Separation base expands to its alternate's component count, which
                            // sizes the table.
                            PdfSeparationColorSpace sepcs = baseColorSpace as PdfSeparationColorSpace;
                            if(sepcs != null)
                            {
                                numComp = sepcs.AlternateColorSpace.ColorComponentCount;
                            }
                            colorTable = new double[numComp * colorCount];
                            for (int j = 0; j < colorCount; j++)
                            {
                                for (int k = 0; k < numColorants; k++)
                                {
                                    acc[k] = ct[(j * numColorants) + k] / 255.0;
                                }
                                baseColorSpace.ConvertToBaseColor(acc, 0, colorTable, j * numComp);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Gets the number of colors that are both declared by hival and present in the color table.
        /// </summary>
        private int GetAvailableColorCount(byte[] ct, int ncomps)
        {
            // For example, hival 255 with 3 components and a 600-byte table gives min(256, 200) =
            // 200 colours.
            int colorCount = this.ColorCount;
            // A missing table or a non-positive count gives 0, so the callers allocate empty
            // tables.
            if (ct == null || colorCount <= 0 || ncomps <= 0)
            {
                return 0;
            }
            return Math.Min(colorCount, ct.Length / ncomps);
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
            // Each RGB entry is three bytes. For example, index 5 starts at byte 15. Init must
            // have run first, because rgbColorTable is null before it.
            int coffset = 3 * (int)color[colorOffset];
            // Out-of-range indexes leave rgb unchanged.
            if(coffset >= 0 && coffset < rgbColorTable.Length - 2)
            {
                rgb[rgbOffset] = rgbColorTable[coffset];
                rgb[rgbOffset + 1] = rgbColorTable[coffset + 1];
                rgb[rgbOffset + 2] = rgbColorTable[coffset + 2];
            }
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
            int coffset = (int)color[colorOffset];
            int ncl = baseColorSpace.ColorComponentCount;
            PdfDeviceNColorSpace dncs = baseColorSpace as PdfDeviceNColorSpace;
            if (dncs != null)
            {
                ncl = dncs.AlternateColorSpace.ColorComponentCount;
            }
            PdfSeparationColorSpace sepcs = baseColorSpace as PdfSeparationColorSpace;
            if (sepcs != null)
            {
                ncl = sepcs.AlternateColorSpace.ColorComponentCount;
            }
            for(int i = 0; i < ncl; i++)
            {
                // Entries are read with the same stride the table was built with, starting at
                // index × stride.
                inColor[inColorOffset + i] = colorTable[(ncl * coffset) + i];
            }
        }

        /// <summary>
        /// Gets a PdfColor representation of this colorspace.
        /// </summary>
        /// <param name="components">An array of double containing the color information.</param>
        /// <returns>A color based on the specified colorspace.</returns>
        internal override PdfColor GetColor(double[] components)
        {
            PdfIndexedColor color = new PdfIndexedColor(this);
            // The cast truncates toward zero, so 2.9 selects index 2.
            color.ColorIndex = (int)components[0];
            return color;
        }
    }
}
