/*
 * Exposes a Java jcifs NdrLong object that carries a 32-bit int in its Java field "value" and
 * exchanges it with an NdrBuffer. The static _members table backs everything: the Value property
 * reads and writes the Java field, the constructor creates the Java object from an int, and Encode
 * and Decode forward to the Java methods by virtual call. The n_ callbacks go the opposite way.
 * Java invokes them through delegates built on first request, and they hand the call to the
 * managed Decode or Encode, so a managed subclass can override either one.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc.Ndr {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrLong']"
	[global::Android.Runtime.Register("jcifs/dcerpc/ndr/NdrLong", DoNotGenerateAcw=true)]
	public partial class NdrLong : global::Jcifs.Dcerpc.Ndr.NdrObject {
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrLong']/field[@name='value']"
		[Register ("value")]
		public int Value {
			// Each read goes over JNI to the Java int field; no copy is kept here.
			get {
				return _members.InstanceFields.GetInt32Value ("value.I", this);
			}
			set {
				// Stores into the Java field at once; "I" is the JNI int type and must match the
				// field.
				_members.InstanceFields.SetValue ("value.I", this, value);
			}
		}

		/// <summary>
		/// JNI class handle for jcifs/dcerpc/ndr/NdrLong.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the runtime this class's member table for field and method lookups.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members.JniPeerTypes are preserved via other means")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Both threshold properties read _members and report the Java class and managed type of
		/// this binding.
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
		/// Wraps an existing Java object; transfer decides whether this peer owns the passed
		/// reference.
		/// </summary>
		protected NdrLong (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Keyed by the NdrLong Java class name, so "value.I" and the method keys resolve on
		/// NdrLong.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/ndr/NdrLong", typeof (NdrLong));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrLong']/constructor[@name='NdrLong' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register (".ctor", "(I)V", "")]
		public unsafe NdrLong (int value) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given IntPtr.Zero, so a handle here was attached during
			// construction; returning skips building another Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// JNI signature for the Java constructor taking one int.
			const string __id = "(I)V";
			// Stack buffer for the single constructor argument.
			var __jarray = stackalloc JniArgumentValue [1];
			__jarray [0] = new JniArgumentValue (value);
			// The runtime type is passed so that a managed subclass is created as its own type and
			// not as NdrLong.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __jarray);
			// The new local reference becomes this peer's handle before FinishCreateInstance is
			// handed the peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __jarray);
		}

		/// <summary>
		/// Cached decode callback delegate, null until first requested.
		/// </summary>
		static Delegate? cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from Decode's Register attribute; it creates the delegate once and
		/// then reuses it.
		/// </summary>
		static Delegate GetDecode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler ()
		{
			if (cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_ == null)
				cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Decode_Ljcifs_dcerpc_ndr_NdrBuffer_);
			return cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_;
		}

		/// <summary>
		/// Called from Java. It looks up the managed NdrLong and NdrBuffer for the two handles
		/// without taking ownership, then makes a virtual call to Decode.
		/// </summary>
		static void n_Decode_Ljcifs_dcerpc_ndr_NdrBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_src)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrLong> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var src = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (native_src, JniHandleOwnership.DoNotTransfer)!;
			__this.Decode (src);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrLong']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
		[Register ("decode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetDecode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public override unsafe void Decode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? src)
		{
			// Java method name and signature that locate decode.
			const string __id = "decode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V";
			try {
				var __jarray = stackalloc JniArgumentValue [1];
				// Null src maps to a zero handle, which Java sees as null.
				__jarray [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				// Virtual call, so the Java object's actual class decides which decode runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __jarray);
			} finally {
				// Holds src alive until Java returns, even on an exception, so its handle stays
				// valid.
				GC.KeepAlive (src);
			}
		}

		/// <summary>
		/// Cached encode callback delegate, created lazily like the decode one.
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
		/// Java-to-managed path for encode: it wraps the handles without ownership, then makes a
		/// virtual call to Encode.
		/// </summary>
		static void n_Encode_Ljcifs_dcerpc_ndr_NdrBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dst)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrLong> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var dst = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (native_dst, JniHandleOwnership.DoNotTransfer)!;
			__this.Encode (dst);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrLong']/method[@name='encode' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
		[Register ("encode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetEncode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public override unsafe void Encode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? dst)
		{
			// Lookup key for the Java encode method.
			const string __id = "encode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V";
			try {
				var __jarray = stackalloc JniArgumentValue [1];
				// Null dst is passed as a zero handle.
				__jarray [0] = new JniArgumentValue ((dst == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dst).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __jarray);
			} finally {
				// Keeps dst reachable for the duration of the Java call.
				GC.KeepAlive (dst);
			}
		}

	}
}
