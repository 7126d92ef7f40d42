/*
 * Terminal result extended with an ECR terminal state value.
 */
using Velsara.Terminals.Enums.Ecr;

namespace Velsara.Terminals.Models.Results
{
    internal class TerminalStateResult : TerminalResult
    {
        public EcrTerminalStateEnum EcrTerminalState { get; set; }
    }
}
