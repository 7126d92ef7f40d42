/*
 * Empty abstract root of all command types; it declares no members.
 */
namespace Velsara.eKasa.PrintCommands
{
    internal abstract class CommandBase
    {
    }
}
