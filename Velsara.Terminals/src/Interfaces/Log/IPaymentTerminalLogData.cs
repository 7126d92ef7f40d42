using System;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Models.Log;

namespace Velsara.Terminals.Interfaces.Log
{
    /// <summary>
    /// One logged request or response exchanged with a payment terminal; Id, AppTimestamp,
    /// CommunicationDirection and Message are read-only, so they are fixed when the entry is
    /// created, while TerminalTimestamp, PaymentTerminalType and CommunicationType can still be set
    /// afterwards.
    /// </summary>
    public interface IPaymentTerminalLogData
    {
        /// <summary>
        /// This property is application level unique(guid is generating by incrementing).
        /// It assign this log data with oppopsite side by timestamp(app timestamp for request, terminal timestamp for the response) 
        /// </summary>
        Guid Id { get; }
        /// <summary>
        /// Application timestamp, should be set imediatelly before sending request to the terminal or before send response back to ecr
        /// </summary>
        DateTimeOffset AppTimestamp { get; }
        /// <summary>
        /// Terminal timestamp, should be set imediatelly after response from the terminal received or after ecr response received
        /// </summary>
        DateTimeOffset? TerminalTimestamp { get; set; }
        /// <summary>
        /// Type of communication direction Sent and Received
        /// </summary>
        CommunicationDirectionEnum CommunicationDirection { get; }
        /// <summary>
        /// Type of payment terminal
        /// </summary>
        PaymentTerminalTypeEnum PaymentTerminalType { get; set; }
        /// <summary>
        /// Type of communication
        /// </summary>
        CommunicationTypeEnum CommunicationType { get; set; }
        /// <summary>
        /// Data of request/response message
        /// </summary>
        string Message { get; }
    }
}
