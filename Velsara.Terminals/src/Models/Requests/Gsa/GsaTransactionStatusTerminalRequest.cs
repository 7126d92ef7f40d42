/*
 * A GSA request for the "status" endpoint. The body carries the secure string and the caller-set
 * TransactionId, which must be assigned before GetStringContent serializes it.
 */
using Velsara.Terminals.Models.Datas.GsaProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Gsa
{
    internal class GsaTransactionStatusTerminalRequest : GsaTerminalRequestBase
    {
        private const string ApiFunctionNameConst = "status";

        public override string ApiFunctionName => ApiFunctionNameConst;

        public string TransactionId { get; set; }

        public GsaTransactionStatusTerminalRequest(string secureString) : base(secureString) { }

        protected override object GetDataForRequest()
        {
            return new GsaTransactionStatusTerminalRequestData
            {
                SecureString = SecureString,
                TransactionId = TransactionId,
            };
        }
    }
}
