/*
 * Read-only wrapper over visual objects, as held by a form XObject; the given list is not copied.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Content
{
	public class PdfVisualObjectCollection : ReadOnlyCollection<PdfVisualObject>
	{
		internal PdfVisualObjectCollection(IList<PdfVisualObject> visualObjects)
			: base(visualObjects)
		{
		}
    }
}
