// Stand-in for Mono.Android's Java.Lang runtime exceptions.
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>
    /// Only a bare and a message constructor here; Mono.Android's class also has constructors that
    /// take a Throwable cause.
    /// </summary>
    [Register("java/lang/RuntimeException", DoNotGenerateAcw = true)]
    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    [Register("java/lang/SecurityException", DoNotGenerateAcw = true)]
    public class SecurityException : RuntimeException
    {
        public SecurityException(string message) : base(message) { }
    }

    [Register("java/lang/IllegalArgumentException", DoNotGenerateAcw = true)]
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    [Register("java/lang/IllegalStateException", DoNotGenerateAcw = true)]
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }
}
