/*
 * Exposes a Java jcifs NdrShort object to managed code. Its value lives in the Java field "value",
 * which is read as a 32-bit int even though the class is named for short values, and it moves to
 * and from an NdrBuffer through Encode and Decode. All access goes through the static _members
 * table. The constructor creates the Java object from an int, Value reads and writes the Java
 * field in place, and Encode and Decode forward to Java by virtual call. The n_ callbacks, reached
 * through delegates that are built lazily, let Java calls land in managed overrides.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc.Ndr {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrShort']"
	[global::Android.Runtime.Register("jcifs/dcerpc/ndr/NdrShort", DoNotGenerateAcw=true)]
	public partial class NdrShort : global::Jcifs.Dcerpc.Ndr.NdrObject {
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrShort']/field[@name='value']"
		[Register ("value")]
		public int Value {
			// Reads the Java field over JNI on every access; the "I" key reads it as a JNI int, so
			// the property type is int.
			get {
				return _members.InstanceFields.GetInt32Value ("value.I", this);
			}
			set {
				// Writes the int into the Java field at once; nothing is buffered managed-side.
				_members.InstanceFields.SetValue ("value.I", this, value);
			}
		}

		/// <summary>
		/// JNI class handle for jcifs/dcerpc/ndr/NdrShort.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Supplies the runtime with this class's member table.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members.JniPeerTypes are preserved via other means")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// This property and ThresholdType both read _members to report the Java class and managed
		/// type of this binding.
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
		/// Wraps an already existing Java object; transfer sets whether the reference is taken
		/// over.
		/// </summary>
		protected NdrShort (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Keyed by the NdrShort Java class name, so field and method keys resolve on NdrShort and
		/// not on its base.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/ndr/NdrShort", typeof (NdrShort));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrShort']/constructor[@name='NdrShort' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register (".ctor", "(I)V", "")]
		public unsafe NdrShort (int value) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base was given IntPtr.Zero, so a handle here was already attached during
			// construction; returning avoids creating a second Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Constructor signature with one int argument, matching the int field.
			const string __id = "(I)V";
			// Single-slot argument buffer on the stack.
			var __jarray = stackalloc JniArgumentValue [1];
			__jarray [0] = new JniArgumentValue (value);
			// The runtime type is passed so that a managed subclass is created as itself.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __jarray);
			// Takes over the local reference as this peer's handle; this is required before
			// FinishCreateInstance sees the peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __jarray);
		}

		/// <summary>
		/// Lazily built decode callback delegate.
		/// </summary>
		static Delegate? cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_;
#pragma warning disable 0169
		/// <summary>
		/// Named by Decode's Register attribute; the delegate is built once and reused.
		/// </summary>
		static Delegate GetDecode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler ()
		{
			if (cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_ == null)
				cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Decode_Ljcifs_dcerpc_ndr_NdrBuffer_);
			return cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_;
		}

		/// <summary>
		/// Runs when Java calls decode. It looks up the managed NdrShort and NdrBuffer for the
		/// handles without taking ownership, then makes a virtual call to Decode so an override
		/// runs.
		/// </summary>
		static void n_Decode_Ljcifs_dcerpc_ndr_NdrBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_src)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrShort> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var src = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (native_src, JniHandleOwnership.DoNotTransfer)!;
			__this.Decode (src);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrShort']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
		[Register ("decode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetDecode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public override unsafe void Decode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? src)
		{
			// Java method name plus signature that locate decode.
			const string __id = "decode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V";
			try {
				var __jarray = stackalloc JniArgumentValue [1];
				// Null src becomes a zero handle, i.e. Java null.
				__jarray [0] = new JniArgumentValue ((src == null) ? IntPtr.Zero : ((global::Java.Lang.Object) src).Handle);
				// Virtual call, so the Java object's own class picks the decode that runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __jarray);
			} finally {
				// Keeps src reachable until the Java call returns, whether it succeeds or throws.
				GC.KeepAlive (src);
			}
		}

		/// <summary>
		/// Lazily built encode callback delegate.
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
		/// Java-to-managed encode path: the handles are wrapped without ownership, then the virtual
		/// Encode is called.
		/// </summary>
		static void n_Encode_Ljcifs_dcerpc_ndr_NdrBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dst)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrShort> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var dst = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (native_dst, JniHandleOwnership.DoNotTransfer)!;
			__this.Encode (dst);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrShort']/method[@name='encode' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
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
				// Keeps dst alive for the whole Java call.
				GC.KeepAlive (dst);
			}
		}

	}
}
