using System;
using System.ComponentModel;
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.PdfFunctions;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a DeviceN colorspace.
    /// </summary>
    public class PdfDeviceNColorSpace : PdfColorSpace
    {
        private PdfFunction tintTransform;
        private PdfDeviceNColorantNameCollection colorantNames;
        private PdfColorSpace alternateColorSpace;
        private PdfDeviceNAttributes attributes;
        private Dictionary<double, byte[]> colorTableCache;

        /// <summary>
        /// Initializes a new instance of PdfDeviceNColorSpace class with specified color options map.
        /// </summary>
        /// <param name="colorSpaceArray">A PdfCosArray containig the DeviceN map options.</param>
        internal PdfDeviceNColorSpace(PdfCosArray colorSpaceArray)
            : base(colorSpaceArray)
        {
            // The definition array is laid out as [/DeviceN, colorant names, alternate space, tint
            // transform, optional attributes]. The names collection wraps the array found in the
            // definition, so edits to ColorantNames go into the definition.
            PdfCosArray colorantNamesArray = this.ColorSpaceArray[1] as PdfCosArray;
            colorantNames = new PdfDeviceNColorantNameCollection(colorantNamesArray);
            PdfCosObject alternateCosColorSpace = this.ColorSpaceArray.GetElement(2);
            alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(alternateCosColorSpace);
            PdfCosDictionary tintTransformDictionary = this.ColorSpaceArray[3] as PdfCosDictionary;
            // The tint transform is only created when entry 3 is a dictionary; with any other
            // entry it stays null, and the conversion methods need it.
            if (tintTransformDictionary != null)
            {
                tintTransform = PdfFunction.CreateFromCosFunction(tintTransformDictionary);
            }
            // The attributes dictionary is an optional fifth entry, so it is read only when the
            // array is long enough and the entry is a dictionary.
            if (this.ColorSpaceArray.Length > 4)
            {
                PdfCosDictionary attributesDict = this.ColorSpaceArray[4] as PdfCosDictionary;
                if(attributesDict != null)
                {
                    attributes = new PdfDeviceNAttributes(attributesDict);
                }
            }
            type = PdfColorSpaceType.DeviceN;
            strokeOperator = "SCN";
            fillOperator = "scn";
            // The cache maps a single tint value to its three RGB bytes. It is used only for
            // one-component colours.
            colorTableCache = new Dictionary<double, byte[]>();
        }

        /// <summary>
        /// Initializes a new instance of the PdfDeviceNColorSpace class.
        /// </summary>
        public PdfDeviceNColorSpace()
            : base(new PdfCosArray())
        {
            // Entries are added in definition order. The constructor and the setters read and
            // write fixed indexes 1 to 4, so this order must be kept.
            this.ColorSpaceArray.Add(new PdfCosName("/DeviceN"));
            PdfCosArray colorantNamesArray = new PdfCosArray();
            this.ColorSpaceArray.Add(colorantNamesArray);
            colorantNames = new PdfDeviceNColorantNameCollection(colorantNamesArray);
            // The default alternate is CMYK. That is why the tint transform below takes one input
            // (Domain has one min/max pair) and gives four outputs (Range has four min/max pairs,
            // one per CMYK component).
            alternateColorSpace = new PdfCmykColorSpace();
            this.ColorSpaceArray.Add(alternateColorSpace.FileObject);
            tintTransform = new PdfPostScriptFunction();
            tintTransform.Domain = new double[]{0, 1};
            tintTransform.Range = new double[]{0, 1, 0, 1, 0, 1, 0, 1};
            (tintTransform as PdfPostScriptFunction).PostScript = new byte[]{0x7b, 0x64, 0x75, 0x70, 0x20, 0x64, 0x75, 0x70, 0x20, 0x64, 0x75, 0x70, 0x7d};
            this.ColorSpaceArray.Add(tintTransform.CosDictionary);
            type = PdfColorSpaceType.DeviceN;
            strokeOperator = "SCN";
            fillOperator = "scn";
            colorTableCache = new Dictionary<double, byte[]>();
        }

        /// <summary>
        /// Gets a PdfCosArray containing the definition of this colorspace.
        /// </summary>
        internal PdfCosArray ColorSpaceArray
        {
            get { return this.FileObject as PdfCosArray; }
        }

        /// <summary>
        /// Gets or set the tint transform function of the DeviceN colorspace.
        /// </summary>
        public PdfFunction TintTransform
        {
            get
            {
                return tintTransform;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("TintTransform", "TintTransform cannot be null");
                }

                tintTransform = value;
                // Entry 3 is replaced so the written definition follows the new function.
                this.ColorSpaceArray[3] = tintTransform.CosDictionary;
            }
        }

        /// <summary>
        /// Gets the colorant names defined in the DeviceN colorspace.
        /// </summary>
        public PdfDeviceNColorantNameCollection ColorantNames
        {
            get { return colorantNames; }
        }

        /// <summary>
        /// Gets or sets the alternate colorspace of the DeviceN colorspace, cannot be null.
        /// </summary>
        public PdfColorSpace AlternateColorSpace
        {
            get
            {
                return alternateColorSpace;
            }
            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("AlternateColorSpace", "AlternateColorSpace cannot be null");
                }

                alternateColorSpace = value;
                // Entry 2 is replaced so the written definition follows the new alternate space.
                this.ColorSpaceArray[2] = alternateColorSpace.FileObject;
            }
        }

        /// <summary>
        /// Gets of sets the attributes of the DeviceN colorspace. Can be null.
        /// </summary>
        public PdfDeviceNAttributes Attributes
        {
            get { return attributes; }
            set
            {
                // Assigning null removes the attributes entry, but only when the array holds
                // exactly five entries.
                if (value == null && this.ColorSpaceArray.Length == 5)
                {
                    this.ColorSpaceArray.RemoveAt(4);
                }
                attributes = value;
                if (attributes != null)
                {
                    this.ColorSpaceArray[4] = attributes.CosDictionary;
                }
            }
        }

        /// <summary>
        /// Gets the number of color components associated with current color space.
        /// </summary>
        public override int ColorComponentCount
        {
            // The component count is the number of colorant names, not the alternate's count. For
            // example, two names mean two tint values per colour.
            get { return colorantNames.Count; }
        }

        /// <summary>
        /// Gets the type of the colorspace for color spliting.
        /// </summary>
        internal override PdfColorSpaceType SplitColorSpaceType
        {
            get { return alternateColorSpace.SplitColorSpaceType; }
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
            double[] colorSpace;
            // Colours with more than one component skip the cache, because the cache key is a
            // single double.
            if (color.Length > 1)
            {
                colorSpace = tintTransform.Calculate(color);
                // The tint transform returns a new array, so the alternate reads it from index 0.
                alternateColorSpace.ConvertToRgb(colorSpace, 0, rgb, rgbOffset);
            }
            else
            {
                // The key is compared with exact double equality, so 0.5 and 0.5000001 are cached
                // as separate entries.
                if(colorTableCache.ContainsKey(color[0]))
                {
                    byte[] c = colorTableCache[color[0]];
                    for (int i = 0; i < 3; i++)
                    {
                        rgb[rgbOffset + i] = c[i];
                    }
                }
                else
                {
                    colorSpace = tintTransform.Calculate(color);
                    alternateColorSpace.ConvertToRgb(colorSpace, 0, rgb, rgbOffset);
                    // The three bytes are copied into a new array, so the cache entry does not
                    // depend on the caller's rgb buffer.
                    byte[] c = new byte[3];
                    for (int i = 0; i < 3; i++)
                    {
                        c[i] = rgb[rgbOffset + i];
                    }
                    colorTableCache[color[0]] = c;
                }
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
            double[] colorSpace = tintTransform.Calculate(color);
            alternateColorSpace.ConvertToBaseColor(colorSpace, 0, inColor, inColorOffset);
        }

        /// <summary>
        /// Gets a PdfColor representation of this colorspace.
        /// </summary>
        /// <param name="components">An array of double containing the color information.</param>
        /// <returns>A color based on the specified colorspace.</returns>
        internal override PdfColor GetColor(double[] components)
        {
            PdfDeviceNColor color = new PdfDeviceNColor(this);
            // Exactly ColorComponentCount values are copied, so components must hold at least that
            // many.
            color.ColorComponents = new double[ColorComponentCount];
            Array.Copy(components, color.ColorComponents, color.ColorComponents.Length);
            return color;
        }
    }
}
