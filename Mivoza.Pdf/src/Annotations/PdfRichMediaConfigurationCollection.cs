/*
 * Presents the /Configurations array of a rich media content dictionary as a list of
 * PdfRichMediaConfiguration objects. Every insert, replace, remove and clear is mirrored into that
 * array. The array is created on the first write, and the key is deleted again when the list is
 * cleared.
 */
using System.Collections.ObjectModel;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// The configurations of rich media content (its /Configurations array).
    /// </summary>
    public class PdfRichMediaConfigurationCollection : Collection<PdfRichMediaConfiguration>
    {
        private readonly PdfRichMediaContent owner;

        internal PdfRichMediaConfigurationCollection(PdfRichMediaContent owner, PdfRichMediaAssetCollection assets)
        {
            this.owner = owner;
            PdfCosArray array = owner.CosDictionary[PdfNames.Configurations] as PdfCosArray;
            if (array == null)
            {
                return;
            }
            for (int i = 0; i < array.Length; i++)
            {
                // Entries that are not dictionaries are skipped.
                PdfCosDictionary configuration = array[i] as PdfCosDictionary;
                if (configuration != null)
                {
                    // Calls the base insert directly so that loading does not write each entry
                    // back into the array it came from, which would duplicate it.
                    base.InsertItem(Count, new PdfRichMediaConfiguration(configuration, assets));
                }
            }
        }

        protected override void InsertItem(int index, PdfRichMediaConfiguration item)
        {
            base.InsertItem(index, item);
            // The managed list is updated first, then the same index in the array.
            Array().Insert(index, item.CosDictionary);
        }

        protected override void SetItem(int index, PdfRichMediaConfiguration item)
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
            // Removes the whole /Configurations entry instead of leaving an empty array.
            owner.CosDictionary[PdfNames.Configurations] = null;
        }

        private PdfCosArray Array()
        {
            PdfCosArray array = owner.CosDictionary[PdfNames.Configurations] as PdfCosArray;
            if (array == null)
            {
                array = new PdfCosArray();
                owner.CosDictionary[PdfNames.Configurations] = array;
            }
            return array;
        }
    }
}
