/*
 * Minimal event logging contract: one call that takes a logged event.
 */
using Pohoda.Core.Logging.Models;

namespace Pohoda.Core.Logging
{
    public interface IEventLogServiceBase
    {
        void LogEvent(LoggedEvent loggedEvent);
    }
}
