/*
 * Terminal status reply that holds the terminal id, a numeric timestamp and an online check
 * result, which GsaIsOnline turns into an enum value.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Response
{
    internal class GsaTerminalTerminalResponseData : GsaTerminalResponseDataBase
    {
        [Newtonsoft.Json.JsonPropertyAttribute("terminalId")]
        public string TerminalId { get; set; }

        /// <summary>
        /// A long number kept as sent and not converted to a date here.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("dateTime")]
        public long DateTime { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("isOnline")]
        public int IsOnline { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("onlineStatus")]
        public string OnlineStatus { get; set; }

        public Enums.Gsa.GsaIsOnlineEnum GsaIsOnline
        {
            get
            {
                // 0 maps to WasntRequired, 1 to Ok and 2 to Error. Any other value, such as 5 or
                // -1, also maps to Error.
                switch (IsOnline)
                {
                    case 0: return Enums.Gsa.GsaIsOnlineEnum.WasntRequired;
                    case 1: return Enums.Gsa.GsaIsOnlineEnum.Ok;
                    case 2: return Enums.Gsa.GsaIsOnlineEnum.Error;
                    default: return Enums.Gsa.GsaIsOnlineEnum.Error;
                }
            }
        }
    }
}
