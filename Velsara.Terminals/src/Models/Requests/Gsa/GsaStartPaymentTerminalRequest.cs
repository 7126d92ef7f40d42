/*
 * A GSA request for the "payment" endpoint. The caller sets TotalAmount and DocumentNumber. The
 * JSON body wraps them, together with the base class's currency code and a new transaction id,
 * next to the secure string.
 */
using System;
using Velsara.Terminals.Models.Datas.GsaProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Gsa
{
    internal class GsaStartPaymentTerminalRequest : GsaTerminalRequestBase
    {
        private const string ApiFunctionNameConst = "payment";

        public override string ApiFunctionName => ApiFunctionNameConst;

        public int TotalAmount { get; set; }

        public string DocumentNumber { get; set; }

        public GsaStartPaymentTerminalRequest(string secureString) : base(secureString) { }

        protected override object GetDataForRequest()
        {
            // A fresh GUID is generated on each call, so serializing twice gives two different
            // transaction ids.
            var requestData = new GsaStartPaymentTerminalRequestData
            {
                TransactionId = Guid.NewGuid().ToString(),
                Amount = TotalAmount,
                InvoiceNumber = DocumentNumber,
                CurrencyCode = CurrencyCode,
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
