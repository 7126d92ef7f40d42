using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Spatial
{
    /// <summary>
    /// Represents a collection of viewports.
    /// </summary>
    public class PdfViewportCollection : Collection<PdfViewport>
    {
        PdfCosArray viewportArray;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfViewportCollection() : base()
        {
            viewportArray = new PdfCosArray();
        }

        internal PdfViewportCollection(PdfCosArray viewportArray)
        {
            this.viewportArray = viewportArray;
            // Non-dictionary entries are skipped but indexes still advance, so after such an entry
            // collection positions and array positions no longer match.
            for (int i = 0; i < viewportArray.Length; i++)
            {
                PdfCosDictionary viewportCosDict = viewportArray[i] as PdfCosDictionary;
                if (viewportCosDict != null)
                {
                    PdfViewport viewport = new PdfViewport(viewportCosDict);
                    // The base insert is called directly because the dictionaries are already in
                    // the array; the override would only check for them and add nothing.
                    base.InsertItem(Count, viewport);
                }
            }
        }

        internal PdfCosArray CosArray
        {
            get
            {
                return viewportArray;
            }
        }

        /// <summary>
        /// Inserts the element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index to insert the item at.</param>
        /// <param name="newViewport">The item to insert.</param>
        protected override void InsertItem(int index, PdfViewport newViewport)
        {
            base.InsertItem(index, newViewport);

            // add the cos dictionary only if it is not already in the array
            if (viewportArray.IndexOf(newViewport.CosDictionary) == -1)
            {
                viewportArray.Insert(index, newViewport.CosDictionary);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="viewport">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfViewport viewport)
        {
            // The new dictionary takes the old viewport's place in the cos array.
            int cosIndex = viewportArray.IndexOf(base[index].CosDictionary);
            base.SetItem(index, viewport);
            if (cosIndex != -1)
            {
                viewportArray[cosIndex] = viewport.CosDictionary;
            }
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The viewport is read before removal so its dictionary can then be removed from the
            // array by reference.
            PdfViewport viewport = this[index];
            base.RemoveItem(index);
            viewportArray.Remove(viewport.CosDictionary);
        }

        /// <summary>
        /// Removes all element from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            viewportArray.Clear();
        }
    }
}
