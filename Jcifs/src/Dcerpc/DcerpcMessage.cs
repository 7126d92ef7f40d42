/*
 * Exposes the Java class jcifs/dcerpc/DcerpcMessage to managed code as an abstract NDR object that
 * also carries the DCE/RPC constants interface. Encode and Decode pass their buffer straight to
 * the Java methods over JNI. Opnum, Encode_in and Decode_out are left to subclasses, and the Java
 * side reaches their overrides through the handler names in the Register attributes.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc
{
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcMessage']"
	[Register ("jcifs/dcerpc/DcerpcMessage", DoNotGenerateAcw=true)]
	public abstract class DcerpcMessage : global::Jcifs.Dcerpc.Ndr.NdrObject, global::Jcifs.Dcerpc.IDcerpcConstants {
		/// <summary>
		/// One lookup cache for the Java class and its method IDs, shared by every instance and
		/// every call below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/DcerpcMessage", typeof (DcerpcMessage));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// ThresholdClass and ThresholdType tell Java.Interop which peer type this binding
		/// declares, so an instance of a managed subclass gets a non-virtual call to this Java
		/// method instead of recursing into its own override.
		/// </summary>
		protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

		protected override global::System.Type ThresholdType => _members.ManagedPeerType;

		protected DcerpcMessage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public abstract int Opnum {
			[Register ("getOpnum", "()I", "GetGetOpnumHandler")] get;
		}

		[Register ("decode_out", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetDecode_out_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public abstract void Decode_out (global::Jcifs.Dcerpc.Ndr.NdrBuffer buf);

		[Register ("encode_in", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetEncode_in_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public abstract void Encode_in (global::Jcifs.Dcerpc.Ndr.NdrBuffer buf);

		[Register ("decode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "")]
		public override unsafe void Decode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null buffer becomes a zero handle, which Java receives as null.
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
