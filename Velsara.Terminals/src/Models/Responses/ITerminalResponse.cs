namespace Velsara.Terminals.Models.Responses
{
    /// <summary>
    /// Terminal response must implements this interface and set success with operation result
    /// </summary>
    internal interface ITerminalResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ITerminalResponse"/> is success.
        /// </summary>
        /// <value>
        ///   <c>true</c> if success; otherwise, <c>false</c>.
        /// </value>
        bool Success { get; set; }
    }
}
