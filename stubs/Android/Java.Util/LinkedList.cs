// Stand-in for Mono.Android's Java.Util bindings that the Jcifs bindings pass on (LinkedList,
// TimeZone): their Java side is not there.
using System;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/LinkedList", DoNotGenerateAcw = true)]
    public class LinkedList : Java.Lang.Object
    {
        protected LinkedList(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("java/util/TimeZone", DoNotGenerateAcw = true)]
    public abstract class TimeZone : Java.Lang.Object
    {
        protected TimeZone(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
