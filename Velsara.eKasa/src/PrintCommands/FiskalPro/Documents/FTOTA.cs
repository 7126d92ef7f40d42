/*
 * Builds the document-total command with a dot and two decimals, e.g. 12.5 gives FTOTA12.50; 0.5
 * gives FTOTA.50, with no leading zero.
 */
namespace Velsara.eKasa.PrintCommands.FiskalPro.Documents
{
    /// <summary>
    /// Add total price of document
    /// </summary>
    internal class FTOTA : FiskalProCommandBase
    {
        public decimal DocumentTotalPriceWithVat { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(DocumentTotalPriceWithVat, 10, 2);
        }
    }
}
