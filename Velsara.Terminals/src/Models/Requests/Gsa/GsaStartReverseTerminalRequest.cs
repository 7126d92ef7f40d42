/*
 * A GSA request for the "reverse" endpoint. The body wraps the id of the transaction to cancel and
 * a newly generated transaction id, next to the secure string.
 */
using System;
using Velsara.Terminals.Models.Datas.GsaProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Gsa
{
    internal class GsaStartReverseTerminalRequest : GsaTerminalRequestBase
    {
        private const string ApiFunctionNameConst = "reverse";

        public override string ApiFunctionName => ApiFunctionNameConst;

        public string TransactionIdToCancel { get; set; }

        public GsaStartReverseTerminalRequest(string secureString) : base(secureString) { }

        protected override object GetDataForRequest()
        {
            // A new GUID is made on each call. The id to cancel is passed through exactly as the
            // caller set it, null included.
            var requestData = new GsaStartReverseTerminalRequestData
            {
                TransactionId = Guid.NewGuid().ToString(),
                TransactionIdToCancel = TransactionIdToCancel
            };
            var result = new GsaTerminalRequestData
            {
                RequestData = requestData,
                SecureString = SecureString,
            };
            return result;
        }
    }
}
