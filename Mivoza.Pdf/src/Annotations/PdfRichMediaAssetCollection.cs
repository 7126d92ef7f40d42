/*
 * Keeps a list of rich media assets in step with a Names array of alternating entries, where slot
 * 2k holds an asset's name as a string and slot 2k+1 holds its dictionary. The parsing constructor
 * fills the list straight from an existing array. The overridden insert, set, remove and clear
 * methods edit the array and the list together, so both stay paired only while changes go through
 * this collection. The array is looked up under Names on every call, so the backing dictionary
 * must keep an array there.
 */
using System;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    public class PdfRichMediaAssetCollection : Collection<PdfRichMediaAsset>
    {
        #region Private

        private PdfCosDictionary dictionary;

        #endregion

        #region PdfRichMediaAssetCollection()

        internal PdfRichMediaAssetCollection()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Names] = new PdfCosArray();
        }

        internal PdfRichMediaAssetCollection(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            var names = dictionary[PdfNames.Names] as PdfCosArray;
            if (names == null)
            {
                names = new PdfCosArray();
                dictionary[PdfNames.Names] = names;
            }

            var index = 0;

            // Integer division ignores a trailing unpaired entry: a Length of 5 gives pairs 0 and
            // 1 from slots 0 to 3. A pair whose key isn't a string or whose value isn't a
            // dictionary stays in the array but is left out of the list.
            for (var pair = 0; pair < names.Length / 2; pair++)
            {
                var assetName = names[2 * pair] as PdfCosString;

                if (assetName == null)
                    continue;

                var assetDictionary = names[2 * pair + 1] as PdfCosDictionary;

                if (assetDictionary == null)
                    continue;

                var asset = new PdfRichMediaAsset(assetName.Value, assetDictionary);
                // base.InsertItem adds to the list only, because the names array already holds
                // this pair.
                base.InsertItem(index++, asset);
            }
        }

        #endregion

        internal PdfCosDictionary CosDictionary { get { return dictionary; } }

        #region InsertItem()

        protected override void InsertItem(int index, PdfRichMediaAsset newItem)
        {
            var names = dictionary[PdfNames.Names] as PdfCosArray;
            var assetLookupIndex = names.IndexOf(newItem.FileSpecification.CosContainer);
            
            // If the asset's file specification dictionary is already in the array, nothing is
            // inserted and the list is not changed either.
            if (assetLookupIndex == -1)
            {
                // Collection index 1 maps to array slots 2 and 3, so the name goes in before the
                // dictionary.
                names.Insert(2 * index, new PdfCosString(newItem.AssetName));
                names.Insert(2 * index + 1, newItem.FileSpecification.CosContainer);
                base.InsertItem(index, newItem);
            }
        }

        #endregion

        #region SetItem()

        protected override void SetItem(int index, PdfRichMediaAsset newItem)
        {
            var names = dictionary[PdfNames.Names] as PdfCosArray;
            var assetLookupIndex = names.IndexOf(newItem.FileSpecification.CosContainer);
            
            // When the new item's dictionary is already present, including when it is the one
            // being replaced, neither the array nor the list changes.
            if (assetLookupIndex == -1)
            {
                names[2*index] = new PdfCosString(newItem.AssetName);
                names[2*index + 1] = newItem.FileSpecification.CosContainer;
                base.SetItem(index, newItem);
            }
        }
        #endregion

        #region RemoveItem()

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            var names = dictionary[PdfNames.Names] as PdfCosArray;
            // The dictionary at 2*index+1 goes first. Removing the name first would shift the
            // dictionary down into slot 2*index, and the second call would then drop the next
            // pair's name. For index 1, slots 3 and then 2 are removed.
            names.RemoveAt(2*index + 1);
            names.RemoveAt(2*index);
        }

        #endregion

        #region ClearItems()

        protected override void ClearItems()
        {
            var names = dictionary[PdfNames.Names] as PdfCosArray;
            names.Clear();
            base.ClearItems();
        }

        #endregion
    }
}
