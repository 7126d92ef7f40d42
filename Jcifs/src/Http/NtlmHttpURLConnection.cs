/*
 * Wraps the Java class jcifs/http/NtlmHttpURLConnection, an HttpURLConnection subtype whose
 * constructor takes another HttpURLConnection. Connect, Disconnect and UsingProxy forward to the
 * Java methods of the same names. Each GetXHandler and n_X pair lets Java reach a managed override
 * of those methods. All lookups and calls go through the static _members table, and every instance
 * call acts on the Java object that the constructor creates.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Http {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmHttpURLConnection']"
	[global::Android.Runtime.Register ("jcifs/http/NtlmHttpURLConnection", DoNotGenerateAcw=true)]
	public class NtlmHttpURLConnection : global::Java.Net.HttpURLConnection {
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one. The transfer value decides
		/// whether this peer takes over javaReference.
		/// </summary>
		protected NtlmHttpURLConnection (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/http/NtlmHttpURLConnection", typeof (NtlmHttpURLConnection));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members;  }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle;  }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType;  }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmHttpURLConnection']/constructor[@name='NtlmHttpURLConnection' and count(parameter)=1 and parameter[1][@type='java.net.HttpURLConnection']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/net/HttpURLConnection;)V", "")]
		public unsafe NtlmHttpURLConnection (global::Java.Net.HttpURLConnection connection)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a handle is already bound, so this constructor does not attach a
			// second Java object to the peer.
			if (Handle != IntPtr.Zero)
				return;

			try {

				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast to Java.Lang.Object reaches the Handle property. A null connection
				// becomes a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue (connection == null ? IntPtr.Zero : ((global::Java.Lang.Object) connection).Handle);
				// GetType() gives a managed subclass a Java object of its own registered type. The
				// signature picks the constructor that takes one HttpURLConnection.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/net/HttpURLConnection;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/net/HttpURLConnection;)V", this, __args);
			} finally {
				// Keeps connection alive until both create calls return, because only its raw
				// handle sits in __args.
				GC.KeepAlive (connection);
			}
		}

		/// <summary>
		/// Created once on first request and then reused each time the Connect handler is asked
		/// for.
		/// </summary>
		static Delegate cb_connect;
#pragma warning disable 0169
		static Delegate GetConnectHandler ()
		{
			if (cb_connect == null)
				cb_connect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Connect);
			return cb_connect;
		}

		/// <summary>
		/// Called from Java. It looks up the peer for native__this without owning the reference and
		/// calls the virtual Connect, so a subclass override runs.
		/// </summary>
		static void n_Connect (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Jcifs.Http.NtlmHttpURLConnection> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Connect ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmHttpURLConnection']/method[@name='connect' and count(parameter)=0]"
		[global::Android.Runtime.Register ("connect", "()V", "GetConnectHandler")]
		public override unsafe void Connect ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("connect.()V", this, null);
		}

		static Delegate cb_disconnect;
#pragma warning disable 0169
		static Delegate GetDisconnectHandler ()
		{
			if (cb_disconnect == null)
				cb_disconnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Disconnect);
			return cb_disconnect;
		}

		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::Jcifs.Http.NtlmHttpURLConnection> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Disconnect ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmHttpURLConnection']/method[@name='disconnect' and count(parameter)=0]"
		[global::Android.Runtime.Register ("disconnect", "()V", "GetDisconnectHandler")]
		public override unsafe void Disconnect ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("disconnect.()V", this, null);
		}

		static Delegate cb_usingProxy;
#pragma warning disable 0169
		static Delegate GetUsingProxyHandler ()
		{
			if (cb_usingProxy == null)
				cb_usingProxy = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_UsingProxy);
			return cb_usingProxy;
		}

		/// <summary>
		/// The Java boolean returns to Java through this bridge from the managed UsingProxy, so an
		/// override decides the answer.
		/// </summary>
		static bool n_UsingProxy (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::Jcifs.Http.NtlmHttpURLConnection> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).UsingProxy ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmHttpURLConnection']/method[@name='usingProxy' and count(parameter)=0]"
		[global::Android.Runtime.Register ("usingProxy", "()Z", "GetUsingProxyHandler")]
		public override unsafe bool UsingProxy ()
		{
			// Returns what the Java usingProxy() method reports for this connection.
			return _members.InstanceMethods.InvokeVirtualBooleanMethod ("usingProxy.()Z", this, null);
		}

	}
}
