// Stands in for MvvmCross: wraps an exception into an MvxException with a message.
using System;

namespace MvvmCross.Exceptions
{
    public static class MvxExceptionExtensions
    {
        public static Exception MvxWrap(this Exception exception, string message, params object[] args)
            => new MvxException(exception, message, args);
    }
}
