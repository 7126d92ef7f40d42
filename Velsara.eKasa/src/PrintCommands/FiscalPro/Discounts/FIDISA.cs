/*
 * Builds a discount command from the discount value, passed to ConvertDecimalToString with 10 and
 * 2, as FTCARDSTART does.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Discounts
{
    internal class FIDISA : FiscalProCommandBase
    {
        public decimal DiscountValue { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(DiscountValue, 10, 2);
        }
    }
}
