namespace Velsara.Terminals.VariableSymbol
{
    /// <summary>
    /// Data a variable symbol service builds its symbol from.
    /// </summary>
    public interface IVariableSymbolData
    {
    }
}
