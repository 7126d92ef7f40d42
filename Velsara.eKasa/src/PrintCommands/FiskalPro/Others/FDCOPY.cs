// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Others 
{
    /// <summary>
    /// Sends the bare command name with no parameters.
    /// </summary>
    internal class FDCOPY : FiskalProCommandBase
    {
    }
}
