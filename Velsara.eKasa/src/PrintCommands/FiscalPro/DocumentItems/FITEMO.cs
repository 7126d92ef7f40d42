/*
 * Builds the item command that carries the uid of the document being cancelled, passed to
 * ConvertStringToString with 44.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.DocumentItems
{
    internal class FITEMO : FiscalProCommandBase
    {
        public string DocumentUidForCancellation { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertStringToString(DocumentUidForCancellation, 44);
        }
    }
}
