/*
 * Appends CreditCardInfo cut to ten characters; a null value sends FPAYC with nothing appended.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Payments
{
    internal class FPAYC : FiscalProCommandBase
    {
        public string CreditCardInfo { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertStringToString(CreditCardInfo, 10);
        }
    }
}
