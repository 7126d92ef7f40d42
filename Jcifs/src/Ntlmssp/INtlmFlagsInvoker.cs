/*
 * Wraps a Java object that implements jcifs.ntlmssp.NtlmFlags so managed code can use it as
 * INtlmFlags. The constructor checks the handle's type, then keeps the object's runtime class in a
 * global reference, which Dispose releases.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Ntlmssp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.ntlmssp']/interface[@name='NtlmFlags']"
	[global::Android.Runtime.Register ("jcifs/ntlmssp/NtlmFlags", DoNotGenerateAcw=true)]
	internal class INtlmFlagsInvoker : global::Java.Lang.Object, global::Jcifs.Ntlmssp.INtlmFlags {

		/// <summary>
		/// Global reference to the wrapped object's runtime class; reset to zero by Dispose.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override System.IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static global::Jcifs.Ntlmssp.INtlmFlags GetObject(IntPtr handle, JniHandleOwnership transfer) {
			return global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.INtlmFlags>(handle, transfer);
		}
		
		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor takes the handle, so an object of the wrong type is
			// never wrapped.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type 'jcifs.ntlmssp.NtlmFlags'.");
			
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check keeps a second Dispose from deleting the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}
		
		public INtlmFlagsInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference becomes a global one so it outlives the current JNI frame;
			// the local one is then freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		/// <summary>
		/// Shared by every instance; java_class_ref reads the interface's class from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/ntlmssp/NtlmFlags", typeof (INtlmFlagsInvoker));
	}
}
