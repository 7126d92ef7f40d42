/*
 * Exposes the Java class jcifs.netbios.Lmhosts to managed code, and each managed member forwards
 * to the Java peer through the JNI handles and method IDs cached in _members. A caller can build a
 * new Java object with the parameterless constructor, or call the static GetByName. GetByName
 * turns the host string into a temporary Java string, invokes getByName on the Java class and
 * wraps the returned Java object as an NbtAddress.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Netbios {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.netbios']/class[@name='Lmhosts']"
	[global::Android.Runtime.Register ("jcifs/netbios/Lmhosts", DoNotGenerateAcw=true)]
	public class Lmhosts : global::Java.Lang.Object {
		/// <summary>
		/// Per-class cache of the Java class handle and of the method IDs, looked up by their
		/// "name.signature" keys; every member of this class goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/netbios/Lmhosts", typeof (Lmhosts));

		/// <summary>
		/// Hides the base class_ref so code asking this type for its Java class gets
		/// jcifs/netbios/Lmhosts rather than the base class.
		/// </summary>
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

		protected Lmhosts (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.netbios']/class[@name='Lmhosts']/constructor[@name='Lmhosts' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Lmhosts () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object exists, as when this wrapper is
			// being attached to it, so no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			try {
				var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
				// SetHandle must run between the two create calls so that FinishCreateInstance
				// sees this wrapper already bound to the new Java object; TransferLocalRef hands
				// the local reference to the wrapper.
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='Lmhosts']/method[@name='getByName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getByName", "(Ljava/lang/String;)Ljcifs/netbios/NbtAddress;", "")]
		public static unsafe global::Jcifs.Netbios.NbtAddress GetByName (string host)
		{
			IntPtr native_host = JNIEnv.NewString (host);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_host);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getByName.(Ljava/lang/String;)Ljcifs/netbios/NbtAddress;", __args);
				return global::Java.Lang.Object.GetObject<global::Jcifs.Netbios.NbtAddress> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// The Java string made for host is a JNI local reference; freeing it in finally
				// releases it even when the Java call throws.
				JNIEnv.DeleteLocalRef (native_host);
			}
		}
	}
}
