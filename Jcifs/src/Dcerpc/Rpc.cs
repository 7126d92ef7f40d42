/*
 * Binds the Java class jcifs/dcerpc/rpc and three of its nested classes, uuid_t, unicode_string
 * and sid_t, each exposed as a managed NDR object. Every nested type keeps its own JNI member
 * cache, keyed on the nested Java name with a dollar sign. Its Encode and Decode do no work in
 * managed code; they only hand the buffer handle to the matching Java method. The outer Rpc type
 * only wraps Java references: the only constructor shown takes an existing handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc
{
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='rpc']"
	[Register ("jcifs/dcerpc/rpc", DoNotGenerateAcw=true)]
	public class Rpc : global::Java.Lang.Object {
		/// <summary>
		/// Cache for the outer class only; the nested types below declare their own and do not
		/// share it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/rpc", typeof (Rpc));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		/// <summary>
		/// Wraps a Java reference; transfer tells the base constructor what to do with the incoming
		/// reference, for example whether to delete a local reference after taking its own.
		/// </summary>
		protected Rpc (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='rpc.uuid_t']"
		[Register ("jcifs/dcerpc/rpc$uuid_t", DoNotGenerateAcw=true)]
		public class Uuid_t : global::Jcifs.Dcerpc.Ndr.NdrObject {
			/// <summary>
			/// Keyed on rpc$uuid_t, the JVM binary name of the nested class, so method lookups
			/// resolve there and not on rpc.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/rpc$uuid_t", typeof (Uuid_t));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

			protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

			protected override global::System.Type ThresholdType => _members.ManagedPeerType;

			protected Uuid_t (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[Register ("decode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "")]
			public override unsafe void Decode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? p0)
			{
				try {
					// The single argument is held on the stack, so the call allocates nothing on
					// the managed heap.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					// The key is the Java method name and JNI signature joined by a dot; it must
					// match the Java declaration exactly or the method lookup fails at run time.
					_members.InstanceMethods.InvokeVirtualVoidMethod ("decode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V", this, __args);
				} finally {
					// Keeps the managed buffer reachable until the Java call has returned; without
					// it the collector could finalize p0 and release the handle already placed in
					// __args.
					global::System.GC.KeepAlive (p0);
				}
			}

			[Register ("encode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "")]
			public override unsafe void Encode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("encode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (p0);
				}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='rpc.unicode_string']"
		[Register ("jcifs/dcerpc/rpc$unicode_string", DoNotGenerateAcw=true)]
		public class Unicode_string : global::Jcifs.Dcerpc.Ndr.NdrObject {
			/// <summary>
			/// Own cache keyed on rpc$unicode_string; Encode and Decode below follow the same
			/// pattern as in Uuid_t.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/rpc$unicode_string", typeof (Unicode_string));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

			protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

			protected override global::System.Type ThresholdType => _members.ManagedPeerType;

			protected Unicode_string (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[Register ("decode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "")]
			public override unsafe void Decode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("decode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (p0);
				}
			}

			[Register ("encode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "")]
			public override unsafe void Encode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					// Same invocation as Decode, differing only in the Java method it names.
					_members.InstanceMethods.InvokeVirtualVoidMethod ("encode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (p0);
				}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='rpc.sid_t']"
		[Register ("jcifs/dcerpc/rpc$sid_t", DoNotGenerateAcw=true)]
		public class Sid_t : global::Jcifs.Dcerpc.Ndr.NdrObject {
			/// <summary>
			/// Own cache keyed on rpc$sid_t, the last of the three nested bindings.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/rpc$sid_t", typeof (Sid_t));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

			protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

			protected override global::System.Type ThresholdType => _members.ManagedPeerType;

			protected Sid_t (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[Register ("decode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "")]
			public override unsafe void Decode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null buffer is passed to Java as a zero handle rather than rejected here.
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("decode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (p0);
				}
			}

			[Register ("encode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "")]
			public override unsafe void Encode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("encode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V", this, __args);
				} finally {
					global::System.GC.KeepAlive (p0);
				}
			}
		}
	}
}
