namespace Velsara.Terminals.Models.Requests.Nexo
{
    /// <summary>
    /// A part of a Nexo request body.
    /// </summary>
    internal interface INexoRequest
    {
    }
}
