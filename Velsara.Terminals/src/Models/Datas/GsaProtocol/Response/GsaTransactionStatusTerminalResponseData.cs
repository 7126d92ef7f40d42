/*
 * Status reply for one transaction. Status arrives as text, and GsaTransactionStatus turns it into
 * an enum value.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Response
{
    internal class GsaTransactionStatusTerminalResponseData : GsaTerminalResponseDataBase
    {
        [Newtonsoft.Json.JsonPropertyAttribute("transactionId")]
        public string TransactionId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("status")]
        public string Status { get; set; }

        public Enums.Gsa.GsaTransactionStatusEnum GsaTransactionStatus
        {
            get
            {
                // Matching is exact and case-sensitive. "Finished" maps to Finished, but
                // "finished", null or any text not listed maps to Unknown, so a new terminal
                // status needs its own case here.
                switch (Status)
                {
                    case "WaitForCard": return Enums.Gsa.GsaTransactionStatusEnum.WaitForCard;
                    case "WaitForPin": return Enums.Gsa.GsaTransactionStatusEnum.WaitForPin;
                    case "Connecting": return Enums.Gsa.GsaTransactionStatusEnum.Connecting;
                    case "Connected": return Enums.Gsa.GsaTransactionStatusEnum.Connected;
                    case "Disconnected": return Enums.Gsa.GsaTransactionStatusEnum.Disconnected;
                    case "Sending": return Enums.Gsa.GsaTransactionStatusEnum.Sending;
                    case "Receiving": return Enums.Gsa.GsaTransactionStatusEnum.Receiving;
                    case "Finished": return Enums.Gsa.GsaTransactionStatusEnum.Finished;
                    default: return Enums.Gsa.GsaTransactionStatusEnum.Unknown;
                }
            }
        }
    }
}
