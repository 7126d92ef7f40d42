/*
 * Exposes a Java jcifs NdrHyper object to managed code: it holds a 64-bit value in the Java field
 * "value" and reads it from or writes it to an NdrBuffer. Every member goes through the one static
 * _members table. Value reads and writes the Java field in place, the constructor builds the Java
 * object and attaches its handle, and Encode and Decode call the Java methods virtually. The n_
 * static methods carry calls the other way, from Java into managed overrides, through delegates
 * that the Register attributes name and that are built the first time they are asked for.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc.Ndr {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrHyper']"
	[global::Android.Runtime.Register("jcifs/dcerpc/ndr/NdrHyper", DoNotGenerateAcw=true)]
	public partial class NdrHyper : global::Jcifs.Dcerpc.Ndr.NdrObject {
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrHyper']/field[@name='value']"
		[Register ("value")]
		public long Value {
			// Nothing is cached on the managed side, so each get crosses JNI and reads the Java
			// long field; a value Java stores during decode is visible at once.
			get {
				return _members.InstanceFields.GetInt64Value ("value.J", this);
			}
			set {
				// Writes straight into the Java field; the "J" in the key is the JNI long type and
				// has to match the field's Java type.
				_members.InstanceFields.SetValue ("value.J", this, value);
			}
		}

		/// <summary>
		/// JNI class reference for jcifs/dcerpc/ndr/NdrHyper, taken from the shared member table.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hands the runtime the table that resolves this type's Java fields and methods.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members.JniPeerTypes are preserved via other means")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// This property and ThresholdType below both read _members, so they report the Java class
		/// and managed type this binding stands for.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members.JniPeerTypes are preserved via other means")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "_members.JniPeerTypes are preserved via other means")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer decides whether this peer takes over
		/// the given JNI reference.
		/// </summary>
		protected NdrHyper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// One table per class, keyed by the Java class name, so lookups resolve against NdrHyper
		/// and not NdrObject.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/ndr/NdrHyper", typeof (NdrHyper));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrHyper']/constructor[@name='NdrHyper' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register (".ctor", "(J)V", "")]
		public unsafe NdrHyper (long value) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes IntPtr.Zero, so a nonzero handle here means one was already
			// attached during construction; returning early keeps a second Java object from being
			// made.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// JNI signature of the Java constructor that takes one long.
			const string __id = "(J)V";
			// One-slot argument buffer on the stack, so construction needs no heap allocation for
			// arguments.
			var __jarray = stackalloc JniArgumentValue [1];
			__jarray [0] = new JniArgumentValue (value);
			// Passes the runtime type rather than typeof(NdrHyper), so a managed subclass is
			// created as itself.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __jarray);
			// Takes over the local reference as this peer's handle; this has to happen before
			// FinishCreateInstance, which receives this peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __jarray);
		}

		/// <summary>
		/// Cached delegate for Java-to-managed decode calls; it stays null until the handler getter
		/// first runs.
		/// </summary>
		static Delegate? cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_;
#pragma warning disable 0169
		/// <summary>
		/// Named in Decode's Register attribute. It builds the delegate on the first call and
		/// returns the same one afterward.
		/// </summary>
		static Delegate GetDecode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler ()
		{
			if (cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_ == null)
				cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Decode_Ljcifs_dcerpc_ndr_NdrBuffer_);
			return cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_;
		}

		/// <summary>
		/// Entry point for Java calls to decode. It finds the managed peers for the Java this and
		/// the buffer without taking ownership of either JNI reference, then dispatches virtually
		/// so a managed override runs.
		/// </summary>
		static void n_Decode_Ljcifs_dcerpc_ndr_NdrBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_src)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrHyper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var src = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (native_src, JniHandleOwnership.DoNotTransfer)!;
			__this.Decode (src);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrHyper']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
		[Register ("decode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetDecode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public override unsafe void Decode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? src)
		{
			// Lookup key made of the Java method name plus its JNI signature.
			const string __id = "decode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V";
			try {
				var __jarray = stackalloc JniArgumentValue [1];
				// A null buffer goes to Java as a zero handle, which Java sees as null.
				__jarray [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				// Virtual invocation, so the Java object's own decode runs, including any Java
				// subclass override.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __jarray);
			} finally {
				// Keeps src reachable until the Java call returns, so its handle cannot be
				// released while Java still uses it; finally holds this even when the call throws.
				GC.KeepAlive (src);
			}
		}

		/// <summary>
		/// Same lazy cache as the decode one, for Java-to-managed encode calls.
		/// </summary>
		static Delegate? cb_encode_Ljcifs_dcerpc_ndr_NdrBuffer_;
#pragma warning disable 0169
		static Delegate GetEncode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler ()
		{
			if (cb_encode_Ljcifs_dcerpc_ndr_NdrBuffer_ == null)
				cb_encode_Ljcifs_dcerpc_ndr_NdrBuffer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Encode_Ljcifs_dcerpc_ndr_NdrBuffer_);
			return cb_encode_Ljcifs_dcerpc_ndr_NdrBuffer_;
		}

		/// <summary>
		/// Mirrors the decode entry point: it wraps this and dst without taking over their
		/// references, then calls the virtual Encode.
		/// </summary>
		static void n_Encode_Ljcifs_dcerpc_ndr_NdrBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dst)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrHyper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var dst = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (native_dst, JniHandleOwnership.DoNotTransfer)!;
			__this.Encode (dst);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrHyper']/method[@name='encode' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
		[Register ("encode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetEncode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public override unsafe void Encode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? dst)
		{
			// Key for the Java encode method, with the same signature shape as decode.
			const string __id = "encode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V";
			try {
				var __jarray = stackalloc JniArgumentValue [1];
				// A null dst is sent as a zero handle.
				__jarray [0] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __jarray);
			} finally {
				// Keeps dst alive for the whole Java call.
				GC.KeepAlive (dst);
			}
		}

	}
}
