/*
 * Appends PaymentIndex as a plain integer, so index 3 is sent as FPAYI3.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Payments
{
    internal class FPAYI : FiscalProCommandBase
    {
        public int PaymentIndex { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertIntToString(PaymentIndex);
        }
    }
}
