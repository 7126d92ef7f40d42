using Velsara.Common.Extensions;

namespace Velsara.Terminals.VariableSymbol
{
    /// <summary>
    /// Model provides min information to create VariableSymbol in Velsara.Mobile.Accounting app
    /// </summary>
    public class YomaniKbSmartPayVariableSymbolData : IVariableSymbolData
    {
        /// <summary>
        /// Obecně se jedná o pořadové, měsíčně se opakující číslo nebo
        /// může být tvořeno i jiným formátem (alfanumerické s oddělovači - maximální číslo je takové, ve kterém se nemusí opakovat v případě uvedení čísla reklamované transakce)
        /// POZOR je to skutečně variabilní symbol, nikoli např. číslo dokladu
        /// </summary>
        public string DocumentNumber { get; set; }
    }
}
