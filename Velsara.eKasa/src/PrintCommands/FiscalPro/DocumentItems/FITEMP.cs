/*
 * Builds the item unit price command; the price goes through ConvertDecimalToString with 10 and 3.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.DocumentItems
{
    internal class FITEMP : FiscalProCommandBase
    {
        public decimal DocumentItemUnitPrice { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(DocumentItemUnitPrice, 10, 3);
        }
    }
}
