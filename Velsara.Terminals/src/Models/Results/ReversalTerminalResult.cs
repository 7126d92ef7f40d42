/*
 * Reversal outcome, adding to the base result whether the transaction was cancelled.
 */
namespace Velsara.Terminals.Models.Results
{
    public class ReversalTerminalResult : TerminalResult
    {
        public bool IsTransactionCanceled { get; set; }
    }
}
