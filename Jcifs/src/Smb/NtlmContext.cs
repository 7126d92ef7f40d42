/*
 * Wraps the Java class jcifs.smb.NtlmContext, built from NtlmPasswordAuthentication credentials
 * and a signing flag and driven by passing tokens to InitSecContext. It exposes whether the
 * context is established, the NetBIOS name, the server challenge and the signing key. Each virtual
 * member has a cached delegate and an n_ callback, so Java calls on an object backed by a managed
 * subclass reach the managed override. Byte arrays are copied between managed and Java memory in
 * both directions rather than shared, and InitSecContext copies its token back after the call so
 * that changes on either side are kept.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb
{
	[global::Android.Runtime.Register("jcifs/smb/NtlmContext", DoNotGenerateAcw=true)]
	public class NtlmContext : global::Java.Lang.Object
	{
		/// <summary>
		/// Built on first request and reused after that; the four cb_ fields below follow the same
		/// pattern.
		/// </summary>
		static Delegate cb_isEstablished;
#pragma warning disable 0169
		static Delegate GetIsEstablishedHandler ()
		{
			if (cb_isEstablished == null)
				cb_isEstablished = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsEstablished);
			return cb_isEstablished;
		}

		static bool n_IsEstablished (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the caller's reference alone while the managed peer for
			// native__this is found.
			return global::Java.Lang.Object.GetObject<Jcifs.Smb.NtlmContext> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsEstablished;
		}
#pragma warning restore 0169

		static Delegate cb_getNetbiosName;
#pragma warning disable 0169
		static Delegate GetGetNetbiosNameHandler ()
		{
			if (cb_getNetbiosName == null)
				cb_getNetbiosName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetNetbiosName);
			return cb_getNetbiosName;
		}

		static IntPtr n_GetNetbiosName (IntPtr jnienv, IntPtr native__this)
		{
			// The managed string goes back to Java as a new Java string.
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<Jcifs.Smb.NtlmContext> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).NetbiosName);
		}
#pragma warning restore 0169

		static Delegate cb_getServerChallenge;
#pragma warning disable 0169
		static Delegate GetGetServerChallengeHandler ()
		{
			if (cb_getServerChallenge == null)
				cb_getServerChallenge = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetServerChallenge);
			return cb_getServerChallenge;
		}

		static IntPtr n_GetServerChallenge (IntPtr jnienv, IntPtr native__this)
		{
			// The managed result is copied into a new Java byte array for the Java caller.
			return JNIEnv.NewArray (global::Java.Lang.Object.GetObject<Jcifs.Smb.NtlmContext> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetServerChallenge ());
		}
#pragma warning restore 0169

		static Delegate cb_getSigningKey;
#pragma warning disable 0169
		static Delegate GetGetSigningKeyHandler ()
		{
			if (cb_getSigningKey == null)
				cb_getSigningKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSigningKey);
			return cb_getSigningKey;
		}

		static IntPtr n_GetSigningKey (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewArray (global::Java.Lang.Object.GetObject<Jcifs.Smb.NtlmContext> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetSigningKey ());
		}
#pragma warning restore 0169

		static Delegate cb_initSecContext_arrayBII;
#pragma warning disable 0169
		static Delegate GetInitSecContext_arrayBIIHandler ()
		{
			if (cb_initSecContext_arrayBII == null)
				cb_initSecContext_arrayBII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_L) n_InitSecContext_arrayBII);
			return cb_initSecContext_arrayBII;
		}

		/// <summary>
		/// Java-to-managed path for InitSecContext: the Java token is copied into a managed array,
		/// the override runs, and its result is turned into a new Java array.
		/// </summary>
		static IntPtr n_InitSecContext_arrayBII (IntPtr jnienv, IntPtr native__this, IntPtr native_token, int offset, int len)
		{
			var __this = global::Java.Lang.Object.GetObject<Jcifs.Smb.NtlmContext> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] token = (byte[]) JNIEnv.GetArray (native_token, JniHandleOwnership.DoNotTransfer, typeof (byte));
			var __ret = JNIEnv.NewArray (__this.InitSecContext (token, offset, len));
			// Any changes the override made to token are copied back into the caller's Java array,
			// so Java sees in-place edits. This is skipped for a null token.
			if (token != null)
				JNIEnv.CopyArray (token, native_token);
			return __ret;
		}
#pragma warning restore 0169

		internal static new IntPtr class_ref {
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

		protected NtlmContext (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/NtlmContext", typeof (NtlmContext));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmContext']/constructor[@name='NtlmContext' and count(parameter)=2 and parameter[1][@type='jcifs.smb.NtlmPasswordAuthentication'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register (".ctor", "(Ljcifs/smb/NtlmPasswordAuthentication;Z)V", "")]
		public unsafe NtlmContext (global::Jcifs.Smb.NtlmPasswordAuthentication auth, bool doSigning) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the Java object already exists, for example when Java
			// constructed it, so no new one is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// auth may be null and is passed as a Java null; doSigning is passed as a JNI
				// boolean.
				__args [0] = new JniArgumentValue (auth == null ? IntPtr.Zero : ((global::Java.Lang.Object) auth).Handle);
				__args [1] = new JniArgumentValue (doSigning);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljcifs/smb/NtlmPasswordAuthentication;Z)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljcifs/smb/NtlmPasswordAuthentication;Z)V", this, __args);
			} finally {
				// Keeps auth alive until the Java constructor has finished with its handle.
				GC.KeepAlive (auth);
			}
		}

		public virtual unsafe bool IsEstablished {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmContext']/method[@name='isEstablished' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isEstablished", "()Z", "GetIsEstablishedHandler")]
			get {
				// Virtual dispatch, so an override of isEstablished in a Java or managed subclass
				// is used.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isEstablished.()Z", this, null);
			}
		}

		public virtual unsafe string NetbiosName {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmContext']/method[@name='getNetbiosName' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getNetbiosName", "()Ljava/lang/String;", "GetGetNetbiosNameHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getNetbiosName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmContext']/method[@name='getServerChallenge' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getServerChallenge", "()[B", "GetGetServerChallengeHandler")]
		public virtual unsafe byte[] GetServerChallenge ()
		{
			// The returned Java array is copied into a new managed byte[], and its local reference
			// is released.
			return (byte[]) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod ("getServerChallenge.()[B", this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmContext']/method[@name='getSigningKey' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getSigningKey", "()[B", "GetGetSigningKeyHandler")]
		public virtual unsafe byte[] GetSigningKey ()
		{
			// Same copying as GetServerChallenge, so changing the returned array does not change
			// the Java signing key.
			return (byte[]) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSigningKey.()[B", this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmContext']/method[@name='initSecContext' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("initSecContext", "([BII)[B", "GetInitSecContext_arrayBIIHandler")]
		public virtual unsafe byte[] InitSecContext (byte[] token, int offset, int len)
		{
			// Gives Java its own copy of token. offset and len are passed on unchanged and are not
			// checked here.
			IntPtr native_token = JNIEnv.NewArray (token);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_token);
				__args [1] = new JniArgumentValue (offset);
				__args [2] = new JniArgumentValue (len);
				var __r = _members.InstanceMethods.InvokeVirtualObjectMethod ("initSecContext.([BII)[B", this, __args);
				// The Java result is copied into a new managed array before finally runs.
				return (byte[]) JNIEnv.GetArray (__r.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// The copy-back runs even when the call throws, so edits Java made to its token
				// copy reach the caller's array. With a null token there is no Java array to copy
				// or delete.
				if (token != null) {
				    JNIEnv.CopyArray (native_token, token);
				    JNIEnv.DeleteLocalRef (native_token);
				}
				GC.KeepAlive (token);
			}
		}
	}
}
