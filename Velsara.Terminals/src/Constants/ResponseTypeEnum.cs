/*
 * Four response kinds, numbered implicitly 0 to 3 in order.
 */
namespace Velsara.Terminals.Constants
{
    internal enum ResponseTypeEnum
    {
        ActivityConfirmation,
        TransactionResult,
        ActivityMessage,
        LastTransactionInformation
    }
}
