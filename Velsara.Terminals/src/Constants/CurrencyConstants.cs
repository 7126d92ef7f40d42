/*
 * Currency codes kept as numeric text, here the one for CZK.
 */
namespace Velsara.Terminals.Constants
{
	internal class CurrencyConstants
	{
		internal const string CZK = "203";
	}
}
