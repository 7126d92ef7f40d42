/*
 * Request data part containing only the transaction type field for the app info query.
 */
using Velsara.Terminals.Constants;

namespace Velsara.Terminals.Models.Datas
{
    class GetAppInfoData : RequestData
    {
        public GetAppInfoData() : base(TransactionTypeEnum.GetAppInfo)
        {

        }
    }
}
