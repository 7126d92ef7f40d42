using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Portfolios
{
    /// <summary>
    /// Represents a portfolio sort information.
    /// </summary>
    public class PdfPortfolioSortInformation
    {
        PdfCosDictionary sortDictionary;

        /// <summary>
        /// Creates a new PdfPortfolioSortInformation instance.
        /// </summary>
        public PdfPortfolioSortInformation()
        {
            sortDictionary = new PdfCosDictionary();
            sortDictionary[PdfNames.Type] = PdfNames.CollectionSort;
        }

        /// <summary>
        /// Wraps an existing sort dictionary without copying it, so changes made here are seen by
        /// the document.
        /// </summary>
        internal PdfPortfolioSortInformation(PdfCosDictionary sortDictionary)
        {
            this.sortDictionary = sortDictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return this.sortDictionary; }
        }

        /// <summary>
        /// The ascending order flags for the field names SortFields. If this property is not set or have empty collection, The sort shall be ascending for all fields.
        /// </summary>
        public bool[] Ascending
        {
            // A single boolean stored directly under A is read as a one-element array. An element
            // that is not a boolean reads as true. Returns null when A is absent.
            get
            {
                bool[] a = null;
                var ao = sortDictionary[PdfNames.A] as PdfCosArray;
                if (ao == null)
                {
                    var o = sortDictionary[PdfNames.A] as PdfCosBoolean;
                    if (o != null)
                    {
                        ao = new PdfCosArray();
                        ao.Add(o);
                    }
                }

                if (ao != null)
                {
                    a = new bool[ao.Length];
                    for (int i = 0; i < a.Length; i++)
                    {
                        var aao = ao[i] as PdfCosBoolean;
                        if (aao != null)
                        {
                            a[i] = aao.Value;
                        }
                        else
                        {
                            a[i] = true;
                        }

                    }
                }

                return a;
            }
            set
            {
                // Null or empty removes the A entry, meaning all fields sort ascending.
                if (value == null || value.Length == 0)
                {
                    sortDictionary[PdfNames.A] = null;
                    return;
                }

                var ao = new PdfCosArray();
                for (int i = 0; i < value.Length; i++)
                {
                    ao.Add(new PdfCosBoolean(value[i]));
                }

                sortDictionary[PdfNames.A] = ao;
            }
        }

        /// <summary>
        /// A one or more element array containing the names of the field names in the collection fields dictionary to be used as sort keys.
        /// </summary>
        public string[] SortFields
        {
            get
            {
                string[] s = null;
                var objectArray = sortDictionary[PdfNames.S] as PdfCosArray;
                // A single name stored directly under S is read as a one-element array. Returns
                // null when S is absent.
                if (objectArray == null)
                {
                    var objectName = sortDictionary[PdfNames.S] as PdfCosName;
                    if (objectName != null)
                    {
                        objectArray = new PdfCosArray();
                        objectArray.Add(objectName);
                    }
                }

                if (objectArray != null)
                {
                    s = new string[objectArray.Length];
                    for (int i = 0; i < s.Length; i++)
                    {
                        string a = objectArray.GetElementAsString(i);
                        // Drops the leading slash of the name's text form before decoding it with
                        // PdfSyntaxHelper.UnescapeName.
                        if (a.StartsWith("/"))
                            a = a.Substring(1);
                        a = PdfSyntaxHelper.UnescapeName(a);
                        s[i] = a;
                    }
                }

                return s;
            }
            set
            {
                // Unlike Ascending, an empty value is rejected, because S must hold at least one
                // field.
                if (value == null || value.Length == 0)
                    throw new ArgumentNullException("SortFields", "SortFields property cannot be null or empty.");

                var objectArray = new PdfCosArray();
                for (int i = 0; i < value.Length; i++)
                {
                    // The mirror of the getter: encode with PdfSyntaxHelper.EscapeName, then
                    // add the leading slash.
                    var a = "/" + PdfSyntaxHelper.EscapeName(value[i]);
                    objectArray.Add(new PdfCosName(a));
                }

                sortDictionary[PdfNames.S] = objectArray;

            }
        }
    }
}
