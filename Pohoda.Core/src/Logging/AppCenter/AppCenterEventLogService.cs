/*
 * Sends analytics events to App Center, passing properties only when the event has any.
 */
using System;
using Microsoft.AppCenter.Analytics;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Util;

namespace Pohoda.Core.Logging.AppCenter
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class AppCenterEventLogService : IAppCenterEventLogService
    {
        public void LogEvent(LoggedEvent loggedEvent)
        {
            try
            {
                // Failures are swallowed so that analytics cannot break the calling flow.
                Analytics.TrackEvent(loggedEvent.EventName, loggedEvent.HasEventProperties ? loggedEvent.EventProperties : null);
            }
            catch (Exception)
            {
                // Ignored
            }
        }
    }
}
