/*
 * Sends its class name alone, and its reply is read as one return-code character.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Others
{
    internal class FXEKASAUNBLOCK : FiscalProCommandBase
    {
    }
}
