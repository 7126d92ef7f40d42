// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.DocumentItems 
{
    /// <summary>
    /// Sets unit of document item
    /// </summary>
    internal class FITEMU : FiskalProCommandBase
    {
        public string DocumentItemUnit { get; set; }

        /// <summary>
        /// Cut to 9 characters.
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertStringToString(DocumentItemUnit, 9);
        }
    }
}
