/*
 * Sends the class name and the document total with two decimals, so 99.9 becomes FTOTA99.90.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Documents
{
    internal class FTOTA : FiscalProCommandBase
    {
        public decimal DocumentTotalPriceWithVat { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(DocumentTotalPriceWithVat, 10, 2);
        }
    }
}
