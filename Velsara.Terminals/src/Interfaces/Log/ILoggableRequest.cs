namespace Velsara.Terminals.Interfaces.Log
{
    /// <summary>
    /// A logged message sent to the terminal.
    /// </summary>
    internal interface ILoggableRequest : ILoggableMessage
    {
    }
}
