namespace Velsara.eKasa.PrintCommands.FiskalPro.Discounts
{
    /// <summary>
    /// Set text for document item discount
    /// </summary>
    internal class FIDIST : FiskalProCommandBase
    {
        /// <summary>
        /// Text of discount item
        /// </summary>
        public string ItemText { get; set; }

        /// <summary>
        /// Cut to 60 characters.
        /// </summary>
        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertStringToString(ItemText, 60);
        }
    }
}
