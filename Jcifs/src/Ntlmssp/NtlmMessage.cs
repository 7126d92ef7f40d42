/*
 * Binds the abstract Java class jcifs/ntlmssp/NtlmMessage into managed code, covering its flag
 * accessors and byte serialization. Calls from C# go through the shared _members table, which
 * finds each Java method by a name-and-signature key and invokes it over JNI. Calls from Java into
 * a managed subclass come back through the static n_ methods. Their delegates are built and cached
 * by the Get...Handler methods named in the Register attributes. InterfaceConsts mirrors the flag
 * bit values as compile-time constants. NtlmMessageInvoker is the concrete wrapper for Java
 * instances of the class, and supplies ToByteArray by calling the Java implementation.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Ntlmssp {
	/// <summary>
	/// The Register name must match the Java class path exactly; the Java class already exists, so
	/// DoNotGenerateAcw keeps the build from generating one for this type.
	/// </summary>
	[global::Android.Runtime.Register ("jcifs/ntlmssp/NtlmMessage", DoNotGenerateAcw=true)]
	public abstract class NtlmMessage : global::Java.Lang.Object, global::Jcifs.Ntlmssp.INtlmFlags {
		/// <summary>
		/// Java charset name for little-endian UTF-16.
		/// </summary>
		[Register ("UNI_ENCODING")]
		protected const string UniEncoding = "UTF-16LE";

		/// <summary>
		/// Reads the Java static byte-array field on every access instead of caching it;
		/// TransferLocalRef hands the local reference from the field read to the returned JavaArray
		/// wrapper, so the caller does not free it.
		/// </summary>
		[Register ("NTLMSSP_SIGNATURE")]
		protected static IList<byte>? NtlmsspSignature {
			get {
				// Field keys are the field name, a dot, then the JNI type descriptor, where [B
				// means byte[].
				const string __id = "NTLMSSP_SIGNATURE.[B";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return JavaArray<byte>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Each constant is one bit of a 32-bit flag word, e.g. NtlmsspNegotiateUnicode = 1 is bit
		/// 0 and NtlmsspNegotiate128 = 536870912 is 1 &lt;&lt; 29; combine them with | and test
		/// them with &amp;.
		/// </summary>
		public static class InterfaceConsts {
			[Register ("NTLMSSP_NEGOTIATE_128")]
			public const int NtlmsspNegotiate128 = 536870912;
			/// <summary>
			/// Bit 31 is the sign bit of int, so 1 &lt;&lt; 31 shows up as -2147483648; it still
			/// combines with | like the other bits.
			/// </summary>
			[Register ("NTLMSSP_NEGOTIATE_56")]
			public const int NtlmsspNegotiate56 = -2147483648;
			[Register ("NTLMSSP_NEGOTIATE_ALWAYS_SIGN")]
			public const int NtlmsspNegotiateAlwaysSign = 32768;
			[Register ("NTLMSSP_NEGOTIATE_DATAGRAM_STYLE")]
			public const int NtlmsspNegotiateDatagramStyle = 64;
			[Register ("NTLMSSP_NEGOTIATE_KEY_EXCH")]
			public const int NtlmsspNegotiateKeyExch = 1073741824;
			[Register ("NTLMSSP_NEGOTIATE_LM_KEY")]
			public const int NtlmsspNegotiateLmKey = 128;
			[Register ("NTLMSSP_NEGOTIATE_LOCAL_CALL")]
			public const int NtlmsspNegotiateLocalCall = 16384;
			[Register ("NTLMSSP_NEGOTIATE_NETWARE")]
			public const int NtlmsspNegotiateNetware = 256;
			[Register ("NTLMSSP_NEGOTIATE_NTLM")]
			public const int NtlmsspNegotiateNtlm = 512;
			[Register ("NTLMSSP_NEGOTIATE_NTLM2")]
			public const int NtlmsspNegotiateNtlm2 = 524288;
			[Register ("NTLMSSP_NEGOTIATE_OEM")]
			public const int NtlmsspNegotiateOem = 2;
			[Register ("NTLMSSP_NEGOTIATE_OEM_DOMAIN_SUPPLIED")]
			public const int NtlmsspNegotiateOemDomainSupplied = 4096;
			[Register ("NTLMSSP_NEGOTIATE_OEM_WORKSTATION_SUPPLIED")]
			public const int NtlmsspNegotiateOemWorkstationSupplied = 8192;
			[Register ("NTLMSSP_NEGOTIATE_SEAL")]
			public const int NtlmsspNegotiateSeal = 32;
			[Register ("NTLMSSP_NEGOTIATE_SIGN")]
			public const int NtlmsspNegotiateSign = 16;
			[Register ("NTLMSSP_NEGOTIATE_TARGET_INFO")]
			public const int NtlmsspNegotiateTargetInfo = 8388608;
			[Register ("NTLMSSP_NEGOTIATE_UNICODE")]
			public const int NtlmsspNegotiateUnicode = 1;
			[Register ("NTLMSSP_REQUEST_ACCEPT_RESPONSE")]
			public const int NtlmsspRequestAcceptResponse = 2097152;
			[Register ("NTLMSSP_REQUEST_INIT_RESPONSE")]
			public const int NtlmsspRequestInitResponse = 1048576;
			[Register ("NTLMSSP_REQUEST_NON_NT_SESSION_KEY")]
			public const int NtlmsspRequestNonNtSessionKey = 4194304;
			[Register ("NTLMSSP_REQUEST_TARGET")]
			public const int NtlmsspRequestTarget = 4;
			[Register ("NTLMSSP_TARGET_TYPE_DOMAIN")]
			public const int NtlmsspTargetTypeDomain = 65536;
			[Register ("NTLMSSP_TARGET_TYPE_SERVER")]
			public const int NtlmsspTargetTypeServer = 131072;
			[Register ("NTLMSSP_TARGET_TYPE_SHARE")]
			public const int NtlmsspTargetTypeShare = 262144;
		}

		/// <summary>
		/// JNI handle of the Java class as resolved by _members; new hides the base class's own
		/// class_ref.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// ThresholdClass and ThresholdType report to the base binding code the Java class and
		/// managed type whose members _members resolves.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this wrapper takes over the given
		/// reference or only borrows it.
		/// </summary>
		protected NtlmMessage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Keyed by the Java class path and this managed type; every method key below is resolved
		/// through it, so the path must match the Java class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("jcifs/ntlmssp/NtlmMessage", typeof (NtlmMessage));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='NtlmMessage']/constructor[@name='NtlmMessage' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe NtlmMessage () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already bound to this instance, so no second
			// one is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() rather than typeof(NtlmMessage) lets a managed subclass create an
				// instance of its own Java class; the handle is set before FinishCreateInstance
				// runs the Java constructor, so the managed object is already bound when it runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Delegate built on first use and reused afterwards; GetGetFlagsHandler is named in the
		/// getFlags Register attribute so Java's getFlags can be bound to n_GetFlags for managed
		/// subclasses.
		/// </summary>
		static Delegate? cb_getFlags;
#pragma warning disable 0169
		static Delegate GetGetFlagsHandler ()
		{
			if (cb_getFlags == null)
				cb_getFlags = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetFlags);
			return cb_getFlags;
		}

		/// <summary>
		/// Java entry point: finds the managed object for native__this without taking ownership of
		/// that reference and returns its Flags, so a managed override is what Java sees.
		/// </summary>
		static int n_GetFlags (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Ntlmssp.NtlmMessage __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.NtlmMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Flags;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same pattern as cb_getFlags, for setFlags: n_SetFlags_I assigns the Java-supplied int
		/// through Flags, so an overriding setter receives it.
		/// </summary>
		static Delegate? cb_setFlags_I;
#pragma warning disable 0169
		static Delegate GetSetFlags_IHandler ()
		{
			if (cb_setFlags_I == null)
				cb_setFlags_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetFlags_I);
			return cb_setFlags_I;
		}

		static void n_SetFlags_I (IntPtr jnienv, IntPtr native__this, int flags)
		{
			global::Jcifs.Ntlmssp.NtlmMessage __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.NtlmMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Flags = flags;
		}
#pragma warning restore 0169

		/// <summary>
		/// Getter and setter each call the Java method virtually by its name-and-signature key; no
		/// flag value is kept on the managed side.
		/// </summary>
		public virtual unsafe int Flags {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='NtlmMessage']/method[@name='getFlags' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getFlags", "()I", "GetGetFlagsHandler")]
			get {
				const string __id = "getFlags.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setFlags", "(I)V", "GetSetFlags_IHandler")]
			set {
				const string __id = "setFlags.(I)V";
				try {
					// One stack-allocated JNI argument slot carries the int and lasts only for
					// this call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate and Java entry point for getFlag, following the same pattern as
		/// getFlags.
		/// </summary>
		static Delegate? cb_getFlag_I;
#pragma warning disable 0169
		static Delegate GetGetFlag_IHandler ()
		{
			if (cb_getFlag_I == null)
				cb_getFlag_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_Z) n_GetFlag_I);
			return cb_getFlag_I;
		}

		static bool n_GetFlag_I (IntPtr jnienv, IntPtr native__this, int flag)
		{
			global::Jcifs.Ntlmssp.NtlmMessage __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.NtlmMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.GetFlag (flag);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='NtlmMessage']/method[@name='getFlag' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("getFlag", "(I)Z", "GetGetFlag_IHandler")]
		public virtual unsafe bool GetFlag (int flag)
		{
			// Passes flag to Java getFlag as a plain int and returns its boolean result; e.g.
			// GetFlag(InterfaceConsts.NtlmsspNegotiateUnicode) sends 1.
			const string __id = "getFlag.(I)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (flag);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setFlag; n_SetFlag_IZ forwards both the flag and the boolean to the
		/// managed SetFlag.
		/// </summary>
		static Delegate? cb_setFlag_IZ;
#pragma warning disable 0169
		static Delegate GetSetFlag_IZHandler ()
		{
			if (cb_setFlag_IZ == null)
				cb_setFlag_IZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIZ_V) n_SetFlag_IZ);
			return cb_setFlag_IZ;
		}

		static void n_SetFlag_IZ (IntPtr jnienv, IntPtr native__this, int flag, bool value)
		{
			global::Jcifs.Ntlmssp.NtlmMessage __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.NtlmMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetFlag (flag, value);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='NtlmMessage']/method[@name='setFlag' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("setFlag", "(IZ)V", "GetSetFlag_IZHandler")]
		public virtual unsafe void SetFlag (int flag, bool value)
		{
			const string __id = "setFlag.(IZ)V";
			try {
				// Two slots in the order of the Java signature (IZ): the int flag first, then the
				// boolean.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (flag);
				__args [1] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='NtlmMessage']/method[@name='toByteArray' and count(parameter)=0]"
		[global::Android.Runtime.Register ("toByteArray", "()[B", "GetToByteArrayHandler")]
		public abstract byte[] ToByteArray ();

		/// <summary>
		/// When Java serializes a managed subclass it calls n_ToByteArray, which turns the
		/// subclass's byte[] into a new Java array with JNIEnv.NewArray and returns that array's
		/// handle.
		/// </summary>
		static Delegate? cb_toByteArray;
#pragma warning disable 0169
		static Delegate GetToByteArrayHandler ()
		{
			if (cb_toByteArray == null)
				cb_toByteArray = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToByteArray);
			return cb_toByteArray;
		}

		static IntPtr n_ToByteArray (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Ntlmssp.NtlmMessage __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.NtlmMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.ToByteArray ());
		}
#pragma warning restore 0169

	}

	/// <summary>
	/// Concrete subclass for wrapping Java instances of NtlmMessage, since the abstract class
	/// cannot be instantiated; its ToByteArray calls whatever implementation the Java object has.
	/// </summary>
	[global::Android.Runtime.Register ("jcifs/ntlmssp/NtlmMessage", DoNotGenerateAcw=true)]
	internal class NtlmMessageInvoker : NtlmMessage {

		public NtlmMessageInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Its own _members is tied to typeof(NtlmMessageInvoker), so ThresholdType reports the
		/// invoker while the Java class path stays the same.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("jcifs/ntlmssp/NtlmMessage", typeof (NtlmMessageInvoker));

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='NtlmMessage']/method[@name='toByteArray' and count(parameter)=0]"
		[global::Android.Runtime.Register ("toByteArray", "()[B", "GetToByteArrayHandler")]
		public override unsafe byte[] ToByteArray ()
		{
			const string __id = "toByteArray.()[B";
			try {
				// InvokeAbstractObjectMethod dispatches to the Java object's implementation;
				// GetArray turns the returned Java byte array into a managed byte[] and, with
				// TransferLocalRef, frees the local reference.
				return (byte[]) JNIEnv.GetArray (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

	}
}
