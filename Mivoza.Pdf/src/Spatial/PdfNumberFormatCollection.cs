namespace Mivoza.Pdf.Spatial
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	using Core;
	using Core.Cos;

	/// <summary>
	/// Represents collection of print element unit conversion factors that apply to the PDF page’s coordinate system.
	/// </summary>
	public class PdfNumberFormatCollection : Collection<PdfNumberFormat>
	{
		#region Constructors & Destructor

		/// <summary>
		/// Create instance of class.
		/// </summary>
		public PdfNumberFormatCollection()
		{
			this.cosFormats = new PdfCosArray();
		}

		/// <summary>
		/// Wraps an existing array; non-dictionary elements are skipped.
		/// </summary>
		internal PdfNumberFormatCollection(PdfCosArray cosFormats)
		{
			this.cosFormats = cosFormats;

			for (int i = 0; i < cosFormats.Length; i++)
			{
				PdfCosDictionary cosFormat = cosFormats[i] as PdfCosDictionary;
				if (cosFormat != null)
				{
					PdfNumberFormat numberFormat = new PdfNumberFormat(cosFormat);
					// Calling the base directly avoids the override, which would re-insert the
					// dictionary into the array being read.
					base.InsertItem(Count, numberFormat);
				}
			}
		}

		#endregion Constructors & Destructor

		internal PdfCosArray CosArray
		{
			get
			{
				return this.cosFormats;
			}
		}

		/// <summary>
		/// Inserts an element into the <see cref="PdfNumberFormatCollection"/> at specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>		
		/// <param name="numberFormat">The object to insert. The value can be null for reference types.</param>
		protected override void InsertItem(int index, PdfNumberFormat numberFormat)
		{
			base.InsertItem(index, numberFormat);
			// The dictionary is inserted only if not already present, so loading or re-adding an
			// existing format does not duplicate it; a null item throws here.
			if (this.cosFormats.IndexOf(numberFormat.CosDictionary) == -1)
			{
				this.cosFormats.Insert(index, numberFormat.CosDictionary);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index by new element.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="viewport">The new value for the element at the specified index. The value can be null for reference types.</param>
		protected override void SetItem(int index, PdfNumberFormat viewport)
		{
			// The new dictionary takes the old one's place in the backing array.
			int cosIndex = this.cosFormats.IndexOf(base[index].CosDictionary);
			base.SetItem(index, viewport);
			if (cosIndex != -1)
			{
				this.cosFormats[cosIndex] = viewport.CosDictionary;
			}
		}

		/// <summary>
		/// Removes the element at the specified index from <see cref="PdfNumberFormatCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			PdfNumberFormat numberFormat = base[index];
			base.RemoveItem(index);

			// Removal is by dictionary identity, not index, so the two lists stay aligned even if
			// their positions differ.
			this.cosFormats.Remove(numberFormat.CosDictionary);
		}

		/// <summary>
		/// Removes all elements from the <see cref="PdfNumberFormatCollection"/>.
		/// </summary>
		protected override void ClearItems()
		{
		    base.ClearItems();
			this.cosFormats.Clear();
		}

		#region Fields

		private PdfCosArray cosFormats;

		#endregion Fields
	}
}
