/*
 * Payment outcome from a terminal. It adds the variable symbol, approval code, partial-approval
 * flag and amount, card number, sequence id, and whether a reversal is needed.
 */
namespace Velsara.Terminals.Models.Results
{
    public class PaymentTerminalResult : TerminalResult
    {
        public string VariableSymbol { set; get; }
        public string ApprovalCode { get; set; }
        public bool IsPartialApprovement { get; set; }
        public decimal? PartialApprovementAmount { get; set; }
        public string PrimaryAccountNumber { get; set; }
        public string SequenceId { get; set; }
        public bool IsNeedReversalTransaction { get; set; }
    }
}
