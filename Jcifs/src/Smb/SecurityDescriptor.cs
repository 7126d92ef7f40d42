/*
 * Exposes a Java SecurityDescriptor object to .NET over JNI. Each property, constructor and the
 * Decode call is forwarded to the Java peer through the shared static _members table, keyed by JNI
 * field and method signature strings. Byte buffers are copied into a new Java array before a call
 * and copied back afterwards, so the caller's array sees any changes the Java side makes. When
 * Java calls decode on a managed subclass, n_Decode_arrayBII routes that call back to the managed
 * Decode.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Object = Java.Lang.Object;

namespace Jcifs.Smb
{
    [Register("jcifs/smb/SecurityDescriptor", DoNotGenerateAcw = true)]
    public class SecurityDescriptor : Object
    {
        /// <summary>
        /// One table per class, used by every member below to reach the Java class and its fields
        /// and methods by signature.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("jcifs/smb/SecurityDescriptor", typeof(SecurityDescriptor));

        [Register("aces")]
        public IList<ACE> Aces
        {
            // Each read builds a new wrapper from the current Java array, taking over the local
            // reference that the field read returns.
            get { return JavaArray<ACE>.FromJniHandle(_members.InstanceFields.GetObjectValue("aces.[Ljcifs/smb/ACE;", this).Handle, JniHandleOwnership.TransferLocalRef); }
            set
            {
                // The list becomes a new local Java array reference, and the finally block deletes
                // it even if SetValue throws.
                var __v = JavaArray<ACE>.ToLocalJniHandle(value);
                try
                {
                    _members.InstanceFields.SetValue("aces.[Ljcifs/smb/ACE;", this, new JniObjectReference(__v));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(__v);
                }
            }
        }

        [Register("type")]
        public int Type
        {
            // The string is the field name plus the JNI type code I, meaning a Java int.
            get { return _members.InstanceFields.GetInt32Value("type.I", this); }
            set { _members.InstanceFields.SetValue("type.I", this, value); }
        }

        internal static new IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object; transfer says whether this wrapper takes over the given
        /// reference.
        /// </summary>
        protected SecurityDescriptor(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register(".ctor", "()V", "")]
        public unsafe SecurityDescriptor() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java object is already bound, so no second one is created.
            if (Handle != IntPtr.Zero)
                return;

            // The handle from the start step is bound to this wrapper before the finish step, so
            // that step runs against this instance.
            var __r = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        [Register(".ctor", "([BII)V", "")]
        public unsafe SecurityDescriptor(byte[] buffer, int bufferIndex, int len) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            // Only the buffer is copied into a new Java array; bufferIndex and len are passed
            // unchanged.
            var native_buffer = JNIEnv.NewArray(buffer);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(native_buffer);
                __args[1] = new JniArgumentValue(bufferIndex);
                __args[2] = new JniArgumentValue(len);
                var __r = _members.InstanceMethods.StartCreateInstance("([BII)V", GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("([BII)V", this, __args);
            }
            finally
            {
                // A null buffer has no Java array to copy back or delete; KeepAlive keeps the
                // managed array reachable until the copy-back is done.
                if (buffer != null)
                {
                    JNIEnv.CopyArray(native_buffer, buffer);
                    JNIEnv.DeleteLocalRef(native_buffer);
                }
                GC.KeepAlive(buffer);
            }
        }

        /// <summary>
        /// Created lazily on first request and then reused.
        /// </summary>
        static Delegate cb_decode_arrayBII;
#pragma warning disable 0169
        static Delegate GetDecode_arrayBIIHandler()
        {
            if (cb_decode_arrayBII == null)
                cb_decode_arrayBII = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLII_I)n_Decode_arrayBII);
            return cb_decode_arrayBII;
        }

        /// <summary>
        /// Finds the wrapper for the Java object, copies the Java array into a managed one and
        /// calls Decode, which may be an override. It then copies the managed array back so Java
        /// sees any changes, and returns Decode's int.
        /// </summary>
        static int n_Decode_arrayBII(IntPtr jnienv, IntPtr native__this, IntPtr native_buffer, int bufferIndex, int len)
        {
            var __this = Object.GetObject<Jcifs.Smb.SecurityDescriptor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var buffer = (byte[])JNIEnv.GetArray(native_buffer, JniHandleOwnership.DoNotTransfer, typeof (byte));
            int __ret = __this.Decode(buffer, bufferIndex, len);
            if (buffer != null)
                JNIEnv.CopyArray(buffer, native_buffer);
            return __ret;
        }
#pragma warning restore 0169

        [Register("decode", "([BII)I", "GetDecode_arrayBIIHandler")]
        public virtual unsafe int Decode(byte[] buffer, int bufferIndex, int len)
        {
            var native_buffer = JNIEnv.NewArray(buffer);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(native_buffer);
                __args[1] = new JniArgumentValue(bufferIndex);
                __args[2] = new JniArgumentValue(len);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method("decode.([BII)I", this, __args);
                return __rm;
            }
            finally
            {
                if (buffer != null)
                {
                    JNIEnv.CopyArray(native_buffer, buffer);
                    JNIEnv.DeleteLocalRef(native_buffer);
                }
                GC.KeepAlive(buffer);
            }
        }
    }
}
