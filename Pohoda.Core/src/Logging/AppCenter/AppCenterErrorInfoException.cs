using System;
using Microsoft.AppCenter.Crashes;

namespace Pohoda.Core.Logging.AppCenter
{
    /// <summary>
    /// Wraps an exception, so we can control the ExceptionInfo frame that gets sent to AppCenter.
    /// </summary>
    public class AppCenterErrorInfoException : Exception
    {
        /// <summary>
        /// Overridden so the reported stack trace is the given text rather than where this wrapper
        /// was created.
        /// </summary>
        public override string StackTrace { get; }

        public AppCenterErrorInfoException(string message, string stackTrace) : base(message)
        {
            StackTrace = stackTrace;
        }
    }
}
