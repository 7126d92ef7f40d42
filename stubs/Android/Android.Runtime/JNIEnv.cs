// Stand-in for Mono.Android's Android.Runtime.JNIEnv, JNINativeWrapper, XAPeerMembers, JavaArray,
// InputStreamAdapter/Invoker and ResourceIdManager. No JVM runs here: every Java reference is the
// null handle, releasing one does nothing, and making a Java object or array from a managed one
// throws JvmUnavailableException.
using System;
using System.Collections.Generic;
using System.IO;
using Java.Interop;

namespace Android.Runtime
{
    public static class JNIEnv
    {
        static IntPtr Make(object value, string what) => value == null ? IntPtr.Zero : throw new JvmUnavailableException(what);

        public static IntPtr NewString(string text) => Make(text, "JNIEnv.NewString");
        public static IntPtr NewArray<T>(T[] array) => Make(array, "JNIEnv.NewArray");
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
        /// <summary>
        /// Returns the same handle here, where JNI makes a new global reference.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr handle) => handle;
        public static IntPtr GetObjectClass(IntPtr handle) => Make(handle == IntPtr.Zero ? null : (object)handle, "JNIEnv.GetObjectClass");
        /// <summary>
        /// A null handle gives false here, while JNI's IsInstanceOf is true for a null object.
        /// </summary>
        public static bool IsInstanceOf(IntPtr handle, IntPtr klass) => handle == IntPtr.Zero ? false : throw new JvmUnavailableException("JNIEnv.IsInstanceOf");
        public static string GetClassNameFromInstance(IntPtr handle) => handle == IntPtr.Zero ? null : throw new JvmUnavailableException("JNIEnv.GetClassNameFromInstance");
        public static void DeleteLocalRef(IntPtr handle) { }
        public static void DeleteGlobalRef(IntPtr handle) { }

        public static string GetString(IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : throw new JvmUnavailableException("JNIEnv.GetString");
        public static object GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType) => handle == IntPtr.Zero ? null : throw new JvmUnavailableException("JNIEnv.GetArray");
        public static T[] GetArray<T>(IntPtr handle) => handle == IntPtr.Zero ? null : throw new JvmUnavailableException("JNIEnv.GetArray");
        public static void CopyArray<T>(IntPtr source, T[] destination) { if (source != IntPtr.Zero) throw new JvmUnavailableException("JNIEnv.CopyArray"); }
        public static void CopyArray<T>(T[] source, IntPtr destination) { if (destination != IntPtr.Zero) throw new JvmUnavailableException("JNIEnv.CopyArray"); }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Returns the delegate unchanged; Mono.Android wraps it to catch exceptions at the Java
        /// boundary.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    public static class JavaArray<T>
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => JNIEnv.GetArray<T>(handle);
        public static IntPtr ToLocalJniHandle(IList<T> value) => value == null ? IntPtr.Zero : throw new JvmUnavailableException("JavaArray.ToLocalJniHandle");
    }

    public static class InputStreamAdapter
    {
        public static IntPtr ToLocalJniHandle(Stream value) => value == null ? IntPtr.Zero : throw new JvmUnavailableException("InputStreamAdapter.ToLocalJniHandle");
    }

    public static class InputStreamInvoker
    {
        public static Stream FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : throw new JvmUnavailableException("InputStreamInvoker.FromJniHandle");
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
