/*
 * Lets .NET code call the Java class jcifs.smb.NtlmAuthenticator and subclass it. Static calls and
 * property reads turn their arguments into JNI values and invoke the named Java method through the
 * shared _members table, looking it up by name and JNI signature. When Java calls
 * getNtlmPasswordAuthentication on an object backed by a managed subclass, the delegate from
 * GetGetNtlmPasswordAuthenticationHandler routes the call into n_GetNtlmPasswordAuthentication,
 * which finds the managed peer and returns its overridden property. NtlmAuthenticatorInvoker is a
 * concrete subclass with a handle constructor, so a Java instance can get a managed wrapper even
 * though the base class is abstract.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb
{
	[global::Android.Runtime.Register("jcifs/smb/NtlmAuthenticator", DoNotGenerateAcw=true)]
	public abstract class NtlmAuthenticator : global::Java.Lang.Object
	{
		/// <summary>
		/// Holds the callback delegate once it is made; it stays null until the handler is first
		/// requested.
		/// </summary>
		static Delegate cb_getNtlmPasswordAuthentication;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of NtlmPasswordAuthentication, so the runtime can fetch
		/// it by name. Creation is not locked, so two racing callers may each build a delegate;
		/// both wrap the same method and the last one stored is kept.
		/// </summary>
		static Delegate GetGetNtlmPasswordAuthenticationHandler ()
		{
			if (cb_getNtlmPasswordAuthentication == null)
				cb_getNtlmPasswordAuthentication = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetNtlmPasswordAuthentication);
			return cb_getNtlmPasswordAuthentication;
		}

		/// <summary>
		/// Entry point for Java calls into a managed override. DoNotTransfer is used because the
		/// incoming reference still belongs to the JNI caller, and the result is given back to Java
		/// as a fresh local handle.
		/// </summary>
		static IntPtr n_GetNtlmPasswordAuthentication (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Jcifs.Smb.NtlmAuthenticator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).NtlmPasswordAuthentication);
		}
#pragma warning restore 0169

		/// <summary>
		/// JNI handle of the Java class object that _members is bound to.
		/// </summary>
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

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this wrapper takes over the given
		/// reference or leaves it with the caller.
		/// </summary>
		protected NtlmAuthenticator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Shared lookup table bound to the Java class name; every member below calls through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/NtlmAuthenticator", typeof (NtlmAuthenticator));

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe NtlmAuthenticator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle here means a Java object already exists for this peer, so a second
			// one must not be created.
			if (Handle != IntPtr.Zero)
				return;

			// Three steps in this order: allocate the Java object for the runtime type, bind its
			// local reference to this wrapper, then run the Java no-argument constructor on it.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		protected virtual unsafe global::Jcifs.Smb.NtlmPasswordAuthentication NtlmPasswordAuthentication {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmAuthenticator']/method[@name='getNtlmPasswordAuthentication' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getNtlmPasswordAuthentication", "()Ljcifs/smb/NtlmPasswordAuthentication;", "GetGetNtlmPasswordAuthenticationHandler")]
			get {
				// Virtual dispatch, so a Java or managed override runs; TransferLocalRef makes the
				// returned wrapper own and release the result reference.
				return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.NtlmPasswordAuthentication> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getNtlmPasswordAuthentication.()Ljcifs/smb/NtlmPasswordAuthentication;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		protected unsafe global::Jcifs.Smb.SmbAuthException RequestingException {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmAuthenticator']/method[@name='getRequestingException' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getRequestingException", "()Ljcifs/smb/SmbAuthException;", "")]
			get {
				// Nonvirtual call, so the base class's own getRequestingException runs even if a
				// subclass overrides it.
				return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbAuthException> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getRequestingException.()Ljcifs/smb/SmbAuthException;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		protected unsafe string RequestingURL {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmAuthenticator']/method[@name='getRequestingURL' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getRequestingURL", "()Ljava/lang/String;", "")]
			get {
				// GetString turns the Java string into a .NET string and frees the local
				// reference.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("getRequestingURL.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmAuthenticator']/method[@name='requestNtlmPasswordAuthentication' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='jcifs.smb.SmbAuthException']]"
		[global::Android.Runtime.Register ("requestNtlmPasswordAuthentication", "(Ljava/lang/String;Ljcifs/smb/SmbAuthException;)Ljcifs/smb/NtlmPasswordAuthentication;", "")]
		public static unsafe global::Jcifs.Smb.NtlmPasswordAuthentication RequestNtlmPasswordAuthentication (string url, global::Jcifs.Smb.SmbAuthException sae)
		{
			// The Java copy of url is a local reference that the finally block deletes, even when
			// the call throws.
			IntPtr native_url = JNIEnv.NewString (url);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_url);
				// A null sae is passed as IntPtr.Zero, which Java receives as null.
				__args [1] = new JniArgumentValue (sae == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) sae).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("requestNtlmPasswordAuthentication.(Ljava/lang/String;Ljcifs/smb/SmbAuthException;)Ljcifs/smb/NtlmPasswordAuthentication;", __args);
				return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.NtlmPasswordAuthentication> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_url);
				// Keeps the sae wrapper, and with it the handle passed above, alive until the Java
				// call has returned.
				GC.KeepAlive (sae);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmAuthenticator']/method[@name='setDefault' and count(parameter)=1 and parameter[1][@type='jcifs.smb.NtlmAuthenticator']]"
		[global::Android.Runtime.Register ("setDefault", "(Ljcifs/smb/NtlmAuthenticator;)V", "")]
		public static unsafe void SetDefault (global::Jcifs.Smb.NtlmAuthenticator a)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null a is passed as a Java null.
				__args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setDefault.(Ljcifs/smb/NtlmAuthenticator;)V", __args);
			} finally {
				// Keeps a reachable until setDefault has finished using its handle.
				GC.KeepAlive (a);
			}
		}
	}

	[global::Android.Runtime.Register ("jcifs/smb/NtlmAuthenticator", DoNotGenerateAcw=true)]
	internal class NtlmAuthenticatorInvoker : NtlmAuthenticator {

		public NtlmAuthenticatorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Keyed to the invoker type but bound to the same Java class as the base.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/NtlmAuthenticator", typeof (NtlmAuthenticatorInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
