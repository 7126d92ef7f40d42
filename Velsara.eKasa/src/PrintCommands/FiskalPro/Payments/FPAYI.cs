// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Payments 
{
    /// <summary>
    /// Sends the payment type index as plain digits.
    /// </summary>
    internal class FPAYI : FiskalProCommandBase
    {
        /// <summary>
        /// Index of payment type (0-4)
        /// </summary>
        public int PaymentIndex { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertIntToString(PaymentIndex);
        }
    }
}
