// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Discounts 
{
    /// <summary>
    /// Set discount value of document item
    /// </summary>
    internal class FIDISA : FiskalProCommandBase
    {
        /// <summary>
        /// Discount value of document item
        /// </summary>
        public decimal DiscountValue { get; set; }

        /// <summary>
        /// Sends the discount with two decimals.
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(DiscountValue, 10, 2);
        }
    }
}
