/*
 * A GSA request for the "terminal" endpoint. Its JSON body carries the secure string and a
 * CheckOnline flag that is always true.
 */
using Velsara.Terminals.Models.Datas.GsaProtocol.Request;

namespace Velsara.Terminals.Models.Requests.Gsa
{
    internal class GsaTerminalTerminalRequest : GsaTerminalRequestBase
    {
        private const string ApiFunctionNameConst = "terminal";

        public override string ApiFunctionName => ApiFunctionNameConst;

        public GsaTerminalTerminalRequest(string secureString) : base(secureString) { }

        protected override object GetDataForRequest()
        {
            return new GsaTerminalTerminalRequestData
            {
                CheckOnline = true,
                SecureString = SecureString,
            };
        }
    }
}
