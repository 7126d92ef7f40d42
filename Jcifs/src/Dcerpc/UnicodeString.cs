/*
 * Lets .NET code create the Java class jcifs/dcerpc/UnicodeString through JNI, as a subclass
 * wrapper of Unicode_string. Its three public constructors take a zterm flag, and optionally a
 * string or an existing Unicode_string to start from. Each one packs its arguments into a
 * JniArgumentValue array, gets the new Java object from StartCreateInstance, binds it with
 * SetHandle and then calls FinishCreateInstance. All members resolve through the static _members
 * table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc;

[global::Android.Runtime.Register ("jcifs/dcerpc/UnicodeString", DoNotGenerateAcw=true)]
public class UnicodeString : global::Jcifs.Dcerpc.Rpc.Unicode_string {
	/// <summary>
	/// Gives the JNI class reference for jcifs/dcerpc/UnicodeString itself, not for its
	/// Unicode_string base.
	/// </summary>
	internal static new IntPtr class_ref {
		get => _members.JniPeerType.PeerReference.Handle;
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		// Exposing this class's _members makes base-class lookups bind to
		// jcifs/dcerpc/UnicodeString instead of Unicode_string.
		get => _members;
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get => _members.JniPeerType.PeerReference.Handle;
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get => _members.ManagedPeerType;
	}

	protected UnicodeString (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='UnicodeString']/constructor[@name='UnicodeString' and count(parameter)=1 and parameter[1][@type='boolean']]"
	[global::Android.Runtime.Register (".ctor", "(Z)V", "")]
	public unsafe UnicodeString (bool zterm)
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// Skips creation when a Java object is already bound, so the wrapper never gets two peers.
		if (Handle != IntPtr.Zero)
			return;

		// Only a boolean is passed here, so there is no local reference to free and no try/finally
		// is needed, unlike the other two constructors.
		var __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (zterm);
		var __r = _members.InstanceMethods.StartCreateInstance ("(Z)V", this.GetType (), __args);
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("(Z)V", this, __args);
	}


	// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='UnicodeString']/constructor[@name='UnicodeString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
	[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Z)V", "")]
	public unsafe UnicodeString (string? str, bool zterm)
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		if (Handle != IntPtr.Zero)
			return;

		// The string becomes a JNI local reference, which the finally block deletes on both
		// success and failure.
		var native_str = JNIEnv.NewString (str);
		try {
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_str);
			__args [1] = new JniArgumentValue (zterm);
			var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Z)V", this.GetType (), __args);
			// The wrapper takes ownership of the new object's local reference through
			// TransferLocalRef.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Z)V", this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_str);
		}
	}


	// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='UnicodeString']/constructor[@name='UnicodeString' and count(parameter)=2 and parameter[1][@type='jcifs.dcerpc.rpc.unicode_string'] and parameter[2][@type='boolean']]"
	[global::Android.Runtime.Register (".ctor", "(Ljcifs/dcerpc/rpc$unicode_string;Z)V", "")]
	public unsafe UnicodeString (global::Jcifs.Dcerpc.Rpc.Unicode_string? rus, bool zterm)
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		if (Handle != IntPtr.Zero)
			return;

		try {
			var __args = stackalloc JniArgumentValue [2];
			// A null rus reaches the Java constructor as a null reference.
			__args [0] = new JniArgumentValue ((rus == null) ? IntPtr.Zero : ((global::Java.Lang.Object) rus).Handle);
			__args [1] = new JniArgumentValue (zterm);
			var __r = _members.InstanceMethods.StartCreateInstance ("(Ljcifs/dcerpc/rpc$unicode_string;Z)V", this.GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Ljcifs/dcerpc/rpc$unicode_string;Z)V", this, __args);
		} finally {
			// Keeps rus alive until the JNI calls that read its handle have returned.
			global::System.GC.KeepAlive (rus);
		}
	}

	/// <summary>
	/// The static table that maps the JNI name jcifs/dcerpc/UnicodeString to this type. Every
	/// constructor and override above resolves through it.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/UnicodeString", typeof (UnicodeString));
}
