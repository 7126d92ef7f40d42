/*
 * A GSA request for the "info" endpoint. Its body is an empty string, which JSON serialization
 * writes as an empty quoted string.
 */
namespace Velsara.Terminals.Models.Requests.Gsa
{
    internal class GsaInfoTerminalRequest : GsaTerminalRequestBase
    {
        private const string ApiFunctionNameConst = "info";

        public override string ApiFunctionName => ApiFunctionNameConst;

        public GsaInfoTerminalRequest(string secureString) : base(secureString) { }

        protected override object GetDataForRequest()
        {
            return string.Empty;
        }
    }
}
