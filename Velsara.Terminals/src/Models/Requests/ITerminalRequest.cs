namespace Velsara.Terminals.Models.Requests
{
    /// <summary>
    /// A request sent through an <see cref="Clients.Network.ITerminalNetworkClient{TTerminalRequest}"/>.
    /// </summary>
    internal interface ITerminalRequest
    {
    }
}
