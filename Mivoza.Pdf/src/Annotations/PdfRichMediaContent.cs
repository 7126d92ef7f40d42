/*
 * Wraps a rich media content dictionary and ties its asset collection to its configurations, which
 * are built with that same asset collection object. Both constructors settle the assets first and
 * then build the configurations from them.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    public class PdfRichMediaContent
    {
        #region Internal

        private PdfCosDictionary dictionary;

        #endregion

        #region Private

        private PdfRichMediaConfigurationCollection configurations;

        private PdfRichMediaAssetCollection assets;
        #endregion

        #region PdfRichMediaContent()

        public PdfRichMediaContent()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaContent;
            // Assets is set before the configurations are built, because they receive assets and
            // would get null otherwise.
            Assets = new PdfRichMediaAssetCollection();
            configurations = new PdfRichMediaConfigurationCollection(this, assets);
        }

        internal PdfRichMediaContent(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            // An existing Assets dictionary is wrapped through the field, leaving the dictionary
            // untouched. When it is missing, the property setter creates an empty collection and
            // stores that collection's dictionary under Assets.
            var assetsDictionary = dictionary[PdfNames.Assets] as PdfCosDictionary;
            if (assetsDictionary != null)
            {
                assets = new PdfRichMediaAssetCollection(assetsDictionary);
            }
            else
            {
                Assets = new PdfRichMediaAssetCollection();
            }

            configurations = new PdfRichMediaConfigurationCollection(this, assets);
        }

        #endregion

        #region CosDictionary

        internal PdfCosDictionary CosDictionary { get { return dictionary; } set { dictionary = value; } }

        #endregion

        #region Configurations

        public PdfRichMediaConfigurationCollection Configurations { get { return configurations; } }

        #endregion

        #region Assets

        public PdfRichMediaAssetCollection Assets
        {
            get { return assets; }
            // Keeps the field and the Assets entry in step, and null assigns null to the entry.
            // The configurations keep whatever collection they were built with.
            internal set
            {
                assets = value;
                if (assets != null)
                {
                    dictionary[PdfNames.Assets] = assets.CosDictionary;
                }
                else
                {
                    dictionary[PdfNames.Assets] = null;
                }
            }
        }

        #endregion
    }
}
