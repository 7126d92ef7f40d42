namespace Velsara.eKasa.PrintCommands.FiscalPro.DocumentItems
{
    internal class FITEMC : FiscalProCommandBase
    {
        //Celková cena zboží se záporným znaménkem, tedy odečte zboží od dokumentu
        public bool IsCancellation { get; set; }

        /// <summary>
        /// Sends the cancellation flag as "1" or "0".
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertBooleanToString(IsCancellation);
        }
    }
}
