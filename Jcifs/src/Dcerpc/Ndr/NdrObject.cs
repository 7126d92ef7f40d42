/*
 * Binds the abstract Java jcifs NdrObject, whose decode and encode each take one NdrBuffer, as an
 * abstract managed base class; NdrHyper, NdrLong and NdrShort derive from it. The base registers
 * the Java-to-managed callbacks for decode and encode, so a Java call on any peer reaches the
 * managed override through n_Decode or n_Encode. NdrObjectInvoker gives a concrete type for
 * wrapping a Java NdrObject handle, since the abstract class cannot be instantiated. Its Decode
 * and Encode call back into Java with an abstract-method invocation. The two classes keep separate
 * member tables under the same Java class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc.Ndr {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrObject']"
	[global::Android.Runtime.Register ("jcifs/dcerpc/ndr/NdrObject", DoNotGenerateAcw=true)]
	public abstract partial class NdrObject : global::Java.Lang.Object {

		/// <summary>
		/// JNI class handle for jcifs/dcerpc/ndr/NdrObject.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Member table the runtime uses to resolve NdrObject's Java methods.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members.JniPeerTypes are preserved via other means")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class handle this base reports; NdrObjectInvoker does not override it and inherits
		/// it.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members.JniPeerTypes are preserved via other means")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type that matches this class's member table.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "_members.JniPeerTypes are preserved via other means")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Subclasses and the invoker chain here to wrap a Java object that already exists;
		/// transfer decides who owns the reference.
		/// </summary>
		protected NdrObject (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Table keyed by the abstract Java class name and this managed type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/ndr/NdrObject", typeof (NdrObject));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrObject']/constructor[@name='NdrObject' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe NdrObject () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Because the class is abstract, this runs only while a subclass is being built. A
			// handle that is already set means a Java object exists, so none is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The Java constructor takes no arguments.
			const string __id = "()V";
			// No argument buffer is needed, so null is passed. GetType supplies the concrete
			// subclass, since NdrObject itself can never be the created type.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// Attaches the new reference before FinishCreateInstance receives this peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Cached decode callback for this base; it is created the first time the handler getter
		/// runs.
		/// </summary>
		static Delegate? cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this getter by the name in the abstract Decode's Register attribute;
		/// it builds the delegate on the first call and reuses it after that.
		/// </summary>
		static Delegate GetDecode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler ()
		{
			if (cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_ == null)
				cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Decode_Ljcifs_dcerpc_ndr_NdrBuffer_);
			return cb_decode_Ljcifs_dcerpc_ndr_NdrBuffer_;
		}

		/// <summary>
		/// Java-to-managed decode entry. It wraps this as NdrObject and p0 as NdrBuffer without
		/// taking over either reference, and then the call to the abstract Decode runs whichever
		/// override the peer's type has.
		/// </summary>
		static void n_Decode_Ljcifs_dcerpc_ndr_NdrBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.Decode (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached encode callback, built on first request.
		/// </summary>
		static Delegate? cb_encode_Ljcifs_dcerpc_ndr_NdrBuffer_;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by the abstract Encode's Register attribute; it returns the same delegate
		/// after the first call.
		/// </summary>
		static Delegate GetEncode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler ()
		{
			if (cb_encode_Ljcifs_dcerpc_ndr_NdrBuffer_ == null)
				cb_encode_Ljcifs_dcerpc_ndr_NdrBuffer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Encode_Ljcifs_dcerpc_ndr_NdrBuffer_);
			return cb_encode_Ljcifs_dcerpc_ndr_NdrBuffer_;
		}

		/// <summary>
		/// Java-to-managed encode entry. It wraps the handles without ownership and calls the
		/// abstract Encode, which resolves to the peer's override.
		/// </summary>
		static void n_Encode_Ljcifs_dcerpc_ndr_NdrBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.Encode (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrObject']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
		[Register ("decode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetDecode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public abstract void Decode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrObject']/method[@name='encode' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
		[Register ("encode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetEncode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public abstract void Encode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? p0);

	}

	[global::Android.Runtime.Register ("jcifs/dcerpc/ndr/NdrObject", DoNotGenerateAcw=true)]
	internal partial class NdrObjectInvoker : NdrObject {
		/// <summary>
		/// Member table for the invoker, registered under the same Java class name as NdrObject.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "_members.JniPeerTypes are preserved via other means")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports NdrObjectInvoker as the managed type, since its member table was built with that
		/// type.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2072:UnrecognizedReflectionPattern", Justification = "_members.JniPeerTypes are preserved via other means")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Public, so the runtime can wrap a Java NdrObject handle that has no more specific
		/// managed type.
		/// </summary>
		public NdrObjectInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Separate from NdrObject's table, so the invoker's own Decode and Encode look up the Java
		/// methods with their own type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/ndr/NdrObject", typeof (NdrObjectInvoker));


		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrObject']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
		[Register ("decode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetDecode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public override unsafe void Decode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? p0)
		{
			// Key that locates the Java decode method.
			const string __id = "decode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V";
			try {
				var __jarray = stackalloc JniArgumentValue [1];
				// A null p0 is sent as a zero handle, which Java sees as null.
				__jarray [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Abstract invocation, so the Java object's concrete class supplies the decode
				// that runs.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __jarray);
			} finally {
				// Keeps p0 reachable until the Java call finishes, even on an exception.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrObject']/method[@name='encode' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.ndr.NdrBuffer']]"
		[Register ("encode", "(Ljcifs/dcerpc/ndr/NdrBuffer;)V", "GetEncode_Ljcifs_dcerpc_ndr_NdrBuffer_Handler")]
		public override unsafe void Encode (global::Jcifs.Dcerpc.Ndr.NdrBuffer? p0)
		{
			// Key that locates the Java encode method.
			const string __id = "encode.(Ljcifs/dcerpc/ndr/NdrBuffer;)V";
			try {
				var __jarray = stackalloc JniArgumentValue [1];
				// A null p0 becomes a zero handle for Java.
				__jarray [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Dispatches to the concrete Java class's encode implementation.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __jarray);
			} finally {
				// Keeps p0 alive through the call so its handle stays valid.
				GC.KeepAlive (p0);
			}
		}

	}
}
