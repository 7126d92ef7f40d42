/*
 * Builds a variable symbol like the B-protocol service (date as yyyyMMdd, then ERC identification,
 * then last four card characters) but returns an empty string when either text part is missing.
 */
using Velsara.Common.Extensions;
using System;

namespace Velsara.Terminals.VariableSymbol
{
    public class EcrVariableSymbolData : IVariableSymbolData
    {
        public string ErcIdentification { get; set; }

        public DateTime TransactionDate { get; set; }

        public string LastFourCharactersOfCardNumber { get; set; }
    }

    public class EcrVariableSymbolService : IVariableSymbolService<EcrVariableSymbolData>
    {
        public string CreateVariableSymbol(EcrVariableSymbolData variableSymbolData)
        {
            // Only the two text parts are checked with IsNullOrWhiteSpace; the date is not
            // checked, so a default DateTime still formats as eight digits.
            if (variableSymbolData.ErcIdentification.IsNullOrWhiteSpace() || variableSymbolData.LastFourCharactersOfCardNumber.IsNullOrWhiteSpace())
            {
                return string.Empty;
            }

            return this.GetTransactionDateAsText(variableSymbolData.TransactionDate) + variableSymbolData.ErcIdentification + variableSymbolData.LastFourCharactersOfCardNumber;
        }

        private string GetTransactionDateAsText(DateTime transactionDate)
        {
            return transactionDate.ToString("yyyyMMdd");
        }
    }

}
