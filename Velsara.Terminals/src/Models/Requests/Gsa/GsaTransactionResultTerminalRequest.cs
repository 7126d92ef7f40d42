/*
 * A GSA request for the "result" endpoint. The body carries the secure string and the caller-set
 * TransactionId, which must be assigned before GetStringContent serializes it.
 */
using Velsara.Terminals.Models.Datas.GsaProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Gsa
{
    internal class GsaTransactionResultTerminalRequest : GsaTerminalRequestBase
    {
        private const string ApiFunctionNameConst = "result";

        public override string ApiFunctionName => ApiFunctionNameConst;

        public string TransactionId { get; set; }

        public GsaTransactionResultTerminalRequest(string secureString) : base(secureString) { }

        protected override object GetDataForRequest()
        {
            return new GsaTransactionResultTerminalRequestData
            {
                SecureString = SecureString,
                TransactionId = TransactionId,
            };
        }
    }
}
