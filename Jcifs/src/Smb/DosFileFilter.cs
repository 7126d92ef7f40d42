/*
 * Lets C# code use three Java classes from the jcifs.smb package through JNI: a file filter, a URL
 * stream handler and a holder of error tables. Each wrapper keeps a static JniPeerMembers lookup
 * keyed by its Java class name. Every field access, constructor and method call goes through that
 * lookup, named by a JNI signature string. Constructors create the Java object and bind its handle
 * to the managed instance. The static n_ methods and their cached delegates carry calls the other
 * way, from Java into managed overrides.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb
{
	/// <summary>
	/// DoNotGenerateAcw means no Java callable wrapper is built for this type, so it binds to the
	/// existing Java class jcifs/smb/DosFileFilter.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("jcifs/smb/DosFileFilter", DoNotGenerateAcw = true)]
	public class DosFileFilter : global::Java.Lang.Object, global::Jcifs.Smb.ISmbFileFilter {

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='DosFileFilter']/field[@name='attributes']"
		[Register ("attributes")]
		protected int Attributes {
			// The id "attributes.I" names the Java field attributes with JNI type int, and each
			// read fetches its current value from the Java object.
			get {
				const string __id = "attributes.I";

				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}

			// Writes go straight into the Java field, so the Java side of the filter sees the new
			// value at once.
			set {
				const string __id = "attributes.I";

				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='DosFileFilter']/field[@name='wildcard']"
		[Register ("wildcard")]
		protected string Wildcard {
			get {
				const string __id = "wildcard.Ljava/lang/String;";

				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// TransferLocalRef lets the conversion release the local reference returned by the
				// field read, once the Java string is copied into a .NET string.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}

			set {
				const string __id = "wildcard.Ljava/lang/String;";

				// NewString returns a local reference. The finally deletes it after the store,
				// because the Java field then holds its own reference.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					var __v = new global::Java.Interop.JniObjectReference (native_value);
					_members.InstanceFields.SetValue (__id, this, __v);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Handle of the Java class object, resolved once through _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Shared by every member of this class to resolve field and method ids by the names and
		/// signatures given in the strings.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/DosFileFilter", typeof (DosFileFilter));

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists; transfer says whether
		/// this wrapper takes over the given reference.
		/// </summary>
		protected DosFileFilter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='DosFileFilter']/constructor[@name='DosFileFilter' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register (".ctor", "(Ljava/lang/String;I)V", "")]
		public unsafe DosFileFilter (string wildcard, int attributes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when this object was activated from Java, so no second Java
			// object must be created.
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_wildcard = JNIEnv.NewString (wildcard);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_wildcard);
				__args [1] = new JniArgumentValue (attributes);
				// The start call makes the Java object for the runtime type, and SetHandle binds
				// it to this wrapper. Only then does the finish call run the Java constructor with
				// the same two arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;I)V", this, __args);
			} finally {
				// Runs even if creation throws, so the string's local reference is always
				// released.
				JNIEnv.DeleteLocalRef (native_wildcard);
			}
		}

		static Delegate cb_accept_Ljcifs_smb_SmbFile_;
		/// <summary>
		/// Builds the delegate on first use and caches it. The handler name appears in the Register
		/// attribute on Accept, which links a managed override of accept to Java.
		/// </summary>
		static Delegate GetAccept_Ljcifs_smb_SmbFile_Handler ()
		{
			if (cb_accept_Ljcifs_smb_SmbFile_ == null)
				cb_accept_Ljcifs_smb_SmbFile_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Accept_Ljcifs_smb_SmbFile_);
			return cb_accept_Ljcifs_smb_SmbFile_;
		}

		/// <summary>
		/// Entry point for calls from Java. It looks up the wrappers for the receiver and the file
		/// without taking ownership of either reference. It then calls Accept, so a C# override
		/// gives Java its answer.
		/// </summary>
		static bool n_Accept_Ljcifs_smb_SmbFile_ (IntPtr jnienv, IntPtr native__this, IntPtr native_file)
		{
			global::Jcifs.Smb.DosFileFilter __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.DosFileFilter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Jcifs.Smb.SmbFile @file = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SmbFile> (native_file, JniHandleOwnership.DoNotTransfer);
			return __this.Accept (@file);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='DosFileFilter']/method[@name='accept' and count(parameter)=1 and parameter[1][@type='jcifs.smb.SmbFile']]"
		[Register ("accept", "(Ljcifs/smb/SmbFile;)Z", "GetAccept_Ljcifs_smb_SmbFile_Handler")]
		public virtual unsafe bool Accept (global::Jcifs.Smb.SmbFile file)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null file is passed to Java as a null reference.
				__args [0] = new JniArgumentValue (file == null ? IntPtr.Zero : ((global::Java.Lang.Object) file).Handle);
				// Calls the Java accept method virtually and returns its boolean result unchanged.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("accept.(Ljcifs/smb/SmbFile;)Z", this, __args);
				return __rm;
			} finally {
				// Keeps the file wrapper alive until the JNI call has finished with its handle.
				global::System.GC.KeepAlive (file);
			}
		}

	}

	/// <summary>
	/// Binds to jcifs/smb/Handler, which extends the Java URLStreamHandler. Like the filter above,
	/// it has no Java callable wrapper of its own.
	/// </summary>
	[global::Android.Runtime.Register ("jcifs/smb/Handler", DoNotGenerateAcw=true)]
	public class Handler : global::Java.Net.URLStreamHandler {
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/Handler", typeof (Handler));

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected Handler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_openConnection_Ljava_net_URL_;
		static Delegate GetOpenConnection_Ljava_net_URL_Handler ()
		{
			if (cb_openConnection_Ljava_net_URL_ == null)
				cb_openConnection_Ljava_net_URL_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_OpenConnection_Ljava_net_URL_);
			return cb_openConnection_Ljava_net_URL_;
		}

		/// <summary>
		/// Turns the returned managed connection into a new local JNI handle for Java to receive.
		/// </summary>
		static IntPtr n_OpenConnection_Ljava_net_URL_ (IntPtr jnienv, IntPtr native__this, IntPtr native_u)
		{
			global::Jcifs.Smb.Handler __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.Handler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Net.URL u = global::Java.Lang.Object.GetObject<global::Java.Net.URL> (native_u, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.OpenConnection (u));
		}

		[global::Android.Runtime.Register ("openConnection", "(Ljava/net/URL;)Ljava/net/URLConnection;", "GetOpenConnection_Ljava_net_URL_Handler")]
		protected override unsafe global::Java.Net.URLConnection OpenConnection (global::Java.Net.URL u)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null URL is passed to Java as a null reference.
				__args [0] = new JniArgumentValue (u == null ? IntPtr.Zero : ((global::Java.Lang.Object) u).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("openConnection.(Ljava/net/URL;)Ljava/net/URLConnection;", this, __args);
				// The wrapper takes ownership of the local reference returned by the call.
				return global::Java.Lang.Object.GetObject<global::Java.Net.URLConnection> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (u);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='Handler']/constructor[@name='Handler' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Handler () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The no-argument constructor needs no argument buffer, so null is passed for both
			// create steps.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

	}

	/// <summary>
	/// Abstract, and its constructor is internal, so code outside this assembly cannot subclass or
	/// create it; it only exposes the two static tables.
	/// </summary>
	[global::Android.Runtime.Register ("jcifs/smb/DosError", DoNotGenerateAcw=true)]
	public abstract class DosError : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='DosError']/field[@name='DOS_ERROR_CODES']"
		[Register ("DOS_ERROR_CODES")]
		public static global::System.Collections.Generic.IList<int[]> DosErrorCodes {
			get {
				// "[[I" is the JNI signature of int[][]. Each read fetches the Java static field
				// again and wraps it as a list of int arrays.
				const string __id = "DOS_ERROR_CODES.[[I";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<int[]>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='DosError']/field[@name='DOS_ERROR_MESSAGES']"
		[Register ("DOS_ERROR_MESSAGES")]
		public static global::System.Collections.Generic.IList<string> DosErrorMessages {
			get {
				// Each read wraps the Java static String[] field as a new list of strings.
				const string __id = "DOS_ERROR_MESSAGES.[Ljava/lang/String;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Android.Runtime.JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/DosError", typeof (DosError));

		internal DosError () {}
	}

	/// <summary>
	/// The true argument makes any use of this type a compile error rather than a warning. Its
	/// private constructor also blocks creating or subclassing it.
	/// </summary>
	[global::System.Obsolete ("Use the 'DosError' type. This type will be removed in a future release.", true)]
	[global::Android.Runtime.Register ("jcifs/smb/DosError", DoNotGenerateAcw=true)]
	public abstract class DosErrorConsts : global::Jcifs.Smb.DosError {

		private DosErrorConsts () {}

	}
}
