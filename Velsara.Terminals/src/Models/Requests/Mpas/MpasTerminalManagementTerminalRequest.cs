/*
 * An MPAS terminal management request whose serialized body carries only the base TransactionId.
 * OperationName labels it in the log.
 */
using Velsara.Terminals.Models.Datas.MpasProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Mpas
{
    internal class MpasTerminalManagementTerminalRequest : MpasTerminalRequestBase
    {
        private const string OperationNameForLog = "Terminal management";

        public override string OperationName { get; } = OperationNameForLog;

        protected override object GetDataForRequest()
        {
            var result = new MpasTerminalManagementTerminalRequestData
            {
                TransactionId = TransactionId,
            };
            return result;
        }
    }
}
