/*
 * Wraps a caught exception in one whose message is the ShortTimeoutAfterPrint resource string,
 * keeping the caught exception as InnerException.
 */
using System;
using Velsara.Print.Resources;

namespace Velsara.Print.Exceptions
{
    public class EaSessionInitializationException : Exception
    {
        public EaSessionInitializationException(Exception innerException)
            : base(Strings.ShortTimeoutAfterPrint, innerException)
        {
        }
    }
}
