/*
 * Request header whose message number comes from the settings, completing the protocol type
 * alongside the fixed 'B'.
 */
using Velsara.Terminals.Utils;

namespace Velsara.Terminals.Models.Headers
{
    class TransactionRequestHeader : RequestHeaderBase
    {
        internal TransactionRequestHeader(TransactionHeaderSettings transactionHeaderSettings) : base(transactionHeaderSettings)
        {
            MessageNumber = transactionHeaderSettings.MessageNumber;
        }
    }
}
