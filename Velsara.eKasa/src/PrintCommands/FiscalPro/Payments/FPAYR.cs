/*
 * Appends PaymentName cut to forty characters; a null name sends only FPAYR.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Payments
{
    internal class FPAYR : FiscalProCommandBase
    {
        public string PaymentName { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertStringToString(PaymentName, 40);
        }
    }
}
