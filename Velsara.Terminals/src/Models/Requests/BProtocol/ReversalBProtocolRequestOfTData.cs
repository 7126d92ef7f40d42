/*
 * Builds a reversal B-protocol request whose data is filled from reversal terminal data, and
 * checks whether a received response belongs to it. The two-argument Initialize must run before
 * the data or frame is first read, because the data is created lazily from ReversalTerminalData.
 */
using Velsara.Terminals.Constants;
using Velsara.Terminals.Models.Datas.BProtocol;
using Velsara.Terminals.Models.DataFields.BProtocol;
using Velsara.Terminals.Models.Headers;
using Velsara.Terminals.Models.Responses.BProtocol;
using System.Linq;

namespace Velsara.Terminals.Models.Requests.BProtocol
{
    internal class ReversalBProtocolRequest<TData> : BProtocolDataRequestBase<TData>, IRequestComparableWithResponse
        where TData : ReversalData, new()
    {
        private Interfaces.IReversalTerminalData ReversalTerminalData { get; set; }

        /// <summary>
        /// Creates the header through the base Initialize, then stores the reversal input that
        /// InitializeRequestData reads later.
        /// </summary>
        internal void Initialize(TransactionHeaderSettings transactionHeaderSettings, Interfaces.IReversalTerminalData reversalTerminalData)
        {
            Initialize(transactionHeaderSettings);
            ReversalTerminalData = reversalTerminalData;
        }

        protected override void InitializeRequestData(TData reversalData)
        {
            reversalData.Initialize(ReversalTerminalData);
        }

        /// <summary>
        /// Ověří jestli zaslaná odpověď ze strany terminálu odpovídá aktuálně zaslanému requestu (v některých případeech může přijít předchozí response). 
        /// </summary>
        /// <param name="response"></param>
        /// <param name="transactionType"></param>
        /// <returns>Vrací informaci o validitě odpovědi.</returns>
        public bool MatchWithResponse(BProtocolTerminalResponse response, TransactionTypeEnum transactionType)
        {
            // Only the first transaction-type field counts, and no amounts are compared. A missing
            // field or a different type yields false; otherwise any response matches.
            TransactionTypeField transactionTypeField = response.Data.DataFields.FirstOrDefault(i => i is TransactionTypeField) as TransactionTypeField;

            if (transactionTypeField == null)
            {
                return false;
            }

            if (transactionTypeField.TransactionType != transactionType)
            {
                return false;
            }

            return true;
        }
    }

}
