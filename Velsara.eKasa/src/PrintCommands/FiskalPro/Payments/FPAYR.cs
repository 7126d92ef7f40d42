// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Payments 
{
    internal class FPAYR : FiskalProCommandBase
    {
        public string PaymentName { get; set; }

        public override string GetCommandWithParameters()
        {
            // The payment name is cut to 40 characters; a null name yields the bare command FPAYR.
            return GetCommandName() + ConvertStringToString(PaymentName, 40);
        }
    }
}
