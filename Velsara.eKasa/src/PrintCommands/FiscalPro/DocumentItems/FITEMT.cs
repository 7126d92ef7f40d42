/*
 * Builds the item name command; its 42 matches the StringLength on EkasaDocumentItem.Name.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.DocumentItems
{
    internal class FITEMT : FiscalProCommandBase
    {
        public string DocumentItemName { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertStringToString(DocumentItemName, 42);
        }
    }
}
