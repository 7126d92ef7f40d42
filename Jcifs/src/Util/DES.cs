/*
 * Exposes the Java class registered as jcifs/util/DES to managed code. Each public member copies
 * its arguments into Java arrays or primitives, invokes the Java member by name and JNI signature
 * through the shared _members table, and then copies array contents back. That copy-back lets
 * writes made on the Java side reach the caller's buffers. Virtual instance methods also have a
 * reverse path: a cached delegate routes a call from Java into an n_ method, which finds the
 * managed peer, copies the Java arrays into managed ones, runs the C# method (which may be
 * overridden), and copies the results back. Static methods have only the forward path.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Util {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.util']/class[@name='DES']"
	[global::Android.Runtime.Register ("jcifs/util/DES", DoNotGenerateAcw=true)]
	public class DES : global::Java.Lang.Object {
		/// <summary>
		/// Handle of the Java class held by _members, the same value that ThresholdClass reports.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base class the shared member table, so its invocation helpers resolve methods
		/// against jcifs/util/DES.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The Java class and managed type this binding stands for, both read from _members.
		/// </summary>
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
		/// Wraps an existing Java object reference; transfer says whether this wrapper takes over
		/// ownership of that reference.
		/// </summary>
		protected DES (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe DES ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means this object is already bound to a Java instance, so creating
			// a second Java object would leave one of them orphaned.
			if (Handle != IntPtr.Zero)
				return;

			// "()V" selects the no-argument Java constructor; the runtime type is passed so that a
			// managed subclass is built through its own Java class.
			JniObjectReference native__ret = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			// TransferLocalRef makes the wrapper own the returned local reference as its handle.
			SetHandle (native__ret.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs only after SetHandle, so the handle exists when construction is completed with
			// the same signature and arguments.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[Register (".ctor", "([B)V", "")]
		public unsafe DES (byte[] key)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The managed key is copied into a fresh Java byte array; its local reference is
			// released in the finally block.
			IntPtr native_key = JNIEnv.NewArray (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_key);
				JniObjectReference native__ret = _members.InstanceMethods.StartCreateInstance ("([B)V", this.GetType (), __args);
				SetHandle (native__ret.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("([B)V", this, __args);
			} finally {
				if (key != null) {
					// The copy back happens before DeleteLocalRef because the reference must still
					// be valid while it is read; this also carries any change the Java constructor
					// made to the array.
					JNIEnv.CopyArray (native_key, key);
					JNIEnv.DeleteLocalRef (native_key);
				}
				// Keeps the managed array reachable until the native call and the copy back have
				// both finished.
				GC.KeepAlive (key);
			}
		}

		/// <summary>
		/// Caches the delegate that Java uses to reach n_Decrypt_arrayB, so it is created once and
		/// then reused.
		/// </summary>
		static Delegate? cb_decrypt_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the Register attribute on Decrypt(byte[]); it builds the
		/// delegate on the first request.
		/// </summary>
		static Delegate GetDecrypt_arrayBHandler ()
		{
			if (cb_decrypt_arrayB == null)
				cb_decrypt_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Decrypt_arrayB);
			return cb_decrypt_arrayB;
		}

		/// <summary>
		/// Called from Java with raw JNI handles; it resolves native__this to its managed peer and
		/// dispatches to the virtual Decrypt, so a C# override runs.
		/// </summary>
		static IntPtr n_Decrypt_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_cipherText)
		{
			global::Jcifs.Util.DES __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.DES> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer is used because the array reference belongs to the Java caller; the
			// contents are copied into a new managed array.
			byte[] cipherText = (byte[]) JNIEnv.GetArray (native_cipherText, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// The managed result is copied into a new Java array, and its handle is returned to
			// the Java caller.
			IntPtr __ret = JNIEnv.NewArray (__this.Decrypt (cipherText));
			// Writes by the managed override into cipherText are pushed back into the caller's
			// Java array.
			if (cipherText != null)
				JNIEnv.CopyArray (cipherText, native_cipherText);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// "([B)[B" means one byte array in and a byte array returned; the attribute ties this
		/// method to Java decrypt and names the handler used for overrides.
		/// </summary>
		[Register ("decrypt", "([B)[B", "GetDecrypt_arrayBHandler")]
		public unsafe virtual byte[] Decrypt (byte[] cipherText)
		{
			IntPtr native_cipherText = JNIEnv.NewArray (cipherText);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_cipherText);
				// Virtual dispatch, so an override defined by a Java subclass is the one that
				// runs.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("decrypt.([B)[B", this, __args);
				// GetArray consumes the returned local reference and copies its contents into a
				// new managed byte[].
				return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (cipherText != null) {
					// Any in-place change the Java method made to the input is copied into the
					// caller's array.
					JNIEnv.CopyArray (native_cipherText, cipherText);
					JNIEnv.DeleteLocalRef (native_cipherText);
				}
				GC.KeepAlive (cipherText);
			}
		}

		static Delegate? cb_decrypt_arrayBarrayB;
#pragma warning disable 0169
		static Delegate GetDecrypt_arrayBarrayBHandler ()
		{
			if (cb_decrypt_arrayBarrayB == null)
				cb_decrypt_arrayBarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Decrypt_arrayBarrayB);
			return cb_decrypt_arrayBarrayB;
		}

		/// <summary>
		/// Reverse path for the two-buffer overload; the result travels only through clearText, so
		/// that array is copied back along with cipherText.
		/// </summary>
		static void n_Decrypt_arrayBarrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_cipherText, IntPtr native_clearText)
		{
			global::Jcifs.Util.DES __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.DES> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[] cipherText = (byte[]) JNIEnv.GetArray (native_cipherText, JniHandleOwnership.DoNotTransfer, typeof (byte));
			byte[] clearText = (byte[]) JNIEnv.GetArray (native_clearText, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.Decrypt (cipherText, clearText);
			if (cipherText != null)
				JNIEnv.CopyArray (cipherText, native_cipherText);
			if (clearText != null)
				JNIEnv.CopyArray (clearText, native_clearText);
		}
#pragma warning restore 0169

		/// <summary>
		/// "([B[B)V" means two byte arrays and no return value; clearText is written on the Java
		/// side and becomes visible only through the copy back below.
		/// </summary>
		[Register ("decrypt", "([B[B)V", "GetDecrypt_arrayBarrayBHandler")]
		public unsafe virtual void Decrypt (byte[] cipherText, byte[] clearText)
		{
			IntPtr native_cipherText = JNIEnv.NewArray (cipherText);
			IntPtr native_clearText = JNIEnv.NewArray (clearText);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_cipherText);
				__args [1] = new JniArgumentValue (native_clearText);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("decrypt.([B[B)V", this, __args);
			} finally {
				if (cipherText != null) {
					// Each array is copied back and released under its own null check, so a null
					// argument skips only its own cleanup.
					JNIEnv.CopyArray (native_cipherText, cipherText);
					JNIEnv.DeleteLocalRef (native_cipherText);
				}
				if (clearText != null) {
					JNIEnv.CopyArray (native_clearText, clearText);
					JNIEnv.DeleteLocalRef (native_clearText);
				}
				GC.KeepAlive (cipherText);
				GC.KeepAlive (clearText);
			}
		}

		/// <summary>
		/// Caches the delegate for n_Encrypt_arrayB, mirroring the decrypt handler.
		/// </summary>
		static Delegate? cb_encrypt_arrayB;
#pragma warning disable 0169
		static Delegate GetEncrypt_arrayBHandler ()
		{
			if (cb_encrypt_arrayB == null)
				cb_encrypt_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Encrypt_arrayB);
			return cb_encrypt_arrayB;
		}

		/// <summary>
		/// Entry from Java for encrypt(byte[]); it marshals the same way as n_Decrypt_arrayB, with
		/// the argument roles swapped.
		/// </summary>
		static IntPtr n_Encrypt_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_clearText)
		{
			global::Jcifs.Util.DES __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.DES> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[] clearText = (byte[]) JNIEnv.GetArray (native_clearText, JniHandleOwnership.DoNotTransfer, typeof (byte));
			IntPtr __ret = JNIEnv.NewArray (__this.Encrypt (clearText));
			if (clearText != null)
				JNIEnv.CopyArray (clearText, native_clearText);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same forward path as Decrypt(byte[]), bound to Java encrypt with signature ([B)[B.
		/// </summary>
		[Register ("encrypt", "([B)[B", "GetEncrypt_arrayBHandler")]
		public unsafe virtual byte[] Encrypt (byte[] clearText)
		{
			IntPtr native_clearText = JNIEnv.NewArray (clearText);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_clearText);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("encrypt.([B)[B", this, __args);
				return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (clearText != null) {
					JNIEnv.CopyArray (native_clearText, clearText);
					JNIEnv.DeleteLocalRef (native_clearText);
				}
				GC.KeepAlive (clearText);
			}
		}

		static Delegate? cb_encrypt_arrayBarrayB;
#pragma warning disable 0169
		static Delegate GetEncrypt_arrayBarrayBHandler ()
		{
			if (cb_encrypt_arrayBarrayB == null)
				cb_encrypt_arrayBarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Encrypt_arrayBarrayB);
			return cb_encrypt_arrayBarrayB;
		}

		/// <summary>
		/// Reverse path for the two-buffer encrypt; cipherText carries the result back to Java.
		/// </summary>
		static void n_Encrypt_arrayBarrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_clearText, IntPtr native_cipherText)
		{
			global::Jcifs.Util.DES __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.DES> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[] clearText = (byte[]) JNIEnv.GetArray (native_clearText, JniHandleOwnership.DoNotTransfer, typeof (byte));
			byte[] cipherText = (byte[]) JNIEnv.GetArray (native_cipherText, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.Encrypt (clearText, cipherText);
			if (clearText != null)
				JNIEnv.CopyArray (clearText, native_clearText);
			if (cipherText != null)
				JNIEnv.CopyArray (cipherText, native_cipherText);
		}
#pragma warning restore 0169

		/// <summary>
		/// The argument order is clearText then cipherText, matching the Java signature; the output
		/// reaches the caller through the copy back of cipherText.
		/// </summary>
		[Register ("encrypt", "([B[B)V", "GetEncrypt_arrayBarrayBHandler")]
		public unsafe virtual void Encrypt (byte[] clearText, byte[] cipherText)
		{
			IntPtr native_clearText = JNIEnv.NewArray (clearText);
			IntPtr native_cipherText = JNIEnv.NewArray (cipherText);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_clearText);
				__args [1] = new JniArgumentValue (native_cipherText);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("encrypt.([B[B)V", this, __args);
			} finally {
				if (clearText != null) {
					JNIEnv.CopyArray (native_clearText, clearText);
					JNIEnv.DeleteLocalRef (native_clearText);
				}
				if (cipherText != null) {
					JNIEnv.CopyArray (native_cipherText, cipherText);
					JNIEnv.DeleteLocalRef (native_cipherText);
				}
				GC.KeepAlive (clearText);
				GC.KeepAlive (cipherText);
			}
		}

		/// <summary>
		/// A static method with an empty connector, so it has no override path and no handler
		/// field.
		/// </summary>
		[Register ("makeSMBKey", "([B[B)V", "")]
		public static unsafe void MakeSMBKey (byte[] key7, byte[] key8)
		{
			IntPtr native_key7 = JNIEnv.NewArray (key7);
			IntPtr native_key8 = JNIEnv.NewArray (key8);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key7);
				__args [1] = new JniArgumentValue (native_key8);
				// Invoked with no instance; only the two arrays are passed.
				_members.StaticMethods.InvokeVoidMethod ("makeSMBKey.([B[B)V", __args);
			} finally {
				if (key7 != null) {
					// Both arrays are copied back, so whichever one Java fills becomes visible to
					// the caller.
					JNIEnv.CopyArray (native_key7, key7);
					JNIEnv.DeleteLocalRef (native_key7);
				}
				if (key8 != null) {
					JNIEnv.CopyArray (native_key8, key8);
					JNIEnv.DeleteLocalRef (native_key8);
				}
				GC.KeepAlive (key7);
				GC.KeepAlive (key8);
			}
		}

		/// <summary>
		/// Caches the delegate for n_SetKey_arrayB.
		/// </summary>
		static Delegate? cb_setKey_arrayB;
#pragma warning disable 0169
		static Delegate GetSetKey_arrayBHandler ()
		{
			if (cb_setKey_arrayB == null)
				cb_setKey_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetKey_arrayB);
			return cb_setKey_arrayB;
		}

		static void n_SetKey_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_key)
		{
			global::Jcifs.Util.DES __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.DES> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[] key = (byte[]) JNIEnv.GetArray (native_key, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// The managed SetKey runs, and any change it makes to key is copied back to the Java
			// array.
			__this.SetKey (key);
			if (key != null)
				JNIEnv.CopyArray (key, native_key);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards the key to Java setKey; the Java object, not this wrapper, holds any state the
		/// key sets up.
		/// </summary>
		[Register ("setKey", "([B)V", "GetSetKey_arrayBHandler")]
		public unsafe virtual void SetKey (byte[] key)
		{
			IntPtr native_key = JNIEnv.NewArray (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_key);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setKey.([B)V", this, __args);
			} finally {
				if (key != null) {
					JNIEnv.CopyArray (native_key, key);
					JNIEnv.DeleteLocalRef (native_key);
				}
				GC.KeepAlive (key);
			}
		}

		/// <summary>
		/// "([II[BII)V" maps to inInts, inOff, outBytes, outOff, intLen in that order, so __args[1]
		/// must be inOff and __args[4] must be intLen.
		/// </summary>
		[Register ("spreadIntsToBytes", "([II[BII)V", "")]
		public static unsafe void SpreadIntsToBytes (int[] inInts, int inOff, byte[] outBytes, int outOff, int intLen)
		{
			IntPtr native_inInts = JNIEnv.NewArray (inInts);
			IntPtr native_outBytes = JNIEnv.NewArray (outBytes);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_inInts);
				__args [1] = new JniArgumentValue (inOff);
				__args [2] = new JniArgumentValue (native_outBytes);
				__args [3] = new JniArgumentValue (outOff);
				__args [4] = new JniArgumentValue (intLen);
				_members.StaticMethods.InvokeVoidMethod ("spreadIntsToBytes.([II[BII)V", __args);
			} finally {
				if (inInts != null) {
					JNIEnv.CopyArray (native_inInts, inInts);
					JNIEnv.DeleteLocalRef (native_inInts);
				}
				if (outBytes != null) {
					// The whole outBytes array is copied back, not only the range the Java method
					// wrote.
					JNIEnv.CopyArray (native_outBytes, outBytes);
					JNIEnv.DeleteLocalRef (native_outBytes);
				}
				GC.KeepAlive (inInts);
				GC.KeepAlive (outBytes);
			}
		}

		/// <summary>
		/// The reverse conversion; "([BI[III)V" maps to inBytes, inOff, outInts, outOff, intLen.
		/// </summary>
		[Register ("squashBytesToInts", "([BI[III)V", "")]
		public static unsafe void SquashBytesToInts (byte[] inBytes, int inOff, int[] outInts, int outOff, int intLen)
		{
			IntPtr native_inBytes = JNIEnv.NewArray (inBytes);
			IntPtr native_outInts = JNIEnv.NewArray (outInts);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_inBytes);
				__args [1] = new JniArgumentValue (inOff);
				__args [2] = new JniArgumentValue (native_outInts);
				__args [3] = new JniArgumentValue (outOff);
				__args [4] = new JniArgumentValue (intLen);
				_members.StaticMethods.InvokeVoidMethod ("squashBytesToInts.([BI[III)V", __args);
			} finally {
				if (inBytes != null) {
					JNIEnv.CopyArray (native_inBytes, inBytes);
					JNIEnv.DeleteLocalRef (native_inBytes);
				}
				if (outInts != null) {
					// outInts is copied back, which is how the Java method's output reaches the
					// caller.
					JNIEnv.CopyArray (native_outInts, outInts);
					JNIEnv.DeleteLocalRef (native_outInts);
				}
				GC.KeepAlive (inBytes);
				GC.KeepAlive (outInts);
			}
		}

		/// <summary>
		/// Built once per type from the Java class name and the managed type; every call above
		/// looks up its method by a "name.signature" string, which must exactly match the Java
		/// declaration.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/util/DES", typeof (DES));
	}
}
