/*
 * Sends the class name, then the unpadded row number, then the footer text cut to 42 characters;
 * row 1 with Thanks gives FTFOOTER1Thanks.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Documents
{
    internal class FTFOOTER : FiscalProCommandBase
    {
        public int RowNumber { get; set; }

        public string FooterText { get; set; }

        public override string GetCommandWithParameters()
        {
            return $"{GetCommandName()}{RowNumber}{ConvertStringToString(FooterText, 42)}";
        }
    }
}
