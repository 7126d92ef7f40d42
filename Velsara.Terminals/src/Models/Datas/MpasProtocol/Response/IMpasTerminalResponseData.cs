namespace Velsara.Terminals.Models.Datas.MpasProtocol.Response
{
    /// <summary>
    /// Data of a Mpas response.
    /// </summary>
    internal interface IMpasTerminalResponseData
    {
    }
}
