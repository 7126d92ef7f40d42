// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.DocumentItems 
{
    /// <summary>
    /// Sets unit price of item of document
    /// </summary>
    internal class FITEMP : FiskalProCommandBase
    {
        public decimal DocumentItemUnitPrice { get; set; }

        /// <summary>
        /// Unit price uses three decimals, unlike the two-decimal totals; 1.5 becomes "1.500".
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(DocumentItemUnitPrice, 10, 3);
        }
    }
}
