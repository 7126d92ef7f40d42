namespace Velsara.Terminals.Models.Responses
{
    /// <summary>
    /// Holds a terminal response and whether the operation timed out; when Timeouted is true,
    /// Response may not be filled.
    /// </summary>
    internal interface IResponseContainer<TTerminalResponse> where TTerminalResponse : ITerminalResponse
    {
        /// <summary>
        /// Holds terminal response
        /// </summary>
        TTerminalResponse Response { get; set; }
        /// <summary>
        /// Indicates if operation was timeouted
        /// </summary>
        bool Timeouted { get; set; }
    }
}
