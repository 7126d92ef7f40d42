using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents DeviceN color colorant name collection.
	/// </summary>
	public class PdfDeviceNColorantNameCollection : Collection<string>
	{
		private PdfCosArray m_cosArray;

		/// <summary>
		/// Fills the collection from the name entries of the array; entries that are not names are
		/// skipped, so indices can differ from the array positions.
		/// </summary>
		internal PdfDeviceNColorantNameCollection(PdfCosArray cosArray)
		{
			m_cosArray = cosArray;

			int j = 0;
			for (int i = 0; i < cosArray.Length; i++)
			{
                var item = cosArray.GetElement(i) as PdfCosName;
				if (item != null)
				{
					// Strips the leading slash and decodes the name; base.InsertItem is called so
					// the array is not written back while it is being read.
					string colorantName = PdfSyntaxHelper.UnescapeName(item.Value.Substring(1));
					base.InsertItem(j, colorantName);
					j++;
				}
			}
		}

		/// <summary>
		/// Inserts an element into the System.Collection.ObjectModel.Collection{string} at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The string to insert.</param>
		protected override void InsertItem(int index, string newItem)
		{
			base.InsertItem(index, newItem);
			// Keeps the array in step by index; this only lines up when the array holds names
			// only.
			m_cosArray.Insert(index, new PdfCosName("/" + PdfSyntaxHelper.EscapeName(newItem)));
		}
		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index.</param>
		protected override void SetItem(int index, string newItem)
		{
			base.SetItem(index, newItem);
			// Encodes the name the same way as InsertItem, with a leading slash.
			m_cosArray[index] = new PdfCosName("/" + PdfSyntaxHelper.EscapeName(newItem));
		}
		/// <summary>
		/// Removes the element at the specified index of the System.Collections.ObjectModel.Collection{string}.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			m_cosArray.RemoveAt(index);
		}
		/// <summary>
		/// Removes all elements from the System.Collections.ObjectModel.Collection{string}.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			m_cosArray.Clear();
		}
	}
}
