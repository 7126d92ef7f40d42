using System;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf
{
	/// <summary>
	/// Represents collection of PageLabelingRange objects.
	/// </summary>
	public class PdfPageLabelingRangeCollection : Collection<PdfPageLabelingRange>
	{
		/// <summary>
		/// Document dictionary that owns the PageLabels entry; every change to the collection is
		/// written back through it so the list and the stored Nums array stay in step.
		/// </summary>
		PdfCosDictionary catalog;

		internal PdfPageLabelingRangeCollection(PdfCosDictionary catalog)
		{
			this.catalog = catalog;

			// A missing or non-dictionary PageLabels entry leaves the collection empty; nothing is
			// created until an item is added.
			PdfCosDictionary pageLabelsDictionary = catalog[PdfNames.PageLabels] as PdfCosDictionary;
			if (pageLabelsDictionary != null)
			{
				ReadPageLabels(pageLabelsDictionary);
			}
		}

		/// <summary>
		/// Walks a number tree: child nodes in Kids are read first, then this node's own Nums
		/// pairs, so ranges are appended in that order.
		/// </summary>
		private void ReadPageLabels(PdfCosDictionary node)
		{
			PdfCosArray kidsArray = node[PdfNames.Kids] as PdfCosArray;
			if (kidsArray != null)
			{

				for (int i = 0; i < kidsArray.Length; i++)
				{
					PdfCosDictionary kidDictionary = kidsArray[i] as PdfCosDictionary;
					if (kidDictionary != null)
					{
						ReadPageLabels(kidDictionary);
					}
				}
			}

			PdfCosArray numsArray = node[PdfNames.Nums] as PdfCosArray;
			if (numsArray != null)
			{
				// Nums holds flat pairs of page number and range dictionary; stopping at Length -
				// 1 ignores a trailing unpaired entry, so a 5-element array yields two ranges.
				for (int i = 0; i < numsArray.Length - 1; i += 2)
				{
					int pageNumber = numsArray.GetElementAsInt(i);
					PdfCosDictionary pdfPageRange = numsArray[i + 1] as PdfCosDictionary;
					PdfPageLabelingRange range = new PdfPageLabelingRange(pdfPageRange);
					range.DocumentPageNumber = pageNumber;
					// Calls the base insert directly so loading does not write the pair back into
					// Nums a second time.
					base.InsertItem(this.Count, range);
				}
			}
		}

		/// <summary>
		/// Returns the Nums array of PageLabels, creating both only when create is true; otherwise
		/// it may return null.
		/// </summary>
		private PdfCosArray GetNumsArray(bool create)
		{
			PdfCosArray numsArray = null;

			PdfCosDictionary pageLabelsDictionary = catalog[PdfNames.PageLabels] as PdfCosDictionary;
			if (pageLabelsDictionary == null)
			{
				if (create)
				{
					pageLabelsDictionary = new PdfCosDictionaryContainer();
					catalog[PdfNames.PageLabels] = pageLabelsDictionary;
				}
			}

			if (pageLabelsDictionary != null)
			{
				numsArray = pageLabelsDictionary[PdfNames.Nums] as PdfCosArray;
				if (numsArray == null)
				{
					if (create)
					{
						numsArray = new PdfCosArray();
						pageLabelsDictionary[PdfNames.Nums] = numsArray;
					}
				}
			}

			return numsArray;
		}

		/// <summary>
		/// Inserts an item into this PageLabelingRangeCollection at the specified index.
		/// </summary>
		/// <param name="index">
		/// Zero-based index at which item should be inserted.
		/// </param>
		/// <param name="newItem">
		/// Newly inserted PageLabelingRange
		/// </param>
		protected override void InsertItem(int index, PdfPageLabelingRange newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException("PageLabelingRange");
			}
			FlattenPageLabels();
			base.InsertItem(index, newItem);

			// Item index i maps to Nums slots 2i and 2i+1, so index 3 writes the page number at 6
			// and the range dictionary at 7.
			PdfCosArray numsArray = this.GetNumsArray(true);
			numsArray.Insert(2 * index, new PdfCosNumber(newItem.DocumentPageNumber));
			numsArray.Insert(2 * index + 1, newItem.RangeDictionary);
		}

		/// <summary>
		/// Replaces the item at the specified index.
		/// </summary>
		/// <param name="index">
		/// Zero-based index at which item should be replaced.
		/// </param>
		/// <param name="newItem">
		/// PageLabelingRange object which will replace existing item.
		/// </param>
		protected override void SetItem(int index, PdfPageLabelingRange newItem)
		{
			if (newItem == null)
			{
				throw new ArgumentNullException("PageLabelingRange");
			}
			FlattenPageLabels();
			base.SetItem(index, newItem);

			PdfCosArray numsArray = this.GetNumsArray(true);
			numsArray[2 * index] = new PdfCosNumber(newItem.DocumentPageNumber);
			numsArray[2 * index + 1] = newItem.RangeDictionary;
		}

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">
		/// Zero-based index of the item which should be removed.
		/// </param>
		protected override void RemoveItem(int index)
		{
			FlattenPageLabels();
			base.RemoveItem(index);

			// Passes false so removing from a collection with no stored array does not create an
			// empty PageLabels entry.
			PdfCosArray numsArray = this.GetNumsArray(false);
			if (numsArray != null)
			{
				numsArray.RemoveAt(2 * index);
				// After the first removal the range dictionary shifts down into slot 2 * index, so
				// the same index is removed again.
				numsArray.RemoveAt(2 * index); //Remove two times page number & range             
			}
		}

		/// <summary>
		/// Replaces a PageLabels tree that uses Kids with a single root Nums array built from the
		/// loaded items, so item indices match the stored pairs.
		/// </summary>
		private void FlattenPageLabels()
		{
			PdfCosDictionary pageLabelsDictionary = catalog[PdfNames.PageLabels] as PdfCosDictionary;
			if (pageLabelsDictionary == null || !(pageLabelsDictionary[PdfNames.Kids] is PdfCosArray))
			{
				return;
			}
			PdfCosArray numsArray = new PdfCosArray();
			foreach (PdfPageLabelingRange range in this)
			{
				numsArray.Insert(numsArray.Length, new PdfCosNumber(range.DocumentPageNumber));
				numsArray.Insert(numsArray.Length, range.RangeDictionary);
			}
			PdfCosDictionary flatDictionary = new PdfCosDictionaryContainer();
			flatDictionary[PdfNames.Nums] = numsArray;
			catalog[PdfNames.PageLabels] = flatDictionary;
		}

		/// <summary>
		/// Removes all item from the PageLabelingRangeCollection.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();

			// Only Nums is emptied; the PageLabels dictionary and any Kids it holds stay in place.
			PdfCosArray numsArray = this.GetNumsArray(false);
			if (numsArray != null)
			{
				numsArray.Clear();
			}
		}
	}
}
