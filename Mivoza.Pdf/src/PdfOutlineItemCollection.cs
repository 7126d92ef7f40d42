/*
 * Keeps a list of outline items in step with the PDF outline tree. Every insert, replace, remove
 * or clear on the list also rewrites the /Prev, /Next and /Parent links of the affected item
 * dictionaries and the /First, /Last and /Count entries of the owning dictionary. The owning
 * dictionary is the parent item's dictionary, or the catalog's /Outlines dictionary when
 * ParentItem is null, so a root collection needs Document set before any change. Each override
 * changes the base list first and then calls LinkItem, which reads the neighbours from the already
 * updated list.
 */
using System;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf
{
	/// <summary>  
	/// <para>Represents an outline items which are children for one of the outline item or document itself.</para>  
	/// </summary>
	public class PdfOutlineItemCollection : Collection<PdfOutlineItem>
	{
		private PdfOutlineItem parentItem = null;
		private PdfFixedDocument document = null;
		/// <summary>
		/// When true, InsertItem leaves the owner's /Count unchanged, so an existing count is kept
		/// while items are added.
		/// </summary>
		private bool isLoading = false;


		/// <exclude />  
		internal PdfOutlineItemCollection(PdfOutlineItem parentItem)
		{
			this.parentItem = parentItem;
			isLoading = false;
		}


		/// <exclude />  
		internal PdfOutlineItem ParentItem
		{
			get { return parentItem; }
			set { parentItem = value; }
		}


		/// <exclude />  
		internal PdfFixedDocument Document
		{
			get { return document; }
			set { document = value; }
		}


		/// <exclude />  
		internal bool IsLoading
		{
			get { return isLoading; }
			set { isLoading = value; }
		}


		/// <exclude />  
		protected override void InsertItem(int index, PdfOutlineItem newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException("outline");
			}
			base.InsertItem(index, newItem);
			// The Parent setter writes the parent's dictionary into /Parent; for a root collection
			// parentItem is null, so the step below points /Parent at the /Outlines dictionary
			// instead.
			newItem.Parent = parentItem;
			PdfCosDictionary outlinesDict = null;
			if (parentItem == null)
			{
				outlinesDict = document.PdfFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
				if (outlinesDict != null)
				{
					newItem.OutlineDictionary[PdfNames.Parent] = outlinesDict;
				}
			}
			LinkItem(index, newItem);
			PdfCosDictionary currentOutlinesDict = null;
			if (parentItem != null)
			{
				currentOutlinesDict = parentItem.OutlineDictionary;
			}
			else
			{
				currentOutlinesDict = document.PdfFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
			}
			if (!isLoading)
			{
				// The sign of /Count stays as it is, because PdfOutlineItem.Expanded reads zero or
				// more as expanded: 2 becomes 3, -2 becomes -3, and 0 becomes -1.
				int openPath = currentOutlinesDict.GetIntValue("/Count", 0);
				if (openPath > 0)
				{
					openPath++;
				}
				else
				{
					openPath--;
				}
				currentOutlinesDict[PdfNames.Count] = new PdfCosNumber(openPath);
			}
		}


		/// <exclude />  
		protected override void SetItem(int index, PdfOutlineItem newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException("outline");
			}
			// The old item is unlinked and orphaned before the swap. /Count is not touched because
			// the number of items stays the same, and LinkItem overwrites the neighbours' links
			// that pointed at the old item.
			PdfOutlineItem oldItem = base.Items[index];
			oldItem.OutlineDictionary[PdfNames.Prev] = null;
			oldItem.OutlineDictionary[PdfNames.Next] = null;
			oldItem.Parent = null;
			base.SetItem(index, newItem);
			newItem.Parent = parentItem;
			if (parentItem == null)
			{
				PdfCosDictionary outlinesDict = document.PdfFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
				if (outlinesDict != null)
				{
					newItem.OutlineDictionary[PdfNames.Parent] = outlinesDict;
				}
			}
			LinkItem(index, newItem);
		}


		/// <exclude />  
		protected override void RemoveItem(int index)
		{
			PdfOutlineItem item = base.Items[index];
			// The base list shrinks first, so base.Count below is already the new count, and index
			// == base.Count means the removed item was the last one.
			base.RemoveItem(index);
			PdfCosDictionary prevDict = item.OutlineDictionary[PdfNames.Prev] as PdfCosDictionary;
			if (prevDict != null)
			{
				prevDict[PdfNames.Next] = null;
			}
			PdfCosDictionary nextDict = item.OutlineDictionary[PdfNames.Next] as PdfCosDictionary;
			if (nextDict != null)
			{
				nextDict[PdfNames.Prev] = null;
			}
			// The neighbours are joined only when the item had one on each side: removing B from
			// A,B,C sets A.Next to C and C.Prev to A, while removing an end item leaves the new
			// end with a null link on that side.
			if (prevDict != null && nextDict != null)
			{
				prevDict[PdfNames.Next] = item.OutlineDictionary[PdfNames.Next];
				nextDict[PdfNames.Prev] = item.OutlineDictionary[PdfNames.Prev];
			}
			item.OutlineDictionary[PdfNames.Prev] = null;
			item.OutlineDictionary[PdfNames.Next] = null;
			PdfCosDictionary currentOutlinesDict = null;
			if (parentItem != null)
			{
				currentOutlinesDict = parentItem.OutlineDictionary;
			}
			else
			{
				currentOutlinesDict = document.PdfFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
			}
			if (index == 0)
			{
				currentOutlinesDict[PdfNames.First] = null;
				if (base.Count > 0)
				{
					currentOutlinesDict[PdfNames.First] = base.Items[0].OutlineDictionary;
				}
			}
			// Removing C from A,B,C leaves base.Count 2 == index, so /Last moves to B; removing
			// the only item leaves /First and /Last null.
			if (index == base.Count)
			{
				currentOutlinesDict[PdfNames.Last] = null;
				if (base.Count > 0)
				{
					currentOutlinesDict[PdfNames.Last] = base.Items[base.Count - 1].OutlineDictionary;
				}
			}
			// This mirrors InsertItem: 3 becomes 2, -3 becomes -2, and 0 becomes 1.
			int count = currentOutlinesDict.GetIntValue("/Count", 0);
			if (count > 0)
			{
				count--;
			}
			else
			{
				count++;
			}
			currentOutlinesDict[PdfNames.Count] = new PdfCosNumber(count);
			item.Parent = null;
		}


		/// <exclude />  
		protected override void ClearItems()
		{
			PdfCosDictionary currentOutlinesDict = null;
			if (parentItem != null)
			{
				currentOutlinesDict = parentItem.OutlineDictionary;
			}
			else
			{
				currentOutlinesDict = document.PdfFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
			}
			currentOutlinesDict[PdfNames.First] = null;
			currentOutlinesDict[PdfNames.Last] = null;
			currentOutlinesDict[PdfNames.Count] = new PdfCosNumber(0);
			// Each child's collection is owned by that child item, so the recursive Clear resets
			// the child dictionaries' /First, /Last and /Count without needing Document.
			foreach (PdfOutlineItem item in base.Items)
			{
				item.Items.Clear();
			}
			base.ClearItems();
		}


		/// <summary>
		/// Wires the item at index into the sibling chain once the base list already holds it. For
		/// a single item both the first and last branches run, leaving null /Prev and /Next and
		/// making it both /First and /Last. Inserting B at 1 into A,C takes the middle branch:
		/// B.Prev = A, A.Next = B, B.Next = C, C.Prev = B.
		/// </summary>
		private void LinkItem(int index, PdfOutlineItem item)
		{
			if (index == 0)
			{
				item.OutlineDictionary[PdfNames.Prev] = null;
				if (base.Count > 1)
				{
					item.OutlineDictionary[PdfNames.Next] = base.Items[1].OutlineDictionary;
					base.Items[1].OutlineDictionary[PdfNames.Prev] = item.OutlineDictionary;
					// Every neighbour whose sibling link changes has IsModified cleared.
					base.Items[1].OutlineDictionary.IsModified = false;
				}
				else
				{
					item.OutlineDictionary[PdfNames.Next] = null;
				}
				PdfCosDictionary currentOutlinesDict = null;
				if (parentItem != null)
				{
					currentOutlinesDict = parentItem.OutlineDictionary;
				}
				else
				{
					currentOutlinesDict = document.PdfFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
				}
				currentOutlinesDict[PdfNames.First] = item.OutlineDictionary;
			}
			// With more than one item, index 0 and Count - 1 differ, so only one of the two end
			// branches runs.
			if (index == base.Count - 1)
			{
				item.OutlineDictionary[PdfNames.Next] = null;
				if (base.Count > 1)
				{
					item.OutlineDictionary[PdfNames.Prev] = base.Items[index - 1].OutlineDictionary;
					base.Items[index - 1].OutlineDictionary[PdfNames.Next] = item.OutlineDictionary;
					base.Items[index - 1].OutlineDictionary.IsModified = false;
				}
				else
				{
					item.OutlineDictionary[PdfNames.Prev] = null;
				}
				PdfCosDictionary currentOutlinesDict = null;
				if (parentItem != null)
				{
					currentOutlinesDict = parentItem.OutlineDictionary;
				}
				else
				{
					currentOutlinesDict = document.PdfFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
				}
				currentOutlinesDict[PdfNames.Last] = item.OutlineDictionary;
			}
			if (index > 0 && index < base.Count - 1)
			{
				item.OutlineDictionary[PdfNames.Prev] = base.Items[index - 1].OutlineDictionary;
				base.Items[index - 1].OutlineDictionary[PdfNames.Next] = item.OutlineDictionary;
				base.Items[index - 1].OutlineDictionary.IsModified = false;
				item.OutlineDictionary[PdfNames.Next] = base.Items[index + 1].OutlineDictionary;
				base.Items[index + 1].OutlineDictionary[PdfNames.Prev] = item.OutlineDictionary;
				base.Items[index + 1].OutlineDictionary.IsModified = false;
			}
		}
	}
}
