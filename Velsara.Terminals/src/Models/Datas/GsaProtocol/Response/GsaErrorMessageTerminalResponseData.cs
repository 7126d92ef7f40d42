/*
 * Error reply whose message text is turned into a localized string for display.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Response
{
    internal class GsaErrorMessageTerminalResponseData : GsaTerminalResponseDataBase
    {
        [Newtonsoft.Json.JsonPropertyAttribute("message")]
        public string Message { get; set; }

        public string ResponseMessageForUser
        {
            get
            {
                // Matching is exact and case-sensitive. A null Message gives an empty string, and
                // the exact text "User is unauthorized" gives the not-authorized resource. Any
                // other text, the empty string included, gives the unknown-response resource.
                switch (Message)
                {
                    case null:
                        return string.Empty;

                    case "User is unauthorized":
                        return Resources.Strings.ThePaymentTerminalReportsThatTheUserIsNotAuthorized;

                    default:
                        return Resources.Strings.UnknownResponseTypeFromPaymentTerminal;
                }
            }
        }
    }
}
