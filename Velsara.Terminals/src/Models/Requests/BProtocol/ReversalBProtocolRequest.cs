/*
 * Keeps the reversal terminal data given at Initialize and passes it to ReversalData when the base
 * builds the request data. It also decides whether a response belongs to this request by comparing
 * transaction types.
 */
using System.Linq;
using Velsara.Terminals.Constants;
using Velsara.Terminals.Models.Datas.BProtocol;
using Velsara.Terminals.Models.DataFields.BProtocol;
using Velsara.Terminals.Models.Headers;
using Velsara.Terminals.Models.Responses.BProtocol;
using Velsara.Terminals.Interfaces;

namespace Velsara.Terminals.Models.Requests.BProtocol
{
    /// <summary>
    /// Reversal request
    /// </summary>
    internal class ReversalBProtocolRequest : BProtocolDataRequestBase<ReversalData>, IRequestComparableWithResponse
    {
        private IReversalTerminalData ReversalTerminalData { get; set; }

        /// <inheritdoc />
        internal void Initialize(TransactionHeaderSettings transactionHeaderSettings, IReversalTerminalData reversalTerminalData)
        {
            Initialize(transactionHeaderSettings);
            // InitializeRequestData reads this property, so it stays null unless this two-argument
            // overload was called.
            ReversalTerminalData = reversalTerminalData;
        }

        /// <inheritdoc />
        protected override void InitializeRequestData(ReversalData reversalData)
        {
            reversalData.Initialize(ReversalTerminalData);
        }

        /// <inheritdoc />
        public bool MatchWithResponse(BProtocolTerminalResponse response, TransactionTypeEnum transactionType)
        {
            // Only the first TransactionTypeField is examined. A response without one never
            // matches.
            if (!(response.Data.DataFields.FirstOrDefault(i => i is TransactionTypeField) is TransactionTypeField responseTransactionType))
            {
                return false;
            }

            // For example, a response carrying a different transaction type than the one passed in
            // is rejected.
            if (responseTransactionType.TransactionType != transactionType)
            {
                return false;
            }

            return true;
        }
    }
}
