/*
 * Sends the class name plus 1 when IsOverPayment is true and 0 otherwise, as in FPAYB1.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Payments
{
    internal class FPAYB : FiscalProCommandBase
    {
        public bool IsOverPayment { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertBooleanToString(IsOverPayment);
        }
    }
}
