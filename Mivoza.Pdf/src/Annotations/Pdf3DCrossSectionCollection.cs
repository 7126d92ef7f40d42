using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a collection of 3d cross-sections.
    /// </summary>
    public class Pdf3DCrossSectionCollection : Collection<Pdf3DCrossSection>
    {
        private PdfCosDictionary dictionary;

        internal Pdf3DCrossSectionCollection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            // Only dictionary elements are wrapped. Other entries are skipped, so Count can be
            // smaller than the array length, and later indexes then differ between the two.
            var sa = dictionary.GetKeyValueAsArray("/SA", null);
            if (sa != null)
            {
                for (int i = 0; i < sa.Length; i++)
                {
                    var td = sa[i] as PdfCosDictionary;
                    if (td != null)
                    {
                        var q = new Pdf3DCrossSection(td);
                        Items.Add(q);
                    }
                }
            }
        }

        /// <summary>Inserts an element into the Collection at the specified index.</summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The object to insert.</param>
        /// 
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// index is less than zero.-or-index is greater than Count.</exception>
        protected override void InsertItem(int index, Pdf3DCrossSection newItem)
        {
            // The array is created on first insert, so an empty collection has no SA entry.
            var sa = dictionary.GetKeyValueAsArray("/SA", null);
            if (sa == null)
            {
                sa = new PdfCosArray();
                dictionary[PdfNames.SA] = sa;
            }

            // A dictionary that is already in the array is ignored. The item is not added twice,
            // and no exception is thrown.
            if (sa.IndexOf(newItem.CosDictionary) == -1)
            {
                base.InsertItem(index, newItem);
                // The collection and the array are inserted at the same index so their positions
                // stay aligned.
                sa.Insert(index, newItem.CosDictionary);
            }
        }

        /// <summary>Replaces the element at the specified index.</summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index. The value can be null for reference types.</param>
        /// 
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// index is less than zero.-or-index is greater than Count.</exception>
        protected override void SetItem(int index, Pdf3DCrossSection newItem)
        {
            var sa = dictionary.GetKeyValueAsArray("/SA", null);
            if (sa == null)
            {
                sa = new PdfCosArray();
                dictionary[PdfNames.SA] = sa;
            }

            // The base call checks the index first, so an out-of-range index throws before the
            // array is touched.
            base.SetItem(index, newItem);
            sa[index] = newItem.CosDictionary;
        }

        /// <summary>Removes the element at the specified index of the Collection.</summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// 
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// index is less than zero.-or-index is greater than Count.</exception>
        protected override void RemoveItem(int index)
        {
            // The item is taken before removal because its dictionary is needed to find the array
            // entry.
            var removedItem = this[index];
            base.RemoveItem(index);
            var sa = dictionary[PdfNames.SA] as PdfCosArray;
            if (sa != null)
            {
                sa.Remove(removedItem.CosDictionary);
                // An emptied array is removed, matching the state before the first insert.
                if (sa.Length == 0)
                {
                    dictionary[PdfNames.SA] = null;
                }
            }
        }

        /// <summary>Removes all elements from the Collection.</summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clearing removes the whole SA entry rather than leaving an empty array.
            dictionary[PdfNames.SA] = null;
        }
    }
}
