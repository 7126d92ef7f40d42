/*
 * Empty common base so that every GSA reply can be handled as IGsaTerminalResponseData.
 */
namespace Velsara.Terminals.Models.Datas.GsaProtocol.Response
{
    internal class GsaTerminalResponseDataBase : IGsaTerminalResponseData
    {
    }
}
