/*
 * Exposes the Java class jcifs/util/HMACT64, a java.security.MessageDigest subclass, to managed
 * code. Construction, digest, reset and both update forms run in the Java object through JNI. Each
 * engine method also has a static n_ entry point with a cached delegate, so a Java call on an
 * instance of a managed subclass reaches that subclass's override. Arrays cross the boundary as
 * copies and are written back after each call.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Jcifs.Util {
	[global::Android.Runtime.Register ("jcifs/util/HMACT64", DoNotGenerateAcw=true)]
	public partial class HMACT64 : global::Java.Security.MessageDigest {

		/// <summary>
		/// Caches the Java class and the method IDs looked up by the "name.signature" strings
		/// below; every member here goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/util/HMACT64", typeof (HMACT64));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the Java class and managed type of this level,
		/// which the runtime compares with an instance's actual type when dispatching.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected HMACT64 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "([B)V", "")]
		public unsafe HMACT64 (byte[] key) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the peer is already bound to a Java object, for example one
			// created from Java, so no second instance is made.
			if (Handle != IntPtr.Zero)
				return;

			var native_key = JNIEnv.NewArray (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_key);
				// StartCreateInstance and FinishCreateInstance together create the Java object and
				// run its ([B)V constructor; SetHandle comes between them so the peer holds its
				// handle before the second step completes.
				var __rm = _members.InstanceMethods.StartCreateInstance ("([B)V", GetType (), __args);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("([B)V", this, __args);
			} finally {
				if (key != null) {
					// Writes Java's changes back into key and frees the local reference; a null
					// key produced no array, so both steps are skipped.
					JNIEnv.CopyArray (native_key, key);
					JNIEnv.DeleteLocalRef (native_key);
				}
				GC.KeepAlive (key);
			}
		}

		static Delegate? cb_engineDigest;
		/// <summary>
		/// Creates the delegate that the runtime binds to engineDigest for managed subclasses on
		/// first request, then returns the cached one.
		/// </summary>
		static Delegate GetEngineDigestHandler ()
		{
			if (cb_engineDigest == null)
				cb_engineDigest = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_EngineDigest);
			return cb_engineDigest;
		}

		/// <summary>
		/// Finds the managed peer for the Java this without taking ownership, calls the possibly
		/// overridden EngineDigest, and returns its result as a new Java array.
		/// </summary>
		static IntPtr n_EngineDigest (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Util.HMACT64 __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.HMACT64> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.Byte[] __ret = __this.EngineDigest ();
			return JNIEnv.NewArray (__ret);
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='MessageDigest']/method[@name='engineDigest' and count(parameter)=0]"
		[Register ("engineDigest", "()[B", "GetEngineDigestHandler")]
		protected override unsafe global::System.Byte[] EngineDigest ()
		{
			const string __id = "engineDigest.()[B";

			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The local reference is copied into a managed byte[] and released; a Java null
				// yields null.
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
			global::Jcifs.Util.HMACT64 __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.HMACT64> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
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
		/// Java byte is signed, so a value such as 0xFF arrives and is passed on as -1.
		/// </summary>
		static void n_EngineUpdate_B (IntPtr jnienv, IntPtr native__this, sbyte b)
		{
			global::Jcifs.Util.HMACT64 __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.HMACT64> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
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
			global::Jcifs.Util.HMACT64 __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.HMACT64> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The caller keeps ownership of native_input; after the override runs, the managed
			// contents are copied back so the Java caller sees any changes.
			byte[] input = (byte[]?) JNIEnv.GetArray (native_input, JniHandleOwnership.DoNotTransfer, typeof (byte))!;
			__this.EngineUpdate (input, offset, len);
			if (input != null)
				JNIEnv.CopyArray (input, native_input);
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='HMACT64']/method[@name='engineUpdate' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("engineUpdate", "([BII)V", "GetEngineUpdate_arrayBIIHandler")]
		protected override unsafe void EngineUpdate (byte[] input, int offset, int len)
		{
			const string __id = "engineUpdate.([BII)V";

			// The whole array is copied, not only the slice: with 1000 bytes, offset 10 and len 4,
			// all 1000 bytes go to Java and back.
			var native_input = JNIEnv.NewArray (input);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_input);
				__args [1] = new JniArgumentValue (offset);
				__args [2] = new JniArgumentValue (len);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (input != null) {
					JNIEnv.CopyArray (native_input, input);
					JNIEnv.DeleteLocalRef (native_input);
				}
				GC.KeepAlive (input);
			}
		}
	}
}
