// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Payments 
{
    internal class FPAYC : FiskalProCommandBase
    {
        public string CreditCardInfo { get; set; }

        public override string GetCommandWithParameters()
        {
            // Card info longer than 10 characters is cut to its first 10; null sends just FPAYC.
            return GetCommandName() + ConvertStringToString(CreditCardInfo, 10);
        }
    }
}
