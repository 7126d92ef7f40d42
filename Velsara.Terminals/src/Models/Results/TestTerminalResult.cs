/*
 * Terminal result type with no members beyond those of the base.
 */
namespace Velsara.Terminals.Models.Results
{
    public class TestTerminalResult : TerminalResult
    {
    }
}
