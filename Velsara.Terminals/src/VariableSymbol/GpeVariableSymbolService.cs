/*
 * Derives a variable symbol of at most 10 digits from a document number through the shared base
 * method; null data yields an empty string.
 */
namespace Velsara.Terminals.VariableSymbol
{
    public class GpeVariableSymbolService : VariableSymbolFromDocumentNumberService,
        IVariableSymbolService<VariableSymbolFromDocumentNumberData>
    {
        private const int MaxVariableSymbolLength = 10;

        public string CreateVariableSymbol(VariableSymbolFromDocumentNumberData variableSymbolData)
        {
            return this.CreateVariableSymbolFromDocumentNumber(variableSymbolData?.DocumentNumber, MaxVariableSymbolLength);
        }
    }
}
