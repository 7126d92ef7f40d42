/*
 * Always sends the fixed parameter 2 after the class name, which produces FTSIGNAL2.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Others
{
    internal class FTSIGNAL : FiscalProCommandBase
    {
        private readonly string OpeningCashRegisterSignal = "2";

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + OpeningCashRegisterSignal;
        }
    }
}
