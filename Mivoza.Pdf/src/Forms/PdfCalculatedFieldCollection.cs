using System;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Provides methods for access to collection of fields, which are calculated at runtime.
    /// </summary>
    public class PdfCalculatedFieldCollection : Collection<PdfField>
    {
        /// <summary>
        /// The catalog's /CO array must stay in the same order and length as this list, since
        /// indexes are shared.
        /// </summary>
        private PdfForm _owner;
        internal PdfCalculatedFieldCollection(PdfForm owner)
        {
            _owner = owner;
            if (owner != null)
            {
                PdfCosArray calcCosArray = _owner.AcroForm[Core.PdfNames.CO] as PdfCosArray;
                if (calcCosArray == null)
                {
                    calcCosArray = new PdfCosArray();
                    _owner.AcroForm[Core.PdfNames.CO] = calcCosArray;
                }
            }
        }
        /// <summary>
        /// Inserts an item into the calculated field collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="newItem">The PdfField object to insert.</param>
        protected override void InsertItem(int index, PdfField newItem)
        {
            // A field already in the list is silently ignored, so the list and /CO never hold
            // duplicates.
            if (base.IndexOf(newItem) == -1)
            {
                PdfCosArray fieldsCosArray = _owner.AcroForm[Core.PdfNames.CO] as PdfCosArray;
                if (fieldsCosArray == null)
                {
                    fieldsCosArray = new PdfCosArray();
                    _owner.AcroForm[Core.PdfNames.CO] = fieldsCosArray;
                }
                // The list is updated before /CO; if the insert index is out of range the list
                // throws first and /CO is left unchanged.
                base.InsertItem(index, newItem);
                fieldsCosArray.Insert(index, newItem.CosFieldDictionary);
            }
        }
        /// <summary>
        /// Replaces an item in the calculated field collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be placed.</param>
        /// <param name="newItem">The PdfField object to place at index.</param>
        protected override void SetItem(int index, PdfField newItem)
        {
            base.SetItem(index, newItem);
            PdfCosArray fieldsCosArray = _owner.AcroForm[Core.PdfNames.CO] as PdfCosArray;
            if (fieldsCosArray == null)
            {
                fieldsCosArray = new PdfCosArray();
                _owner.AcroForm[Core.PdfNames.CO] = fieldsCosArray;
            }
            fieldsCosArray[index] = newItem.CosFieldDictionary;
        }
        /// <summary>
        /// Removes the item in the calculated field collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be removed.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            PdfCosArray fieldsCosArray = _owner.AcroForm[Core.PdfNames.CO] as PdfCosArray;
            // Assumes /CO exists; it is recreated on construction, insert and set, but Clear sets
            // it to null.
            fieldsCosArray.RemoveAt(index);
        }
        /// <summary>
        /// Removes all fields in the calculated field collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Clearing removes /CO itself rather than emptying it; a later insert creates it
            // again.
            _owner.AcroForm[Core.PdfNames.CO] = null;
            base.ClearItems();
        }
    }
}
