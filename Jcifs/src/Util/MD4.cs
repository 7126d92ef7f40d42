/*
 * Exposes the Java class jcifs/util/MD4, a java.security.MessageDigest subclass with a no-argument
 * constructor, to managed code. Digest, reset and the byte and array updates are forwarded to the
 * Java object through JNI. For each of those four, a static n_ method and a lazily created
 * delegate let Java calls on a managed subclass reach its override. Digest state stays in the Java
 * object, and the managed side only marshals arguments and results.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Jcifs.Util {
	[global::Android.Runtime.Register ("jcifs/util/MD4", DoNotGenerateAcw=true)]
	public partial class MD4 : global::Java.Security.MessageDigest {

		/// <summary>
		/// Caches the Java class and the method IDs keyed by the "name.signature" strings used
		/// below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/util/MD4", typeof (MD4));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference, with ownership following transfer.
		/// </summary>
		protected MD4 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='MD4']/constructor[@name='MD4' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe MD4 () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the peer already has a Java object, for example when Java
			// created it first.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The ()V constructor takes no arguments, so the argument pointer is null.
				JniArgumentValue* __args = null;
				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), __args);
				// The handle is set before FinishCreateInstance completes construction, so the
				// peer is already bound by then.
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, __args);
			} finally {
			}
		}

		static Delegate? cb_engineDigest;
		/// <summary>
		/// Created on first request and cached; the runtime looks this method up by the name given
		/// in the Register attribute below.
		/// </summary>
		static Delegate GetEngineDigestHandler ()
		{
			if (cb_engineDigest == null)
				cb_engineDigest = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_EngineDigest);
			return cb_engineDigest;
		}

		static IntPtr n_EngineDigest (IntPtr jnienv, IntPtr native__this)
		{
			// Maps the Java this to its managed peer without taking ownership of the reference.
			global::Jcifs.Util.MD4 __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.MD4> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.Byte[] __ret = __this.EngineDigest ();
			// The managed result is copied into a new Java array, whose reference is returned to
			// the Java caller.
			return JNIEnv.NewArray (__ret);
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='MessageDigest']/method[@name='engineDigest' and count(parameter)=0]"
		[Register ("engineDigest", "()[B", "GetEngineDigestHandler")]
		protected override unsafe global::System.Byte[] EngineDigest ()
		{
			const string __id = "engineDigest.()[B";

			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// A Java null digest comes back as null; otherwise the bytes are copied and the
				// local reference released.
				return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		static Delegate? cb_engineReset;
		static Delegate GetEngineResetHandler ()
		{
			if (cb_engineReset == null)
				cb_engineReset = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_EngineReset);
			return cb_engineReset;
		}

		static void n_EngineReset (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Util.MD4 __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.MD4> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EngineReset ();
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='MessageDigest']/method[@name='engineReset' and count(parameter)=0]"
		[Register ("engineReset", "()V", "GetEngineResetHandler")]
		protected override unsafe void EngineReset ()
		{
			const string __id = "engineReset.()V";

			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_engineUpdate_B;
		static Delegate GetEngineUpdate_BHandler ()
		{
			if (cb_engineUpdate_B == null)
				cb_engineUpdate_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_V) n_EngineUpdate_B);
			return cb_engineUpdate_B;
		}

		/// <summary>
		/// The sbyte matches Java's signed byte; no conversion is made on the way to the override.
		/// </summary>
		static void n_EngineUpdate_B (IntPtr jnienv, IntPtr native__this, sbyte b)
		{
			global::Jcifs.Util.MD4 __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.MD4> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EngineUpdate (b);
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='MessageDigest']/method[@name='engineUpdate' and count(parameter)=1 and parameter[1][@type='byte']]"
		[Register ("engineUpdate", "(B)V", "GetEngineUpdate_BHandler")]
		protected override unsafe void EngineUpdate (sbyte b)
		{
			const string __id = "engineUpdate.(B)V";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (b);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate? cb_engineUpdate_arrayBII;
		static Delegate GetEngineUpdate_arrayBIIHandler ()
		{
			if (cb_engineUpdate_arrayBII == null)
				cb_engineUpdate_arrayBII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_EngineUpdate_arrayBII);
			return cb_engineUpdate_arrayBII;
		}

		static void n_EngineUpdate_arrayBII (IntPtr jnienv, IntPtr native__this, IntPtr native_input, int offset, int len)
		{
			global::Jcifs.Util.MD4 __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.MD4> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The caller keeps ownership of native_input; its contents are copied to a managed
			// array and written back after the override, so in-place changes reach Java.
			byte[] input = (byte[]?) JNIEnv.GetArray (native_input, JniHandleOwnership.DoNotTransfer, typeof (byte))!;
			__this.EngineUpdate (input, offset, len);
			if (input != null)
				JNIEnv.CopyArray (input, native_input);
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='MD4']/method[@name='engineUpdate' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("engineUpdate", "([BII)V", "GetEngineUpdate_arrayBIIHandler")]
		protected override unsafe void EngineUpdate (byte[] input, int offset, int len)
		{
			const string __id = "engineUpdate.([BII)V";

			// The full array is copied, not just input[offset..offset+len]; for a 64-byte array
			// with offset 0 and len 64 this is one 64-byte copy each way.
			var native_input = JNIEnv.NewArray (input);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_input);
				__args [1] = new JniArgumentValue (offset);
				__args [2] = new JniArgumentValue (len);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Runs even if the Java call throws, so the local reference is released; a null
				// input created no array.
				if (input != null) {
					JNIEnv.CopyArray (native_input, input);
					JNIEnv.DeleteLocalRef (native_input);
				}
				GC.KeepAlive (input);
			}
		}
	}
}
