/*
 * Builds the discount text command from ItemText, passed to ConvertStringToString with 60.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Discounts
{
    internal class FIDIST : FiscalProCommandBase
    {
        public string ItemText { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertStringToString(ItemText, 60);
        }
    }
}
