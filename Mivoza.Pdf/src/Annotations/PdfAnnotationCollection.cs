/*
 * Keeps a page's annotation list and its /Annots array in step. Each insert, replace or remove
 * makes the same change at the same index in both, and links or unlinks the annotation's page and
 * its /P back-reference. The array is created on first insert or replace if the page has none.
 */
using System;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
	public class PdfAnnotationCollection : Collection<PdfAnnotation>
	{
		private PdfPage page;

		internal PdfAnnotationCollection(PdfPage page)
		{
			this.page = page;
		}

		protected override void InsertItem(int index, PdfAnnotation newItem)
		{
			// An annotation that is already in the collection is ignored, so duplicates are
			// dropped silently.
			if (base.IndexOf(newItem) == -1)
			{
				PdfCosArray annots = this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
				if (annots == null)
				{
					annots = new PdfCosArray();
					this.page.ContentStreamContainer[PdfNames.Annots] = annots;
				}

				base.InsertItem(index, newItem);
				newItem.Page = this.page;

				if (annots.IndexOf(newItem.AnnotationDictionary) == -1)
				{
					// Inserting at the collection's index keeps /Annots in the same order as the
					// items.
					annots.Insert(index, newItem.AnnotationDictionary);
					newItem.AnnotationDictionary[PdfNames.P] = this.page.ContentStreamContainer;
				}
			}
		}

		protected override void SetItem(int index, PdfAnnotation newItem)
		{
			PdfAnnotation oldItem = base.Items[index];
			oldItem.Page = null;
			base.SetItem(index, newItem);

			newItem.Page = this.page;
			PdfCosArray annots = this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
			if (annots == null)
			{
				annots = new PdfCosArray();
				this.page.ContentStreamContainer[PdfNames.Annots] = annots;
			}
			annots[index] = newItem.AnnotationDictionary;
			newItem.AnnotationDictionary[PdfNames.P] = this.page.ContentStreamContainer;
		}

		protected override void RemoveItem(int index)
		{
			PdfAnnotation oldItem = base.Items[index];
			oldItem.Page = null;
			base.RemoveItem(index);

			PdfCosArray annots = this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
			annots.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			// Each /P back-reference is cleared first, then the whole /Annots entry is removed
			// rather than emptied.
			for (int i = base.Count - 1; i >= 0; i--)
			{
				base.Items[i].AnnotationDictionary[PdfNames.P] = null;
			}

			this.page.ContentStreamContainer[PdfNames.Annots] = null;
			base.ClearItems();
		}

		public bool MoveAnnotation(PdfAnnotation annotation, int step)
		{
			int index = base.IndexOf(annotation);
			// Fails when the annotation is absent, step is zero or the target leaves 0..Count-1;
			// with three items, moving index 1 by 2 gives 3 and returns false.
			if (index == -1 || step == 0 || (index + step < 0 && step < 0) || (index + step >= base.Count && step > 0))
			{
				return false;
			}

			// Calling the base methods bypasses the overrides, so the page link and /P stay as
			// they are and /Annots is reordered by hand below.
			base.RemoveItem(index);
			base.InsertItem(index + step, annotation);
			PdfCosArray annots = this.page.ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
			PdfCosObject annotationDictionary = annots[index];
			annots.RemoveAt(index);
			annots.Insert(index + step, annotationDictionary);
			return true;
		}
	}
}
