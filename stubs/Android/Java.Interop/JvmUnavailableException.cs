// Part of the Android host stand-in: what a call into Java through JNI throws, as no JVM runs here.
using System;

namespace Java.Interop
{
    public class JvmUnavailableException : NotSupportedException
    {
        public JvmUnavailableException(string member)
            : base("No JVM: '" + member + "' is a call into Java through JNI, and the Android host stand-in runs no JVM.")
        {
        }
    }
}
