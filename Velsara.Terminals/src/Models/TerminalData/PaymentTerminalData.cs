/*
 * Purchase request input: the total amount, the document number, and whether partial approval is
 * allowed.
 */
using Velsara.Terminals.Interfaces;

namespace Velsara.Terminals.Models.TerminalData
{
    public class PaymentTerminalData : IPurchaseTerminalData
    {
        public decimal TotalAmount { get; set; }
        public string DocumentNumber { get; set; }
        public bool IsPartialApprovementEnabled { get; set; }
    }
}
