/*
 * Sealed read-only wrapper over a list of text words; the list is not copied.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Content
{
	public sealed class PdfTextWordCollection : ReadOnlyCollection<PdfTextWord>
	{
		internal PdfTextWordCollection(IList<PdfTextWord> words)
			: base(words)
		{
		}
    }
}
