/*
 * Common JSON body for MPAS requests: subclasses supply the Operation code, the caller sets
 * TransactionId, and the currency code 203 and language cs are fixed constants serialized with
 * every request.
 */
using Newtonsoft.Json;

namespace Velsara.Terminals.Models.Datas.MpasProtocol.Request
{
    internal abstract class MpasTerminalRequestDataBase : IMpasTerminalRequestData
    {
        private const int CurrencyCodeCzk = 203;
        private const string LanguageCs = "cs";

        /// <summary>
        /// Each subclass overrides this with its own constant and repeats the same JSON name.
        /// </summary>
        [JsonProperty("Operation")]
        public abstract string Operation { get; }

        [JsonProperty("TransactionID")]
        public string TransactionId { get; set; }
        [JsonProperty("CurrencyCode")]
        public int CurrencyCode => CurrencyCodeCzk;

        [JsonProperty("Language")]
        public string Language => LanguageCs;
    }
}
