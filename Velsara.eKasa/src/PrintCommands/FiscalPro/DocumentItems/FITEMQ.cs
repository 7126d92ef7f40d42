/*
 * Builds the item quantity command; the quantity goes through ConvertDecimalToString with 19 and
 * 3.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.DocumentItems
{
    internal class FITEMQ : FiscalProCommandBase
    {
        public decimal DocumentItemQuantity { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(DocumentItemQuantity, 19, 3);
        }
    }
}
