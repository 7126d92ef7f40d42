// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Documents 
{
    /// <summary>
    /// Add footer to document
    /// </summary>
    internal class FTFOOTER : FiskalProCommandBase
    {
        /// <summary>
        /// Row order in footer
        /// </summary>
        public int RowNumber { get; set; }

        /// <summary>
        /// Text which will add to footer
        /// </summary>
        public string FooterText { get; set; }

        /// <summary>
        /// The row number is written in full with no padding, directly before the text, which is
        /// cut to 42 characters.
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return $"{GetCommandName()}{RowNumber}{ConvertStringToString(FooterText, 42)}";
        }
    }
}
