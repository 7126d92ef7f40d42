/*
 * Keeps the /Instances array of a rich media configuration in step with a list of
 * PdfRichMediaInstance objects. Each object wraps one dictionary of the array and shares the asset
 * collection it was given. Reading happens once, in the constructor; later changes through the
 * Collection methods are written back at the same index.
 */
using System.Collections.ObjectModel;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// The instances of a rich media configuration (its /Instances array).
    /// </summary>
    public class PdfRichMediaInstanceCollection : Collection<PdfRichMediaInstance>
    {
        private readonly PdfRichMediaConfiguration owner;

        internal PdfRichMediaInstanceCollection(PdfRichMediaConfiguration owner, PdfRichMediaAssetCollection assets)
        {
            this.owner = owner;
            PdfCosArray array = owner.CosDictionary[PdfNames.Instances] as PdfCosArray;
            if (array == null)
            {
                // No /Instances entry leaves the list empty without creating the array.
                return;
            }
            for (int i = 0; i < array.Length; i++)
            {
                PdfCosDictionary instance = array[i] as PdfCosDictionary;
                if (instance != null)
                {
                    // Bypasses the override, which would append each loaded dictionary to the
                    // array a second time.
                    base.InsertItem(Count, new PdfRichMediaInstance(instance, assets));
                }
            }
        }

        protected override void InsertItem(int index, PdfRichMediaInstance item)
        {
            base.InsertItem(index, item);
            Array().Insert(index, item.CosDictionary);
        }

        protected override void SetItem(int index, PdfRichMediaInstance item)
        {
            base.SetItem(index, item);
            Array()[index] = item.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Array().RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            // Clearing deletes the key rather than storing an empty array; Array() recreates it on
            // the next insert.
            owner.CosDictionary[PdfNames.Instances] = null;
        }

        private PdfCosArray Array()
        {
            PdfCosArray array = owner.CosDictionary[PdfNames.Instances] as PdfCosArray;
            if (array == null)
            {
                array = new PdfCosArray();
                owner.CosDictionary[PdfNames.Instances] = array;
            }
            return array;
        }
    }
}
