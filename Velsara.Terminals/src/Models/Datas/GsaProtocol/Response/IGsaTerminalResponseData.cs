namespace Velsara.Terminals.Models.Datas.GsaProtocol.Response
{
    /// <summary>
    /// Data of a Gsa response.
    /// </summary>
    internal interface IGsaTerminalResponseData
    {
    }
}
