/*
 * Sends the received amount with two decimals and a point, so 150.5 becomes FPAYA150.50.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Payments
{
    internal class FPAYA : FiscalProCommandBase
    {
        public decimal PaymentReceivedAmount { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(PaymentReceivedAmount, 10, 2);
        }
    }
}
