using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// Represents list of PdfFunction objects for use in a shading pattern dictionary, in colored tiling pattern dictionary, in
    /// extended graphics state dictionary and as well as image mask dictionary.
    /// </summary>
    public class PdfFunctionCollection : Collection<PdfFunction>
    {
        private PdfCosArray cosArray;

        internal PdfFunctionCollection(PdfCosArray cosArray)
        {
            this.cosArray = cosArray;

            // Entries that are neither a dictionary nor a reference to one are skipped, so list
            // indices can fall behind the array indices.
            for (int i = 0; i < cosArray.Length; i++)
            {
                PdfCosDictionaryContainer item = cosArray[i] as PdfCosDictionaryContainer;

                if (item == null)
                {
                    PdfCosDictionary dictionary = cosArray.GetElement(i) as PdfCosDictionary;

                    if (dictionary != null)
                    {
                        item = dictionary.ToIndirectObject();
                    }
                }

                if (item != null)
                {
                    PdfFunction function = PdfFunction.CreateFromCosFunction(item);
                    // Calls the base method so loading does not write the entries back into the
                    // array; a null function is still added.
                    base.InsertItem(Count, function);
                }
            }
        }

        /// <summary>
        /// Inserts an item to the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The item.</param>
        protected override void InsertItem(int index, PdfFunction newItem)
        {
            base.InsertItem(index, newItem);

            // A dictionary already in the array is not added twice, so a shared dictionary can
            // appear only once.
            if (cosArray.IndexOf(newItem.CosDictionary) == -1)
            {
                cosArray.Insert(index, newItem.CosDictionary);
            }
        }

        /// <summary>
        /// Sets the item.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The item.</param>
        protected override void SetItem(int index, PdfFunction newItem)
        {
            base.SetItem(index, newItem);

            // Replaces the array entry at the same index, which assumes the list and array indices
            // line up.
            cosArray[index] = newItem.CosDictionary;
        }

        /// <summary>
        /// Removes item at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void RemoveItem(int index)
        {
            PdfFunction removedItem = base[index];

            base.RemoveItem(index);

            // Removes by identity rather than index, so the first matching dictionary in the array
            // is the one removed.
            cosArray.Remove(removedItem.CosDictionary);
        }

        /// <summary>
        /// Clears the items.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            // Clearing the list also empties the array in the document, including any entries that
            // were skipped on load.
            cosArray.Clear();
        }
    }
}
