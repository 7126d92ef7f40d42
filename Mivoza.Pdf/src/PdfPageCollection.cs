using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics.OptionalContent;

namespace Mivoza.Pdf
{
	/// <summary>
	/// Page list that mirrors the document's page tree: inserts, replacements and removals here are
	/// written through to the Kids arrays, Parent links and Count entries.
	/// </summary>
	public class PdfPageCollection : Collection<PdfPage>
	{
        
		private PdfFixedDocument document;
		private PdfCosDictionaryContainer pagesDictionary;

        /// <summary>
        ///     Initializes a new instance of PdfPageCollection.
        /// </summary>
		internal PdfPageCollection(PdfFixedDocument document, bool createBackground, bool createAnnotationCollection, bool createFieldCollection)
		{
			this.document = document;
			PdfCosDictionaryContainer pages = document.PdfFile.Catalog[PdfNames.Pages] as PdfCosDictionaryContainer;
			this.pagesDictionary = pages;
			// Starting count comes from the root Pages dictionary's /Count, defaulting to 0 when
			// the entry is absent.
			int pagesCounter = pages.GetIntValue("/Count", 0);

			PdfCosArray kids = pages[PdfNames.Kids] as PdfCosArray;
			// A document with no Kids array gets an empty one and a zero Count, so later inserts
			// always find an array.
			if(kids == null)
			{
				kids = new PdfCosArray();
				pages[PdfNames.Kids] = kids; //new empty document
				pages[PdfNames.Count] = new PdfCosNumber(0);
			}

            // When the flattened page list is present, its length replaces the root /Count, so
            // nested trees load every leaf page.
            if (document.PdfFile.Parser != null)
            {
                pagesCounter = document.PdfFile.Parser.Pages.Count;
            }
            
			for(int curKidIndex = 0; curKidIndex < pagesCounter; curKidIndex++)
			{
				// Pages are read from the flattened list, so a non-zero /Count with no such list
				// fails here.
				PdfPage page = new PdfPage(document.PdfFile.Parser.Pages[curKidIndex] as PdfCosDictionaryContainer, createBackground, createAnnotationCollection, createFieldCollection);
				page.Document = document;
				page.ContentStreamContainer.IsModified = false;
				// Calls the base insert directly so loading does not write the pages back into the
				// tree a second time.
				base.InsertItem(curKidIndex, page);
			}
		}

		/// <summary>
		///		Inserts an element into the PdfPageCollection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which newItem should be inserted.</param>
		/// <param name="newItem">The page to insert.</param>
		protected override void InsertItem(int index, PdfPage newItem)
		{

            PdfCosArray kids = pagesDictionary[PdfNames.Kids] as PdfCosArray;
            // A page whose container is already in the root Kids array is ignored, so the same
            // page cannot be added twice at the root level.
            if (kids.IndexOf(newItem.ContentStreamContainer) == -1) //check for duplicates.
            {
                
                base.InsertItem(index, newItem);


			
                // With an empty root Kids array there is no neighbour to copy a parent from, so
                // the page goes straight under the root.
                if(kids.Length == 0)
                {
                    kids.Insert(index, newItem.ContentStreamContainer);
                    newItem.ContentStreamContainer[PdfNames.Parent] = pagesDictionary;
                    pagesDictionary[PdfNames.Count] = new PdfCosNumber(kids.Length);
                }
                else
                {
                    // Otherwise the page is placed next to a neighbouring page inside that
                    // neighbour's parent node, which keeps nested trees intact.
                    AttachPage(index, newItem.CosDictionary);
                }
           
                newItem.Document = document;

                // A field whose name already exists in the document's form is replaced on the page
                // by the existing field, so both pages share one field.
                for(int i = 0; i < newItem.Fields.Count; i++)
                {
                    PdfField field = document.Form.Fields[newItem.Fields[i].Name];
                    document.Form.Fields.SubscribeField(newItem.Fields[i]);
                    if(field != null)
                    {
                        newItem.Fields.RemoveWithoutSync(newItem.Fields[i]);
                        newItem.Fields.InsertWithoutSync(i, field);
                    }
                }

                if(newItem.OptionalContentGroups.Count > 0)
                {
                    if(document.OptionalContentProperties == null)
                    {
                        document.OptionalContentProperties = new PdfOptionalContentProperties();
                    }
                    for(int i = 0; i < newItem.OptionalContentGroups.Count; i++)
                    {
                        // Layers are matched on their underlying object; a known layer is reused,
                        // and an unknown one is registered with the document.
                        PdfOptionalContentGroup group = document.OptionalContentProperties.OptionalContentGroups.GetOptionalContentGroupForCosObject(newItem.OptionalContentGroups[i].CosObject);
                        if(group == null)
                        {
                            document.OptionalContentProperties.OptionalContentGroups.Add(newItem.OptionalContentGroups[i]);
                        }
                        else
                        {
                            // Modifiable is held true only while the slot is replaced, then
                            // reset.
                            newItem.OptionalContentGroups.Modifiable = true;
                            newItem.OptionalContentGroups[i] = group;
                            newItem.OptionalContentGroups.Modifiable = false;
                        }
                    }
                }
            }


		}

		/// <summary>
		///		Sets the element at the specified index of the PdfPageCollection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to set.</param>
		/// <param name="newItem">The page to set.</param>
		protected override void SetItem(int index, PdfPage newItem)
		{
			// The old page's slot in its own parent's Kids array is overwritten; the page count
			// does not change, so no Count entry is touched.
			PdfPage oldPage = this[index];
			PdfCosDictionary parent = FindParent(pagesDictionary, oldPage.CosDictionary, new HashSet<PdfCosDictionary>());
			base.SetItem(index, newItem);
			PdfCosArray kids = parent[PdfNames.Kids] as PdfCosArray;
			kids[kids.IndexOf(oldPage.CosDictionary)] = newItem.ContentStreamContainer;
			newItem.ContentStreamContainer[PdfNames.Parent] = parent;
			newItem.Document = document;
		}

		/// <summary>
		/// Returns the node under node whose Kids array holds the page; a loaded page has no
		/// /Parent, so the tree is searched from the root.
		/// </summary>
		private static PdfCosDictionary FindParent(PdfCosDictionary node, PdfCosDictionary pageDictionary, HashSet<PdfCosDictionary> visited)
		{
			PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
			if(kids == null || !visited.Add(node))
			{
				return null;
			}
			if(kids.IndexOf(pageDictionary) >= 0)
			{
				return node;
			}
			for(int i = 0; i < kids.Length; i++)
			{
				PdfCosDictionary kid = kids[i] as PdfCosDictionary;
				PdfCosDictionary parent = kid != null ? FindParent(kid, pageDictionary, visited) : null;
				if(parent != null)
				{
					return parent;
				}
			}
			return null;
		}

		/// <summary>
		///		Removes the element at the specified index of the PdfPageCollection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// Fields are cleared and the document link is dropped before the base removal, while
			// the page is still reachable by index.
			this[index].Fields.Clear(); //invalidates the page annotations
			this[index].Document = null;
			PdfPage removedPage = this[index];
			base.RemoveItem(index);
			DetachPage(removedPage);
			// Outline entries that point at the removed page are left with no page, not deleted.
			RemoveOutlineLinks(document.Outline, removedPage);
		}


		/// <summary>
		///		Removes all elements from the PdfPageCollection.
		/// </summary>
		protected override void ClearItems()
		{
			// Empties only the root Kids array and sets the root Count to 0; intermediate nodes
			// are not visited.
			base.ClearItems();
			PdfCosArray kids = pagesDictionary[PdfNames.Kids] as PdfCosArray;
			kids.Clear();
			pagesDictionary[PdfNames.Count] = new PdfCosNumber(0);
		}

		/// <summary>
		///		Returns the index of the page whose container is the given dictionary.
		/// </summary>
		/// <param name="pageDictionary">The PdfCosDictionary that contains the page to locate.</param>
		/// <returns>Returns the index of the page, or -1 if it is not found.</returns>
		internal int IndexOfPageDictionary(PdfCosDictionary pageDictionary)
		{
			for(int i = 0; i < base.Count; i ++)
			{
				if(this[i].ContentStreamContainer == pageDictionary)
				{
					return i;
				}
			}
			return -1;
		}


		/// <summary>
		///		Adds a new page to the end of PdfPageCollection.
		/// </summary>
		/// <returns>Returns the newly added page.</returns>
		public PdfPage Add()
		{
			PdfPage page = new PdfPage();
			base.Add(page);
			return page;

		}


		/// <summary>
		/// The neighbour is the previous page, or the next one when inserting at index 0; the new
		/// page goes after or before it, and every ancestor's Count is raised by one.
		/// </summary>
		private void AttachPage(int index, PdfCosDictionary pageDictionary)
		{
			PdfPage page = null;
			int tempAmount = 1;

			if(index > 0)
			{
				page = this[index - 1];
				tempAmount = 1;
			}
			else
			{
				page = this[index + 1];
				tempAmount = -1;
			}
			PdfCosDictionary pageContainer = page.CosDictionary[PdfNames.Parent] as PdfCosDictionary;

			if(pageContainer != null)
			{
				PdfCosArray kids = pageContainer[PdfNames.Kids] as PdfCosArray;
				if(kids != null)
				{
					int kidIndex = kids.IndexOf(page.CosDictionary);
					// Inserting before the first kid uses position 0, since kidIndex - 1 would be
					// -1.
					if(kidIndex == 0 && tempAmount == -1)
					{ //do not subtract one if page is the first item in the array
						tempAmount = 0;
					}
					kids.Insert(kidIndex + tempAmount, pageDictionary);
					pageDictionary[PdfNames.Parent] = pageContainer;
				}

				while(pageContainer != null)
				{
					PdfCosNumber value = pageContainer[PdfNames.Count] as PdfCosNumber;
					if(value != null)
					{
						pageContainer[PdfNames.Count] = new PdfCosNumber(value.Value + 1);
					}

					pageContainer = pageContainer[PdfNames.Parent] as PdfCosDictionary;
				}
			}
		}

		///<summary>
		///	Removes the page from the page tree and updates the counts up the hierarchy.
		///</summary>
		private void DetachPage(PdfPage page) 
		{
			PdfCosDictionary removeNode = null;

			PdfCosDictionary node = page.CosDictionary;
			PdfCosDictionary ancestor = node[PdfNames.Parent] as PdfCosDictionary;

			while(ancestor != null)
			{
				removeNode = null;
				PdfCosNumber pageCounter = ancestor[PdfNames.Count] as PdfCosNumber;
				if(pageCounter != null)
				{
					// Each ancestor's Count drops by one; a node that reaches 0 is itself removed
					// from its parent on the next step up.
					double count = pageCounter.Value - 1;
					ancestor[PdfNames.Count] = new PdfCosNumber(count);

					removeNode = count == 0 ? ancestor : null;

				}

				PdfCosArray kids = ancestor[PdfNames.Kids] as PdfCosArray;

				if(kids != null && node != null)
				{
					kids.Remove(node);
					node[PdfNames.Parent] = null;
				}

				node = removeNode;

				ancestor = ancestor[PdfNames.Parent] as PdfCosDictionary;
			}
		}

		///<summary>
		/// Deletes links in the outline items that reference page.
		///</summary>
		private void RemoveOutlineLinks(PdfOutlineItemCollection outlines, PdfPage page)
		{
			for(int i = 0; i < outlines.Count; i++)
			{
				PdfPageDirectDestination pageDestination = null;
				PdfGoToAction goToAction = outlines[i].Action as PdfGoToAction;
				if(goToAction != null)
				{
					pageDestination = goToAction.Destination as PdfPageDirectDestination;
				}
				else
				{
					pageDestination = outlines[i].Destination as PdfPageDirectDestination;
				}

				if(pageDestination != null && pageDestination.Page == page)
				{
					pageDestination.Page = null;
				}
			}
		}
	}
}
