/*
 * Request data part holding nothing but the transaction type field that asks for the last
 * transaction.
 */
using Velsara.Terminals.Constants;

namespace Velsara.Terminals.Models.Datas
{
    class GetLastTransactionData : RequestData
    {
        public GetLastTransactionData() : base(TransactionTypeEnum.GetLastTransaction)
        {
            
        }
    }
}
