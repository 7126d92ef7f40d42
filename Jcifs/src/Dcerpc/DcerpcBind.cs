/*
 * Wraps the Java class jcifs/dcerpc/DcerpcBind as a managed peer, so C# code can create one, read
 * its operation number and run its encode and decode steps on an NdrBuffer. Every member goes
 * through the shared static _members table, which finds Java methods by name and JNI signature and
 * makes the calls. Calls run in two directions. The public members call into Java. The n_ methods
 * and their cached delegates let Java call back into a managed subclass that overrides Opnum,
 * Decode_out or Encode_in.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcBind']"
	[global::Android.Runtime.Register ("jcifs/dcerpc/DcerpcBind", DoNotGenerateAcw=true)]
	public class DcerpcBind : global::Jcifs.Dcerpc.DcerpcMessage {
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected DcerpcBind (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/DcerpcBind", typeof (DcerpcBind));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members;  }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the class that declares these members. The
		/// instance invokers compare an object's real type with them to choose between a virtual
		/// Java call and a non-virtual call into this class's Java code.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle;  }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType;  }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcBind']/constructor[@name='DcerpcBind' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe DcerpcBind ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already attached, this constructor returns early and does not
			// create a second Java object over the existing handle.
			if (Handle != IntPtr.Zero)
				return;

			// Allocates the Java object for the runtime type given by GetType(), so a managed
			// subclass gets a Java counterpart of its own. The ()V signature selects the
			// no-argument constructor.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is set before FinishCreateInstance runs the Java constructor, so any
			// callback into managed code during construction already finds this peer.
			// TransferLocalRef lets the peer take over the local reference.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		static Delegate cb_getOpnum;
#pragma warning disable 0169
		/// <summary>
		/// This handler is named in the Register attribute on Opnum. The runtime calls it when it
		/// registers a managed override, so that Java's getOpnum reaches n_GetOpnum.
		/// </summary>
		static Delegate GetGetOpnumHandler ()
		{
			if (cb_getOpnum == null)
				cb_getOpnum = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetOpnum);
			return cb_getOpnum;
		}

		/// <summary>
		/// Called from Java. It finds the managed peer for native__this without owning the caller's
		/// reference, then reads the virtual Opnum, so a subclass override supplies the value.
		/// </summary>
		static int n_GetOpnum (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcBind> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Opnum;
		}
#pragma warning restore 0169

		public override unsafe int Opnum {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcBind']/method[@name='getOpnum' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getOpnum", "()I", "GetGetOpnumHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getOpnum.()I", this, null);
			}
		}

		static Delegate cb_decode_out_Ljcifs_dcerpc_ndr_NdrBuffer_;
#pragma warning disable 0169
		static Delegate GetDecode_out_Ljcifs_dcerpc_ndr_NdrBuffer_Handler ()
		{
			if (cb_decode_out_Ljcifs_dcerpc_ndr_NdrBuffer_ == null)
				cb_decode_out_Ljcifs_dcerpc_ndr_NdrBuffer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Decode_out_Ljcifs_dcerpc_ndr_NdrBuffer_);
			return cb_decode_out_Ljcifs_dcerpc_ndr_NdrBuffer_;
		}

		/// <summary>
		/// Both references are borrowed from the Java caller, hence DoNotTransfer. The raw buf
		/// handle is wrapped as an NdrBuffer before the managed Decode_out runs.
		/// </summary>
		static void n_Decode_out_Ljcifs_dcerpc_ndr_NdrBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_buf)
		{
			global::Jcifs.Dcerpc.DcerpcBind __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcBind> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Jcifs.Dcerpc.Ndr.NdrBuffer buf = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (native_buf, JniHandleOwnership.DoNotTransfer);
			__this.Decode_out (buf);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcBind']/method[@name='decode_out' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
		[global::Android.Runtime.Register ("decode_out", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetDecode_out_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public override unsafe void Decode_out (global::Jcifs.Dcerpc.Ndr.NdrBuffer buf)
		{
			try {
				// One argument slot on the stack. A null buf is passed as a zero handle, which
				// Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (buf == null ? IntPtr.Zero : buf.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("decode_out.(Ljcifs/dcerpc/ndr/NdrBuffer;)V", this, __args);
			} finally {
				// Keeps buf reachable until the Java call returns, because __args holds only its
				// raw handle.
				GC.KeepAlive (buf);
			}
		}

		static Delegate cb_encode_in_Ljcifs_dcerpc_ndr_NdrBuffer_;
#pragma warning disable 0169
		static Delegate GetEncode_in_Ljcifs_dcerpc_ndr_NdrBuffer_Handler ()
		{
			if (cb_encode_in_Ljcifs_dcerpc_ndr_NdrBuffer_ == null)
				cb_encode_in_Ljcifs_dcerpc_ndr_NdrBuffer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Encode_in_Ljcifs_dcerpc_ndr_NdrBuffer_);
			return cb_encode_in_Ljcifs_dcerpc_ndr_NdrBuffer_;
		}

		static void n_Encode_in_Ljcifs_dcerpc_ndr_NdrBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_buf)
		{
			global::Jcifs.Dcerpc.DcerpcBind __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.DcerpcBind> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Jcifs.Dcerpc.Ndr.NdrBuffer buf = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (native_buf, JniHandleOwnership.DoNotTransfer);
			__this.Encode_in (buf);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcBind']/method[@name='encode_in' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
		[global::Android.Runtime.Register ("encode_in", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetEncode_in_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public override unsafe void Encode_in (global::Jcifs.Dcerpc.Ndr.NdrBuffer buf)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (buf == null ? IntPtr.Zero : buf.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("encode_in.(Ljcifs/dcerpc/ndr/NdrBuffer;)V", this, __args);
			} finally {
				GC.KeepAlive (buf);
			}
		}

	}
}
