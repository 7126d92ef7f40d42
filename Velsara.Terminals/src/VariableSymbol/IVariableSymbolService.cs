/*
 * Builds a variable symbol string from typed data; the type parameter is contravariant.
 */
namespace Velsara.Terminals.VariableSymbol
{
    public interface IVariableSymbolService<in TVariableSymbolData> where TVariableSymbolData : IVariableSymbolData
    {
        string CreateVariableSymbol(TVariableSymbolData variableSymbolData);
    }
}
