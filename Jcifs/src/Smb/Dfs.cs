/*
 * Wraps references to Java objects of class jcifs/smb/Dfs; apart from the JNI plumbing, it binds
 * no methods or fields.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb
{
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.smb']/class[@name='Dfs']"
	[Register ("jcifs/smb/Dfs", DoNotGenerateAcw=true)]
	public class Dfs : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/Dfs", typeof (Dfs));

		/// <summary>
		/// Handle of the Java class, taken from the member cache and visible to the rest of the
		/// assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get => _members.JniPeerType.PeerReference.Handle;
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		protected Dfs (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
