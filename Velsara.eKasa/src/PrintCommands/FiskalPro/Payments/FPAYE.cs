// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Payments 
{
    /// <summary>
    /// Sends the bare command name with no parameters.
    /// </summary>
    internal class FPAYE : FiskalProCommandBase
    {
    }
}
