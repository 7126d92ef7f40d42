// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Others 
{
    /// <summary>
    /// Print fiscal zero report
    /// </summary>
    internal class FZREP : FiskalProCommandBase
    {
    }
}
