/*
 * Pairs an optional terminal type with a text value; ToString returns that text unchanged, even
 * when it is null.
 */
using Velsara.Terminals.Enums;

namespace Velsara.Terminals.Models
{
    public class PaymentTerminal
    {
        public PaymentTerminalTypeEnum? PaymentTerminalType { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
