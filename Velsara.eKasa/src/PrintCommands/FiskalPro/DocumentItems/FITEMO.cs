// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.DocumentItems 
{
    /// <summary>
    /// Set uid document for cancellation
    /// </summary>
    internal class FITEMO : FiskalProCommandBase
    {
        /// <summary>
        /// Uid document for cancelling
        /// </summary>
        public string DocumentUidForCancellation { get; set; }

        /// <summary>
        /// Cut to 44 characters.
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertStringToString(DocumentUidForCancellation, 44);
        }
    }
}
