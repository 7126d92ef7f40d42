/*
 * Sends the class name, the fixed %N marker and then the text at full length; TextForPrint is a
 * public field, so it can change after construction.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Others
{
    internal class FTEXT : FiscalProCommandBase
    {
        public string TextForPrint;
        private readonly string textNormalSize = "%N";

        public FTEXT(string textForPrint)
        {
            TextForPrint = textForPrint;
        }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + textNormalSize + TextForPrint;
        }
    }
}
