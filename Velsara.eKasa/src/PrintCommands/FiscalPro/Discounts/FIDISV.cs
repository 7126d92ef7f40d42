/*
 * Builds the discount tax rate command from an integer index formatted by ConvertIntToString.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Discounts
{
    internal class FIDISV : FiscalProCommandBase
    {
        public int TaxRateIndex { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertIntToString(TaxRateIndex);
        }
    }
}
