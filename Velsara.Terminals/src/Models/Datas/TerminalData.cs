/*
 * Caller-supplied transaction input; NormalPurchaseData reads TotalAmount from it for the amount
 * field.
 */
using Velsara.Terminals.Interfaces;

namespace Velsara.Terminals.Models.Datas
{
    public class TerminalData : ITerminalData
    {
        public decimal TotalAmount { get; set; }
        public string DocumentNumber { get; set; }
    }
}
