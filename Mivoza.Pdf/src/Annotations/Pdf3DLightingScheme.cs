/*
 * Maps the Subtype name of a 3D lighting scheme dictionary to and from Pdf3DLightingStyle. The
 * public constructor creates an empty dictionary and sets the style through the property, so a new
 * scheme always carries a Subtype name. The internal constructor wraps a loaded dictionary without
 * changing it. Style is read from the dictionary on every get, so nothing is cached.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents the lighting scheme of the 3D annotation.
    /// </summary>
    public class Pdf3DLightingScheme
    {
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DLightingScheme" /> class.
        /// </summary>
        public Pdf3DLightingScheme()
        {
            dictionary = new PdfCosDictionary();
            // Going through the setter writes the /Artwork name, which is also what the getter
            // falls back to.
            Style = Pdf3DLightingStyle.Artwork;
        }

        internal Pdf3DLightingScheme(PdfCosDictionary dictionary)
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
        /// Gets/sets the lighting scheme style.
        /// </summary>
        public Pdf3DLightingStyle Style
        {
            get
            {
                Pdf3DLightingStyle style = Pdf3DLightingStyle.Artwork;
                // A missing /Subtype reads as "/Artwork". A name that matches none of the
                // comparisons below also gives Artwork, because style starts with that value.
                string name = dictionary.GetStringValue("/Subtype", "/Artwork");
                if (name == "/Artwork")
                {
                    style = Pdf3DLightingStyle.Artwork;
                }
                else if (name == "/None")
                {
                    style = Pdf3DLightingStyle.None;
                }
                else if (name == "/White")
                {
                    style = Pdf3DLightingStyle.White;
                }
                else if (name == "/Day")
                {
                    style = Pdf3DLightingStyle.Day;
                }
                else if (name == "/Night")
                {
                    style = Pdf3DLightingStyle.Night;
                }
                else if (name == "/Hard")
                {
                    style = Pdf3DLightingStyle.Hard;
                }
                else if (name == "/Primary")
                {
                    style = Pdf3DLightingStyle.Primary;
                }
                else if (name == "/Blue")
                {
                    style = Pdf3DLightingStyle.Blue;
                }
                else if (name == "/Red")
                {
                    style = Pdf3DLightingStyle.Red;
                }
                else if (name == "/Cube")
                {
                    style = Pdf3DLightingStyle.Cube;
                }
                else if (name == "/CAD")
                {
                    style = Pdf3DLightingStyle.CAD;
                }
                else if (name == "/Headlamp")
                {
                    style = Pdf3DLightingStyle.Headlamp;
                }
                return style;
            }
            set
            {
                // The name is built from the enum member's name; for example, Night gives
                // "/Night". A member therefore reads back as itself only when its name equals the
                // string the getter compares against.
                dictionary[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());
            }
        }
    }
}
