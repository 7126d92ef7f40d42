/*
 * Makes a KB Smart Pay variable symbol by returning the document number as it is, or its first ten
 * characters when it is longer.
 */
using Velsara.Common.Extensions;

namespace Velsara.Terminals.VariableSymbol
{
    /// <inheritdoc />
    public class YomaniKbSmartPayVariableSymbolService : IVariableSymbolService<YomaniKbSmartPayVariableSymbolData>
    {
        private const int MaxVariableSymbolLength = 10;

        /// <inheritdoc />
        public string CreateVariableSymbol(YomaniKbSmartPayVariableSymbolData variableSymbolData)
        {
            // Null data makes the ?. chain null, so ?? true returns an empty string, as does any
            // number the IsNullOrWhiteSpace check flags.
            if (variableSymbolData?.DocumentNumber.IsNullOrWhiteSpace() ?? true)
            {
                return string.Empty;
            }

            if (variableSymbolData.DocumentNumber.Length <= MaxVariableSymbolLength)
            {
                return variableSymbolData.DocumentNumber;
            }

            // For example, a 13-character number keeps only its first 10 characters.
            return variableSymbolData.DocumentNumber.Substring(0, MaxVariableSymbolLength);
        }
    }
}
