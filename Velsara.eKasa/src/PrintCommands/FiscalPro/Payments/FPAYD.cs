/*
 * Uses the format 0.00, so a rounding of -0.02 is sent as FPAYD-0.02.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Payments
{
    internal class FPAYD : FiscalProCommandBase
    {
        public decimal FiveCentRounding { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(FiveCentRounding, 1, 2);
        }
    }
}
