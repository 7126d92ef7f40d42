/*
 * Builds the item tax rate command from an integer index through ConvertIntToString, as FIDISV
 * does.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.DocumentItems
{
    internal class FITEMV : FiscalProCommandBase
    {
        public int TaxRateIndex { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertIntToString(TaxRateIndex);
        }
    }
}
