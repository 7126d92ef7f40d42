/*
 * Sends the class name plus the enum's GetHashCode as an integer, which for an int-backed enum is
 * the member's value.
 */
using Velsara.eKasa.DataModels.Enums;

namespace Velsara.eKasa.PrintCommands.FiscalPro.Documents
{
    internal class FTOPEN : FiscalProCommandBase
    {
        public EkasaDataTypeEnum EkasaDataType { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertIntToString(EkasaDataType.GetHashCode());
        }
    }
}
