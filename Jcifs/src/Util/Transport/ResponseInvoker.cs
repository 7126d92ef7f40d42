/*
 * Supplies a concrete type for wrapping a Java Response object, because Response is abstract in
 * C#. It is registered under the same Java class, adds only the handle constructor, and has its
 * own peer members tied to this type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Util.Transport {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.util.transport']/class[@name='Response']"
	[global::Android.Runtime.Register ("jcifs/util/transport/Response", DoNotGenerateAcw=true)]
	internal class ResponseInvoker : Response {

		/// <summary>
		/// Only wraps an existing Java handle; it never creates a new Java object.
		/// </summary>
		public ResponseInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Keyed to ResponseInvoker, so ThresholdType reports this type rather than Response.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/util/transport/Response", typeof (ResponseInvoker));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	}
}
