// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.DocumentItems 
{
    /// <summary>
    /// Set is document item cancellation or negative item
    /// </summary>
    internal class FITEMC : FiskalProCommandBase
    {
        public bool IsCancellation { get; set; }

        /// <summary>
        /// Sends the flag as 1 or 0.
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertBooleanToString(IsCancellation);
        }
    }
}
