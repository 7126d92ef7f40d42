// Stands in for MvvmCross: its exception type, with a formatted message.
using System;

namespace MvvmCross.Exceptions
{
    /// <summary>
    /// With no arguments the message is kept as is, braces included.
    /// </summary>
    public class MvxException : Exception
    {
        public MvxException(string message, params object[] args)
            : base(Format(message, args))
        {
        }

        public MvxException(Exception innerException, string message, params object[] args)
            : base(Format(message, args), innerException)
        {
        }

        private static string Format(string message, object[] args)
            => args == null || args.Length == 0 ? message : string.Format(message, args);
    }
}
