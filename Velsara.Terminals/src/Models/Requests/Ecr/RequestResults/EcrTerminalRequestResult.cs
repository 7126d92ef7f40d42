/*
 * Outcome flags for sending an ECR request: whether it went out and whether a NAK came back.
 */
namespace Velsara.Terminals.Models.Requests.Ecr.RequestResults
{
    internal class EcrTerminalRequestResult
    {
        public bool IsSentSuccessfully { get; set; }
        public bool ReceivedNak { get; set; }
    }
}
