namespace Velsara.Terminals.Models.Datas.MplusProtocol.Request
{
    /// <summary>
    /// Data of a Mplus request.
    /// </summary>
    internal interface IMplusTerminalRequestData
    {
    }
}
