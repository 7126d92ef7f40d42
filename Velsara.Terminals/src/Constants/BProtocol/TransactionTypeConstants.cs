/*
 * Two-character transaction codes that TransactionTypeField converts to and from
 * TransactionTypeEnum.
 */
namespace Velsara.Terminals.Constants.BProtocol
{
	internal class TransactionTypeConstants
	{
		internal const string NormalPurchase = "00";
		internal const string Reversal = "10";
		internal const string GetAppInfo = "80";
		internal const string Passivate = "81";
		internal const string GetLastTransaction = "82";
	}
}
