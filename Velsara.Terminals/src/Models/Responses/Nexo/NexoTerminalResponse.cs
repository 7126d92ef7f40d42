/*
 * Minimal Nexo response holding only the success flag and the user message.
 */
namespace Velsara.Terminals.Models.Responses.Nexo
{
    internal class NexoTerminalResponse : ITerminalResponse
    {
        public bool Success { set; get; }

        public string ResponseMessageForUser { set; get; }
    }
}
