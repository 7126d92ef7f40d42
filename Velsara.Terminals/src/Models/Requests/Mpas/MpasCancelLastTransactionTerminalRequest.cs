/*
 * An MPAS request to cancel the last transaction. Its serialized body carries the base
 * TransactionId and the HostTransId set by the caller.
 */
using Newtonsoft.Json;
using Velsara.Terminals.Models.Datas.MpasProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Mpas
{
    internal class MpasCancelLastTransactionTerminalRequest : MpasTerminalRequestBase
    {
        private const string OperationNameForLog = "Cancel last transaction";

        public override string OperationName { get; } = OperationNameForLog;

        /// <summary>
        /// The attribute names this property HostTransID in JSON, but what gets sent is the
        /// separate body object built below.
        /// </summary>
        [JsonProperty("HostTransID")]
        public string HostTransId { get; set; }

        protected override object GetDataForRequest()
        {
            var result = new MpasCancelLastTransactionTerminalRequestData
            {
                TransactionId = TransactionId,
                HostTransId = HostTransId,
            };
            return result;
        }

    }
}
