// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.DocumentItems 
{
    /// <summary>
    /// Add total price of document item
    /// </summary>
    internal class FITEMA : FiskalProCommandBase
    {
        public decimal DocumentItemTotalPriceWithVat { get; set; }

        /// <summary>
        /// Sends the item total with two decimals.
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(DocumentItemTotalPriceWithVat, 10, 2);
        }
    }
}
