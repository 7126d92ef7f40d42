using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a background dictionary of the 3D markup.
    /// </summary>
    public class Pdf3DBackground
    {
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DBackground" /> class.
        /// </summary>
        public Pdf3DBackground()
        {
            // A new background is filled with white on DeviceRGB, and Extend is off.
            dictionary = new PdfCosDictionaryContainer();

            dictionary[PdfNames.Subtype] = PdfNames.SC;
            dictionary[PdfNames.Type] = PdfNames._3DBG;
            dictionary[PdfNames.CS] = PdfNames.DeviceRGB;
            dictionary[PdfNames.EA] = new PdfCosBoolean(false);

            var cs = new PdfCosArray(new double[] { 1, 1, 1 });
            dictionary[PdfNames.C] = cs;
        }

        internal Pdf3DBackground(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return dictionary;
            }
            set
            {
                dictionary = value;
            }
        }

        /// <summary>
        /// Gets/sets the color of the background.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor color = null;
                var cs = dictionary[PdfNames.C] as PdfCosArray;
                // The colour is read only from a three-element array. Any other length gives null.
                if (cs != null && cs.Length == 3)
                {
                    // colors in red, green, blue (between 0 and 1)
                    var red = (byte)(cs.GetElementAsNumber(0) * 255 + 0.5);
                    // Each component in 0..1 is rounded to a byte, so 0.5 becomes (byte)(127.5 +
                    // 0.5) = 128. Values above 1 wrap around when cast.
                    var green = (byte)(cs.GetElementAsNumber(1) * 255 + 0.5);
                    var blue = (byte)(cs.GetElementAsNumber(2) * 255 + 0.5);

                    color = new PdfRgbColor(red, green, blue);
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    // The setter writes three bare components with no colour space name, which
                    // matches the three-element form the getter reads.
                    var cs = new PdfCosArray();

                    cs.Add(new PdfCosNumber(value.R / 255d));
                    cs.Add(new PdfCosNumber(value.G / 255d));
                    cs.Add(new PdfCosNumber(value.B / 255d));

                    dictionary[PdfNames.C] = cs;
                }
                else
                {
                    dictionary[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// Gets/sets an indicator specifying whether the background color should fill the
        /// entire annotation rectangle.
        /// </summary>
        public bool Extend
        {
            get
            {
                return dictionary.GetBoolValue("/EA", false);
            }
            set
            {
                dictionary[PdfNames.EA] = new PdfCosBoolean(value);
            }
        }
    }
}
