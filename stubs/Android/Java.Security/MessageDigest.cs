// Stand-in for Mono.Android's Java.Security.MessageDigest as the Jcifs bindings derive from it
// (its engine methods); the Java side is not there.
using System;
using Android.Runtime;

namespace Java.Security
{
    [Register("java/security/MessageDigest", DoNotGenerateAcw = true)]
    public abstract class MessageDigest : Java.Lang.Object
    {
        protected MessageDigest(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected abstract byte[] EngineDigest();
        protected abstract void EngineReset();
        protected abstract void EngineUpdate(sbyte input);
        protected abstract void EngineUpdate(byte[] input, int offset, int len);
    }
}
