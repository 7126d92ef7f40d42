/*
 * Exposes the catalog's embedded files as a list of portfolio items, backed by one flat array in
 * which the name of item i sits at position 2i and its file dictionary at 2i+1. The constructor
 * walks the name tree under the catalog's Names entry to fill that array, then builds one item per
 * pair. The insert, set, remove and clear overrides keep the list and the array in step.
 * SortByName reorders items through the indexer, so the array follows.
 */
using System;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Portfolios
{
    /// <summary>
    /// Represents a portfolio item collection.
    /// </summary>
    public class PdfPortfolioItemCollection : Collection<PdfPortfolioItem>
    {
        /// <summary>
        /// Never null once the constructor returns; an empty array stands in when the catalog has
        /// no embedded files.
        /// </summary>
        PdfCosArray filesArray;

        internal PdfPortfolioItemCollection(PdfCosDictionary catalog)
        {
            var names = catalog[PdfNames.Names] as PdfCosDictionary;
            if (names != null)
            {
                var embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (embeddedFiles != null)
                {
                    this.filesArray = CollectEmbeddedFiles(embeddedFiles);
                }
            }

            if (this.filesArray == null)
            {
                this.filesArray = new PdfCosArray();
            }

            // The array is filled two entries at a time, so its length is even and i steps over
            // whole pairs.
            for (int i = 0; i < this.filesArray.Length; i += 2)
            {
                var fileDictionary = this.filesArray[i + 1] as PdfCosDictionary;

                var item = new PdfPortfolioItem(fileDictionary);
                item.NameString = this.filesArray[i] as PdfCosString;
                // Calls the base method directly so that the override does not insert this pair
                // into the array a second time.
                base.InsertItem(i / 2, item);
            }
        }

        internal PdfCosArray FilesArray
        {
            get { return this.filesArray; }
        }

        PdfCosArray CollectEmbeddedFiles(PdfCosDictionary nameTreeRoot)
        {
            PdfCosArray attachments = new PdfCosArray();
            AddNameTreeEntries(attachments, nameTreeRoot);
            return attachments;
        }

        private void AddNameTreeEntries(PdfCosArray entries, PdfCosDictionary root)
        {
            // Nodes are tracked by reference so that a Kids cycle, or a node reached twice, is
            // read only once.
            var visited = new List<PdfCosDictionary>();
            var pending = new List<PdfCosDictionary>();
            pending.Add(root);

            while (pending.Count > 0)
            {
                // Popping from the end makes the walk depth-first.
                var node = pending[pending.Count - 1];
                pending.RemoveAt(pending.Count - 1);

                if (node == null || IsVisited(visited, node))
                {
                    continue;
                }

                visited.Add(node);

                var names = node[PdfNames.Names] as PdfCosArray;
                if (names != null)
                {
                    // The i + 1 bound skips a trailing unpaired name, and pairs whose value is not
                    // a dictionary are dropped.
                    for (int i = 0; i + 1 < names.Length; i += 2)
                    {
                        var nameString = names[i] as PdfCosString;
                        var wrapper = names[i + 1] as PdfCosDictionary;
                        if (wrapper != null)
                        {
                            entries.Add(nameString);
                            entries.Add(wrapper);
                        }
                    }
                }

                var kids = node[PdfNames.Kids] as PdfCosArray;
                if (kids != null)
                {
                    // Kids are pushed in reverse so that the first kid is popped first: for Kids
                    // [A, B, C] the push order is C, B, A, and A is read next, keeping the tree's
                    // order.
                    for (int i = kids.Length - 1; i >= 0; i--)
                    {
                        var kid = kids[i] as PdfCosDictionary;
                        if (kid != null)
                        {
                            pending.Add(kid);
                        }
                    }
                }
            }
        }

        private static bool IsVisited(List<PdfCosDictionary> visited, PdfCosDictionary node)
        {
            for (int i = 0; i < visited.Count; i++)
            {
                if (object.ReferenceEquals(visited[i], node))
                {
                    return true;
                }
            }

            return false;
        }

        protected override void InsertItem(int index, PdfPortfolioItem newItem)
        {
            // An item that IndexOf already finds is ignored without error.
            if (base.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);

                //file name is mandatory
                if (string.IsNullOrEmpty(newItem.NameString.Value))
                {
                    // A missing name becomes the current tick count followed by Count, which
                    // already includes this item: the third item gives ticks then "3".
                    newItem.NameString.Value = DateTime.Now.Ticks.ToString() + base.Count.ToString();
                }

                // Item index 1 occupies array slots 2 and 3.
                filesArray.Insert(index * 2, newItem.NameString);
                filesArray.Insert((index * 2) + 1, newItem.FileSpec.CosContainer);
            }
        }

        protected override void SetItem(int index, PdfPortfolioItem newItem)
        {
            base.SetItem(index, newItem);

            filesArray[index * 2] = newItem.NameString;
            filesArray[(index * 2) + 1] = newItem.FileSpec.CosContainer;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            // The file dictionary goes first. Removing 2i first would shift it down to 2i, and the
            // next call would then delete the following pair's name.
            filesArray.RemoveAt((index * 2) + 1);
            filesArray.RemoveAt(index * 2);
        }

        protected override void ClearItems()
        {
            filesArray.Clear();
            base.ClearItems();
        }

        internal void SortByName()
        {
            var comparer = Mivoza.Pdf.Pcl.PdfWinAnsiEncoding.Instance;
            for (int i = 0; i < base.Count; i++)
            {
                // Each name is passed through WinAnsi encoding and back, so the stored name keeps
                // only what that round trip preserves.
                base[i].NameString.Value = comparer.Decode(comparer.Encode(base[i].NameString.Value));
            }

            var sorted = false;
            // A bubble sort by ordinal comparison that repeats passes until one makes no swap.
            // Each swap goes through SetItem, so the array pairs move too.
            while (!sorted)
            {
                sorted = true;
                for (int i = 0; i < base.Count - 1; i++)
                {
                    if (string.CompareOrdinal(base[i].NameString.Value, base[i + 1].NameString.Value) > 0)
                    {
                        var item = base[i];
                        base[i] = base[i + 1];
                        base[i + 1] = item;
                        sorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the portfolio item with the specified name.
        /// </summary>
        public PdfPortfolioItem this[string name]
        {
            get
            {
                // Stays null when no name matches exactly; the first match wins.
                PdfPortfolioItem item = null;

                for (int i = 0; i < base.Count; i++)
                {
                    if (base[i].NameString.Value == name)
                    {
                        item = base[i];
                        break;
                    }
                }

                return item;
            }
        }
    }
}
