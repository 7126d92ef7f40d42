/*
 * Gives managed code a view of an abstract Java response whose expiration and isReceived fields
 * are read and written in place through JNI field access. No managed copy of either field is kept,
 * so every get returns the current Java value and every set is seen at once by Java code that uses
 * the same object. The constructors either wrap an existing Java object or create a new one.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Util.Transport {

	/// <summary>
	/// <para>This is a utility class used by <code>Transport</code> for multiplexing responses to requests in an active exchange.</para>
	/// </summary>
	/// <java-name>
	/// jcifs/util/transport/Response
	/// </java-name>
	[global::Android.Runtime.Register ("jcifs/util/transport/Response", DoNotGenerateAcw=true)]
	public abstract class Response : global::Java.Lang.Object {
		/// <java-name>
		/// expiration
		/// </java-name>
		[global::Android.Runtime.Register ("expiration")]
		public long Expiration {
			// Reads the Java long field expiration (JNI type J) at each access.
			get {
				return _members.InstanceFields.GetInt64Value ("expiration.J", this);
			}
			set {
				// Writes straight into the Java field, so the next get sees the new value.
				_members.InstanceFields.SetValue ("expiration.J", this, value);
			}
		}

		/// <java-name>
		/// isReceived
		/// </java-name>
		[global::Android.Runtime.Register ("isReceived")]
		public bool IsReceived {
			// Reads the Java boolean field isReceived (JNI type Z) at each access.
			get {
				return _members.InstanceFields.GetBooleanValue ("isReceived.Z", this);
			}
			set {
				_members.InstanceFields.SetValue ("isReceived.Z", this, value);
			}
		}

		/// <summary>
		/// The field accessors and the constructors all go through these cached lookups for
		/// jcifs/util/transport/Response.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/util/transport/Response", typeof (Response));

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

		protected Response (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <java-name>
		/// <init>
		/// </java-name>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Response ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{

			// A handle already exists when the Java side created this object, so no new Java
			// instance is made.
			if (Handle != IntPtr.Zero)
				return;

			// Creates the Java object for the actual runtime type, so a managed subclass gets its
			// own Java peer.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
	}
}
