/*
 * Holds optional content groups in two collections. The public one refuses changes unless an
 * internal flag allows them, and it never allows removal. The internal list keeps a COS OCGs array
 * in step with its items: it reads its groups from that array, writes each insert, replacement,
 * removal and clear through to it, and maps a COS group dictionary back to its group by position.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Graphics.OptionalContent
{
    /// <summary>
    /// Starts read-only: inserts and replacements throw until Modifiable is set to true. Remove and
    /// Clear throw whatever the flag says, even on an empty collection, because
    /// Collection&lt;T&gt;.Clear always calls ClearItems.
    /// </summary>
    public class PdfOptionalContentGroupCollection : Collection<PdfOptionalContentGroup>
    {
        private bool modifiable;

        internal PdfOptionalContentGroupCollection()
        {
            modifiable = false;
        }

        internal bool Modifiable
        {
            get
            {
                return modifiable;
            }

            set
            {
                modifiable = value;
            }
        }

        protected override void InsertItem(int index, PdfOptionalContentGroup item)
        {
            if (modifiable == false)
            {
                throw new System.NotSupportedException("Optional content groups cannot be inserted in the collection.");
            }

            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, PdfOptionalContentGroup item)
        {
            if (modifiable == false)
            {
                throw new System.NotSupportedException("Optional content groups cannot be inserted in the collection.");
            }

            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            throw new System.NotSupportedException("Optional content groups cannot be removed.");
        }

        protected override void RemoveItem(int index)
        {
            throw new System.NotSupportedException("Optional content groups cannot be removed.");
        }
    }

    internal class PdfOptionalContentGroupList : Collection<PdfOptionalContentGroup>
    {
        private PdfCosArray cosOCGArray;

        internal PdfOptionalContentGroupList()
        {
            cosOCGArray = new PdfCosArray();
        }

        /// <summary>
        /// A missing OCGs entry, or one that is not an array, is replaced by a new empty array
        /// stored back in the dictionary, so later changes land in that dictionary.
        /// </summary>
        internal PdfOptionalContentGroupList(PdfCosDictionary cosOCPropertiesDictionary)
        {
            cosOCGArray = cosOCPropertiesDictionary[PdfNames.OCGs] as PdfCosArray;
            if (cosOCGArray == null)
            {
                cosOCGArray = new PdfCosArray();
                cosOCPropertiesDictionary[PdfNames.OCGs] = cosOCGArray;
            }

            for (int i = 0; i < cosOCGArray.Length; i++)
            {
                PdfCosDictionary cosOCGDictionary = cosOCGArray[i] as PdfCosDictionary;
                // Entries that are not dictionaries get no group. base.InsertItem is called
                // directly, so the override does not try to mirror entries that are already in the
                // array.
                if (cosOCGDictionary != null)
                {
                    PdfOptionalContentGroup ocg = new PdfOptionalContentGroup(cosOCGDictionary);
                    base.InsertItem(this.Count, ocg);
                }
            }
        }

        internal PdfCosArray CosOCGArray
        {
            get { return cosOCGArray; }
            // Replacing the array here does not rebuild the list of groups.
            set { cosOCGArray = value; }
        }

        /// <summary>
        /// The list and the array are checked separately: a group already in the list is not added
        /// again, yet its dictionary is still inserted into the array if absent. An index past the
        /// array's end appends instead, which can happen only when the array is shorter than the
        /// list.
        /// </summary>
        protected override void InsertItem(int index, PdfOptionalContentGroup newItem)
        {
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }

            if (cosOCGArray.IndexOf(newItem.CosObject) == -1)
            {
                if (index > cosOCGArray.Length)
                {
                    cosOCGArray.Add(newItem.CosObject);
                }
                else
                {
                    cosOCGArray.Insert(index, newItem.CosObject);
                }
            }
        }

        protected override void SetItem(int index, PdfOptionalContentGroup newItem)
        {
            base.SetItem(index, newItem);
            // Replace and remove use the same index in both collections, so they rely on positions
            // in the list and the array matching.
            cosOCGArray[index] = newItem.CosObject;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            cosOCGArray.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosOCGArray.Clear();
        }

        internal PdfOptionalContentGroup GetOptionalContentGroupForCosObject(PdfCosObject cosOCG)
        {
            PdfOptionalContentGroup ocg = null;
            // Finds the dictionary's position in the array and returns the group at that same list
            // position, or null when the array does not hold it.
            int ocgIndex = cosOCGArray.IndexOf(cosOCG);
            if (ocgIndex != -1)
            {
                ocg = this[ocgIndex];
            }

            return ocg;
        }
    }
}
