/*
 * Builds the item header command: the command name plus the item type's EkasaCommand sub-command;
 * for example, Discount appends Z and ReturnedPackage appends VO.
 */
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.Extensions;

namespace Velsara.eKasa.PrintCommands.FiscalPro.DocumentItems
{
    internal class FITEMH : FiscalProCommandBase
    {
        public EkasaDocumentItemTypeEnum DocumentItemType { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + DocumentItemType.GetEkasaCommand();
        }
    }
}
