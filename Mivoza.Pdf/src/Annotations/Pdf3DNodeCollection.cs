using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents the collection of 3d nodes.
    /// </summary>
    public class Pdf3DNodeCollection : Collection<Pdf3DNode>
    {
        private PdfCosDictionary dictionary;

        internal Pdf3DNodeCollection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            // Non-dictionary elements are skipped, so collection indexes can drift from array
            // indexes.
            var na = dictionary.GetKeyValueAsArray("/NA", null);
            if (na != null)
            {
                for (int i = 0; i < na.Length; i++)
                {
                    var td = na[i] as PdfCosDictionary;
                    if (td != null)
                    {
                        var q = new Pdf3DNode(td);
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
        protected override void InsertItem(int index, Pdf3DNode newItem)
        {
            var na = dictionary.GetKeyValueAsArray("/NA", null);
            if (na == null)
            {
                na = new PdfCosArray();
                dictionary[PdfNames.NA] = na;
            }

            // A node whose dictionary is already in the array is silently ignored.
            if (na.IndexOf(newItem.CosDictionary) == -1)
            {
                base.InsertItem(index, newItem);
                // The collection and the array are inserted at the same index so they stay
                // aligned.
                na.Insert(index, newItem.CosDictionary);
            }
        }

        /// <summary>Replaces the element at the specified index.</summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="newItem">The new value for the element at the specified index. The value can be null for reference types.</param>
        /// 
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// index is less than zero.-or-index is greater than Count.</exception>
        protected override void SetItem(int index, Pdf3DNode newItem)
        {
            var na = dictionary.GetKeyValueAsArray("/NA", null);
            if (na == null)
            {
                na = new PdfCosArray();
                dictionary[PdfNames.NA] = na;
            }

            // The base call checks the index before the array is written.
            base.SetItem(index, newItem);
            na[index] = newItem.CosDictionary;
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
            var na = dictionary.GetKeyValueAsArray("/NA", null);
            if (na != null)
            {
                na.Remove(removedItem.CosDictionary);
                // An emptied array is removed, so the NA entry disappears.
                if (na.Length == 0)
                {
                    dictionary[PdfNames.NA] = null;
                }
            }
        }

        /// <summary>Removes all elements from the Collection.</summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            dictionary[PdfNames.NA] = null;
        }
    }
}
