// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Documents 
{
    /// <summary>
    /// Sends the bare command name with no parameters.
    /// </summary>
    internal class FTCLOSE : FiskalProCommandBase
    {
    }
}
