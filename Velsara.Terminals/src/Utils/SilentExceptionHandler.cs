/*
 * Holds a weak reference to one TerminalService and appends reported exceptions to its
 * SilentExceptions; exceptions are dropped when nothing is registered or the service has been
 * collected.
 */
using System;

namespace Velsara.Terminals.Utils
{
    internal static class SilentExceptionHandler
    {
        private static WeakReference<TerminalService> TerminalService { get; set; }

        internal static void RegisterTarget(TerminalService service)
        {
            TerminalService = new WeakReference<TerminalService>(service);
        }

        internal static void LogException(Exception e)
        {
            if (TerminalService != null && TerminalService.TryGetTarget(out var target))
            {
                target.SilentExceptions.Add(e);
            }
        }
    }
}
