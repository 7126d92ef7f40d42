/*
 * Builds a variable symbol by concatenating the transaction date as eight digits (year, month,
 * day), the ERC identification and the last four card characters, with no length limit or
 * validation.
 */
using System;

namespace Velsara.Terminals.VariableSymbol
{
    public class BProtocolVariableSymbolData : IVariableSymbolData
    {
        public string ErcIdentification { get; set; }

        public DateTime TransactionDate { get; set; }

        public string LastFourCharactersOfCardNumber { get; set; }
    }

    public class BProtocolVariableSymbolService : IVariableSymbolService<BProtocolVariableSymbolData>
    {
        public string CreateVariableSymbol(BProtocolVariableSymbolData variableSymbolData)
        {
            // Null parts concatenate as empty text; an ERC of "12345678" with card end "4321"
            // gives the eight date digits followed by "123456784321".
            return this.GetTransactionDateAsText(variableSymbolData.TransactionDate)
                + variableSymbolData.ErcIdentification
                + variableSymbolData.LastFourCharactersOfCardNumber;
        }

        private string GetTransactionDateAsText(DateTime transactionDate)
        {
            return transactionDate.ToString("yyyyMMdd");
        }
    }
}
