// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Payments 
{
    internal class FPAYA : FiskalProCommandBase
    {
        public decimal PaymentReceivedAmount { get; set; }

        public override string GetCommandWithParameters()
        {
            // Up to ten integer digits and two decimals, with a dot, e.g. 100 becomes FPAYA100.00.
            return GetCommandName() + ConvertDecimalToString(PaymentReceivedAmount, 10, 2);
        }
    }
}
