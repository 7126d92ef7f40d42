/*
 * Keeps an ordered list of subfolders in step with the PDF linked list that stores them: the
 * parent's /Child points to the first folder dictionary, and each folder's /Next points to the one
 * after it. The constructor reads that chain once. After that, every insert, replace, remove and
 * clear edits both the list and the links, and sets or clears the affected folders' Parent.
 * LinkFolder, FindPreviousSibling and LeadsTo are helpers for those link edits and for guarding
 * the load against loops.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Portfolios
{
    public class PdfPortfolioFolderCollection : Collection<PdfPortfolioFolder>
    {
        #region Fields.

        private PdfPortfolioFolder parent;
        private PdfPortfolio portfolio;

        #endregion Fields.

        #region Constructors.

        internal PdfPortfolioFolderCollection(PdfPortfolioFolder parent)
        {
            this.parent = parent;
            // Each new PdfPortfolioFolder builds its own collection, so this loop loads the whole
            // subtree recursively. The visited set stops the loop at a sibling already seen.
            // LeadsTo stops it when a child can reach the parent's dictionary through /Child or
            // /Next, which would otherwise recurse without end.
            int index = 0;
            PdfCosDictionary child = parent.CosDictionary[PdfNames.Child] as PdfCosDictionary;
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            while (child != null && visited.Add(child) && !LeadsTo(child, parent.CosDictionary))
            {
                PdfPortfolioFolder folder = new PdfPortfolioFolder(child);
                // Calls the base method to bypass the override, so loading leaves the existing
                // /Child and /Next entries untouched.
                base.InsertItem(index, folder);
                index++;
                child = child[PdfNames.Next] as PdfCosDictionary;
            }
        }

        #endregion Constructors.

        #region Public Properties.

        public PdfPortfolioFolder Parent
        {
            get
            {
                return parent;
            }
        }

        #endregion Public Properties.

        #region Internal Properties.

        internal PdfPortfolio Portfolio
        {
            get
            {
                return portfolio;
            }
            set
            {
                portfolio = value;
            }
        }

        #endregion Internal Properties.

        #region Protected Methods.

        protected override void InsertItem(int index, PdfPortfolioFolder newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("folder");
            }
            // The base insert runs first so that LinkFolder finds the new item at index and its
            // neighbours at index - 1 and index + 1.
            base.InsertItem(index, newItem);
            newItem.Parent = parent;
            LinkFolder(index, newItem);
        }

        protected override void SetItem(int index, PdfPortfolioFolder newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException("folder");
            }
            // The old folder is unlinked through the dictionary chain before the list changes: its
            // predecessor's /Next and its own /Next are cleared. LinkFolder then joins the new
            // folder to its neighbours.
            PdfPortfolioFolder oldItem = base.Items[index];
            PdfCosDictionary previous = FindPreviousSibling(oldItem.CosDictionary);
            if (previous != null)
            {
                previous[PdfNames.Next] = null;
            }
            oldItem.CosDictionary[PdfNames.Next] = null;
            oldItem.Parent = null;
            base.SetItem(index, newItem);
            newItem.Parent = parent;
            LinkFolder(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            PdfPortfolioFolder oldItem = base.Items[index];
            base.RemoveItem(index);
            // This still works after the base removal, because the walk follows /Child and /Next
            // rather than the list. For example, in [A, B, C], removing B leaves A's /Next
            // pointing to C, and removing A moves the parent's /Child to B.
            PdfCosDictionary previous = FindPreviousSibling(oldItem.CosDictionary);
            if (previous != null)
            {
                previous[PdfNames.Next] = null;
            }
            PdfCosDictionary next = oldItem.CosDictionary[PdfNames.Next] as PdfCosDictionary;
            if (previous != null && next != null)
            {
                previous[PdfNames.Next] = next;
            }
            oldItem.CosDictionary[PdfNames.Next] = null;
            // Only the first position is referenced from the parent, so only this case rewrites
            // /Child, and it clears /Child when the list becomes empty.
            if (index == 0)
            {
                parent.CosDictionary[PdfNames.Child] = null;
                if (base.Count > 0)
                {
                    parent.CosDictionary[PdfNames.Child] = base.Items[0].CosDictionary;
                }
            }
            oldItem.Parent = null;
        }

        protected override void ClearItems()
        {
            // Descendants are cleared recursively, so every /Child link in the subtree is set to
            // null before the list empties.
            parent.CosDictionary[PdfNames.Child] = null;
            foreach (PdfPortfolioFolder folder in base.Items)
            {
                folder.Folders.Clear();
            }
            base.ClearItems();
        }

        #endregion Protected Methods.

        #region Private Methods.

        /// <summary>
        /// Expects the folder to be in the list at index already. For example, inserting X at 1
        /// into [A, B] gives [A, X, B], the middle case applies, A's /Next becomes X and X's /Next
        /// becomes B.
        /// </summary>
        private void LinkFolder(int index, PdfPortfolioFolder folder)
        {
            if (index == 0)
            {
                if (base.Count > 1)
                {
                    folder.CosDictionary[PdfNames.Next] = base.Items[1].CosDictionary;
                }
                parent.CosDictionary[PdfNames.Child] = folder.CosDictionary;
            }
            else if (index == base.Count - 1)
            {
                folder.CosDictionary[PdfNames.Next] = null;
                if (base.Count > 1)
                {
                    PdfCosDictionary previous = base.Items[index - 1].CosDictionary;
                    previous[PdfNames.Next] = folder.CosDictionary;
                }
            }
            else
            {
                PdfCosDictionary previous = base.Items[index - 1].CosDictionary;
                PdfCosDictionary next = base.Items[index + 1].CosDictionary;
                previous[PdfNames.Next] = folder.CosDictionary;
                folder.CosDictionary[PdfNames.Next] = next;
            }
        }

        /// <summary>
        /// Iterative depth-first walk over /Child and /Next links. The seen set and the null check
        /// keep it finite on cyclic or broken chains.
        /// </summary>
        private static bool LeadsTo(PdfCosDictionary start, PdfCosDictionary target)
        {
            HashSet<PdfCosDictionary> seen = new HashSet<PdfCosDictionary>();
            Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
            pending.Push(start);
            while (pending.Count > 0)
            {
                PdfCosDictionary current = pending.Pop();
                if (current == null || !seen.Add(current))
                {
                    continue;
                }
                if (current == target)
                {
                    return true;
                }
                pending.Push(current[PdfNames.Child] as PdfCosDictionary);
                pending.Push(current[PdfNames.Next] as PdfCosDictionary);
            }
            return false;
        }

        /// <summary>
        /// Returns null when the folder comes first. If the dictionary is not in the chain, the
        /// walk reaches the end and the last sibling is returned.
        /// </summary>
        private PdfCosDictionary FindPreviousSibling(PdfCosDictionary folderDictionary)
        {
            PdfCosDictionary previous = null;
            PdfCosDictionary current = parent.CosDictionary[PdfNames.Child] as PdfCosDictionary;
            while (current != null && current != folderDictionary)
            {
                previous = current;
                current = current[PdfNames.Next] as PdfCosDictionary;
            }
            return previous;
        }

        #endregion Private Methods.
    }
}
