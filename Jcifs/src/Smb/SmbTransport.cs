/*
 * Exposes a Java SMB transport object to .NET. Each instance holds a handle to a Java
 * jcifs/smb/SmbTransport object, and every wrapper method forwards its call over JNI through the
 * shared _members table, keyed by Java name and signature. The n_ callbacks carry calls the other
 * way: when Java invokes connect, doSend and the rest on an object whose managed type overrides
 * them, the runtime finds the handler named in each Register attribute. That handler builds the
 * delegate once and caches it in a static field. The nested InterfaceConsts holds protocol
 * constants as C# literals, plus properties that read Java static fields on every access.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Java.Interop;
using Jcifs.Util.Transport;

namespace Jcifs.Smb
{
    /// <summary>
    /// DoNotGenerateAcw = true means no Java callable wrapper class is produced for this type. The
    /// Java class named here must already exist, and managed instances attach to objects of that
    /// class.
    /// </summary>
    [Register("jcifs/smb/SmbTransport", DoNotGenerateAcw = true)]
    public class SmbTransport : global::Jcifs.Util.Transport.Transport
    {
        /// <summary>
        /// Single lookup table shared by every wrapper method here and by every static-field
        /// property in InterfaceConsts. It resolves JNI method and field IDs from the
        /// "name.signature" strings used below. A misspelt string is therefore only detected when
        /// that particular member is first used, not when the type loads.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("jcifs/smb/SmbTransport", typeof(SmbTransport));

        /// <summary>
        /// Java-to-managed callback delegates, one per overridable Java method. Each starts null,
        /// is created by its Get...Handler on first request, and is then reused. Holding it in a
        /// static field keeps it referenced for as long as Java may call through it.
        /// </summary>
        static Delegate cb_connect;
        static Delegate cb_doConnect;
        static Delegate cb_doDisconnect_Z;
        static Delegate cb_doRecv_Ljcifs_util_transport_Response_;
        static Delegate cb_doSend_Ljcifs_util_transport_Request_;
        static Delegate cb_doSend0_Ljcifs_util_transport_Request_;
        static Delegate cb_doSkip;
        static Delegate cb_makeKey_Ljcifs_util_transport_Request_;
        static Delegate cb_peekKey;

        /// <summary>
        /// Raw JNI handle of the Java class. It is the same value ThresholdClass returns, taken
        /// from the one shared _members table.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Points the base Java.Lang.Object plumbing at this type's member table rather than its
        /// base class's. Without it, method and field lookups would resolve against the wrong Java
        /// class.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// Reports the Java class this wrapper binds. It is paired with ThresholdType so the
        /// runtime can tell an instance of exactly this type from one of a managed subclass.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// The managed type that matches ThresholdClass. An instance whose runtime type differs
        /// from this one is a managed subclass, and it gets the non-virtual call path described on
        /// Connect.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an already existing Java object given its JNI handle. transfer says whether the
        /// new wrapper takes over that reference (for example TransferLocalRef) or only borrows it.
        /// This is the only constructor shown, so instances reach .NET from the Java side, for
        /// example through InterfaceConsts.NullTransport.
        /// </summary>
        protected SmbTransport(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Named by the third argument of Register on Connect. The runtime calls it when it
        /// registers native methods for a managed subclass that overrides Connect. Because of the
        /// null check the delegate is built once, and every later registration gets the cached
        /// instance.
        /// </summary>
        static Delegate GetConnectHandler()
        {
            if (cb_connect == null)
                cb_connect = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_Connect));
            return cb_connect;
        }

        /// <summary>
        /// Entry point from Java. It turns the raw this handle back into its managed wrapper, using
        /// DoNotTransfer because the handle belongs to the JNI call frame and must not be released
        /// here. It then calls the virtual Connect so a managed override runs.
        /// </summary>
        static void n_Connect(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Connect();
        }

        /// <summary>
        /// Calls Java's connect() on the wrapped object. InvokeVirtualVoidMethod dispatches
        /// virtually when this object is exactly SmbTransport. For a managed subclass it calls the
        /// SmbTransport implementation non-virtually, so an override that calls base.Connect()
        /// reaches the Java code instead of looping back into itself.
        /// </summary>
        [Register("connect", "()V", "GetConnectHandler")]
        public virtual unsafe void Connect()
        {
            // Key of the form name.signature, where ()V means no arguments and a void result. It
            // must match the Java declaration character for character, because the lookup is by
            // this exact string.
            const string __id = "connect.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        static Delegate GetDoConnectHandler()
        {
            if (cb_doConnect == null)
                cb_doConnect = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_DoConnect));
            return cb_doConnect;
        }

        static void n_DoConnect(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.DoConnect();
        }

        /// <summary>
        /// Overrides the Transport binding so that both managed callers and base-class code reach
        /// Java's doConnect on this object. Unlike Connect it is protected, so from .NET only
        /// subclasses and Transport's own code can invoke it.
        /// </summary>
        [Register("doConnect", "()V", "GetDoConnectHandler")]
        protected override unsafe void DoConnect()
        {
            const string __id = "doConnect.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        /// <summary>
        /// Same lazy one-time creation as the other handlers, but with the PPZ delegate shape: JNI
        /// environment, this handle and one Java boolean.
        /// </summary>
        static Delegate GetDoDisconnect_ZHandler()
        {
            if (cb_doDisconnect_Z == null)
                cb_doDisconnect_Z = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_V(n_DoDisconnect_Z));
            return cb_doDisconnect_Z;
        }

        /// <summary>
        /// The Java boolean arrives already converted to bool, so hard passes straight through to
        /// the virtual managed DoDisconnect without any conversion.
        /// </summary>
        static void n_DoDisconnect_Z(IntPtr jnienv, IntPtr native__this, bool hard)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.DoDisconnect(hard);
        }

        /// <summary>
        /// Forwards hard to Java's doDisconnect. The signature (Z)V means one boolean argument and
        /// no result.
        /// </summary>
        [Register("doDisconnect", "(Z)V", "GetDoDisconnect_ZHandler")]
        protected override unsafe void DoDisconnect(bool hard)
        {
            const string __id = "doDisconnect.(Z)V";
            // One JNI argument slot allocated on the stack. It lives only for this call, so
            // nothing has to be freed afterwards, and its size must match the argument count in
            // the signature.
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(hard);
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
        }

        /// <summary>
        /// Uses the PPL delegate shape: environment, this handle and one object reference. The same
        /// shape serves DoSend, DoSend0 and MakeKey.
        /// </summary>
        static Delegate GetDoRecv_Ljcifs_util_transport_Response_Handler()
        {
            if (cb_doRecv_Ljcifs_util_transport_Response_ == null)
                cb_doRecv_Ljcifs_util_transport_Response_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_DoRecv_Ljcifs_util_transport_Response_));
            return cb_doRecv_Ljcifs_util_transport_Response_;
        }

        static void n_DoRecv_Ljcifs_util_transport_Response_(IntPtr jnienv, IntPtr native__this, IntPtr native_response)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The response handle is also borrowed from the JNI frame, hence DoNotTransfer. The
            // wrapper found or made here must not delete Java's reference.
            var response = global::Java.Lang.Object.GetObject<global::Jcifs.Util.Transport.Response>(native_response, JniHandleOwnership.DoNotTransfer);
            __this.DoRecv(response);
        }

        /// <summary>
        /// Passes the response object to Java's doRecv on this transport. The base Transport code
        /// can also reach it through the protected override.
        /// </summary>
        [Register("doRecv", "(Ljcifs/util/transport/Response;)V", "GetDoRecv_Ljcifs_util_transport_Response_Handler")]
        protected override unsafe void DoRecv(global::Jcifs.Util.Transport.Response response)
        {
            const string __id = "doRecv.(Ljcifs/util/transport/Response;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null response is sent as IntPtr.Zero, which JNI reads as a Java null.
                // Otherwise the wrapper's own handle is passed, so Java receives the same object
                // the wrapper refers to.
                __args[0] = new JniArgumentValue((response == null) ? IntPtr.Zero : response.Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                // Keeps the response wrapper reachable until the JNI call returns. Without it, the
                // collector could finalize the wrapper mid-call and release the Java reference
                // whose raw handle sits in __args.
                GC.KeepAlive(response);
            }
        }

        /// <summary>
        /// Lazily builds the doSend callback and caches it in its static field. After the first
        /// call the same delegate is returned.
        /// </summary>
        static Delegate GetDoSend_Ljcifs_util_transport_Request_Handler()
        {
            if (cb_doSend_Ljcifs_util_transport_Request_ == null)
                cb_doSend_Ljcifs_util_transport_Request_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_DoSend_Ljcifs_util_transport_Request_));
            return cb_doSend_Ljcifs_util_transport_Request_;
        }

        static void n_DoSend_Ljcifs_util_transport_Request_(IntPtr jnienv, IntPtr native__this, IntPtr native_request)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Resolves the request handle as the IRequest interface, because Java's parameter type
            // is the interface jcifs/util/transport/Request rather than a class.
            var request = global::Java.Lang.Object.GetObject<global::Jcifs.Util.Transport.IRequest>(native_request, JniHandleOwnership.DoNotTransfer);
            __this.DoSend(request);
        }

        /// <summary>
        /// DoSend and DoSend0 marshal their argument the same way and differ only in which Java
        /// method the key names. DoSend overrides Transport, while DoSend0 is introduced here as a
        /// new virtual.
        /// </summary>
        [Register("doSend", "(Ljcifs/util/transport/Request;)V", "GetDoSend_Ljcifs_util_transport_Request_Handler")]
        protected override unsafe void DoSend(global::Jcifs.Util.Transport.IRequest request)
        {
            const string __id = "doSend.(Ljcifs/util/transport/Request;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // IRequest is an interface, so it is cast to Java.Lang.Object to reach Handle.
                // That explicit cast throws InvalidCastException for any IRequest implementation
                // that does not derive from Java.Lang.Object.
                __args[0] = new JniArgumentValue((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object)request).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                // Same reason as in DoRecv: the request wrapper must stay alive while Java still
                // uses its handle.
                GC.KeepAlive(request);
            }
        }

        /// <summary>
        /// Lazily builds the doSend0 callback, following the same cache-on-first-use pattern as the
        /// other handlers.
        /// </summary>
        static Delegate GetDoSend0_Ljcifs_util_transport_Request_Handler()
        {
            if (cb_doSend0_Ljcifs_util_transport_Request_ == null)
                cb_doSend0_Ljcifs_util_transport_Request_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_DoSend0_Ljcifs_util_transport_Request_));
            return cb_doSend0_Ljcifs_util_transport_Request_;
        }

        static void n_DoSend0_Ljcifs_util_transport_Request_(IntPtr jnienv, IntPtr native__this, IntPtr native_request)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var request = global::Java.Lang.Object.GetObject<global::Jcifs.Util.Transport.IRequest>(native_request, JniHandleOwnership.DoNotTransfer);
            // Runs the virtual DoSend0, so a managed subclass that overrides it receives the call
            // Java made.
            __this.DoSend0(request);
        }

        /// <summary>
        /// Calls Java's doSend0 with the request. Because it is virtual, a managed subclass may
        /// replace it, and Java then reaches that override through
        /// n_DoSend0_Ljcifs_util_transport_Request_.
        /// </summary>
        [Register("doSend0", "(Ljcifs/util/transport/Request;)V", "GetDoSend0_Ljcifs_util_transport_Request_Handler")]
        protected virtual unsafe void DoSend0(global::Jcifs.Util.Transport.IRequest request)
        {
            const string __id = "doSend0.(Ljcifs/util/transport/Request;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object)request).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                GC.KeepAlive(request);
            }
        }

        /// <summary>
        /// No-argument PP_V shape, shared with Connect and DoConnect.
        /// </summary>
        static Delegate GetDoSkipHandler()
        {
            if (cb_doSkip == null)
                cb_doSkip = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_DoSkip));
            return cb_doSkip;
        }

        static void n_DoSkip(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.DoSkip();
        }

        /// <summary>
        /// Forwards to Java's doSkip. It takes and returns nothing, so the argument pointer passed
        /// is null.
        /// </summary>
        [Register("doSkip", "()V", "GetDoSkipHandler")]
        protected override unsafe void DoSkip()
        {
            const string __id = "doSkip.()V";
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        /// <summary>
        /// Lazily builds the makeKey callback with the one-object-argument PPL shape.
        /// </summary>
        static Delegate GetMakeKey_Ljcifs_util_transport_Request_Handler()
        {
            if (cb_makeKey_Ljcifs_util_transport_Request_ == null)
                cb_makeKey_Ljcifs_util_transport_Request_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_MakeKey_Ljcifs_util_transport_Request_));
            return cb_makeKey_Ljcifs_util_transport_Request_;
        }

        static void n_MakeKey_Ljcifs_util_transport_Request_(IntPtr jnienv, IntPtr native__this, IntPtr native_request)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var request = global::Java.Lang.Object.GetObject<global::Jcifs.Util.Transport.IRequest>(native_request, JniHandleOwnership.DoNotTransfer);
            __this.MakeKey(request);
        }

        /// <summary>
        /// Calls Java's makeKey with the request and returns nothing. Among the methods here,
        /// PeekKey is the one that hands a Request back to .NET.
        /// </summary>
        [Register("makeKey", "(Ljcifs/util/transport/Request;)V", "GetMakeKey_Ljcifs_util_transport_Request_Handler")]
        protected override unsafe void MakeKey(global::Jcifs.Util.Transport.IRequest request)
        {
            const string __id = "makeKey.(Ljcifs/util/transport/Request;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object)request).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                GC.KeepAlive(request);
            }
        }

        /// <summary>
        /// Uses the PP_L shape: environment and this handle in, one object reference out, matching
        /// peekKey's Request result.
        /// </summary>
        static Delegate GetPeekKeyHandler()
        {
            if (cb_peekKey == null)
                cb_peekKey = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_PeekKey));
            return cb_peekKey;
        }

        static IntPtr n_PeekKey(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Gives the request returned by the managed PeekKey back to Java as a fresh local
            // reference, which Java owns once the native call returns. The managed wrapper keeps
            // its own separate reference.
            return JNIEnv.ToLocalJniHandle(__this.PeekKey());
        }

        /// <summary>
        /// Asks Java's peekKey for a Request and wraps the result as IRequest, so callers in .NET
        /// work with the interface rather than a concrete class.
        /// </summary>
        [Register("peekKey", "()Ljcifs/util/transport/Request;", "GetPeekKeyHandler")]
        protected override unsafe global::Jcifs.Util.Transport.IRequest PeekKey()
        {
            const string __id = "peekKey.()Ljcifs/util/transport/Request;";
            // __rm is a local JNI reference to the result. This method holds it only until the
            // next line passes it on.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            // TransferLocalRef hands the local reference to the wrapper that GetObject finds or
            // creates, and that wrapper releases it. Repeated calls therefore do not pile up JNI
            // local references.
            return global::Java.Lang.Object.GetObject<global::Jcifs.Util.Transport.IRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Mirrors constants and static fields reachable through the Java class. The const members
        /// are compiled into every assembly that uses them, so a changed Java value reaches those
        /// callers only after they are rebuilt. The properties further down instead read the live
        /// Java field on each access.
        /// </summary>
        public static class InterfaceConsts
        {
            //
            // Summary:
            //     Returns:
            //     [ ATTR_ARCHIVE = 32 ]
            [Register("ATTR_ARCHIVE")]
            public const int AttrArchive = 32;
            //
            // Summary:
            //     Returns:
            //     [ ATTR_COMPRESSED = 2048 ]
            [Register("ATTR_COMPRESSED")]
            public const int AttrCompressed = 2048;
            //
            // Summary:
            //     Returns:
            //     [ ATTR_DIRECTORY = 16 ]
            [Register("ATTR_DIRECTORY")]
            public const int AttrDirectory = 16;
            //
            // Summary:
            //     Returns:
            //     [ ATTR_HIDDEN = 2 ]
            [Register("ATTR_HIDDEN")]
            public const int AttrHidden = 2;
            //
            // Summary:
            //     Returns:
            //     [ ATTR_NORMAL = 128 ]
            [Register("ATTR_NORMAL")]
            public const int AttrNormal = 128;
            /// <summary>
            /// The ATTR_* values are distinct single bits (1, 2, 4, 8, 16, 32, 128, 256, 2048), so
            /// they combine by OR. For example, AttrReadonly 1 | AttrHidden 2 | AttrSystem 4 gives
            /// 7, and (attrs &amp; AttrDirectory) != 0 tests one bit.
            /// </summary>
            [Register("ATTR_READONLY")]
            public const int AttrReadonly = 1;
            //
            // Summary:
            //     Returns:
            //     [ ATTR_SYSTEM = 4 ]
            [Register("ATTR_SYSTEM")]
            public const int AttrSystem = 4;
            //
            // Summary:
            //     Returns:
            //     [ ATTR_TEMPORARY = 256 ]
            [Register("ATTR_TEMPORARY")]
            public const int AttrTemporary = 256;
            //
            // Summary:
            //     Returns:
            //     [ ATTR_VOLUME = 8 ]
            [Register("ATTR_VOLUME")]
            public const int AttrVolume = 8;
            //
            // Summary:
            //     Returns:
            //     [ CAP_DFS = 4096 ]
            [Register("CAP_DFS")]
            public const int CapDfs = 4096;
            /// <summary>
            /// -2147483648 is int.MinValue, the value with only bit 31 set (0x80000000 when read as
            /// unsigned). It shows as negative because int is signed. OR-ing it with CapUnicode (4)
            /// gives -2147483644. GenericRead below uses the same bit.
            /// </summary>
            [Register("CAP_EXTENDED_SECURITY")]
            public const int CapExtendedSecurity = -2147483648;
            //
            // Summary:
            //     Returns:
            //     [ CAP_LARGE_FILES = 8 ]
            [Register("CAP_LARGE_FILES")]
            public const int CapLargeFiles = 8;
            //
            // Summary:
            //     Returns:
            //     [ CAP_LEVEL_II_OPLOCKS = 128 ]
            [Register("CAP_LEVEL_II_OPLOCKS")]
            public const int CapLevelIiOplocks = 128;
            //
            // Summary:
            //     Returns:
            //     [ CAP_LOCK_AND_READ = 256 ]
            [Register("CAP_LOCK_AND_READ")]
            public const int CapLockAndRead = 256;
            //
            // Summary:
            //     Returns:
            //     [ CAP_MPX_MODE = 2 ]
            [Register("CAP_MPX_MODE")]
            public const int CapMpxMode = 2;
            //
            // Summary:
            //     Returns:
            //     [ CAP_NONE = 0 ]
            [Register("CAP_NONE")]
            public const int CapNone = 0;
            //
            // Summary:
            //     Returns:
            //     [ CAP_NT_FIND = 512 ]
            [Register("CAP_NT_FIND")]
            public const int CapNtFind = 512;
            //
            // Summary:
            //     Returns:
            //     [ CAP_NT_SMBS = 16 ]
            [Register("CAP_NT_SMBS")]
            public const int CapNtSmbs = 16;
            //
            // Summary:
            //     Returns:
            //     [ CAP_RAW_MODE = 1 ]
            [Register("CAP_RAW_MODE")]
            public const int CapRawMode = 1;
            //
            // Summary:
            //     Returns:
            //     [ CAP_RPC_REMOTE_APIS = 32 ]
            [Register("CAP_RPC_REMOTE_APIS")]
            public const int CapRpcRemoteApis = 32;
            //
            // Summary:
            //     Returns:
            //     [ CAP_STATUS32 = 64 ]
            [Register("CAP_STATUS32")]
            public const int CapStatus32 = 64;
            //
            // Summary:
            //     Returns:
            //     [ CAP_UNICODE = 4 ]
            [Register("CAP_UNICODE")]
            public const int CapUnicode = 4;
            //
            // Summary:
            //     [ CMD_OFFSET = 4 ]
            [Register("CMD_OFFSET")]
            public const int CmdOffset = 4;
            //
            // Summary:
            //     [ DEFAULT_CONN_TIMEOUT = 35000 ]
            [Register("DEFAULT_CONN_TIMEOUT")]
            public const int DefaultConnTimeout = 35000;
            //
            // Summary:
            //     [ DEFAULT_MAX_MPX_COUNT = 10 ]
            [Register("DEFAULT_MAX_MPX_COUNT")]
            public const int DefaultMaxMpxCount = 10;
            //
            // Summary:
            //     [ DEFAULT_PORT = 445 ]
            [Register("DEFAULT_PORT")]
            public const int DefaultPort = 445;
            //
            // Summary:
            //     [ DEFAULT_RCV_BUF_SIZE = 60416 ]
            [Register("DEFAULT_RCV_BUF_SIZE")]
            public const int DefaultRcvBufSize = 60416;
            //
            // Summary:
            //     [ DEFAULT_RESPONSE_TIMEOUT = 30000 ]
            [Register("DEFAULT_RESPONSE_TIMEOUT")]
            public const int DefaultResponseTimeout = 30000;
            //
            // Summary:
            //     [ DEFAULT_SND_BUF_SIZE = 16644 ]
            [Register("DEFAULT_SND_BUF_SIZE")]
            public const int DefaultSndBufSize = 16644;
            //
            // Summary:
            //     [ DEFAULT_SO_TIMEOUT = 35000 ]
            [Register("DEFAULT_SO_TIMEOUT")]
            public const int DefaultSoTimeout = 35000;
            //
            // Summary:
            //     [ DEFAULT_SSN_LIMIT = 250 ]
            [Register("DEFAULT_SSN_LIMIT")]
            public const int DefaultSsnLimit = 250;
            //
            // Summary:
            //     [ DELETE = 65536 ]
            [Register("DELETE")]
            public const int Delete = 65536;
            //
            // Summary:
            //     [ ERROR_CODE_OFFSET = 5 ]
            [Register("ERROR_CODE_OFFSET")]
            public const int ErrorCodeOffset = 5;
            //
            // Summary:
            //     [ FILE_APPEND_DATA = 4 ]
            [Register("FILE_APPEND_DATA")]
            public const int FileAppendData = 4;
            /// <summary>
            /// The FILE_* rights and the larger access values nearby are single bits that combine
            /// by OR. For example, FileReadData 1 | FileWriteData 2 | FileAppendData 4 gives 7, and
            /// GenericAll, GenericExecute and GenericWrite are bits 28, 29 and 30.
            /// </summary>
            [Register("FILE_DELETE")]
            public const int FileDelete = 64;
            //
            // Summary:
            //     [ FILE_EXECUTE = 32 ]
            [Register("FILE_EXECUTE")]
            public const int FileExecute = 32;
            //
            // Summary:
            //     [ FILE_READ_ATTRIBUTES = 128 ]
            [Register("FILE_READ_ATTRIBUTES")]
            public const int FileReadAttributes = 128;
            //
            // Summary:
            //     [ FILE_READ_DATA = 1 ]
            [Register("FILE_READ_DATA")]
            public const int FileReadData = 1;
            //
            // Summary:
            //     [ FILE_READ_EA = 8 ]
            [Register("FILE_READ_EA")]
            public const int FileReadEa = 8;
            //
            // Summary:
            //     [ FILE_WRITE_ATTRIBUTES = 256 ]
            [Register("FILE_WRITE_ATTRIBUTES")]
            public const int FileWriteAttributes = 256;
            //
            // Summary:
            //     [ FILE_WRITE_DATA = 2 ]
            [Register("FILE_WRITE_DATA")]
            public const int FileWriteData = 2;
            //
            // Summary:
            //     [ FILE_WRITE_EA = 16 ]
            [Register("FILE_WRITE_EA")]
            public const int FileWriteEa = 16;
            //
            // Summary:
            //     [ FLAGS2_EXTENDED_ATTRIBUTES = 2 ]
            [Register("FLAGS2_EXTENDED_ATTRIBUTES")]
            public const int Flags2ExtendedAttributes = 2;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS2_EXTENDED_SECURITY_NEGOTIATION = 2048 ]
            [Register("FLAGS2_EXTENDED_SECURITY_NEGOTIATION")]
            public const int Flags2ExtendedSecurityNegotiation = 2048;
            //
            // Summary:
            //     [ FLAGS2_LONG_FILENAMES = 1 ]
            [Register("FLAGS2_LONG_FILENAMES")]
            public const int Flags2LongFilenames = 1;
            //
            // Summary:
            //     [ FLAGS2_NONE = 0 ]
            [Register("FLAGS2_NONE")]
            public const int Flags2None = 0;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS2_PERMIT_READ_IF_EXECUTE_PERM = 8192 ]
            [Register("FLAGS2_PERMIT_READ_IF_EXECUTE_PERM")]
            public const int Flags2PermitReadIfExecutePerm = 8192;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS2_RESOLVE_PATHS_IN_DFS = 4096 ]
            [Register("FLAGS2_RESOLVE_PATHS_IN_DFS")]
            public const int Flags2ResolvePathsInDfs = 4096;
            //
            // Summary:
            //     [ FLAGS2_SECURITY_SIGNATURES = 4 ]
            [Register("FLAGS2_SECURITY_SIGNATURES")]
            public const int Flags2SecuritySignatures = 4;
            //
            // Summary:
            //     [ FLAGS2_STATUS32 = 16384 ]
            [Register("FLAGS2_STATUS32")]
            public const int Flags2Status32 = 16384;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS2_UNICODE = 32768 ]
            [Register("FLAGS2_UNICODE")]
            public const int Flags2Unicode = 32768;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_COPY_SOURCE_MODE_ASCII = 8 ]
            [Register("FLAGS_COPY_SOURCE_MODE_ASCII")]
            public const int FlagsCopySourceModeAscii = 8;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_COPY_TARGET_MODE_ASCII = 4 ]
            [Register("FLAGS_COPY_TARGET_MODE_ASCII")]
            public const int FlagsCopyTargetModeAscii = 4;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_LOCK_AND_READ_WRITE_AND_UNLOCK = 1 ]
            [Register("FLAGS_LOCK_AND_READ_WRITE_AND_UNLOCK")]
            public const int FlagsLockAndReadWriteAndUnlock = 1;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_NONE = 0 ]
            [Register("FLAGS_NONE")]
            public const int FlagsNone = 0;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_NOTIFY_OF_MODIFY_ACTION = 64 ]
            [Register("FLAGS_NOTIFY_OF_MODIFY_ACTION")]
            public const int FlagsNotifyOfModifyAction = 64;
            //
            // Summary:
            //     [ FLAGS_OFFSET = 9 ]
            [Register("FLAGS_OFFSET")]
            public const int FlagsOffset = 9;
            /// <summary>
            /// Equal values appear across different groups and must not be mixed.
            /// FlagsOplockRequestedOrGranted and FlagsTreeCopy are both 32, while
            /// FlagsTargetMustBeFile and FlagsLockAndReadWriteAndUnlock are both 1, so test a value
            /// only against constants from the group it belongs to.
            /// </summary>
            [Register("FLAGS_OPLOCK_REQUESTED_OR_GRANTED")]
            public const int FlagsOplockRequestedOrGranted = 32;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_PATH_NAMES_CANONICALIZED = 16 ]
            [Register("FLAGS_PATH_NAMES_CANONICALIZED")]
            public const int FlagsPathNamesCanonicalized = 16;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_PATH_NAMES_CASELESS = 8 ]
            [Register("FLAGS_PATH_NAMES_CASELESS")]
            public const int FlagsPathNamesCaseless = 8;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_RECEIVE_BUFFER_POSTED = 2 ]
            [Register("FLAGS_RECEIVE_BUFFER_POSTED")]
            public const int FlagsReceiveBufferPosted = 2;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_RESPONSE = 128 ]
            [Register("FLAGS_RESPONSE")]
            public const int FlagsResponse = 128;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_TARGET_MUST_BE_DIRECTORY = 2 ]
            [Register("FLAGS_TARGET_MUST_BE_DIRECTORY")]
            public const int FlagsTargetMustBeDirectory = 2;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_TARGET_MUST_BE_FILE = 1 ]
            [Register("FLAGS_TARGET_MUST_BE_FILE")]
            public const int FlagsTargetMustBeFile = 1;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_TREE_COPY = 32 ]
            [Register("FLAGS_TREE_COPY")]
            public const int FlagsTreeCopy = 32;
            //
            // Summary:
            //     Returns:
            //     [ FLAGS_VERIFY_ALL_WRITES = 16 ]
            [Register("FLAGS_VERIFY_ALL_WRITES")]
            public const int FlagsVerifyAllWrites = 16;
            //
            // Summary:
            //     Returns:
            //     [ GENERIC_ALL = 268435456 ]
            [Register("GENERIC_ALL")]
            public const int GenericAll = 268435456;
            //
            // Summary:
            //     Returns:
            //     [ GENERIC_EXECUTE = 536870912 ]
            [Register("GENERIC_EXECUTE")]
            public const int GenericExecute = 536870912;
            //
            // Summary:
            //     Returns:
            //     [ GENERIC_READ = -2147483648 ]
            [Register("GENERIC_READ")]
            public const int GenericRead = -2147483648;
            //
            // Summary:
            //     Returns:
            //     [ GENERIC_WRITE = 1073741824 ]
            [Register("GENERIC_WRITE")]
            public const int GenericWrite = 1073741824;
            //
            // Summary:
            //     [ HEADER_LENGTH = 32 ]
            [Register("HEADER_LENGTH")]
            public const int HeaderLength = 32;
            //
            // Summary:
            //     Returns:
            //     [ MILLISECONDS_BETWEEN_1970_AND_1601 = 11644473600000 ]
            [Register("MILLISECONDS_BETWEEN_1970_AND_1601")]
            public const long MillisecondsBetween1970And1601 = 11644473600000L;
            //
            // Summary:
            //     Returns:
            //     [ OPEN_FUNCTION_FAIL_IF_EXISTS = 0 ]
            [Register("OPEN_FUNCTION_FAIL_IF_EXISTS")]
            public const int OpenFunctionFailIfExists = 0;
            //
            // Summary:
            //     Returns:
            //     [ OPEN_FUNCTION_OVERWRITE_IF_EXISTS = 32 ]
            [Register("OPEN_FUNCTION_OVERWRITE_IF_EXISTS")]
            public const int OpenFunctionOverwriteIfExists = 32;
            //
            // Summary:
            //     [ READ_CONTROL = 131072 ]
            [Register("READ_CONTROL")]
            public const int ReadControl = 131072;
            //
            // Summary:
            //     Returns:
            //     [ SECURITY_SHARE = 0 ]
            [Register("SECURITY_SHARE")]
            public const int SecurityShare = 0;
            //
            // Summary:
            //     Returns:
            //     [ SECURITY_USER = 1 ]
            [Register("SECURITY_USER")]
            public const int SecurityUser = 1;
            //
            // Summary:
            //     [ SIGNATURE_OFFSET = 14 ]
            [Register("SIGNATURE_OFFSET")]
            public const int SignatureOffset = 14;
            //
            // Summary:
            //     Returns:
            //     [ SYNCHRONIZE = 1048576 ]
            [Register("SYNCHRONIZE")]
            public const int Synchronize = 1048576;
            //
            // Summary:
            //     [ TID_OFFSET = 24 ]
            [Register("TID_OFFSET")]
            public const int TidOffset = 24;
            //
            // Summary:
            //     [ UNI_ENCODING = UTF-16LE ]
            [Register("UNI_ENCODING")]
            public const string UniEncoding = "UTF-16LE";
            //
            // Summary:
            //     [ VC_NUMBER = 1 ]
            [Register("VC_NUMBER")]
            public const int VcNumber = 1;
            //
            // Summary:
            //     Returns:
            //     [ WRITE_DAC = 262144 ]
            [Register("WRITE_DAC")]
            public const int WriteDac = 262144;
            //
            // Summary:
            //     Returns:
            //     [ WRITE_OWNER = 524288 ]
            [Register("WRITE_OWNER")]
            public const int WriteOwner = 524288;
            //
            // Summary:
            //     [ Dynamic Field ]
            [Register("CAPABILITIES")]
            public static int Capabilities
            {
                // Reads the Java static int field each time this getter runs, and nothing is
                // cached here. CAPABILITIES is looked up through SmbTransport's Java class via the
                // shared _members.
                get
                {
                    const string __id = "CAPABILITIES.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// GetObject wraps the Java list that the field refers to, so adding or removing
            /// through the returned wrapper acts on that same Java list.
            /// </summary>
            [Register("CONNECTIONS")]
            public static global::Java.Util.LinkedList Connections
            {
                get
                {
                    const string __id = "CONNECTIONS.Ljava/util/LinkedList;";
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    // TransferLocalRef passes the local reference from GetObjectValue to the
                    // wrapper, which then owns it and releases it.
                    return global::Java.Lang.Object.GetObject<global::Java.Util.LinkedList>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// A separate Java field from the DefaultConnTimeout const, so the two values need not
            /// match. This getter returns the field's current value.
            /// </summary>
            [Register("CONN_TIMEOUT")]
            public static int ConnTimeout
            {
                get
                {
                    const string __id = "CONN_TIMEOUT.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Runtime field, unlike the literal constants above. Any change made on the Java side
            /// shows up on the next read.
            /// </summary>
            [Register("DEFAULT_CAPABILITIES")]
            public static int DefaultCapabilities
            {
                get
                {
                    const string __id = "DEFAULT_CAPABILITIES.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Live counterpart of the defaults. It is read through the same static-field table as
            /// Flags2 but under a different key.
            /// </summary>
            [Register("DEFAULT_FLAGS2")]
            public static int DefaultFlags2
            {
                get
                {
                    const string __id = "DEFAULT_FLAGS2.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// The FLAGS2 field is read fresh on every access. Its bits correspond to the FLAGS2_*
            /// constants, which are single bits that combine by OR, for example Flags2LongFilenames
            /// 1 | Flags2Unicode 32768 = 32769.
            /// </summary>
            [Register("FLAGS2")]
            public static int Flags2
            {
                get
                {
                    const string __id = "FLAGS2.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// GetBooleanValue reads a Java boolean field (signature Z) straight into a bool, with
            /// no reference to release.
            /// </summary>
            [Register("FORCE_UNICODE")]
            public static bool ForceUnicode
            {
                get
                {
                    const string __id = "FORCE_UNICODE.Z";
                    var __v = _members.StaticFields.GetBooleanValue(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Wraps the InetAddress object held by the field. The local reference is handed to the
            /// wrapper via TransferLocalRef.
            /// </summary>
            [Register("LADDR")]
            public static global::Java.Net.InetAddress Laddr
            {
                get
                {
                    const string __id = "LADDR.Ljava/net/InetAddress;";
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::Java.Net.InetAddress>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Plain int field. The signature suffix .I in the key must match the Java field's
            /// type, or the lookup fails.
            /// </summary>
            [Register("LM_COMPATIBILITY")]
            public static int LmCompatibility
            {
                get
                {
                    const string __id = "LM_COMPATIBILITY.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Read on every access from the Java static int field.
            /// </summary>
            [Register("LPORT")]
            public static int Lport
            {
                get
                {
                    const string __id = "LPORT.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// A separate field from DefaultMaxMpxCount, so its value can differ from the const 10.
            /// </summary>
            [Register("MAX_MPX_COUNT")]
            public static int MaxMpxCount
            {
                get
                {
                    const string __id = "MAX_MPX_COUNT.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// JNIEnv.GetString copies the Java string's characters into a .NET string and, with
            /// TransferLocalRef, deletes the local reference afterwards.
            /// </summary>
            [Register("NATIVE_LANMAN")]
            public static string NativeLanman
            {
                get
                {
                    const string __id = "NATIVE_LANMAN.Ljava/lang/String;";
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return JNIEnv.GetString(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Same string conversion as NativeLanman, applied to another Java String field.
            /// </summary>
            [Register("NATIVE_OS")]
            public static string NativeOs
            {
                get
                {
                    const string __id = "NATIVE_OS.Ljava/lang/String;";
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return JNIEnv.GetString(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Read fresh each time, so a value the Java side sets later is picked up on the next
            /// access.
            /// </summary>
            [Register("NETBIOS_HOSTNAME")]
            public static string NetbiosHostname
            {
                get
                {
                    const string __id = "NETBIOS_HOSTNAME.Ljava/lang/String;";
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return JNIEnv.GetString(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Returns the SmbTransport held in a static Java field. GetObject uses the protected
            /// handle constructor when no wrapper exists yet, which is one way a managed
            /// SmbTransport comes into being.
            /// </summary>
            [Register("NULL_TRANSPORT")]
            public static SmbTransport NullTransport
            {
                get
                {
                    const string __id = "NULL_TRANSPORT.Ljcifs/smb/SmbTransport;";
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbTransport>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// String field read and converted on each access, in the same way as NativeOs.
            /// </summary>
            [Register("OEM_ENCODING")]
            public static string OemEncoding
            {
                get
                {
                    const string __id = "OEM_ENCODING.Ljava/lang/String;";
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return JNIEnv.GetString(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Int field read directly, with no object reference involved.
            /// </summary>
            [Register("PID")]
            public static int Pid
            {
                get
                {
                    const string __id = "PID.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// A separate field from the DefaultRcvBufSize const, so the two values need not match.
            /// </summary>
            [Register("RCV_BUF_SIZE")]
            public static int RcvBufSize
            {
                get
                {
                    const string __id = "RCV_BUF_SIZE.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Live field, distinct from the DefaultResponseTimeout const.
            /// </summary>
            [Register("RESPONSE_TIMEOUT")]
            public static int ResponseTimeout
            {
                get
                {
                    const string __id = "RESPONSE_TIMEOUT.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Boolean field read with GetBooleanValue on every call.
            /// </summary>
            [Register("SIGNPREF")]
            public static bool Signpref
            {
                get
                {
                    const string __id = "SIGNPREF.Z";
                    var __v = _members.StaticFields.GetBooleanValue(__id);
                    return __v;
                }
            }

            /// <summary>
            /// A separate field from DefaultSndBufSize, read at run time.
            /// </summary>
            [Register("SND_BUF_SIZE")]
            public static int SndBufSize
            {
                get
                {
                    const string __id = "SND_BUF_SIZE.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Live field, distinct from the DefaultSoTimeout const.
            /// </summary>
            [Register("SO_TIMEOUT")]
            public static int SoTimeout
            {
                get
                {
                    const string __id = "SO_TIMEOUT.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// A separate field from DefaultSsnLimit, so it may hold a different value than 250.
            /// </summary>
            [Register("SSN_LIMIT")]
            public static int SsnLimit
            {
                get
                {
                    const string __id = "SSN_LIMIT.I";
                    var __v = _members.StaticFields.GetInt32Value(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Boolean field read fresh each time, with no caching in this wrapper.
            /// </summary>
            [Register("TCP_NODELAY")]
            public static bool TcpNodelay
            {
                get
                {
                    const string __id = "TCP_NODELAY.Z";
                    var __v = _members.StaticFields.GetBooleanValue(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Wraps the Java TimeZone object the field holds. Ownership of the local reference
            /// passes to the wrapper.
            /// </summary>
            [Register("TZ")]
            public static Java.Util.TimeZone Tz
            {
                get
                {
                    const string __id = "TZ.Ljava/util/TimeZone;";
                    var __v = _members.StaticFields.GetObjectValue(__id);
                    return global::Java.Lang.Object.GetObject<global::Java.Util.TimeZone>(__v.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Boolean field looked up by the key USE_BATCHING.Z.
            /// </summary>
            [Register("USE_BATCHING")]
            public static bool UseBatching
            {
                get
                {
                    const string __id = "USE_BATCHING.Z";
                    var __v = _members.StaticFields.GetBooleanValue(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Boolean field read on every access from the Java class.
            /// </summary>
            [Register("USE_EXTSEC")]
            public static bool UseExtsec
            {
                get
                {
                    const string __id = "USE_EXTSEC.Z";
                    var __v = _members.StaticFields.GetBooleanValue(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Boolean field. Like the others, it is not cached on the managed side.
            /// </summary>
            [Register("USE_NTSMBS")]
            public static bool UseNtsmbs
            {
                get
                {
                    const string __id = "USE_NTSMBS.Z";
                    var __v = _members.StaticFields.GetBooleanValue(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Boolean field read through GetBooleanValue.
            /// </summary>
            [Register("USE_NTSTATUS")]
            public static bool UseNtstatus
            {
                get
                {
                    const string __id = "USE_NTSTATUS.Z";
                    var __v = _members.StaticFields.GetBooleanValue(__id);
                    return __v;
                }
            }

            /// <summary>
            /// Boolean field. It is independent of the ForceUnicode field read above, since the two
            /// are looked up under different keys.
            /// </summary>
            [Register("USE_UNICODE")]
            public static bool UseUnicode
            {
                get
                {
                    const string __id = "USE_UNICODE.Z";
                    var __v = _members.StaticFields.GetBooleanValue(__id);
                    return __v;
                }
            }
        }
    }
}
