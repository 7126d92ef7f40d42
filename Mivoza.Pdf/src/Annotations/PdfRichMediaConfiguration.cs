/*
 * Wraps a rich media configuration dictionary, translating its Subtype name to and from
 * PdfRichMediaType and holding the collection of its instances. The public constructor builds a
 * new Flash configuration whose instances get a fresh, empty asset collection. The internal
 * constructor wraps a parsed dictionary and hands the asset collection it is given to the
 * instances.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    public class PdfRichMediaConfiguration
    {
        #region Internal

        private PdfCosDictionary dictionary;

        #endregion

        #region Private

        private PdfRichMediaInstanceCollection instances;

        #endregion

        #region PdfRichMediaConfiguration()

        public PdfRichMediaConfiguration()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaConfiguration;
            dictionary[PdfNames.Subtype] = PdfNames.Flash;
            // A new, empty asset collection is created here rather than taken from any content.
            instances = new PdfRichMediaInstanceCollection(this, new PdfRichMediaAssetCollection());
        }

        internal PdfRichMediaConfiguration(PdfCosDictionary dictionary, PdfRichMediaAssetCollection assets)
        {
            this.dictionary = dictionary;
            this.instances = new PdfRichMediaInstanceCollection(this, assets);
        }

        #endregion

        #region CosDictionary

        /// <summary>
        /// Setting this changes which dictionary MediaType reads and writes; the instances
        /// collection is left as it was.
        /// </summary>
        internal PdfCosDictionary CosDictionary { get { return dictionary; } set { dictionary = value; } }

        #endregion

        #region MediaType

        public PdfRichMediaType MediaType
        {
            get
            {
                var mediaType = PdfRichMediaType.Unknown;
                var subtype = dictionary[PdfNames.Subtype] as PdfCosName;
                if (subtype != null)
                {
                    // Names keep their leading slash, so Subtype /Video maps to Video; any other
                    // name, or no Subtype at all, gives Unknown.
                    switch (subtype.Value)
                    {
                        case "/3D":
                            mediaType = PdfRichMediaType.ThreeD;
                            break;
                        case "/Flash":
                            mediaType = PdfRichMediaType.Flash;
                            break;
                        case "/Sound":
                            mediaType = PdfRichMediaType.Sound;
                            break;
                        case "/Video":
                            mediaType = PdfRichMediaType.Video;
                            break;
                    }
                }

                return mediaType;
            }

            set
            {
                // Unknown clears the Subtype by assigning null instead of writing a name.
                if (value == PdfRichMediaType.Unknown)
                {
                    dictionary[PdfNames.Subtype] = null;
                    return;
                }

                // A value outside the four known types matches no case and leaves the dictionary
                // unchanged.
                switch (value)
                {
                    case PdfRichMediaType.ThreeD:
                        dictionary[PdfNames.Subtype] = PdfNames._3D;
                        break;
                    case PdfRichMediaType.Flash:
                        dictionary[PdfNames.Subtype] = PdfNames.Flash;
                        break;
                    case PdfRichMediaType.Sound:
                        dictionary[PdfNames.Subtype] = PdfNames.Sound;
                        break;
                    case PdfRichMediaType.Video:
                        dictionary[PdfNames.Subtype] = PdfNames.Video;
                        break;
                }
            }
        }

        #endregion


        #region Instances

        public PdfRichMediaInstanceCollection Instances { get { return instances; } }

        #endregion
    }
}
