/*
 * Exposes the Java class jcifs/smb/ACE as a managed peer that only wraps an existing Java
 * reference; no Java members are bound in managed code.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb
{
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.smb']/class[@name='ACE']"
	[Register ("jcifs/smb/ACE", DoNotGenerateAcw=true)]
	public class ACE : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/ACE", typeof (ACE));

		/// <summary>
		/// Raw JNI class handle from the shared cache, for use by other bindings in this assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get => _members.JniPeerType.PeerReference.Handle;
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		protected ACE (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
