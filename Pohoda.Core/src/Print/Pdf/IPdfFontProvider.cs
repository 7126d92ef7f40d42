/*
 * Contract for adding fonts into a dictionary-based PDF rendering context.
 */
using System.Collections.Generic;

namespace Pohoda.Core.Print.Pdf
{
	public interface IPdfFontProvider
	{
		void AddFontsToPdfContext(Dictionary<string, object> context);
	}
}
