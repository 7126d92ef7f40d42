/*
 * Purchase request that can also check whether a terminal response belongs to it.
 */
using System.Linq;
using Velsara.Terminals.Constants;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models.DataFields;
using Velsara.Terminals.Models.Datas;
using Velsara.Terminals.Models.Headers;
using Velsara.Terminals.Models.Responses;

namespace Velsara.Terminals.Models.Requests
{
    class NormalPurchaseRequest : BProtocolTerminalRequestBase
    {
        /// <summary>
        /// Null if Data is replaced by any other RequestData type.
        /// </summary>
        NormalPurchaseData NormalPurchaseData => Data as NormalPurchaseData;

        internal NormalPurchaseRequest(ITerminalData terminalData, TransactionHeaderSettings transactionHeaderSettings) : base(transactionHeaderSettings)
        {
            Data = new NormalPurchaseData(terminalData);
        }

        /// <summary>
        /// Matches only when the response's first TransactionTypeField has the expected type and
        /// its first Amount1Field equals the requested amount; a missing field of either kind gives
        /// false. A request for 12.50 matches a response amount "1250", since decimal equality
        /// ignores trailing zeros. response.Data must be non-null, which holds only when the
        /// response had a data part.
        /// </summary>
        internal bool MatchWithResponse(TerminalResponse response, TransactionTypeEnum transactionType)
        {
            if (response.Data.DataFields.FirstOrDefault(i => i is TransactionTypeField) is TransactionTypeField transactionTypeField)
            {
                if (transactionTypeField.TransactionType != transactionType)
                {
                    return false;
                }

                if (response.Data.DataFields.FirstOrDefault(i => i is Amount1Field) is Amount1Field amount1Field)
                {
                    if (amount1Field.TotalAmount != NormalPurchaseData.Amount1Field.TotalAmount)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
