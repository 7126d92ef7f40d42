namespace Pohoda.Core.Logging.Firebase
{
    /// <summary>
    /// Sends logged events to the platform's analytics; registered only where the platform has it.
    /// </summary>
    public interface IFirebaseEventLogService : IEventLogServiceBase
    {
    }
}
