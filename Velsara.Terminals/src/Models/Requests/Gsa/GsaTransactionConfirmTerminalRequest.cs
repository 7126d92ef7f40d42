/*
 * A GSA request for the "confirm" endpoint. The body carries the secure string, the transaction id
 * and the IsTransactionConfirm flag as the caller set them, so both must be set before
 * GetStringContent is called.
 */
using Velsara.Terminals.Models.Datas.GsaProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Gsa
{
    internal class GsaTransactionConfirmTerminalRequest : GsaTerminalRequestBase
    {
        private const string ApiFunctionNameConst = "confirm";

        public override string ApiFunctionName => ApiFunctionNameConst;

        public string TransactionId { get; set; }

        public bool IsTransactionConfirm { get; set; }

        public GsaTransactionConfirmTerminalRequest(string secureString) : base(secureString) { }

        protected override object GetDataForRequest()
        {
            return new GsaTransactionConfirmTerminalRequestData
            {
                SecureString = SecureString,
                TransactionId = TransactionId,
                IsTransactionConfirm = IsTransactionConfirm
            };
        }
    }
}
