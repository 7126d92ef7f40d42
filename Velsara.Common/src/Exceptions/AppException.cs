using System;

namespace Velsara.Common.Exceptions
{
    /// <summary>
    /// An error whose message is meant for the user; ExceptionType names the kind of error
    /// (e.g. "MphNoInternetConnection") so handlers can tell the kinds apart.
    /// </summary>
    public class AppException : Exception
    {
        public AppException(string exceptionType, string message, Exception innerException = null)
            : base(message, innerException)
        {
            ExceptionType = exceptionType;
        }

        public string ExceptionType { get; }

        /// <summary>
        /// Set by the first handler that logs the exception, so it is logged once.
        /// </summary>
        public bool WasLogged { get; set; }
    }
}
