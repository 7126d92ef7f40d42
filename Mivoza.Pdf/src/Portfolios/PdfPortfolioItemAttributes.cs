/*
 * Holds a portfolio entry's custom attribute values in a collection item dictionary, mapping plain
 * attribute keys to escaped PDF names. The indexer reads and writes values under '/' plus the
 * escaped key. Keys reverses that mapping and hides the /Type entry that marks the dictionary's
 * type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Portfolios
{
    [DebuggerDisplay("Count = {Count}")]
    public class PdfPortfolioItemAttributes
    {
        #region Fields.

        private PdfCosDictionary dictionary;

        #endregion Fields.

        #region Constructors.

        public PdfPortfolioItemAttributes()
        {
            dictionary = new PdfCosDictionary();
            dictionary[PdfNames.Type] = PdfNames.CollectionItem; 
        }

        internal PdfPortfolioItemAttributes(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        #endregion Constructors.

        #region Internal Properties.

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return dictionary;
            }
        }

        #endregion Internal Properties.

        #region Public Properties.

        public PdfCosObject this[string attributeKey]
        {
            get
            {
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new ArgumentNullException("attributeKey", "Attribute key cannot be null or empty.");
                }
                // The key is escaped by PdfSyntaxHelper before the '/' prefix is added, so callers
                // pass plain attribute names rather than PDF names.
                attributeKey = "/" + PdfSyntaxHelper.EscapeName(attributeKey);
                return dictionary[attributeKey];
            }
            set
            {
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new ArgumentNullException("attributeKey", "Attribute key cannot be null or empty.");
                }
                // The check compares the raw key, so only exactly "Type" is refused; this keeps
                // the /Type entry that the constructor writes from being overwritten.
                if (attributeKey == "Type")
                {
                    throw new ArgumentException("'Type' is a reserved key, it cannot be used as an attribute key.", "attributeKey");
                }
                attributeKey = "/" + PdfSyntaxHelper.EscapeName(attributeKey);
                // Null removes the key from the dictionary instead of storing a null value.
                if (value != null)
                {
                    dictionary[attributeKey] = value;
                }
                else
                {
                    dictionary.RemoveKey(attributeKey);            
                }
            }
        }

        public string[] Keys
        {
            get
            {
                List<string> result = new List<string>();
                string[] keys = dictionary.Keys;
                for (int i = 0; i < keys.Length; i++)
                {
                    // Skips the /Type entry, then drops the leading '/' and unescapes, so each
                    // returned key is in the form the indexer accepts.
                    if (keys[i] != "/Type")
                    {
                        string key = PdfSyntaxHelper.UnescapeName(keys[i].Substring(1));
                        result.Add(key);
                    }
                }
                return result.ToArray();
            }
        }

        #endregion Public Properties.
    }
}
