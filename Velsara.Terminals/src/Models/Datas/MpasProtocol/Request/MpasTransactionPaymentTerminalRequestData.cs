/*
 * Payment request that adds a caller-set decimal Amount and a fixed Control value of 11 to the
 * shared fields, with Operation fixed to CP.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MpasProtocol.Request
{
    internal class MpasTransactionPaymentTerminalRequestData : MpasTerminalRequestDataBase
    {
        private const string OperationType = "CP";
        private const int ControlValue = 11;

        [JsonProperty("Operation")]
        public override string Operation => OperationType;

        [JsonProperty("Amount")]
        public decimal Amount { get; set; }

        [JsonProperty("Control")]
        public int Control => ControlValue;
    }
}
