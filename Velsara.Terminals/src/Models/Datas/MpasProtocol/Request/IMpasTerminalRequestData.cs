namespace Velsara.Terminals.Models.Datas.MpasProtocol.Request
{
    /// <summary>
    /// Data of a Mpas request.
    /// </summary>
    internal interface IMpasTerminalRequestData
    {
    }
}
