// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Others 
{
    /// <summary>
    /// Print fiscal non-zero report
    /// </summary>
    internal class FXREPF : FiskalProCommandBase
    {
    }
}
