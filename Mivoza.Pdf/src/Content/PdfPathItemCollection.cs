/*
 * Read-only wrapper over a list of path items; the list is not copied.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Content
{
	public class PdfPathItemCollection : ReadOnlyCollection<PdfPathItem>
	{
		internal PdfPathItemCollection(IList<PdfPathItem> items)
			: base(items)
		{
		}
	}
}
