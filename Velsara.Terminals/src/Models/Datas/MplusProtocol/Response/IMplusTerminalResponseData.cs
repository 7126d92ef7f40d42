namespace Velsara.Terminals.Models.Datas.MplusProtocol.Response
{
    /// <summary>
    /// Data of a Mplus response.
    /// </summary>
    internal interface IMplusTerminalResponseData
    {
    }
}
