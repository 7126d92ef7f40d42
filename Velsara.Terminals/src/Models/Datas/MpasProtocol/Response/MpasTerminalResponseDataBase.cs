/*
 * Base for MPAS replies: it holds the Result code and gives subclasses a parser for the
 * transaction time text.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace Velsara.Terminals.Models.Datas.MpasProtocol.Response
{
    internal class MpasTerminalResponseDataBase : IMpasTerminalResponseData
    {
        private const string ResultSuccessCode = "0";

        [JsonProperty("Result")]
        public string Result { get; set; }

        /// <summary>
        /// Ordinal match against "0"; Result must be non-null when this is read.
        /// </summary>
        public bool IsResultSuccess => Result.Equals(ResultSuccessCode);

        /// <summary>
        /// Parses the 14-character yyyyMMddHHmmss form with the invariant culture. Null or
        /// malformed text makes ParseExact throw, and that exception is swallowed and turned into
        /// null.
        /// </summary>
        protected DateTime? GetTransactionTimeAsDateTime(string transactionTimeAsText)
        {
            try
            {
                return DateTime.ParseExact(transactionTimeAsText, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
