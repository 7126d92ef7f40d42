/*
 * Wraps a rich media instance dictionary and exposes its Subtype as a PdfRichMediaType, its Params
 * as a PdfRichMediaParameters and its Asset as a PdfRichMediaAsset. Each property setter writes
 * the wrapped object's dictionary back under the matching key, so the object and the dictionary
 * stay paired. When parsing, the asset is looked up in a given asset collection, so the instance
 * can share one asset object with that collection.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    public class PdfRichMediaInstance
    {
        #region Internal

        private PdfCosDictionary dictionary;

        #endregion

        #region Private
        private PdfRichMediaParameters parameters;

        private PdfRichMediaAsset asset;
        #endregion

        #region PdfRichMediaInstance()

        public PdfRichMediaInstance()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaInstance;
            dictionary[PdfNames.Subtype] = PdfNames.Flash;
            // Set through the property so the new parameters dictionary is also stored under
            // Params.
            Parameters = new PdfRichMediaParameters();
        }

        internal PdfRichMediaInstance(PdfCosDictionary dictionary, PdfRichMediaAssetCollection assets)
        {
            this.dictionary = dictionary;
            var parametersDictionary = dictionary[PdfNames.Params] as PdfCosDictionary;
            // When Params is missing or isn't a dictionary, Parameters stays null and no Params
            // entry is added, unlike the public constructor.
            if (parametersDictionary != null)
            {
                this.parameters = new PdfRichMediaParameters(parametersDictionary);
            }
            // If Asset is missing, assetDictionary is null and the loop below can only match an
            // asset whose file specification container is null.
            var assetDictionary = dictionary[PdfNames.Asset] as PdfCosDictionary;
            // The asset is resolved by reference identity of its dictionary against the shared
            // collection; the last match wins. The assets here is the parameter, not the
            // field, and it must not be null.
            for (var i = 0; i < assets.Count; i++)
            {
                if (assets[i].FileSpecification.CosContainer == assetDictionary)
                {
                    asset = assets[i];
                }
            }

            // With no match, the dictionary is wrapped in a new asset named RichMediaAsset, and
            // that asset is not added to the collection.
            if ((asset == null) && assetDictionary != null)
            {
                asset = new PdfRichMediaAsset("RichMediaAsset", assetDictionary);
            }
        }

        #endregion

        #region CosDictionary

        internal PdfCosDictionary CosDictionary { get { return dictionary; } set { dictionary = value; } }

        #endregion

        #region MediaType

        /// <summary>
        /// Reads and writes Subtype the same way as the configuration's MediaType. /3D, /Flash,
        /// /Sound and /Video map to their types and anything else reads as Unknown. Setting Unknown
        /// assigns null, and any other unlisted value leaves the entry as is.
        /// </summary>
        public PdfRichMediaType MediaType
        {
            get
            {
                var mediaType = PdfRichMediaType.Unknown;
                var subtype = dictionary[PdfNames.Subtype] as PdfCosName;
                if (subtype != null)
                {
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
                if (value == PdfRichMediaType.Unknown)
                {
                    dictionary[PdfNames.Subtype] = null;
                    return;
                }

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

        #region Parameters

        /// <summary>
        /// The setter stores the parameters' own dictionary object under Params, so later edits
        /// through that object appear in this instance's dictionary; null assigns null to Params.
        /// </summary>
        public PdfRichMediaParameters Parameters
        {
            get { return parameters; }
            set
            {
                parameters = value;
                if (parameters != null)
                {
                    dictionary[PdfNames.Params] = parameters.CosDictionary;
                }
                else
                {
                    dictionary[PdfNames.Params] = null;
                }
            }
        }

        #endregion

        #region Asset

        public PdfRichMediaAsset Asset
        {
            get { return asset; }
            set
            {
                asset = value;
                if (asset != null)
                {
                    // Only the file specification dictionary is stored under Asset. The asset's
                    // name is not written, and the asset is not added to any collection.
                    dictionary[PdfNames.Asset] = asset.FileSpecification.CosContainer;
                }
                else
                {
                    dictionary[PdfNames.Asset] = null;
                }
            }
        }

        #endregion
    }
}
