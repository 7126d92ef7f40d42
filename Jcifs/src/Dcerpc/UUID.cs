/*
 * Lets .NET code create and use the Java class jcifs/dcerpc/UUID through JNI. Each public
 * constructor packs its arguments into a JniArgumentValue array and gets a new Java object from
 * StartCreateInstance. SetHandle then binds that object to this wrapper, and FinishCreateInstance
 * completes construction, in that order. The two static helpers call the Java methods of the same
 * names, and every call is resolved through the shared _members table by a name-and-signature
 * string. The protected (IntPtr, JniHandleOwnership) constructor wraps a Java object that already
 * exists instead of creating one.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc;

[global::Android.Runtime.Register ("jcifs/dcerpc/UUID", DoNotGenerateAcw=true)]
public class UUID : global::Jcifs.Dcerpc.Rpc.Uuid_t {
	/// <summary>
	/// Gives the JNI class reference for jcifs/dcerpc/UUID, taken from _members, so it is not the
	/// handle of the Uuid_t base class.
	/// </summary>
	internal static new IntPtr class_ref {
		get => _members.JniPeerType.PeerReference.Handle;
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		// Returning this class's own _members makes lookups done through the base resolve against
		// jcifs/dcerpc/UUID rather than Uuid_t.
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

	protected UUID (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='UUID']/constructor[@name='UUID' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;)V", "")]
	public unsafe UUID (string? str)
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// When a handle is already set, the wrapper is already bound to a Java object, so it
		// returns early and no second object is created.
		if (Handle != IntPtr.Zero)
			return;

		// Makes a JNI local reference for the string, which the finally block always deletes,
		// whether creation succeeds or throws.
		var native_str = JNIEnv.NewString (str);
		try {
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_str);
			var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", this.GetType (), __args);
			// TransferLocalRef hands the local reference from StartCreateInstance to this wrapper,
			// so it is not deleted separately here.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_str);
		}
	}


	// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='UUID']/constructor[@name='UUID' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.rpc.uuid_t']]"
	[global::Android.Runtime.Register (".ctor", "(Ljcifs/dcerpc/rpc$uuid_t;)V", "")]
	public unsafe UUID (global::Jcifs.Dcerpc.Rpc.Uuid_t? uuid)
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		if (Handle != IntPtr.Zero)
			return;

		try {
			var __args = stackalloc JniArgumentValue [1];
			// A null uuid is passed to the Java constructor as a null reference (IntPtr.Zero).
			__args [0] = new JniArgumentValue ((uuid == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uuid).Handle);
			var __r = _members.InstanceMethods.StartCreateInstance ("(Ljcifs/dcerpc/rpc$uuid_t;)V", this.GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Ljcifs/dcerpc/rpc$uuid_t;)V", this, __args);
		} finally {
			// Keeps the uuid wrapper reachable until the JNI calls finish, so its handle stays
			// valid while Java reads it.
			global::System.GC.KeepAlive (uuid);
		}
	}


	// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='UUID']/method[@name='bin_to_hex' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
	[global::Android.Runtime.Register ("bin_to_hex", "(II)Ljava/lang/String;", "")]
	public static unsafe string? Bin_to_hex (int value, int length)
	{
		var __args = stackalloc JniArgumentValue [2];
		__args [0] = new JniArgumentValue (value);
		__args [1] = new JniArgumentValue (length);
		// The Java method gets value and length unchanged. The returned string reference becomes a
		// .NET string, and TransferLocalRef releases the reference.
		return JNIEnv.GetString (_members.StaticMethods.InvokeObjectMethod ("bin_to_hex.(II)Ljava/lang/String;", __args).Handle, JniHandleOwnership.TransferLocalRef);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='UUID']/method[@name='hex_to_bin' and count(parameter)=3 and parameter[1][@type='char[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
	[global::Android.Runtime.Register ("hex_to_bin", "([CII)I", "")]
	public static unsafe int Hex_to_bin (char[]? arr, int offset, int length)
	{
		// Copies arr into a new Java char array, because Java cannot read the managed array
		// directly.
		var native_arr = JNIEnv.NewArray (arr);
		try {
			var __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (native_arr);
			__args [1] = new JniArgumentValue (offset);
			__args [2] = new JniArgumentValue (length);
			return _members.StaticMethods.InvokeInt32Method ("hex_to_bin.([CII)I", __args);
		} finally {
			// Copies the Java array back into arr, so any change the Java method made to its
			// contents shows in the caller's array, then frees the local reference. For a null arr
			// neither step runs.
			if (arr != null) {
				JNIEnv.CopyArray (native_arr, arr);
				JNIEnv.DeleteLocalRef (native_arr);
			}
			global::System.GC.KeepAlive (arr);
		}
	}

	/// <summary>
	/// One static table per class, shared by all instances and the static methods, maps the JNI
	/// name jcifs/dcerpc/UUID to this type.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/UUID", typeof (UUID));
}
