using Velsara.Common.Extensions;

namespace Velsara.Terminals.VariableSymbol
{
    /// <summary>
    /// Model provides min information to create VariableSymbol in Velsara.Mobile.Accounting app
    /// </summary>
    public class NexoVariableSymbolData : IVariableSymbolData
    {
        /// <summary>
        /// For SunmiNexo 
        /// </summary>
        public string DocumentNumber { get; set; }
    }
}
