/*
 * A GSA request for the "transactions" endpoint. Its JSON body carries only the secure string,
 * placed directly in the body object rather than in a RequestData wrapper.
 */
using Velsara.Terminals.Models.Datas.GsaProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Gsa
{
    internal class GsaSuccessfulTransactionsTerminalRequest : GsaTerminalRequestBase
    {
        private const string ApiFunctionNameConst = "transactions";

        public override string ApiFunctionName => ApiFunctionNameConst;

        public GsaSuccessfulTransactionsTerminalRequest(string secureString) : base(secureString) { }

        protected override object GetDataForRequest()
        {
            return new GsaSuccessfulTransactionsTerminalRequestData
            {
                SecureString = SecureString,
            };
        }
    }
}
