// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Payments 
{
    internal class FPAYB : FiskalProCommandBase
    {
        public bool IsOverPayment { get; set; }

        public override string GetCommandWithParameters()
        {
            // Sends 1 when true and 0 otherwise, giving FPAYB1 or FPAYB0.
            return GetCommandName() + ConvertBooleanToString(IsOverPayment);
        }
    }
}
