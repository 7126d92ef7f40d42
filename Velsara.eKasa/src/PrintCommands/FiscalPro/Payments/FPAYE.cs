/*
 * Has no parameters, so the bare class name is the whole command.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Payments
{
    internal class FPAYE : FiscalProCommandBase
    {
    }
}
