/*
 * Carries the stamp image; when it is null, no stamp is drawn.
 */
using Velsara.Pdf.Model;

namespace Velsara.Pdf.Components.Stamp
{
	public class StampModel
	{
		public ImageSupport StampImage { get; set; }
	}
}
