/*
 * Turns a document number into a variable symbol by keeping only its numeric characters and
 * cutting the result to a caller-given maximum length.
 */
using Velsara.Common.Extensions;
using System.Linq;

namespace Velsara.Terminals.VariableSymbol
{
    public class VariableSymbolFromDocumentNumberData : IVariableSymbolData
    {
        public string DocumentNumber { get; set; }
    }

    public class VariableSymbolFromDocumentNumberService
    {
        public string CreateVariableSymbolFromDocumentNumber(string documentNumber, int maxVariableSymbolLength)
        {
            if (documentNumber.IsNullOrWhiteSpace())
            {
                return string.Empty;
            }

            // char.IsNumber also accepts non-ASCII numeric characters; "INV-45/000987654321" with
            // max 10 keeps "45000987654321" and returns "4500098765", and no digits give an empty
            // string.
            var digitsInDocumentNumber = new string(documentNumber.Where(char.IsNumber).ToArray());
            if (digitsInDocumentNumber.Length <= maxVariableSymbolLength)
            {
                return digitsInDocumentNumber;
            }

            return digitsInDocumentNumber.Substring(0, maxVariableSymbolLength);
        }

    }
}
