/*
 * Reversal request input carrying an approval code, a sequence id, payment authorization data and
 * a total amount.
 */
using Velsara.Terminals.Interfaces;

namespace Velsara.Terminals.Models.TerminalData
{
    public class ReversalTerminalData : IReversalTerminalData
    {
        public string ApprovalCode { get; set; }
        public string SequenceId { get; set; }
        public string PaymentAuthorizationData { get; set; }
        public decimal TotalAmount { get; set; }
    }
}
