/*
 * Request data part with only the transaction type field, set to the passivate code.
 */
using Velsara.Terminals.Constants;

namespace Velsara.Terminals.Models.Datas
{
    class PassivateData : RequestData
    {
        public PassivateData() : base(TransactionTypeEnum.Passivate)
        {
        }
    }
}
