/*
 * Two-character transaction type codes that TransactionTypeField maps to and from
 * TransactionTypeEnum values.
 */
namespace Velsara.Terminals.Constants
{
    class TransactionTypeConstants
    {
        internal const string NormalPurchase = "00";
        internal const string GetAppInfo = "80";
        internal const string Passivate = "81";
        internal const string GetLastTransaction = "82";
    }
}
