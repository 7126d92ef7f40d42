/*
 * An MPAS terminal status request whose serialized body carries only the base TransactionId.
 * OperationName labels it in the log.
 */
using Velsara.Terminals.Models.Datas.MpasProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Mpas
{
    internal class MpasTerminalStatusTerminalRequest : MpasTerminalRequestBase
    {
        private const string OperationNameForLog = "Terminal status";

        public override string OperationName { get; } = OperationNameForLog;

        protected override object GetDataForRequest()
        {
            var result = new MpasTerminalStatusTerminalRequestData
            {
                TransactionId = TransactionId,
            };
            return result;
        }
    }
}
