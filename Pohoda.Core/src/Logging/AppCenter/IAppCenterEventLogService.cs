namespace Pohoda.Core.Logging.AppCenter
{
    /// <summary>
    /// Sends logged events to the analytics service.
    /// </summary>
    public interface IAppCenterEventLogService : IEventLogServiceBase
    {
    }
}
