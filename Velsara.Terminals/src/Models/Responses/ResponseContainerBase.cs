/*
 * Holds one terminal response together with flags for a timeout and for whether the response must
 * be read again.
 */
namespace Velsara.Terminals.Models.Responses
{
    internal abstract class ResponseContainerBase<TTerminalResponse> : IResponseContainer<TTerminalResponse>
        where TTerminalResponse : ITerminalResponse
    {
        public TTerminalResponse Response { get; set; }
        public bool Timeouted { get; set; }
        public bool IsResponseNeedReadAgain { get; set; }
    }
}
