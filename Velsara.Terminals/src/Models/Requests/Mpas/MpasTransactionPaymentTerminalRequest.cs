/*
 * An MPAS payment request whose body carries the base TransactionId and the caller-set TotalAmount
 * as a decimal. OperationName labels it in the log.
 */
using Velsara.Terminals.Models.Datas.MpasProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Mpas
{
    internal class MpasTransactionPaymentTerminalRequest : MpasTerminalRequestBase
    {
        private const string OperationNameForLog = "Transaction payment";

        public override string OperationName { get; } = OperationNameForLog;

        public decimal TotalAmount { get; set; }

        protected override object GetDataForRequest()
        {
            var result = new MpasTransactionPaymentTerminalRequestData
            {
                TransactionId = TransactionId,
                Amount = TotalAmount,
            };
            return result;
        }
    }
}
