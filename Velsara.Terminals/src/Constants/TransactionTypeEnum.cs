/*
 * Six transaction kinds, numbered implicitly 0 to 5 in order.
 */
namespace Velsara.Terminals.Constants
{
    internal enum TransactionTypeEnum
    {
        NormalPurchase,
        Reversal,
        GetAppInfo,
        Passivate,
        GetLastTransaction,
        Confirm
    }
}
