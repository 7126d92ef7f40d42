/*
 * Presents the document's embedded files as a list of attachments and mirrors each edit into a
 * flat array of name/file-specification pairs. When the catalog has an /AF array, edits are
 * mirrored into it as well. The constructor flattens the /Names /EmbeddedFiles name tree
 * depth-first into that array and builds one attachment per pair. The insert, set, remove and
 * clear overrides keep item i at array positions 2i and 2i+1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf
{
	public class PdfDocumentFileAttachmentCollection : System.Collections.ObjectModel.Collection<PdfDocumentFileAttachment>
	{
		/// <summary>
		/// The catalog's /AF array, or null when the catalog has none; /AF updates are skipped
		/// while it is null, and this class never creates it.
		/// </summary>
		private PdfCosArray m_catalog;
		private PdfCosArray m_namedFiles;

		internal PdfDocumentFileAttachmentCollection(PdfCosDictionary catalog)
		{
			PdfCosDictionary names = catalog[PdfNames.Names] as PdfCosDictionary;

			if (names != null)
			{
				PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;

				if (embeddedFiles != null)
				{					
					// The tree is copied into a new flat array, so edits reach m_namedFiles and not
					// the original Kids/Names nodes.
					m_namedFiles = FlattenNameTree(embeddedFiles);					
				}
			}

			// Without a name tree, the collection starts empty on a fresh array that later edits
			// fill.
			if (m_namedFiles == null)
			{
				m_namedFiles = new PdfCosArray();
			}
		    
		    m_catalog = catalog["/AF"] as PdfCosArray;

            for (int i = 0; i < this.m_namedFiles.Length; i += 2)
            {
                PdfCosDictionary dictionary = m_namedFiles[i + 1] as PdfCosDictionary;
                PdfDocumentFileAttachment attachment = new PdfDocumentFileAttachment(dictionary);
                // The item and the array share this string object, so changing NameString.Value
                // renames the array key as well.
                attachment.NameString = m_namedFiles[i] as PdfCosString;
                // Goes to the base class on purpose, so loading neither renames items nor inserts
                // them into m_namedFiles a second time.
                base.InsertItem(i / 2, attachment);
            }
		}

        internal PdfCosArray CosContainer
	    {
	        get
	        {
	            return m_namedFiles;
	        }
	    }

		private PdfCosArray FlattenNameTree(PdfCosDictionary catalog)
		{
			PdfCosArray results = new PdfCosArray();

			CollectNameTreeEntries(results, catalog);

			return results;
		}

		private void CollectNameTreeEntries(PdfCosArray results, PdfCosDictionary root)
		{
			// A node that visited already holds is skipped, so a Kids entry pointing back up the
			// tree is not walked again.
			HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
			Stack<PdfCosDictionary> pending = new Stack<PdfCosDictionary>();
			pending.Push(root);

			while (pending.Count > 0)
			{
				PdfCosDictionary node = pending.Pop();

				if (node == null || !visited.Add(node))
				{
					continue;
				}

				PdfCosArray names = node[PdfNames.Names] as PdfCosArray;

				if (names != null)
				{
					// The condition i + 1 < Length ignores a trailing key without a value, and
					// pairs whose value is not a dictionary are dropped.
					for (int i = 0; i + 1 < names.Length; i += 2)
					{
						PdfCosString key = names[i] as PdfCosString;
						PdfCosDictionary value = names[i + 1] as PdfCosDictionary;

						if (value != null)
						{
							results.Add(key);
							results.Add(value);
						}
					}
				}

				PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

				if (kids != null)
				{
					// Kids are pushed last to first so the first kid is popped first, keeping
					// names in tree order: for Kids [A, B], A's names precede B's.
					for (int i = kids.Length - 1; i >= 0; i--)
					{
						PdfCosDictionary childCatalog = kids[i] as PdfCosDictionary;

						if (childCatalog != null)
						{
							pending.Push(childCatalog);
						}
					}
				}
			}
		}

		protected override void InsertItem(int index, PdfDocumentFileAttachment newItem)
		{
			// An item already in the list is ignored, so adding it twice leaves one entry and one
			// array pair.
			if (base.IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);

				if ((newItem.NameString.Value == null) || (newItem.NameString.Value.Length ==0))
				{
					// The generated name is the current tick count followed by the new Count; the
					// first item added to an empty list gets its ticks plus "1".
					newItem.NameString.Value = (DateTime.Now).Ticks.ToString() + base.Count.ToString();
				}
												
				// The pair goes to 2*index: inserting at index 1 fills positions 2 and 3 and
				// shifts later pairs by two.
				m_namedFiles.Insert(index * 2, newItem.NameString);
				m_namedFiles.Insert((index * 2) + 1, newItem.FileSpec.CosContainer);

                // add to AF array 
                if (m_catalog != null)
                {
                    // /AF receives the file specification only if it is not already listed.
                    if (m_catalog.IndexOf(newItem.FileSpec.CosContainer) == -1)
                    {
                        m_catalog.Add(newItem.FileSpec.CosContainer);
                    }
                }
			}
		}

		protected override void SetItem(int index, PdfDocumentFileAttachment newItem)
		{
			base.SetItem(index, newItem);

			// The pair is replaced in place; the outgoing item's file specification stays in /AF.
			m_namedFiles[(index * 2)] = newItem.NameString;
			m_namedFiles[(index * 2) + 1] = newItem.FileSpec.CosContainer;

            // add to AF array 
            if (m_catalog != null)
            {
                if (m_catalog.IndexOf(newItem.FileSpec.CosContainer) == -1)
                {
                    m_catalog.Add(newItem.FileSpec.CosContainer);
                }
            }
		}

		protected override void RemoveItem(int index)
		{
            // The item is read before removal because its file specification is needed afterwards
            // for /AF.
            PdfDocumentFileAttachment item = this[index];

			base.RemoveItem(index);

			// The value at 2*index+1 is removed first, so the key at 2*index has not shifted; for
			// index 1, position 3 goes first and then position 2.
			m_namedFiles.RemoveAt((index * 2) + 1);
			m_namedFiles.RemoveAt(index * 2);

            // remove from AF array 
            if (m_catalog != null)
            {
                if (m_catalog.IndexOf(item.FileSpec.CosContainer) != -1)
                {
                    m_catalog.Remove(item.FileSpec.CosContainer);
                }
            }
		}

		protected override void ClearItems()
		{
			m_namedFiles.Clear();
            
            // clear AF array
            if (m_catalog != null)
            {
                // Empties the whole /AF array, including entries this collection did not add.
                m_catalog.Clear();
            }

			base.ClearItems();
		}

		internal void SortByName()
		{
			bool sorted = false;
			Pcl.PdfWinAnsiEncoding encoding = Pcl.PdfWinAnsiEncoding.Instance;

			for(int i = 0; i < base.Count;i++)
			{
				// Each name is replaced by its WinAnsi encode/decode round trip, so sorting
				// compares the form that survives that encoding.
				this[i].NameString.Value = encoding.Decode(encoding.Encode(this[i].NameString.Value));
			}
            
			// This is a bubble sort through the indexer, so each swap also rewrites the matching
			// pair in m_namedFiles through SetItem.
			while (!sorted)
			{
				sorted = true;

				for (int i = 0; i < base.Count - 1; i++)
				{
					// Ordinal comparison orders by character code, so "B.pdf" sorts before
					// "a.pdf".
					if (String.CompareOrdinal(this[i].NameString.Value, this[i + 1].NameString.Value) > 0)
					{
                        PdfDocumentFileAttachment swap = this[i];
						this[i] = this[i + 1];
						this[i + 1] = swap;
						sorted = false;
					}
				}
			}
		}

		public PdfDocumentFileAttachment this[string name]
		{
			get
			{
                // Linear search that returns the first item whose name matches exactly, or null.
                PdfDocumentFileAttachment result = null;

				for (int i = 0; i < base.Count; i++)
				{
					if (this[i].NameString.Value == name)
					{
						result = this[i];
						break;
					}
				}

				return result;
			}
		}
	}
}
