namespace Velsara.Terminals.Models.Datas.GsaProtocol.Request
{
    /// <summary>
    /// Data of a Gsa request.
    /// </summary>
    internal interface IGsaTerminalRequestData
    {
    }
}
