/*
 * One log record for terminal communication. Its identity and application time are fixed at
 * construction, while the direction, terminal type, channel and message are filled in afterwards.
 */
using Velsara.Terminals.Enums;
using Velsara.Terminals.Interfaces.Log;
using System;

namespace Velsara.Terminals.Models.Log
{
    internal class PaymentTerminalLogData : IPaymentTerminalLogData
    {
        public Guid Id { get; }
        public DateTimeOffset AppTimestamp { get; }
        public DateTimeOffset? TerminalTimestamp { get; set; }
        public CommunicationDirectionEnum CommunicationDirection { get; set; }
        public PaymentTerminalTypeEnum PaymentTerminalType { get; set; }
        public CommunicationTypeEnum CommunicationType { get; set; }
        public string Message { get; set; }

        public PaymentTerminalLogData()
        {
            Id = Guid.NewGuid();
            // Captured once as local time with its offset; TerminalTimestamp is optional and set
            // separately.
            AppTimestamp = DateTimeOffset.Now;
        }
    }
}
