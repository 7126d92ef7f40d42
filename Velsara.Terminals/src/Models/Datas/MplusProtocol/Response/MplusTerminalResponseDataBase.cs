/*
 * Root of M+ replies. Each subclass names which field is its UnitedResponseCode, and success means
 * that code equals OK. Subclasses also share one parser for the time text.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace Velsara.Terminals.Models.Datas.MplusProtocol.Response
{
    internal abstract class MplusTerminalResponseDataBase : IMplusTerminalResponseData
    {
        private const string ResultSuccessCode = "OK";

        public abstract string UnitedResponseCode { get; }

        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }

        [JsonProperty("transactionType")]
        public string TransactionTypeText { get; set; }

        [JsonProperty("responseMessage")]
        public string ResponseMessage { get; set; }

        /// <summary>
        /// Ordinal comparison; the subclass's code must be non-null when this is read.
        /// </summary>
        public bool IsResultSuccess => UnitedResponseCode.Equals(ResultSuccessCode);


        /// <summary>
        /// Expects an English short month, day, year and 12-hour time with an AM or PM marker,
        /// parsed with the invariant culture. Any parse failure, including null input, yields null.
        /// </summary>
        protected DateTime? GetTransactionTimeAsDateTime(string transactionTimeAsText)
        {
            try
            {
                return DateTime.ParseExact(transactionTimeAsText, "MMM dd, yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
