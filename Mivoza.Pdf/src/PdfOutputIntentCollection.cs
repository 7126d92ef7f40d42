/*
 * Mirrors a list of output intents in a COS array. Each insert, replace, remove and clear is
 * applied to the list first and then to the same index of the array.
 */
using System;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf
{
	/// <summary>  
	/// <para>Represent array of output intents.</para>  
	/// </summary>
	public class PdfOutputIntentCollection : Collection<PdfOutputIntent>
	{
		private PdfCosArray outputIntentsArray = null;


		/// <summary>  
		/// <para>Creates new instance of the <see cref="PdfOutputIntentCollection">PdfOutputIntentCollection</see> class.</para>  
		/// </summary>
		public PdfOutputIntentCollection()
		{
			outputIntentsArray = new PdfCosArray();
		}


		/// <exclude />
		internal PdfOutputIntentCollection(PdfCosArray outputIntentsArray)
		{
			this.outputIntentsArray = outputIntentsArray;
			for (int i = 0; i < outputIntentsArray.Length; i++)
			{
				PdfCosDictionary itemDict = outputIntentsArray[i] as PdfCosDictionary;
				if (itemDict != null)
				{
					PdfOutputIntent newOutputInetnt = new PdfOutputIntent(itemDict);
					// base.InsertItem skips the override, which would insert the dictionary a
					// second time into the array it was just read from. Entries that are not
					// dictionaries are skipped.
					base.InsertItem(base.Count, newOutputInetnt);
				}
			}
		}


		/// <exclude />
		internal PdfCosArray OutputIntentsArray
		{
			get { return outputIntentsArray; }
			set { outputIntentsArray = value; }
		}


		/// <exclude />
		protected override void InsertItem(int index, PdfOutputIntent newItem)
		{
			// Adding an intent that IndexOf already finds changes neither the list nor the array.
			if (base.IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);
				outputIntentsArray.Insert(index, newItem.OutputIntentDictionary);
			}
		}


		/// <exclude />
		protected override void SetItem(int index, PdfOutputIntent newItem)
		{
			base.SetItem(index, newItem);
			outputIntentsArray[index] = newItem.OutputIntentDictionary;
		}


		/// <exclude />
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			outputIntentsArray.RemoveAt(index);
		}


		/// <exclude />
		protected override void ClearItems()
		{
			base.ClearItems();
			outputIntentsArray.Clear();
		}
	}
}
