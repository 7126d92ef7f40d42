// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.DocumentItems 
{
    /// <summary>
    /// Sets VAT of document item
    /// </summary>
    internal class FITEMV : FiskalProCommandBase
    {
        /// <summary>
        /// Index of tax rate (0-4) which is defined in initialization settings
        /// </summary>
        public int TaxRateIndex { get; set; }

        /// <summary>
        /// Sent as written; the value is not checked against any range.
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertIntToString(TaxRateIndex);
        }
    }
}
