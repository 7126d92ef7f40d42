/*
 * Keeps a list of PdfAction objects in step with a COS array of action dictionaries. When
 * PdfAction builds the collection, that array is the owning action's /Next array. Each insert,
 * replace, remove and clear on the list is mirrored on the array through the overridden Collection
 * hooks, which match entries by their CosAction dictionary.
 */
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Actions
{
    /// <summary>
    /// Represents PDF action collection.
    /// </summary>
    public class PdfActionCollection :
        Collection<PdfAction>
    {
        /// <summary>
        /// Creates new instance of <see cref="PdfActionCollection"/> class.
        /// </summary>
        public PdfActionCollection()
        {
            cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Creates new instance of <see cref="PdfActionCollection"/> class.
        /// </summary>
        /// <param name="cosArray">COS array whose action dictionaries are copied to the new collection.</param>
        internal PdfActionCollection(PdfCosArray cosArray)
        {
            this.cosArray = cosArray;
            // Non-dictionary elements are skipped, so list positions can fall behind array
            // positions. For example, the array [1, dictA] gives the list [actionA] at index 0,
            // while dictA sits at array index 1.
            for(int i = 0; i < cosArray.Length; i++)
            {
                PdfCosDictionary cosDict = cosArray[i] as PdfCosDictionary;
                if (cosDict != null)
                {
                    PdfAction action = PdfAction.CreateAction(cosDict);
                    // This goes straight to the base insert, bypassing the array sync in
                    // InsertItem, because the dictionary is already in the array. A null result
                    // from CreateAction is kept as an item.
                    base.InsertItem(Count, action);
                }
            }
        }

        /// <summary>
        /// Gets the COS array that holds the actions.
        /// </summary>
        internal PdfCosArray CosArray
        {
            get
            {
                return cosArray;
            }
        }

        protected override void InsertItem(int index, PdfAction newAction)
        {
            base.InsertItem(index, newAction);
            // A dictionary already present in the array is not inserted a second time.
            if (cosArray.IndexOf(newAction.CosAction) == -1)
            {
                cosArray.Insert(index, newAction.CosAction);
            }
        }

        protected override void SetItem(int index, PdfAction action)
        {
            PdfAction oldAction = base[index];
            base.SetItem(index, action);
            // The replacement takes the old dictionary's array position rather than the list
            // index, since the two can differ.
            int cosIndex = oldAction != null ? cosArray.IndexOf(oldAction.CosAction) : -1;
            if (cosIndex != -1)
            {
                cosArray.Remove(oldAction.CosAction);
                cosArray.Insert(cosIndex, action.CosAction);
            }
            else if (cosArray.IndexOf(action.CosAction) == -1)
            {
                cosArray.Insert(index, action.CosAction);
            }
        }

        protected override void RemoveItem(int index)
        {
            PdfAction removedAction = base[index];
            base.RemoveItem(index);
            if (removedAction != null)
            {
                // Removal works by dictionary, so the array entry goes wherever it sits.
                cosArray.Remove(removedAction.CosAction);
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }

        private readonly PdfCosArray cosArray;

    }
}
