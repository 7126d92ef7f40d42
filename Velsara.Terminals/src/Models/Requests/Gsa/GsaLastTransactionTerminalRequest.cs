/*
 * A GSA request for the "last_transaction" endpoint. Its JSON body holds only the secure string
 * given to the constructor.
 */
using Velsara.Terminals.Models.Datas.GsaProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Gsa
{
    internal class GsaLastTransactionTerminalRequest : GsaTerminalRequestBase
    {
        private const string ApiFunctionNameConst = "last_transaction";

        public override string ApiFunctionName => ApiFunctionNameConst;

        public GsaLastTransactionTerminalRequest(string secureString) : base(secureString) { }

        protected override object GetDataForRequest()
        {
            // The secure string sits directly in the body object, not inside a wrapper with
            // RequestData.
            var requestData = new GsaLastTransactionTerminalRequestData
            {
                SecureString = SecureString,
            };
            return requestData;
        }
    }
}
