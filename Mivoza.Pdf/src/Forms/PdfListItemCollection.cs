using Mivoza.Pdf.Core;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents list item collection.
    /// </summary>
    public class PdfListItemCollection : Collection<PdfListItem>
    {
        /// <summary>
        /// Every change mirrors into the Opt array of the owning field's dictionary, so indexes in
        /// this collection and in Opt stay identical.
        /// </summary>
        PdfListField listField;
        /// <summary>
        /// Set while items are read from an existing Opt array, so they are not written back into
        /// it a second time.
        /// </summary>
        bool loading;

        internal PdfListItemCollection(PdfListField listField)
        {
            this.listField = listField;
        }

        internal bool IsLoading
        {
            get
            {
                return this.loading;
            }
            set
            {
                this.loading = value;
            }
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The <see cref="PdfListItem"/> to insert into the collection.</param>
        protected override void InsertItem(int index, PdfListItem newItem)
        {
            if (!this.loading)
            {
                // Each entry is written as a [value, name] pair at the same index.
                Mivoza.Pdf.Core.Cos.PdfCosArray opts = this.listField.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Opt] as Mivoza.Pdf.Core.Cos.PdfCosArray;
                Mivoza.Pdf.Core.Cos.PdfCosArray ar = new Mivoza.Pdf.Core.Cos.PdfCosArray();
                ar.Add(new Mivoza.Pdf.Core.Cos.PdfCosString(newItem.Value));
                ar.Add(new Mivoza.Pdf.Core.Cos.PdfCosString(newItem.Name));
                opts.Insert(index, ar);
            }
            base.InsertItem(index, newItem);
        }

        /// <summary>
        /// Replaces the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to replace.</param>
        /// <param name="newItem">The new value for the item at the specified index.  The value can be null
        /// for reference types.</param>
        protected override void SetItem(int index, PdfListItem newItem)
        {
            if (!this.loading)
            {
                Mivoza.Pdf.Core.Cos.PdfCosArray opts = this.listField.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Opt] as Mivoza.Pdf.Core.Cos.PdfCosArray;
                Mivoza.Pdf.Core.Cos.PdfCosArray ar = new Mivoza.Pdf.Core.Cos.PdfCosArray();
                ar.Add(new Mivoza.Pdf.Core.Cos.PdfCosString(newItem.Value));
                ar.Add(new Mivoza.Pdf.Core.Cos.PdfCosString(newItem.Name));
                opts[index] = ar;
            }

            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Removes item at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            if (!this.loading)
            {
                Mivoza.Pdf.Core.Cos.PdfCosArray opts = this.listField.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Opt] as Mivoza.Pdf.Core.Cos.PdfCosArray;
                opts.RemoveAt(index);
            }
            base.RemoveItem(index);
        }

        /// <summary>
        /// Clears all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // This also runs while loading, unlike the other overrides, so Opt is emptied even
            // then.
            Mivoza.Pdf.Core.Cos.PdfCosArray opts = this.listField.CosFieldDictionary[Mivoza.Pdf.Core.PdfNames.Opt] as Mivoza.Pdf.Core.Cos.PdfCosArray;
            opts.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// Finds an item by export value using ordinal string comparison and returns the first
        /// match, or -1 if none matches.
        /// </summary>
        internal int IndexOfValue(string value)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Value == value)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
