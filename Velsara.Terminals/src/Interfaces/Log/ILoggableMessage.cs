using Velsara.Terminals.Models.Log;

namespace Velsara.Terminals.Interfaces.Log
{
    /// <summary>
    /// Loggable message interface
    /// Shouldn't be changed
    /// </summary>
    internal interface ILoggableMessage
    {
        /// <summary>
        /// Gets the message data in ascii format.
        /// </summary>
        /// <value>
        /// The message data in ascii format.
        /// </value>
        string MessageDataInAscii { get; }
        /// <summary>
        /// Gets the communication direction.
        /// </summary>
        /// <value>
        /// The communication direction.
        /// </value>
        CommunicationDirectionEnum CommunicationDirection { get; }
    }
}
