/*
 * Exposes the Java exception jcifs.netbios.NbtException, a subclass of java.io.IOException, to
 * managed code. The public constants mirror the Java error codes. ErrorClass and ErrorCode read
 * and write the matching int fields on the Java object directly through field IDs, and
 * GetErrorString asks the Java class to turn a class and code pair into text. ToString is also set
 * up for the reverse path: when Java calls toString on the peer of a managed subclass, the runtime
 * goes through GetToStringHandler and n_ToString back into the managed override.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Netbios {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']"
	[global::Android.Runtime.Register ("jcifs/netbios/NbtException", DoNotGenerateAcw=true)]
	public class NbtException : global::Java.IO.IOException {
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='ACT_ERR']"
		[Register ("ACT_ERR")]
		public const int ActErr = (int) 6;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='CALLED_NOT_PRESENT']"
		[Register ("CALLED_NOT_PRESENT")]
		public const int CalledNotPresent = (int) 130;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='CFT_ERR']"
		[Register ("CFT_ERR")]
		public const int CftErr = (int) 7;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='CONNECTION_REFUSED']"
		[Register ("CONNECTION_REFUSED")]
		public const int ConnectionRefused = (int) -1;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='ERR_NAM_SRVC']"
		[Register ("ERR_NAM_SRVC")]
		public const int ErrNamSrvc = (int) 1;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='ERR_SSN_SRVC']"
		[Register ("ERR_SSN_SRVC")]
		public const int ErrSsnSrvc = (int) 2;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='FMT_ERR']"
		[Register ("FMT_ERR")]
		public const int FmtErr = (int) 1;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='IMP_ERR']"
		[Register ("IMP_ERR")]
		public const int ImpErr = (int) 4;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='NOT_LISTENING_CALLED']"
		[Register ("NOT_LISTENING_CALLED")]
		public const int NotListeningCalled = (int) 128;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='NOT_LISTENING_CALLING']"
		[Register ("NOT_LISTENING_CALLING")]
		public const int NotListeningCalling = (int) 129;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='NO_RESOURCES']"
		[Register ("NO_RESOURCES")]
		public const int NoResources = (int) 131;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='RFS_ERR']"
		[Register ("RFS_ERR")]
		public const int RfsErr = (int) 5;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='SRV_ERR']"
		[Register ("SRV_ERR")]
		public const int SrvErr = (int) 2;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='SUCCESS']"
		[Register ("SUCCESS")]
		public const int Success = (int) 0;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='UNSPECIFIED']"
		[Register ("UNSPECIFIED")]
		public const int Unspecified = (int) 143;

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='errorClass']"
		[Register ("errorClass")]
		public int ErrorClass {
			// Each get reads the Java field through JNI at the time of the call; no copy is kept
			// on the managed side.
			get {
				const string __id = "errorClass.I";
				return _members.InstanceFields.GetInt32Value (__id, this);
			}
			set {
				const string __id = "errorClass.I";
				// Writes straight into the Java object's errorClass field, so Java code that reads
				// the field sees the new value.
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/field[@name='errorCode']"
		[Register ("errorCode")]
		public int ErrorCode {
			get {
				const string __id = "errorCode.I";
				return _members.InstanceFields.GetInt32Value (__id, this);
			}
			set {
				const string __id = "errorCode.I";
				// Same as ErrorClass, against the errorCode field with its own "errorCode.I" key.
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Per-class cache of the Java class handle and of the method and field IDs, keyed by
		/// "name.signature" or "name.type" strings.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/netbios/NbtException", typeof (NbtException));

		internal static new IntPtr class_ref {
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
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java exception; the ownership flag decides
		/// whether the wrapper takes over the reference.
		/// </summary>
		protected NbtException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/constructor[@name='NbtException' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register (".ctor", "(II)V", "")]
		public unsafe NbtException (int errorClass, int errorCode) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object exists, as when this wrapper is
			// being attached to it, so construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (errorClass);
				__args [1] = new JniArgumentValue (errorCode);
				// Passing GetType() lets a managed subclass create the Java object for its own
				// runtime type; the two int arguments follow the "(II)V" signature in order.
				var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				// FinishCreateInstance gets the same arguments so the Java constructor can be run
				// on the new object once SetHandle has bound it to this wrapper.
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/method[@name='getErrorString' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("getErrorString", "(II)Ljava/lang/String;", "")]
		public static unsafe string GetErrorString (int errorClass, int errorCode)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (errorClass);
			__args [1] = new JniArgumentValue (errorCode);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("getErrorString.(II)Ljava/lang/String;", __args);
			// The returned Java string is copied into a managed string and its local reference
			// released.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		#pragma warning disable 0169
		/// <summary>
		/// Returns the cached delegate the runtime registers for Java's toString; it is created on
		/// first use and reused after that.
		/// </summary>
		static Delegate GetToStringHandler ()
		{
			if (cb_toString == null)
				cb_toString = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToString);
			return cb_toString;
		}

		/// <summary>
		/// Called from Java with the JNI environment and the Java object, never with managed
		/// arguments; it must return a JNI string reference.
		/// </summary>
		static IntPtr n_ToString (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the Java caller; this looks up or
			// creates the managed wrapper without taking ownership.
			global::Jcifs.Netbios.NbtException __this = global::Java.Lang.Object.GetObject<global::Jcifs.Netbios.NbtException> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the managed ToString, which a subclass may override, and returns a new local
			// Java string reference for Java to use.
			return JNIEnv.NewString (__this.ToString ());
		}
		#pragma warning restore 0169

		/// <summary>
		/// Holds the delegate built in GetToStringHandler so the same one is returned on later
		/// calls.
		/// </summary>
		static Delegate cb_toString;
		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtException']/method[@name='toString' and count(parameter)=0]"
		[Register ("toString", "()Ljava/lang/String;", "GetToStringHandler")]
		public override unsafe string ToString ()
		{
			const string __id = "toString.()Ljava/lang/String;";
			// A virtual call dispatches through the Java object's class, but when the runtime type
			// is a managed subclass, Java.Interop calls the Java method nonvirtually so that it
			// does not loop back into the managed override through n_ToString.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
