/*
 * Wraps the Java class jcifs.netbios.NbtAddress so managed code can read an address object's state
 * and call its static lookups. Instance properties and methods call the Java peer of this object
 * through method IDs cached in _members, then convert the Java result (a string, boolean, int,
 * byte array or InetAddress) into a managed value. Static lookups turn their string arguments into
 * temporary Java strings and pass an int and an optional InetAddress along. They then wrap each
 * returned Java object as an NbtAddress, singly or in an array. There is no public constructor, so
 * managed callers get instances from these lookups, or the runtime wraps an existing Java
 * reference through the internal constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Netbios {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']"
	[global::Android.Runtime.Register ("jcifs/netbios/NbtAddress", DoNotGenerateAcw=true)]
	public sealed class NbtAddress : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/field[@name='B_NODE']"
		[Register ("B_NODE")]
		public const int BNode = (int) 0;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/field[@name='H_NODE']"
		[Register ("H_NODE")]
		public const int HNode = (int) 3;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/field[@name='MASTER_BROWSER_NAME']"
		[Register ("MASTER_BROWSER_NAME")]
		public const string MasterBrowserName = (string) "\u0001\u0002__MSBROWSE__\u0002";
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/field[@name='M_NODE']"
		[Register ("M_NODE")]
		public const int MNode = (int) 2;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/field[@name='P_NODE']"
		[Register ("P_NODE")]
		public const int PNode = (int) 1;
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/field[@name='SMBSERVER_NAME']"
		[Register ("SMBSERVER_NAME")]
		public const string SmbserverName = (string) "*SMBSERVER     ";
		/// <summary>
		/// Per-class cache of the Java class handle and of the method and field IDs, keyed by
		/// "name.signature" strings such as "getHostName.()Ljava/lang/String;"; a key whose
		/// signature does not match the Java method fails at lookup time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/netbios/NbtAddress", typeof (NbtAddress));

		/// <summary>
		/// Hides the inherited class_ref so this type reports the jcifs/netbios/NbtAddress class
		/// handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base Java.Lang.Object which Java class and
		/// managed type this wrapper binds, so that calls can be dispatched against the right
		/// class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal because the runtime builds wrappers from existing Java references; the
		/// ownership flag decides whether this wrapper takes over the reference it is given or
		/// makes its own.
		/// </summary>
		internal NbtAddress (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getHostAddress' and count(parameter)=0]"
		public unsafe string HostAddress {
			[Register ("getHostAddress", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getHostAddress.()Ljava/lang/String;";
				// The class is sealed, so no managed subclass can override this member, and a
				// plain virtual JNI call on the Java object is enough; the same holds for every
				// instance member below.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetString copies the Java string into a managed string and, because of
				// TransferLocalRef, releases the local reference the call returned.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getHostName' and count(parameter)=0]"
		public unsafe string HostName {
			[Register ("getHostName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getHostName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getInetAddress' and count(parameter)=0]"
		public unsafe global::Java.Net.InetAddress InetAddress {
			[Register ("getInetAddress", "()Ljava/net/InetAddress;", "")]
			get {
				const string __id = "getInetAddress.()Ljava/net/InetAddress;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetObject reuses or creates the managed wrapper for the returned Java
				// InetAddress and takes ownership of its local reference.
				return global::Java.Lang.Object.GetObject<global::Java.Net.InetAddress> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='isActive' and count(parameter)=0]"
		public unsafe bool IsActive {
			[Register ("isActive", "()Z", "")]
			get {
				const string __id = "isActive.()Z";
				// Boolean results come back as a managed bool directly, so there is no reference
				// to release.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='isBeingDeleted' and count(parameter)=0]"
		public unsafe bool IsBeingDeleted {
			[Register ("isBeingDeleted", "()Z", "")]
			get {
				const string __id = "isBeingDeleted.()Z";
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='isGroupAddress' and count(parameter)=0]"
		public unsafe bool IsGroupAddress {
			[Register ("isGroupAddress", "()Z", "")]
			get {
				const string __id = "isGroupAddress.()Z";
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='isInConflict' and count(parameter)=0]"
		public unsafe bool IsInConflict {
			[Register ("isInConflict", "()Z", "")]
			get {
				const string __id = "isInConflict.()Z";
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='isPermanent' and count(parameter)=0]"
		public unsafe bool IsPermanent {
			[Register ("isPermanent", "()Z", "")]
			get {
				const string __id = "isPermanent.()Z";
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getLocalHost' and count(parameter)=0]"
		public static unsafe global::Jcifs.Netbios.NbtAddress LocalHost {
			[Register ("getLocalHost", "()Ljcifs/netbios/NbtAddress;", "")]
			get {
				const string __id = "getLocalHost.()Ljcifs/netbios/NbtAddress;";
				// Static calls pass no instance and, here, no arguments (null), so the ID is
				// looked up on the class itself.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return global::Java.Lang.Object.GetObject<global::Jcifs.Netbios.NbtAddress> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getNameType' and count(parameter)=0]"
		public unsafe int NameType {
			[Register ("getNameType", "()I", "")]
			get {
				const string __id = "getNameType.()I";
				// The int comes back from Java unchanged, so it can be compared against the BNode,
				// PNode, MNode and HNode constants declared above.
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getNodeType' and count(parameter)=0]"
		public unsafe int NodeType {
			[Register ("getNodeType", "()I", "")]
			get {
				const string __id = "getNodeType.()I";
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getWINSAddress' and count(parameter)=0]"
		public static unsafe global::Java.Net.InetAddress WINSAddress {
			[Register ("getWINSAddress", "()Ljava/net/InetAddress;", "")]
			get {
				const string __id = "getWINSAddress.()Ljava/net/InetAddress;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return global::Java.Lang.Object.GetObject<global::Java.Net.InetAddress> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='firstCalledName' and count(parameter)=0]"
		[Register ("firstCalledName", "()Ljava/lang/String;", "")]
		public unsafe string FirstCalledName ()
		{
			const string __id = "firstCalledName.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// Like NextCalledName, this returns a string from the Java object and keeps no state
			// on the managed side, so any sequencing between the two lives in the Java object.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getAddress' and count(parameter)=0]"
		[Register ("getAddress", "()[B", "")]
		public unsafe byte[] GetAddress ()
		{
			const string __id = "getAddress.()[B";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// GetArray copies the Java byte array into a new managed byte[] and releases the local
			// reference, so changes to the returned array do not reach the Java object.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getAllByAddress' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAllByAddress", "(Ljava/lang/String;)[Ljcifs/netbios/NbtAddress;", "")]
		public static unsafe global::Jcifs.Netbios.NbtAddress[] GetAllByAddress (string host)
		{
			IntPtr native_host = JNIEnv.NewString (host);
			try {
				// The argument block lives on the stack for the duration of the call only; entries
				// must follow the order of the JNI signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_host);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getAllByAddress.(Ljava/lang/String;)[Ljcifs/netbios/NbtAddress;", __args);
				// Each element of the returned Java array is wrapped as an NbtAddress in a new
				// managed array, and the local reference to the Java array itself is released.
				return (global::Jcifs.Netbios.NbtAddress[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Jcifs.Netbios.NbtAddress));
			} finally {
				JNIEnv.DeleteLocalRef (native_host);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getAllByAddress' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String']]"
		[Register ("getAllByAddress", "(Ljava/lang/String;ILjava/lang/String;)[Ljcifs/netbios/NbtAddress;", "")]
		public static unsafe global::Jcifs.Netbios.NbtAddress[] GetAllByAddress (string host, int type, string scope)
		{
			IntPtr native_host = JNIEnv.NewString (host);
			// Both strings are created before the try, so if the second creation throws, the first
			// local reference is not freed by the finally below.
			IntPtr native_scope = JNIEnv.NewString (scope);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_host);
				// An int argument travels by value inside the argument block and needs no cleanup
				// afterwards.
				__args [1] = new JniArgumentValue (type);
				__args [2] = new JniArgumentValue (native_scope);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getAllByAddress.(Ljava/lang/String;ILjava/lang/String;)[Ljcifs/netbios/NbtAddress;", __args);
				return (global::Jcifs.Netbios.NbtAddress[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Jcifs.Netbios.NbtAddress));
			} finally {
				// Both temporary Java strings are freed whether the lookup returns or throws.
				JNIEnv.DeleteLocalRef (native_host);
				JNIEnv.DeleteLocalRef (native_scope);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getAllByAddress' and count(parameter)=1 and parameter[1][@type='jcifs.netbios.NbtAddress']]"
		[Register ("getAllByAddress", "(Ljcifs/netbios/NbtAddress;)[Ljcifs/netbios/NbtAddress;", "")]
		public static unsafe global::Jcifs.Netbios.NbtAddress[] GetAllByAddress (global::Jcifs.Netbios.NbtAddress addr)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null managed address becomes a null Java reference (IntPtr.Zero); otherwise
				// the wrapper's own handle is passed without making a new reference.
				__args [0] = new JniArgumentValue ((addr == null) ? IntPtr.Zero : ((global::Java.Lang.Object) addr).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getAllByAddress.(Ljcifs/netbios/NbtAddress;)[Ljcifs/netbios/NbtAddress;", __args);
				return (global::Jcifs.Netbios.NbtAddress[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Jcifs.Netbios.NbtAddress));
			} finally {
				// KeepAlive holds addr reachable until the Java call has returned, so the garbage
				// collector cannot finalize the wrapper and release its handle while Java is still
				// using it.
				GC.KeepAlive (addr);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getAllByName' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.net.InetAddress']]"
		[Register ("getAllByName", "(Ljava/lang/String;ILjava/lang/String;Ljava/net/InetAddress;)[Ljcifs/netbios/NbtAddress;", "")]
		public static unsafe global::Jcifs.Netbios.NbtAddress[] GetAllByName (string host, int type, string scope, global::Java.Net.InetAddress svr)
		{
			IntPtr native_host = JNIEnv.NewString (host);
			IntPtr native_scope = JNIEnv.NewString (scope);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_host);
				__args [1] = new JniArgumentValue (type);
				__args [2] = new JniArgumentValue (native_scope);
				// Passing svr as null hands Java a null InetAddress; what the Java method then
				// does with it is up to the Java side.
				__args [3] = new JniArgumentValue ((svr == null) ? IntPtr.Zero : ((global::Java.Lang.Object) svr).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getAllByName.(Ljava/lang/String;ILjava/lang/String;Ljava/net/InetAddress;)[Ljcifs/netbios/NbtAddress;", __args);
				return (global::Jcifs.Netbios.NbtAddress[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Jcifs.Netbios.NbtAddress));
			} finally {
				JNIEnv.DeleteLocalRef (native_host);
				JNIEnv.DeleteLocalRef (native_scope);
				// Strings are freed because this method created them, while svr is only kept alive
				// because its reference belongs to the caller's wrapper.
				GC.KeepAlive (svr);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getByName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getByName", "(Ljava/lang/String;)Ljcifs/netbios/NbtAddress;", "")]
		public static unsafe global::Jcifs.Netbios.NbtAddress GetByName (string host)
		{
			IntPtr native_host = JNIEnv.NewString (host);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_host);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getByName.(Ljava/lang/String;)Ljcifs/netbios/NbtAddress;", __args);
				// The single returned Java object is wrapped directly, unlike the array results of
				// the GetAllBy overloads.
				return global::Java.Lang.Object.GetObject<global::Jcifs.Netbios.NbtAddress> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_host);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getByName' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String']]"
		[Register ("getByName", "(Ljava/lang/String;ILjava/lang/String;)Ljcifs/netbios/NbtAddress;", "")]
		public static unsafe global::Jcifs.Netbios.NbtAddress GetByName (string host, int type, string scope)
		{
			IntPtr native_host = JNIEnv.NewString (host);
			IntPtr native_scope = JNIEnv.NewString (scope);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_host);
				__args [1] = new JniArgumentValue (type);
				__args [2] = new JniArgumentValue (native_scope);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getByName.(Ljava/lang/String;ILjava/lang/String;)Ljcifs/netbios/NbtAddress;", __args);
				// The type argument is passed unchanged; this overload differs from the
				// four-argument GetByName only in sending no InetAddress.
				return global::Java.Lang.Object.GetObject<global::Jcifs.Netbios.NbtAddress> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_host);
				JNIEnv.DeleteLocalRef (native_scope);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getByName' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.net.InetAddress']]"
		[Register ("getByName", "(Ljava/lang/String;ILjava/lang/String;Ljava/net/InetAddress;)Ljcifs/netbios/NbtAddress;", "")]
		public static unsafe global::Jcifs.Netbios.NbtAddress GetByName (string host, int type, string scope, global::Java.Net.InetAddress svr)
		{
			IntPtr native_host = JNIEnv.NewString (host);
			IntPtr native_scope = JNIEnv.NewString (scope);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_host);
				__args [1] = new JniArgumentValue (type);
				__args [2] = new JniArgumentValue (native_scope);
				// The fourth argument is the optional server; null is passed through as a null
				// Java reference.
				__args [3] = new JniArgumentValue ((svr == null) ? IntPtr.Zero : ((global::Java.Lang.Object) svr).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getByName.(Ljava/lang/String;ILjava/lang/String;Ljava/net/InetAddress;)Ljcifs/netbios/NbtAddress;", __args);
				return global::Java.Lang.Object.GetObject<global::Jcifs.Netbios.NbtAddress> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_host);
				JNIEnv.DeleteLocalRef (native_scope);
				// The order of these cleanups does not matter, since each releases a separate
				// reference.
				GC.KeepAlive (svr);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='getMacAddress' and count(parameter)=0]"
		[Register ("getMacAddress", "()[B", "")]
		public unsafe byte[] GetMacAddress ()
		{
			const string __id = "getMacAddress.()[B";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// Returns a fresh managed copy of the Java byte array, the same way as GetAddress.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='isWINS' and count(parameter)=1 and parameter[1][@type='java.net.InetAddress']]"
		[Register ("isWINS", "(Ljava/net/InetAddress;)Z", "")]
		public static unsafe bool IsWINS (global::Java.Net.InetAddress svr)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((svr == null) ? IntPtr.Zero : ((global::Java.Lang.Object) svr).Handle);
				// The boolean comes back directly from the static Java method; no wrapper or
				// string needs to be released.
				var __rm = _members.StaticMethods.InvokeBooleanMethod ("isWINS.(Ljava/net/InetAddress;)Z", __args);
				return __rm;
			} finally {
				GC.KeepAlive (svr);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.netbios']/class[@name='NbtAddress']/method[@name='nextCalledName' and count(parameter)=0]"
		[Register ("nextCalledName", "()Ljava/lang/String;", "")]
		public unsafe string NextCalledName ()
		{
			const string __id = "nextCalledName.()Ljava/lang/String;";
			// Because the string is fetched from the Java object on each call, repeated calls may
			// return different values if the Java object changes them.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
