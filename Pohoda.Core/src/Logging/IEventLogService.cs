/*
 * Extends the base event log with a delayed log call, whose delay parameter defaults to the
 * DefaultDelay constant of 2000.
 */
using Pohoda.Core.Logging.Models;

namespace Pohoda.Core.Logging
{
    public interface IEventLogService : IEventLogServiceBase
    {
        public const int DefaultDelay = 2000;
        
        void LogWithDelay(LoggedEvent loggedEvent, int delay = DefaultDelay);

        string GetEventSourceType();
        void LogEventNotSupportedAppVersion();
    }
}
