/*
 * Exposes a Java RC4 object to managed code, with all cipher state held in the Java object and
 * none on the managed side. The constructors create that Java object and bind this wrapper to its
 * handle, and Init and Update forward their arguments to the Java init and update methods through
 * JNI. Each byte array is copied into a fresh Java array for the call and copied back afterwards,
 * so bytes the Java side writes show up in the caller's array. The static n_ methods carry calls
 * made from Java back into managed Init and Update, so overrides in subclasses are reached.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Util {

	/// <summary>
	/// <para>An implementation of the RC4 algorithm</para><para>http://en.wikipedia.org/wiki/Rc4</para>
	/// </summary>
	/// <java-name>
	/// jcifs/util/RC4
	/// </java-name>
	[global::Android.Runtime.Register ("jcifs/util/RC4", DoNotGenerateAcw=true)]
	public class RC4 : global::Java.Lang.Object {
		/// <summary>
		/// Shared by all instances: caches the JNI class and member lookups for jcifs/util/RC4 that
		/// every call below goes through.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/util/RC4", typeof (RC4));

		internal static IntPtr class_ref {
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
		/// Wraps a Java object that already exists; transfer tells whether this wrapper takes
		/// ownership of the handle.
		/// </summary>
		protected RC4 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <java-name>
		/// <init>
		/// </java-name>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe RC4 ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{

			// When this object already has a Java handle, for example because the Java side
			// created it, no second Java instance is made.
			if (Handle != IntPtr.Zero)
				return;

			// The Java object is allocated and its handle taken over before FinishCreateInstance
			// runs the Java no-argument constructor.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <java-name>
		/// <init>
		/// </java-name>
		[global::Android.Runtime.Register (".ctor", "([B)V", "")]
		public unsafe RC4 (byte[]? key)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{

			if (Handle != IntPtr.Zero)
				return;

			// The key is passed as a separate Java byte array, not as the managed array itself.
			var native_key = JNIEnv.NewArray (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_key);
				var __o = _members.InstanceMethods.StartCreateInstance ("([B)V", GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("([B)V", this, __args);
			} finally {
				// Copying back after the Java constructor returns makes any change it made to the
				// key bytes visible in the caller's array before the local reference is released.
				if (key != null) {
					JNIEnv.CopyArray (native_key, key);
					JNIEnv.DeleteLocalRef (native_key);
				}

				// Keeps the managed key reachable until the copy back has finished.
				GC.KeepAlive (key);
			}
		}

		/// <summary>
		/// Built once on first request and then reused; the Register attribute on Init names the
		/// method that hands it out.
		/// </summary>
		static Delegate? cb_init_arrayBII;
#pragma warning disable 0169
		static Delegate GetInit_arrayBIIHandler ()
		{
			if (cb_init_arrayBII is null)
				cb_init_arrayBII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_Init_arrayBII);
			return cb_init_arrayBII;
		}

		/// <summary>
		/// Entry point for calls from Java: it finds the managed wrapper for native__this, copies
		/// the Java key into a managed array, calls the virtual Init, then writes that array back
		/// so changes reach the Java array.
		/// </summary>
		static void n_Init_arrayBII (IntPtr jnienv, IntPtr native__this, IntPtr native_key, int ki, int klen)
		{
			global::Jcifs.Util.RC4 __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.RC4> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[] key = (byte[]?) JNIEnv.GetArray (native_key, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.Init (key, ki, klen);
			if (key != null)
				JNIEnv.CopyArray (key, native_key);
		}
#pragma warning restore 0169

		static Delegate? cb_update_arrayBIIarrayBI;
#pragma warning disable 0169
		static Delegate GetUpdate_arrayBIIarrayBIHandler ()
		{
			if (cb_update_arrayBIIarrayBI is null)
				cb_update_arrayBIIarrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIILI_V) n_Update_arrayBIIarrayBI);
			return cb_update_arrayBIIarrayBI;
		}

		/// <summary>
		/// Same pattern as n_Init_arrayBII, with both src and dst copied back after Update returns
		/// so output written into dst reaches the Java caller.
		/// </summary>
		static void n_Update_arrayBIIarrayBI (IntPtr jnienv, IntPtr native__this, IntPtr native_src, int soff, int slen, IntPtr native_dst, int doff)
		{
			global::Jcifs.Util.RC4 __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.RC4> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[] src = (byte[]?) JNIEnv.GetArray (native_src, JniHandleOwnership.DoNotTransfer, typeof (byte));
			byte[] dst = (byte[]?) JNIEnv.GetArray (native_dst, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.Update (src, soff, slen, dst, doff);
			if (src != null)
				JNIEnv.CopyArray (src, native_src);
			if (dst != null)
				JNIEnv.CopyArray (dst, native_dst);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the key and both ints to the Java init unchanged; no range checks are made here.
		/// </summary>
		[global::Android.Runtime.Register ("init", "([BII)V", "GetInit_arrayBIIHandler")]
		public virtual unsafe void Init (byte[]? key, int ki, int klen)
		{
			var native_key = JNIEnv.NewArray (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (ki);
				__args [2] = new JniArgumentValue (klen);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("init.([BII)V", this, __args);
			} finally {
				if (key != null) {
					JNIEnv.CopyArray (native_key, key);
					JNIEnv.DeleteLocalRef (native_key);
				}

				GC.KeepAlive (key);
			}
		}

		[global::Android.Runtime.Register ("update", "([BII[BI)V", "GetUpdate_arrayBIIarrayBIHandler")]
		public virtual unsafe void Update (byte[]? src, int soff, int slen, byte[]? dst, int doff)
		{
			// src and dst become two separate Java arrays even when the caller passes the same
			// managed array for both.
			var native_src = JNIEnv.NewArray (src);
			var native_dst = JNIEnv.NewArray (dst);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_src);
				__args [1] = new JniArgumentValue (soff);
				__args [2] = new JniArgumentValue (slen);
				__args [3] = new JniArgumentValue (native_dst);
				__args [4] = new JniArgumentValue (doff);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("update.([BII[BI)V", this, __args);
			} finally {
				// If src and dst are the same managed array, src is copied back first and dst
				// second, so that array ends up holding the Java dst contents.
				if (src != null) {
					JNIEnv.CopyArray (native_src, src);
					JNIEnv.DeleteLocalRef (native_src);
				}

				if (dst != null) {
					JNIEnv.CopyArray (native_dst, dst);
					JNIEnv.DeleteLocalRef (native_dst);
				}

				// Both arrays stay reachable until their copies back are complete.
				GC.KeepAlive (src);
				GC.KeepAlive (dst);
			}
		}
	}
}
