/*
 * Managed peer for jcifs/UniAddress that holds nothing but a Java reference; its protected
 * constructor adopts a handle according to the ownership value passed.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs
{
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs']/class[@name='UniAddress']"
	[Register ("jcifs/UniAddress", DoNotGenerateAcw=true)]
	public class UniAddress : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/UniAddress", typeof (UniAddress));

		/// <summary>
		/// Lets other bindings in the assembly reach the jcifs/UniAddress class handle without
		/// another lookup.
		/// </summary>
		internal static IntPtr class_ref {
			get => _members.JniPeerType.PeerReference.Handle;
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		protected UniAddress (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
