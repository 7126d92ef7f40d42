/*
 * Builds the item unit command; its 9 matches the StringLength on EkasaDocumentItem.Unit.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.DocumentItems
{
    internal class FITEMU : FiscalProCommandBase
    {
        public string DocumentItemUnit { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertStringToString(DocumentItemUnit, 9);
        }
    }
}
