/*
 * Sends only its class name, and its reply must be one return-code character.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Documents
{
    internal class FTCLOSE : FiscalProCommandBase
    {
    }
}
