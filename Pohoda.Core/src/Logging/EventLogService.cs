/*
 * Sends analytics events to an App Center logger and, if one is registered, to a Firebase logger.
 * LogEvent sends an event at once. LogWithDelay puts the event in a concurrent set that drops
 * duplicates and asks the delay service to run LogDelayedEvents later; that method sends every
 * waiting event and then empties the set. Both loggers and the delay service are resolved from the
 * MvvmCross container on first use and kept for later calls.
 */
using Pohoda.Core.Util;
using Pohoda.Core.Logging.AppCenter;
using Pohoda.Core.Logging.Firebase;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.DebouncingDelay;
using Pohoda.Core.Services.ParentViewModelProvider;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;
using ConcurrentCollections;

namespace Pohoda.Core.Logging
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class EventLogService : IEventLogService
    {
	    private IAppCenterEventLogService appCenterEventLogService;
        /// <summary>
        /// Lazy keeps the result of the first TryResolve, including null. If no Firebase logger is
        /// registered, the container is asked only once and later calls skip Firebase.
        /// </summary>
        private readonly Lazy<IFirebaseEventLogService> firebaseEventLogServiceLazy
            = new Lazy<IFirebaseEventLogService>(() =>
            {
                if (!Mvx.IoCProvider.TryResolve<IFirebaseEventLogService>(out var service))
                {
                    return null;
                }

                return service;
            });

        private IDebouncingDelayService debouncingDelayService;

	    /// <summary>
	    /// Resolved on first use rather than in the constructor, then stored in the field for later
	    /// calls.
	    /// </summary>
	    private IAppCenterEventLogService AppCenterEventLogService => appCenterEventLogService ?? (appCenterEventLogService = Mvx.IoCProvider.Resolve<IAppCenterEventLogService>());
		private IFirebaseEventLogService FirebaseEventLogService => firebaseEventLogServiceLazy.Value;
        private IDebouncingDelayService DebouncingDelayService => debouncingDelayService ?? (debouncingDelayService = Mvx.IoCProvider.Resolve<IDebouncingDelayService>());
		/// <summary>
		/// Holds events waiting for LogDelayedEvents. Adding an equal event again leaves a single
		/// entry, so it is sent once per flush.
		/// </summary>
		private readonly ConcurrentHashSet<LoggedEvent> eventsToLog = new ConcurrentHashSet<LoggedEvent>(new LoggedEventEqualityComparer());

        public void LogEvent(LoggedEvent loggedEvent)
        {
            AppCenterEventLogService.LogEvent(loggedEvent);
            FirebaseEventLogService?.LogEvent(loggedEvent);
		}

        /// <summary>
        /// Example: three calls with equal events before the flush leave one entry in the set. The
        /// delay value is passed unchanged to DoWithDelay.
        /// </summary>
        public void LogWithDelay(LoggedEvent loggedEvent, int delay = 2000)
        {
            eventsToLog.Add(loggedEvent);
            this.DebouncingDelayService.DoWithDelay(delay, LogDelayedEvents);
		}

        public string GetEventSourceType()
        {
            string sourceType = "List";
            // Returns "Detail" when GetTopParentViewModel reports a parent and "List" when it
            // returns null.
            var topParent = Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel();
            if (topParent != null)
            {
                sourceType = "Detail";
            }

            return sourceType;
        }

        public void LogEventNotSupportedAppVersion()
        {
            LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("NotSupportedAppVersion")
                                                     .WithEventProperty("ApplicationVersion", Pohoda.Core.Util.AppInfo.Instance.Version)
                                                     .WithEventProperty("BuildNumber", Pohoda.Core.Util.AppInfo.Instance.BuildNumber));
        }

        private void LogDelayedEvents()
        {
            foreach(var loggedEvent in eventsToLog)
            {
                this.LogEvent(loggedEvent);
            }
            this.eventsToLog.Clear();
		}

        /// <summary>
        /// Equal events need the same runtime type, name and property presence, and the same
        /// key-value pairs in the same enumeration order. GetHashCode folds the same parts in that
        /// order, so equal events hash alike.
        /// </summary>
        private class LoggedEventEqualityComparer : IEqualityComparer<LoggedEvent>
        {
            public bool Equals(LoggedEvent x, LoggedEvent y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (ReferenceEquals(x, null)) return false;
                if (ReferenceEquals(y, null)) return false;
                if (x.GetType() != y.GetType()) return false;
                return x.EventName == y.EventName 
	                   && x.HasEventProperties == y.HasEventProperties
	                   && x.EventProperties.SequenceEqual(y.EventProperties);
            }

            public int GetHashCode(LoggedEvent obj)
            {
                var hashCode = new HashCode();

                hashCode.Add(obj.EventName);
                hashCode.Add(obj.HasEventProperties);
                foreach (var keyValue in obj.EventProperties)
                {
	                hashCode.Add(keyValue);
                }

                return hashCode.ToHashCode();
            }
        }
    }
}
