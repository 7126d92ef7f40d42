using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Represents PdfDocumentSecurityStoreItem collection.
	/// </summary>
	public class PdfDocumentSecurityStoreItemCollection : Collection<PdfDocumentSecurityStoreItem>
	{
		PdfCosArray cosArray;

		/// <summary>
		/// Initializes new instance of PdfDocumentSecurityStoreItemCollection.
		/// </summary>
		public PdfDocumentSecurityStoreItemCollection()
		{
			cosArray = new PdfCosArray();
		}

		/// <summary>
		/// The items are filled through the base InsertItem so that the existing array entries are
		/// not inserted a second time.
		/// </summary>
		internal PdfDocumentSecurityStoreItemCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;

			for (int i = 0; i < cosArray.Length; i++)
			{
				base.InsertItem(i, new PdfDocumentSecurityStoreItem(cosArray[i] as PdfCosStream));
			}
		}

		internal PdfCosArray CosArray
		{
			get
			{
				return cosArray;
			}
		}

		/// <summary>
		/// Inserts an element into the PdfDocumentSecurityStoreItemCollection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which newItem should be inserted.</param>
		/// <param name="newItem">The object to be inserted.</param>
		protected override void InsertItem(int index, PdfDocumentSecurityStoreItem newItem)
		{
			// An item that is already in the collection is silently ignored, so the list and the
			// array never hold the same item twice.
			if (IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);
				cosArray.Insert(index, newItem.CosStream);
			}
		}

		/// <summary>
		/// Sets element at specific index with the specified newItem.
		/// </summary>
		/// <param name="index">The zero-based index.</param>
		/// <param name="newItem">The object to be put on the specified index.</param>
		protected override void SetItem(int index, PdfDocumentSecurityStoreItem newItem)
		{
			// Unlike InsertItem, there is no duplicate check here.
			base.SetItem(index, newItem);
			cosArray[index] = newItem.CosStream;
		}

		/// <summary>
		/// Removes the PdfDocumentSecurityStoreItemCollection item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The item list and cosArray must stay index-aligned; every change to one is repeated
			// on the other.
			base.RemoveItem(index);
			cosArray.RemoveAt(index);
		}

		/// <summary>
		/// Removes all elements from the PdfDocumentSecurityStoreItemCollection.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			cosArray.Clear();
		}
	}
}
