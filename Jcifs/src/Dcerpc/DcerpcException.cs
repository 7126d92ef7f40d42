/*
 * Makes a Java DCE/RPC exception type usable from .NET through JNI. The nested InterfaceConsts
 * class holds fault and Windows error codes as C# constants, plus four lists read from Java static
 * arrays on each access. ErrorCode, RootCause and ToString call the Java methods through the
 * shared _members table. The n_ callbacks, with their delegates cached on first request, let
 * Java's calls to getErrorCode, getRootCause and toString reach managed overrides. The two
 * constructors create and attach a Java object only when the wrapper has no handle yet.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc {
	/// <summary>
	/// The Java class already exists, so DoNotGenerateAcw keeps the runtime from producing a Java
	/// wrapper class for this type. The string must match the Java class name, or every lookup
	/// through _members fails to resolve.
	/// </summary>
	[global::Android.Runtime.Register ("jcifs/dcerpc/DcerpcException", DoNotGenerateAcw=true)]
	public class DcerpcException : global::Java.IO.IOException, global::Jcifs.Dcerpc.IDcerpcError, global::Jcifs.Smb.IWinError {
		/// <summary>
		/// Constants and static arrays are collected here and reached as
		/// DcerpcException.InterfaceConsts. The int constants are plain copied values that need no
		/// JNI call, unlike the four list properties.
		/// </summary>
		public static class InterfaceConsts {
			[global::Android.Runtime.Register ("DCERPC_FAULT_CODES")]
			public static global::System.Collections.Generic.IList<int> DcerpcFaultCodes {
				get {
					// Every read fetches the Java static int array anew and wraps it.
					// TransferLocalRef gives the local reference to the wrapper, so nothing here
					// frees it. Since each access crosses JNI, read the list once into a variable
					// before looping over it.
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (_members.StaticFields.GetObjectValue ("DCERPC_FAULT_CODES.[I").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			[global::Android.Runtime.Register ("DCERPC_FAULT_MESSAGES")]
			public static global::System.Collections.Generic.IList<string> DcerpcFaultMessages {
				get {
					// The text after the dot is the JNI field signature, here an array of
					// java.lang.String. If it does not match the Java field's declared type, the
					// lookup fails at run time.
					return global::Android.Runtime.JavaArray<string>.FromJniHandle (_members.StaticFields.GetObjectValue ("DCERPC_FAULT_MESSAGES.[Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			[global::Android.Runtime.Register ("WINERR_CODES")]
			public static global::System.Collections.Generic.IList<int> WinerrCodes {
				get {
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (_members.StaticFields.GetObjectValue ("WINERR_CODES.[I").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			[global::Android.Runtime.Register ("WINERR_MESSAGES")]
			public static global::System.Collections.Generic.IList<string> WinerrMessages {
				get {
					return global::Android.Runtime.JavaArray<string>.FromJniHandle (_members.StaticFields.GetObjectValue ("WINERR_MESSAGES.[Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Two names can share one value: DcerpcFaultAccessDenied and ErrorAccessDenied are
			/// both 5. A C# switch over codes from both groups therefore cannot list both as
			/// separate case labels.
			/// </summary>
			[global::Android.Runtime.Register ("DCERPC_FAULT_ACCESS_DENIED")]
			public const int DcerpcFaultAccessDenied = (int) 5;

			[global::Android.Runtime.Register ("DCERPC_FAULT_CANT_PERFORM")]
			public const int DcerpcFaultCantPerform = (int) 1752;

			[global::Android.Runtime.Register ("DCERPC_FAULT_CONTEXT_MISMATCH")]
			public const int DcerpcFaultContextMismatch = (int) 469762074;

			[global::Android.Runtime.Register ("DCERPC_FAULT_INVALID_TAG")]
			public const int DcerpcFaultInvalidTag = (int) 469762054;

			[global::Android.Runtime.Register ("DCERPC_FAULT_NDR")]
			public const int DcerpcFaultNdr = (int) 1783;

			[global::Android.Runtime.Register ("DCERPC_FAULT_OP_RNG_ERROR")]
			public const int DcerpcFaultOpRngError = (int) 469827586;

			[global::Android.Runtime.Register ("DCERPC_FAULT_OTHER")]
			public const int DcerpcFaultOther = (int) 1;

			[global::Android.Runtime.Register ("DCERPC_FAULT_PROTO_ERROR")]
			public const int DcerpcFaultProtoError = (int) 469827595;

			[global::Android.Runtime.Register ("DCERPC_FAULT_UNK_IF")]
			public const int DcerpcFaultUnkIf = (int) 469827587;

			[global::Android.Runtime.Register ("ERROR_ACCESS_DENIED")]
			public const int ErrorAccessDenied = (int) 5;

			[global::Android.Runtime.Register ("ERROR_BAD_PIPE")]
			public const int ErrorBadPipe = (int) 230;

			[global::Android.Runtime.Register ("ERROR_MORE_DATA")]
			public const int ErrorMoreData = (int) 234;

			[global::Android.Runtime.Register ("ERROR_NO_BROWSER_SERVERS_FOUND")]
			public const int ErrorNoBrowserServersFound = (int) 6118;

			[global::Android.Runtime.Register ("ERROR_NO_DATA")]
			public const int ErrorNoData = (int) 232;

			[global::Android.Runtime.Register ("ERROR_PIPE_BUSY")]
			public const int ErrorPipeBusy = (int) 231;

			[global::Android.Runtime.Register ("ERROR_PIPE_NOT_CONNECTED")]
			public const int ErrorPipeNotConnected = (int) 233;

			[global::Android.Runtime.Register ("ERROR_REQ_NOT_ACCEP")]
			public const int ErrorReqNotAccep = (int) 71;

			[global::Android.Runtime.Register ("ERROR_SUCCESS")]
			public const int ErrorSuccess = (int) 0;
		}

		/// <summary>
		/// Shared JNI lookup table for the Java class. The fields and methods below are found by
		/// their "name.signature" strings, resolved on first use and reused by every instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/DcerpcException", typeof (DcerpcException));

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
			// ThresholdClass and ThresholdType tell the invoke helpers which type declares these
			// members. When the instance's runtime type is a managed subclass, the Java method is
			// called non-virtually, so an override that calls the base getter does not re-enter
			// itself.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java object; transfer says whether
		/// this wrapper takes over the given reference.
		/// </summary>
		protected DcerpcException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate? cb_getErrorCode;
		/// <summary>
		/// The delegate is built on first request and cached in cb_getErrorCode, so registration
		/// for Java-to-managed calls reuses one instance.
		/// </summary>
		static Delegate GetGetErrorCodeHandler ()
		{
			if (cb_getErrorCode is null)
				cb_getErrorCode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetErrorCode);
			return cb_getErrorCode;
		}

		static int n_GetErrorCode (nint jnienv, nint native__this)
		{
			// DoNotTransfer leaves the caller's reference with Java. Reading the virtual ErrorCode
			// property afterwards means Java sees any managed subclass override.
			global::Jcifs.Dcerpc.DcerpcException __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcException> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ErrorCode;
		}

		public virtual unsafe int ErrorCode {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcException']/method[@name='getErrorCode' and count(parameter)=0]"
			[Register ("getErrorCode", "()I", "GetGetErrorCodeHandler")]
			get {
				const string __id = "getErrorCode.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate? cb_getRootCause;
		static Delegate GetGetRootCauseHandler ()
		{
			if (cb_getRootCause is null)
				cb_getRootCause = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRootCause);
			return cb_getRootCause;
		}

		static IntPtr n_GetRootCause (nint jnienv, nint native__this)
		{
			global::Jcifs.Dcerpc.DcerpcException __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcException> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Throwable goes back to Java as a fresh local reference, or zero when RootCause
			// is null.
			return JNIEnv.ToLocalJniHandle (__this.RootCause);
		}

		public virtual unsafe global::Java.Lang.Throwable RootCause {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcException']/method[@name='getRootCause' and count(parameter)=0]"
			[Register ("getRootCause", "()Ljava/lang/Throwable;", "GetGetRootCauseHandler")]
			get {
				const string __id = "getRootCause.()Ljava/lang/Throwable;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef lets the wrapper own the returned reference. A null Java
					// result comes back as null despite the ! operator, which only silences the
					// nullable warning.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Throwable> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		static Delegate? cb_toString;
		static Delegate GetToStringHandler ()
		{
			if (cb_toString is null)
				cb_toString = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToString);
			return cb_toString;
		}

		static IntPtr n_ToString (nint jnienv, nint native__this)
		{
			global::Jcifs.Dcerpc.DcerpcException __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcException> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.ToString ());
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcException']/method[@name='toString' and count(parameter)=0]"
		[Register ("toString", "()Ljava/lang/String;", "GetToStringHandler")]
		public override unsafe global::System.String ToString ()
		{
			const string __id = "toString.()Ljava/lang/String;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcException']/constructor[@name='DcerpcException' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe DcerpcException (string? msg) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object already backs this wrapper, for instance when
			// Java created it first. Creating another would leave one wrapper with two Java
			// objects.
			if (Handle != IntPtr.Zero)
				return;

			// A null msg becomes a zero handle, which Java receives as null.
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_msg);
				// Passing GetType() rather than DcerpcException lets a managed subclass get its
				// own Java peer class. SetHandle registers the object before FinishCreateInstance
				// completes construction, so Java calls into overridden members during
				// construction find this wrapper.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				// Freed in finally, so the temporary string reference is released even when
				// construction throws; the Java object holds its own reference to the message.
				JNIEnv.DeleteLocalRef (native_msg);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcException']/constructor[@name='DcerpcException' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Throwable']]"
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public unsafe DcerpcException (string? msg, global::Java.Lang.Throwable? rootCause) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_msg);
				__args [1] = new JniArgumentValue (rootCause == null ? IntPtr.Zero : rootCause.Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/Throwable;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/Throwable;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_msg);
				// Keeps the rootCause wrapper, and with it its handle, from being collected while
				// the Java constructor still uses it.
				global::System.GC.KeepAlive (rootCause);
			}
		}
	}
}
