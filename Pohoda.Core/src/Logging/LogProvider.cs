/*
 * Static shortcuts to the error and event log services. Each is resolved from the MvvmCross
 * container on first access and then reused for every later call.
 */
using MvvmCross;

namespace Pohoda.Core.Logging
{
    public static class LogProvider
    {
        private static IErrorLogService errorLog;
        private static IEventLogService eventLog;

        public static IErrorLogService ErrorLog => errorLog ?? (errorLog = Mvx.IoCProvider.Resolve<IErrorLogService>());
        public static IEventLogService EventLog => eventLog ?? (eventLog = Mvx.IoCProvider.Resolve<IEventLogService>());
    }
}
