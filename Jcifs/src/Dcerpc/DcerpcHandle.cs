/*
 * Gives .NET code a JNI view of an abstract Java DCE/RPC handle. The static GetHandle asks Java to
 * turn a URL and NTLM credentials into a concrete handle. Callers then use Bind, Sendrecv and
 * SetDcerpcSecurityProvider, each forwarded to the Java object, and the abstract Close. The
 * protected properties Binding, MaxRecv, MaxXmit, SecurityProvider and State read and write fields
 * of the Java object directly. Managed subclasses must supply Close, DoSendFragment and
 * DoReceiveFragment, and the n_ callbacks, with delegates cached on first request, route Java's
 * calls of these and of the virtual methods to the managed overrides.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc {
	[global::Android.Runtime.Register ("jcifs/dcerpc/DcerpcHandle", DoNotGenerateAcw=true)]
	public abstract class DcerpcHandle : global::Java.Lang.Object, global::Jcifs.Dcerpc.IDcerpcConstants {
		/// <summary>
		/// The flag constants are distinct powers of two from 1 to 128, so they combine with
		/// bitwise OR and are tested with AND. For example, DcerpcFirstFrag | DcerpcLastFrag is 3,
		/// and 3 &amp; DcerpcLastFrag is 2, which is non-zero.
		/// </summary>
		public static class InterfaceConsts {
			[global::Android.Runtime.Register ("DCERPC_CONC_MPX")]
			public const int DcerpcConcMpx = (int) 16;

			[global::Android.Runtime.Register ("DCERPC_DID_NOT_EXECUTE")]
			public const int DcerpcDidNotExecute = (int) 32;

			[global::Android.Runtime.Register ("DCERPC_FIRST_FRAG")]
			public const int DcerpcFirstFrag = (int) 1;

			[global::Android.Runtime.Register ("DCERPC_LAST_FRAG")]
			public const int DcerpcLastFrag = (int) 2;

			[global::Android.Runtime.Register ("DCERPC_MAYBE")]
			public const int DcerpcMaybe = (int) 64;

			[global::Android.Runtime.Register ("DCERPC_OBJECT_UUID")]
			public const int DcerpcObjectUuid = (int) 128;

			[global::Android.Runtime.Register ("DCERPC_PENDING_CANCEL")]
			public const int DcerpcPendingCancel = (int) 4;

			[global::Android.Runtime.Register ("DCERPC_RESERVED_1")]
			public const int DcerpcReserved1 = (int) 8;

			[global::Android.Runtime.Register ("DCERPC_UUID_SYNTAX_NDR")]
			public static global::Jcifs.Dcerpc.UUID DcerpcUuidSyntaxNdr {
				get {
					// Each access reads the Java static field over JNI and wraps the returned UUID
					// object, taking over its local reference.
					return global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.UUID> (_members.StaticFields.GetObjectValue ("DCERPC_UUID_SYNTAX_NDR.Ljcifs/dcerpc/UUID;").Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}
		}

		/// <summary>
		/// Lookup table shared by all members below. Every protected field property goes through it
		/// on each get and set, so no managed copy of those values can fall out of step with Java.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/DcerpcHandle", typeof (DcerpcHandle));

		internal static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java object; transfer says whether
		/// the wrapper takes over the given reference.
		/// </summary>
		protected DcerpcHandle (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate? cb_getPrincipal;
		static Delegate GetGetPrincipalHandler ()
		{
			if (cb_getPrincipal is null)
				cb_getPrincipal = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPrincipal);
			return cb_getPrincipal;
		}

		static IntPtr n_GetPrincipal (nint jnienv, nint native__this)
		{
			// Java's call to getPrincipal arrives here and is answered by the managed Principal
			// property. Java code therefore receives whatever a subclass override of Principal
			// returns.
			global::Jcifs.Dcerpc.DcerpcHandle __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcHandle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Principal);
		}

		public virtual unsafe global::Java.Security.IPrincipal Principal {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcHandle']/method[@name='getPrincipal' and count(parameter)=0]"
			[Register ("getPrincipal", "()Ljava/security/Principal;", "GetGetPrincipalHandler")]
			get {
				const string __id = "getPrincipal.()Ljava/security/Principal;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The Java object is wrapped as IPrincipal, and the local reference passes to
					// the wrapper.
					return global::Java.Lang.Object.GetObject<global::Java.Security.IPrincipal> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		static Delegate? cb_getServer;
		static Delegate GetGetServerHandler ()
		{
			if (cb_getServer is null)
				cb_getServer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetServer);
			return cb_getServer;
		}

		static IntPtr n_GetServer (nint jnienv, nint native__this)
		{
			global::Jcifs.Dcerpc.DcerpcHandle __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcHandle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A null Server becomes a zero handle, so Java receives null.
			return JNIEnv.NewString (__this.Server);
		}

		public virtual unsafe string? Server {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcHandle']/method[@name='getServer' and count(parameter)=0]"
			[Register ("getServer", "()Ljava/lang/String;", "GetGetServerHandler")]
			get {
				const string __id = "getServer.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Returns null when the Java method returns null, which is why the property
					// type is string?.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate? cb_bind;
		static Delegate GetBindHandler ()
		{
			if (cb_bind is null)
				cb_bind = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Bind);
			return cb_bind;
		}

		static void n_Bind (nint jnienv, nint native__this)
		{
			global::Jcifs.Dcerpc.DcerpcHandle __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcHandle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Routes Java's bind call to the managed Bind, so a subclass override of Bind runs
			// even when the call starts in Java code.
			__this.Bind ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcHandle']/method[@name='bind' and count(parameter)=0]"
		[Register ("bind", "()V", "GetBindHandler")]
		public virtual unsafe void Bind ()
		{
			const string __id = "bind.()V";
			try {
				// Exceptions thrown by the Java bind surface here as managed Java.Lang.Throwable
				// instances.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_close;
		static Delegate GetCloseHandler ()
		{
			if (cb_close is null)
				cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		static void n_Close (nint jnienv, nint native__this)
		{
			global::Jcifs.Dcerpc.DcerpcHandle __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcHandle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Close is abstract in this class, so this callback always lands in a subclass
			// implementation.
			__this.Close ();
		}

		/// <summary>
		/// The getter and setter touch the Java field directly on every access. The getter wraps a
		/// new local reference, so each repeated read crosses JNI.
		/// </summary>
		[Register ("binding")]
		protected DcerpcBinding Binding {
			get {
				return global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcBinding> (_members.InstanceFields.GetObjectValue ("binding.Ljcifs/dcerpc/DcerpcBinding;", this).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			set {
				// The temporary local reference is needed only for the store, because the Java
				// field then holds the object itself. The finally deletes the temporary even if
				// the store throws, and a null value is stored as Java null.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("binding.Ljcifs/dcerpc/DcerpcBinding;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// max_recv and max_xmit are plain Java int fields. A set is visible to Java code at once,
		/// because nothing is cached on the managed side.
		/// </summary>
		[Register ("max_recv")]
		protected int MaxRecv {
			get { return _members.InstanceFields.GetInt32Value ("max_recv.I", this); }
			set { _members.InstanceFields.SetValue ("max_recv.I", this, value); }
		}

		[Register ("max_xmit")]
		protected int MaxXmit {
			get { return _members.InstanceFields.GetInt32Value ("max_xmit.I", this); }
			set { _members.InstanceFields.SetValue ("max_xmit.I", this, value); }
		}

		/// <summary>
		/// Warning 0169 is suppressed because these delegate fields and handlers are reached only
		/// through the connector names in the Register attributes, never by direct calls.
		/// </summary>
		static Delegate? cb_doReceiveFragment_arrayBZ;
#pragma warning disable 0169
		static Delegate GetDoReceiveFragment_arrayBZHandler ()
		{
			if (cb_doReceiveFragment_arrayBZ is null)
				cb_doReceiveFragment_arrayBZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_V) n_DoReceiveFragment_arrayBZ);
			return cb_doReceiveFragment_arrayBZ;
		}

		static void n_DoReceiveFragment_arrayBZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
		{
			global::Jcifs.Dcerpc.DcerpcHandle __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcHandle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// JNIEnv.GetArray copies the Java byte array into a new managed array, so the override
			// writes into a copy rather than Java's buffer.
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.DoReceiveFragment (p0, p1);
			// Copying back after the call is what makes the bytes the override stored in p0
			// visible to Java; without it, Java would see its array unchanged. A null array is
			// skipped in both directions.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		static Delegate? cb_doSendFragment_arrayBIIZ;
#pragma warning disable 0169
		static Delegate GetDoSendFragment_arrayBIIZHandler ()
		{
			if (cb_doSendFragment_arrayBIIZ is null)
				cb_doSendFragment_arrayBIIZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIIZ_V) n_DoSendFragment_arrayBIIZ);
			return cb_doSendFragment_arrayBIIZ;
		}

		static void n_DoSendFragment_arrayBIIZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, bool p3)
		{
			global::Jcifs.Dcerpc.DcerpcHandle __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcHandle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// p1, p2 and p3 pass through unchanged. The byte array takes the same copy-in,
			// copy-back path as in DoReceiveFragment, so changes the send override makes to p0
			// also reach Java.
			__this.DoSendFragment (p0, p1, p2, p3);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		[Register ("securityProvider")]
		protected IDcerpcSecurityProvider SecurityProvider {
			get {
				// The stored Java object is wrapped as IDcerpcSecurityProvider, and its local
				// reference is handed to the wrapper.
				return global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.IDcerpcSecurityProvider> (_members.InstanceFields.GetObjectValue ("securityProvider.Ljcifs/dcerpc/DcerpcSecurityProvider;", this).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			set {
				// Uses the same temporary-reference pattern as Binding: the value is stored and
				// the local reference deleted, with null stored as Java null.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("securityProvider.Ljcifs/dcerpc/DcerpcSecurityProvider;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The Java int field is read and written in place on each access.
		/// </summary>
		[Register ("state")]
		protected int State {
			get { return _members.InstanceFields.GetInt32Value ("state.I", this); }
			set { _members.InstanceFields.SetValue ("state.I", this, value); }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcHandle']/constructor[@name='DcerpcHandle' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe DcerpcHandle () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java object already backs this wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// DcerpcHandle is abstract, so this runs only from a subclass constructor, and
			// GetType() is that subclass. StartCreateInstance therefore builds the subclass's Java
			// peer, and SetHandle ties it to this wrapper before FinishCreateInstance completes
			// construction.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcHandle']/method[@name='getHandle' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='jcifs.smb.NtlmPasswordAuthentication']]"
		[Register ("getHandle", "(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;)Ljcifs/dcerpc/DcerpcHandle;", "")]
		public static unsafe global::Jcifs.Dcerpc.DcerpcHandle? GetHandle (string? url, global::Jcifs.Smb.NtlmPasswordAuthentication? auth)
		{
			// Static factory: the URL string and credentials go to Java's getHandle, which decides
			// the concrete handle type. The wrapper returned is null when Java returns null.
			const string __id = "getHandle.(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;)Ljcifs/dcerpc/DcerpcHandle;";
			IntPtr native_url = JNIEnv.NewString (url);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_url);
				// A null auth passes Java null.
				__args [1] = new JniArgumentValue (auth == null ? IntPtr.Zero : auth.Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// GetObject wraps the result using the most specific registered managed type for
				// its Java class, so the value may be a DcerpcHandle subclass.
				return global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcHandle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_url);
				// The native URL string is deleted after the call. KeepAlive keeps auth's wrapper
				// alive until Java has finished with its handle.
				global::System.GC.KeepAlive (auth);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcHandle']/method[@name='parseBinding' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("parseBinding", "(Ljava/lang/String;)Ljcifs/dcerpc/DcerpcBinding;", "")]
		protected static unsafe global::Jcifs.Dcerpc.DcerpcBinding? ParseBinding (string? str)
		{
			// Java parses the string into a DcerpcBinding; the temporary Java string is freed in
			// finally whether or not parsing throws.
			const string __id = "parseBinding.(Ljava/lang/String;)Ljcifs/dcerpc/DcerpcBinding;";
			IntPtr native_str = JNIEnv.NewString (str);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_str);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcBinding> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_str);
			}
		}

		static Delegate? cb_sendrecv_Ljcifs_dcerpc_DcerpcMessage_;
		static Delegate GetSendrecv_Ljcifs_dcerpc_DcerpcMessage_Handler ()
		{
			if (cb_sendrecv_Ljcifs_dcerpc_DcerpcMessage_ is null)
				cb_sendrecv_Ljcifs_dcerpc_DcerpcMessage_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Sendrecv_Ljcifs_dcerpc_DcerpcMessage_);
			return cb_sendrecv_Ljcifs_dcerpc_DcerpcMessage_;
		}

		static void n_Sendrecv_Ljcifs_dcerpc_DcerpcMessage_ (nint jnienv, nint native__this, nint native_msg)
		{
			global::Jcifs.Dcerpc.DcerpcHandle __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcHandle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The message is wrapped without taking Java's reference, then handed to the managed
			// Sendrecv so a subclass override handles it.
			global::Jcifs.Dcerpc.DcerpcMessage? msg = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcMessage> (native_msg, JniHandleOwnership.DoNotTransfer)!;
			__this.Sendrecv (msg);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcHandle']/method[@name='sendrecv' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.DcerpcMessage']]"
		[Register ("sendrecv", "(Ljcifs/dcerpc/DcerpcMessage;)V", "GetSendrecv_Ljcifs_dcerpc_DcerpcMessage_Handler")]
		public virtual unsafe void Sendrecv (global::Jcifs.Dcerpc.DcerpcMessage? msg)
		{
			const string __id = "sendrecv.(Ljcifs/dcerpc/DcerpcMessage;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null msg goes to Java as null. KeepAlive in finally stops msg from being
				// collected while Java still reads its handle.
				__args [0] = new JniArgumentValue (msg == null ? IntPtr.Zero : msg.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (msg);
			}
		}

		static Delegate? cb_setDcerpcSecurityProvider_Ljcifs_dcerpc_DcerpcSecurityProvider_;
		static Delegate GetSetDcerpcSecurityProvider_Ljcifs_dcerpc_DcerpcSecurityProvider_Handler ()
		{
			if (cb_setDcerpcSecurityProvider_Ljcifs_dcerpc_DcerpcSecurityProvider_ is null)
				cb_setDcerpcSecurityProvider_Ljcifs_dcerpc_DcerpcSecurityProvider_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDcerpcSecurityProvider_Ljcifs_dcerpc_DcerpcSecurityProvider_);
			return cb_setDcerpcSecurityProvider_Ljcifs_dcerpc_DcerpcSecurityProvider_;
		}

		static void n_SetDcerpcSecurityProvider_Ljcifs_dcerpc_DcerpcSecurityProvider_ (nint jnienv, nint native__this, nint native_securityProvider)
		{
			global::Jcifs.Dcerpc.DcerpcHandle __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcHandle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wrapped without taking ownership, then passed to the managed setter so that subclass
			// overrides see it.
			global::Jcifs.Dcerpc.IDcerpcSecurityProvider? securityProvider = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.IDcerpcSecurityProvider> (native_securityProvider, JniHandleOwnership.DoNotTransfer)!;
			__this.SetDcerpcSecurityProvider (securityProvider);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcHandle']/method[@name='setDcerpcSecurityProvider' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.DcerpcSecurityProvider']]"
		[Register ("setDcerpcSecurityProvider", "(Ljcifs/dcerpc/DcerpcSecurityProvider;)V", "GetSetDcerpcSecurityProvider_Ljcifs_dcerpc_DcerpcSecurityProvider_Handler")]
		public virtual unsafe void SetDcerpcSecurityProvider (global::Jcifs.Dcerpc.IDcerpcSecurityProvider? securityProvider)
		{
			const string __id = "setDcerpcSecurityProvider.(Ljcifs/dcerpc/DcerpcSecurityProvider;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The provider is cast to Java.Lang.Object to reach its Handle, so an
				// implementation that does not derive from Java.Lang.Object fails the cast with
				// InvalidCastException. A null provider becomes Java null through ?. and ??.
				__args [0] = new JniArgumentValue (((global::Java.Lang.Object?) securityProvider)?.Handle ?? IntPtr.Zero);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (securityProvider);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcHandle']/method[@name='close' and count(parameter)=0]"
		[Register ("close", "()V", "GetCloseHandler")]
		public abstract void Close ();

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcHandle']/method[@name='doReceiveFragment' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='boolean']]"
		[Register ("doReceiveFragment", "([BZ)V", "GetDoReceiveFragment_arrayBZHandler")]
		protected abstract void DoReceiveFragment (byte[]? p0, bool p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcHandle']/method[@name='doSendFragment' and count(parameter)=4 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='boolean']]"
		[Register ("doSendFragment", "([BIIZ)V", "GetDoSendFragment_arrayBIIZHandler")]
		protected abstract void DoSendFragment (byte[]? p0, int p1, int p2, bool p3);
	}
}
