/*
 * Exposes two shared instances of a class with no members; the private constructor prevents any
 * others.
 */
namespace Mivoza.Pdf.Pcl
{
	internal sealed class SymbolManager
	{
		internal static readonly SymbolManager optionsMap = new SymbolManager();
		internal static readonly SymbolManager currentWrapper = new SymbolManager();

		private SymbolManager()
		{
		}
	}
}
