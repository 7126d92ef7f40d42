/*
 * Binds the abstract Java class jcifs/util/transport/Transport, which also implements
 * java.lang.Runnable. Run is the only concrete member, and it calls the Java run method.
 * Connecting, disconnecting, sending, receiving, skipping and key handling are abstract members
 * that a managed subclass must implement. Each Register attribute names the handler through which
 * Java calls the override.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Util.Transport
{
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.util.transport']/class[@name='Transport']"
	[Register ("jcifs/util/transport/Transport", DoNotGenerateAcw=true)]
	public abstract class Transport : global::Java.Lang.Object, global::Java.Lang.IRunnable {
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/util/transport/Transport", typeof (Transport));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		protected Transport (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("run", "()V", "")]
		public virtual unsafe void Run ()
		{
			// The method takes no arguments, so a null argument pointer is passed; the call goes
			// through the shared member cache.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("run.()V", this, null);
		}

		[Register ("doConnect", "()V", "GetDoConnectHandler")]
		protected abstract void DoConnect ();

		/// <summary>
		/// The Java boolean parameter maps to bool and is carried as one byte by the matching (Z)V
		/// marshaller.
		/// </summary>
		[Register ("doDisconnect", "(Z)V", "GetDoDisconnect_ZHandler")]
		protected abstract void DoDisconnect (bool hard);

		[Register ("doRecv", "(Ljcifs/util/transport/Response;)V", "GetDoRecv_Ljcifs_util_transport_Response_Handler")]
		protected abstract void DoRecv (global::Jcifs.Util.Transport.Response response);

		[Register ("doSend", "(Ljcifs/util/transport/Request;)V", "GetDoSend_Ljcifs_util_transport_Request_Handler")]
		protected abstract void DoSend (global::Jcifs.Util.Transport.IRequest request);

		[Register ("doSkip", "()V", "GetDoSkipHandler")]
		protected abstract void DoSkip ();

		[Register ("makeKey", "(Ljcifs/util/transport/Request;)V", "GetMakeKey_Ljcifs_util_transport_Request_Handler")]
		protected abstract void MakeKey (global::Jcifs.Util.Transport.IRequest request);

		[Register ("peekKey", "()Ljcifs/util/transport/Request;", "GetPeekKeyHandler")]
		protected abstract global::Jcifs.Util.Transport.IRequest PeekKey ();
	}
}
