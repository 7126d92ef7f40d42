namespace Velsara.eKasa.PrintCommands.FiskalPro.DocumentItems
{
    /// <summary>
    /// Sets quantity of item of document
    /// </summary>
    internal class FITEMQ : FiskalProCommandBase
    {
        public decimal DocumentItemQuantity { get; set; }

        /// <summary>
        /// Up to 19 integer places and three decimals; 2 becomes "2.000".
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(DocumentItemQuantity, 19, 3);
        }
    }
}
