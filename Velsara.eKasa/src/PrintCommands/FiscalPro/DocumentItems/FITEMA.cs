/*
 * Sends the class name followed by the item total with two decimals and a point, so -12.5 becomes
 * FITEMA-12.50.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.DocumentItems
{
    internal class FITEMA : FiscalProCommandBase
    {
        //% [-9999999999.99 … 9999999999.99]; Jedná se o celkovou cenu položky s DPH.
        public decimal DocumentItemTotalPriceWithVat { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(DocumentItemTotalPriceWithVat, 10 ,2);
        }
    }
}
