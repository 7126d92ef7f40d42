/*
 * Wraps a Java SID class so managed code can use it, with every member forwarding to the Java
 * object over JNI. Java members are looked up through the shared _members table by strings that
 * join a member name and its JNI signature. Constructors create the Java object and bind its
 * handle to the new managed instance. Properties and methods turn strings, arrays and object
 * wrappers into JNI arguments, call the Java member, then convert the returned local reference to
 * a managed value and free what they made. Each virtual member also has a cached delegate and an
 * n_ callback so Java can reach a managed override. The static members (the three shared SID
 * fields, GetServerSid, both ResolveSids overloads and ToByteArray) use the static tables and have
 * no callback.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']"
	[global::Android.Runtime.Register ("jcifs/smb/SID", DoNotGenerateAcw=true)]
	public class SID : global::Jcifs.Dcerpc.Rpc.Sid_t {
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='SID_FLAG_RESOLVE_SIDS']"
		[global::Android.Runtime.Register ("SID_FLAG_RESOLVE_SIDS")]
		public const int SidFlagResolveSids = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='SID_TYPE_ALIAS']"
		[global::Android.Runtime.Register ("SID_TYPE_ALIAS")]
		public const int SidTypeAlias = (int) 4;

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='SID_TYPE_DELETED']"
		[global::Android.Runtime.Register ("SID_TYPE_DELETED")]
		public const int SidTypeDeleted = (int) 6;

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='SID_TYPE_DOMAIN']"
		[global::Android.Runtime.Register ("SID_TYPE_DOMAIN")]
		public const int SidTypeDomain = (int) 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='SID_TYPE_DOM_GRP']"
		[global::Android.Runtime.Register ("SID_TYPE_DOM_GRP")]
		public const int SidTypeDomGrp = (int) 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='SID_TYPE_INVALID']"
		[global::Android.Runtime.Register ("SID_TYPE_INVALID")]
		public const int SidTypeInvalid = (int) 7;

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='SID_TYPE_UNKNOWN']"
		[global::Android.Runtime.Register ("SID_TYPE_UNKNOWN")]
		public const int SidTypeUnknown = (int) 8;

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='SID_TYPE_USER']"
		[global::Android.Runtime.Register ("SID_TYPE_USER")]
		public const int SidTypeUser = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='SID_TYPE_USE_NONE']"
		[global::Android.Runtime.Register ("SID_TYPE_USE_NONE")]
		public const int SidTypeUseNone = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='SID_TYPE_WKN_GRP']"
		[global::Android.Runtime.Register ("SID_TYPE_WKN_GRP")]
		public const int SidTypeWknGrp = (int) 5;

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='CREATOR_OWNER']"
		[global::Android.Runtime.Register ("CREATOR_OWNER")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Build", "XA4212", Justification = "Field type is in param/return type, which must be bound for the registration to work.")]
		public static global::Jcifs.Smb.SID CreatorOwner {
			// The Java static field is read on every access, so the wrapper always reflects the
			// field's current Java value. TransferLocalRef gives the local reference from the read
			// to the returned wrapper, so the getter has nothing to delete.
			get {
				const string __id = "CREATOR_OWNER.Ljcifs/smb/SID;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Assigning replaces the Java static field itself, so every later read, from Java or
			// from managed code, sees the new object.
			set {
				const string __id = "CREATOR_OWNER.Ljcifs/smb/SID;";
				// A new local reference is made only so the value can be passed as a
				// JniObjectReference. After SetValue the field keeps its own reference, so this
				// one can be dropped.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue (__id, new JniObjectReference (native_value));
				} finally {
					// The delete sits in finally so the local reference is freed even if SetValue
					// throws. Otherwise repeated assignments would pile up entries in the JNI
					// local reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='EVERYONE']"
		[global::Android.Runtime.Register ("EVERYONE")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Build", "XA4212", Justification = "Field type is in param/return type, which must be bound for the registration to work.")]
		public static global::Jcifs.Smb.SID Everyone {
			// This is the same read path as CreatorOwner, but it reads the Java EVERYONE field.
			// The returned wrapper takes ownership of the local reference.
			get {
				const string __id = "EVERYONE.Ljcifs/smb/SID;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// This is the same write path as CreatorOwner. The temporary local reference is freed
			// in finally after the field is set.
			set {
				const string __id = "EVERYONE.Ljcifs/smb/SID;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue (__id, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/field[@name='SYSTEM']"
		[global::Android.Runtime.Register ("SYSTEM")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Build", "XA4212", Justification = "Field type is in param/return type, which must be bound for the registration to work.")]
		public static global::Jcifs.Smb.SID System {
			// This is the same read path as CreatorOwner, but it reads the Java SYSTEM field.
			// Inside this class, the name System refers to this property, which is why the file
			// writes global::System for the framework namespace.
			get {
				const string __id = "SYSTEM.Ljcifs/smb/SID;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// The write replaces the Java SYSTEM field for all callers. The temporary local
			// reference is freed in finally.
			set {
				const string __id = "SYSTEM.Ljcifs/smb/SID;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue (__id, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This is the lookup table for the Java class jcifs/smb/SID, tied to this managed type.
		/// Every __id string in this file is resolved against it as name plus JNI signature, so a
		/// wrong signature string fails only when that member is first called.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/SID", typeof (SID));

		/// <summary>
		/// The new keyword hides the base class's class_ref. Code that reaches class_ref through
		/// SID gets the SID Java class handle, not the parent's.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning this class's table rather than the base's makes instance calls made
			// through the shared Java.Lang.Object machinery resolve against the SID Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, this names the Java class and the managed type that
			// this wrapper level stands for. Both come from the same _members table, so they stay
			// consistent.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// This is the managed type registered with _members, which is typeof(SID) as given in
			// its constructor.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// This constructor wraps a Java object that already exists, as the GetObject&lt;SID&gt;
		/// calls in this file do. The transfer argument says whether the wrapper takes over the
		/// given reference or leaves it with the caller.
		/// </summary>
		protected SID (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/constructor[@name='SID' and count(parameter)=2 and parameter[1][@type='byte'] and parameter[2][@type='int']]"
		[Register (".ctor", "([BI)V", "")]
		public unsafe SID (byte[] src, int si) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Every public constructor first runs the base with a zero handle, so no Java object
			// exists at this point. If Handle is already non-zero, a Java object is already bound
			// to this instance, and construction stops rather than creating a second one.
			if (Handle != IntPtr.Zero)
				return;

			// NewArray copies src into a new Java byte array. The Java constructor receives that
			// copy, not the managed array.
			IntPtr native_src = JNIEnv.NewArray (src);
			const string __id = "([BI)V";
			try {
				// The argument block lives on the stack for this call only. Its entries are raw
				// handles that stay valid only while the objects they came from are alive.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_src);
				__args [1] = new JniArgumentValue (si);
				// Passing GetType() lets a managed subclass of SID create the Java type that
				// matches it. The handle is attached between StartCreateInstance and
				// FinishCreateInstance, so the managed instance is bound to the Java object before
				// construction finishes.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// When src is null, there is nothing to copy back or free. Otherwise the Java
				// array is copied back into src, so any bytes the Java constructor changed appear
				// in the caller's array, and then the local reference is deleted.
				if (src != null) {
					JNIEnv.CopyArray (native_src, src);
					JNIEnv.DeleteLocalRef (native_src);
				}
				// This keeps src reachable until all JNI work on its copy is done.
				GC.KeepAlive (src);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/constructor[@name='SID' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe SID (string textual) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// NewString creates a Java string local reference. The finally block deletes it
			// whether or not the Java constructor throws.
			IntPtr native_textual = JNIEnv.NewString (textual);
			const string __id = "(Ljava/lang/String;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_textual);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_textual);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/constructor[@name='SID' and count(parameter)=5 and parameter[1][@type='jcifs.dcerpc.rpc.sid_t'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='boolean']]"
		[Register (".ctor", "(Ljcifs/dcerpc/rpc$sid_t;ILjava/lang/String;Ljava/lang/String;Z)V", "")]
		public unsafe SID (global::Jcifs.Dcerpc.Rpc.Sid_t sid, int type, string domainName, string acctName, bool decrementAuthority) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Both strings become Java local references before the try block, and the finally
			// block deletes both of them.
			IntPtr native_domainName = JNIEnv.NewString (domainName);
			IntPtr native_acctName = JNIEnv.NewString (acctName);
			const string __id = "(Ljcifs/dcerpc/rpc$sid_t;ILjava/lang/String;Ljava/lang/String;Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				// A null sid is sent as a null Java reference rather than rejected here, so the
				// Java constructor decides how to handle it.
				__args [0] = new JniArgumentValue ((sid == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sid).Handle);
				__args [1] = new JniArgumentValue (type);
				__args [2] = new JniArgumentValue (native_domainName);
				__args [3] = new JniArgumentValue (native_acctName);
				__args [4] = new JniArgumentValue (decrementAuthority);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_domainName);
				JNIEnv.DeleteLocalRef (native_acctName);
				// KeepAlive stops sid's wrapper from being collected while its raw handle is still
				// in __args for the Java call.
				GC.KeepAlive (sid);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/constructor[@name='SID' and count(parameter)=2 and parameter[1][@type='jcifs.smb.SID'] and parameter[2][@type='int']]"
		[Register (".ctor", "(Ljcifs/smb/SID;I)V", "")]
		public unsafe SID (global::Jcifs.Smb.SID domsid, int rid) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(Ljcifs/smb/SID;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null domsid is passed on as a null Java reference, the same as sid in the
				// five-argument constructor.
				__args [0] = new JniArgumentValue ((domsid == null) ? IntPtr.Zero : ((global::Java.Lang.Object) domsid).Handle);
				__args [1] = new JniArgumentValue (rid);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// This keeps domsid alive until the Java constructor has returned, because only
				// its raw handle was passed.
				GC.KeepAlive (domsid);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// This caches the delegate for the Java-to-managed getAccountName callback. Keeping it in
		/// a static field keeps the delegate alive for as long as JNI may call it.
		/// </summary>
		static Delegate cb_getAccountName;
#pragma warning restore 0169

		/// <summary>
		/// The Register attribute on AccountName names this method. It builds the delegate around
		/// n_GetAccountName on first use and returns the same instance every time after that.
		/// </summary>
		static Delegate GetGetAccountNameHandler ()
		{
			if (cb_getAccountName == null)
				cb_getAccountName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAccountName);
			return cb_getAccountName;
		}

		/// <summary>
		/// This runs when Java calls getAccountName through the registered callback. It wraps the
		/// Java this without taking its reference, reads the managed AccountName (so a managed
		/// override is used), and returns a new Java string local reference to Java.
		/// </summary>
		static IntPtr n_GetAccountName (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Smb.SID __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.AccountName);
		}

		public virtual unsafe string AccountName {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='getAccountName' and count(parameter)=0]"
			[Register ("getAccountName", "()Ljava/lang/String;", "GetGetAccountNameHandler")]
			get {
				// This calls the Java getAccountName virtually on this object. GetString converts
				// the result to a managed string and, because of TransferLocalRef, frees the
				// returned local reference.
				const string __id = "getAccountName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		static Delegate cb_getDomainName;
#pragma warning restore 0169

		static Delegate GetGetDomainNameHandler ()
		{
			if (cb_getDomainName == null)
				cb_getDomainName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDomainName);
			return cb_getDomainName;
		}

		/// <summary>
		/// This is the Java-to-managed path for getDomainName. It mirrors n_GetAccountName, using
		/// the managed DomainName value.
		/// </summary>
		static IntPtr n_GetDomainName (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Smb.SID __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.DomainName);
		}

		public virtual unsafe string DomainName {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='getDomainName' and count(parameter)=0]"
			[Register ("getDomainName", "()Ljava/lang/String;", "GetGetDomainNameHandler")]
			get {
				// This calls the Java getDomainName. The string result is converted and its local
				// reference freed in one step.
				const string __id = "getDomainName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		static Delegate cb_getDomainSid;
#pragma warning restore 0169

		static Delegate GetGetDomainSidHandler ()
		{
			if (cb_getDomainSid == null)
				cb_getDomainSid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDomainSid);
			return cb_getDomainSid;
		}

		static IntPtr n_GetDomainSid (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Smb.SID __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle gives Java a new local reference to the Java object behind the
			// managed DomainSid.
			return JNIEnv.ToLocalJniHandle (__this.DomainSid);
		}

		public virtual unsafe global::Jcifs.Smb.SID DomainSid {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='getDomainSid' and count(parameter)=0]"
			[Register ("getDomainSid", "()Ljcifs/smb/SID;", "GetGetDomainSidHandler")]
			get {
				const string __id = "getDomainSid.()Ljcifs/smb/SID;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned Java SID is wrapped as a managed SID, and the wrapper takes over
				// the local reference.
				return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		static Delegate cb_getRid;
#pragma warning restore 0169

		static Delegate GetGetRidHandler ()
		{
			if (cb_getRid == null)
				cb_getRid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetRid);
			return cb_getRid;
		}

		/// <summary>
		/// Because the int result goes back to Java directly, this callback needs no reference
		/// handling.
		/// </summary>
		static int n_GetRid (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Smb.SID __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Rid;
		}

		public virtual unsafe int Rid {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='getRid' and count(parameter)=0]"
			[Register ("getRid", "()I", "GetGetRidHandler")]
			get {
				// The Int32 result passes straight through, so there is no local reference to
				// free.
				const string __id = "getRid.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}

#pragma warning disable 0169
		static Delegate cb_getType;
#pragma warning restore 0169

		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetType);
			return cb_getType;
		}

		/// <summary>
		/// The name n_GetType comes from the Java getType method. It is unrelated to
		/// object.GetType, which the constructors call to pick the Java type to create.
		/// </summary>
		static int n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Smb.SID __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Type;
		}

		public virtual unsafe int Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='getType' and count(parameter)=0]"
			[Register ("getType", "()I", "GetGetTypeHandler")]
			get {
				// This calls the Java getType and returns its int unchanged. Any mapping to the
				// SidType constants is left to the caller.
				const string __id = "getType.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}

#pragma warning disable 0169
		static Delegate cb_getTypeText;
#pragma warning restore 0169

		static Delegate GetGetTypeTextHandler ()
		{
			if (cb_getTypeText == null)
				cb_getTypeText = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTypeText);
			return cb_getTypeText;
		}

		/// <summary>
		/// This is the Java-to-managed path for getTypeText. It reads the managed TypeText and
		/// hands Java a new string.
		/// </summary>
		static IntPtr n_GetTypeText (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Smb.SID __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.TypeText);
		}

		public virtual unsafe string TypeText {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='getTypeText' and count(parameter)=0]"
			[Register ("getTypeText", "()Ljava/lang/String;", "GetGetTypeTextHandler")]
			get {
				// This calls the Java getTypeText. The string result is converted and its local
				// reference freed in one step.
				const string __id = "getTypeText.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// This caches the callback delegate for getGroupMemberSids so that JNI can keep calling
		/// it.
		/// </summary>
		static Delegate cb_getGroupMemberSids_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_I;
#pragma warning restore 0169

		static Delegate GetGetGroupMemberSids_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_IHandler ()
		{
			if (cb_getGroupMemberSids_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_I == null)
				cb_getGroupMemberSids_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLI_L) n_GetGroupMemberSids_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_I);
			return cb_getGroupMemberSids_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_I;
		}

		/// <summary>
		/// Java still owns the incoming references, so the arguments are converted with
		/// DoNotTransfer. The managed result is turned back into a new Java SID array for Java to
		/// use.
		/// </summary>
		static IntPtr n_GetGroupMemberSids_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_I (IntPtr jnienv, IntPtr native__this, IntPtr native_authorityServerName, IntPtr native_auth, int flags)
		{
			global::Jcifs.Smb.SID __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? authorityServerName = JNIEnv.GetString (native_authorityServerName, JniHandleOwnership.DoNotTransfer)!;
			global::Jcifs.Smb.NtlmPasswordAuthentication? auth = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.NtlmPasswordAuthentication> (native_auth, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetGroupMemberSids (authorityServerName, auth, flags));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='getGroupMemberSids' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='jcifs.smb.NtlmPasswordAuthentication'] and parameter[3][@type='int']]"
		[Register ("getGroupMemberSids", "(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;I)[Ljcifs/smb/SID;", "GetGetGroupMemberSids_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_IHandler")]
		public virtual unsafe global::Jcifs.Smb.SID[] GetGroupMemberSids (string? authorityServerName, global::Jcifs.Smb.NtlmPasswordAuthentication? auth, int flags)
		{
			// The server name becomes a Java string local reference, which the finally block
			// deletes.
			IntPtr native_authorityServerName = JNIEnv.NewString (authorityServerName);
			const string __id = "getGroupMemberSids.(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;I)[Ljcifs/smb/SID;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_authorityServerName);
				// A null auth is sent as a null Java reference.
				__args [1] = new JniArgumentValue ((auth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) auth).Handle);
				// The flags value goes to Java unchanged. SidFlagResolveSids is the only flag
				// constant declared in this class.
				__args [2] = new JniArgumentValue (flags);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// GetArray builds a managed SID[] of wrappers from the returned Java array and
				// takes over its local reference.
				return (global::Jcifs.Smb.SID[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Jcifs.Smb.SID));
			} finally {
				JNIEnv.DeleteLocalRef (native_authorityServerName);
				// This keeps auth alive until the Java call has returned, because only its raw
				// handle was passed.
				GC.KeepAlive (auth);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='getServerSid' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='jcifs.smb.NtlmPasswordAuthentication']]"
		[Register ("getServerSid", "(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;)Ljcifs/smb/SID;", "")]
		public static unsafe global::Jcifs.Smb.SID GetServerSid (string? server, global::Jcifs.Smb.NtlmPasswordAuthentication? auth)
		{
			// This is a static call through StaticMethods, so it has no virtual dispatch. The
			// empty third Register argument means there is no callback path for managed code to
			// override it.
			IntPtr native_server = JNIEnv.NewString (server);
			const string __id = "getServerSid.(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;)Ljcifs/smb/SID;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_server);
				__args [1] = new JniArgumentValue ((auth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) auth).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The returned Java SID is wrapped as a managed SID, and the wrapper takes over
				// the local reference.
				return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_server);
				GC.KeepAlive (auth);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// This caches the callback delegate for the Java resolve method.
		/// </summary>
		static Delegate cb_resolve_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_;
#pragma warning restore 0169

		static Delegate GetResolve_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_Handler ()
		{
			if (cb_resolve_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_ == null)
				cb_resolve_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Resolve_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_);
			return cb_resolve_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_;
		}

		/// <summary>
		/// This converts the incoming Java arguments without taking their references and calls the
		/// managed Resolve. Nothing is returned to Java.
		/// </summary>
		static void n_Resolve_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_ (IntPtr jnienv, IntPtr native__this, IntPtr native_authorityServerName, IntPtr native_auth)
		{
			global::Jcifs.Smb.SID __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? authorityServerName = JNIEnv.GetString (native_authorityServerName, JniHandleOwnership.DoNotTransfer)!;
			global::Jcifs.Smb.NtlmPasswordAuthentication? auth = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.NtlmPasswordAuthentication> (native_auth, JniHandleOwnership.DoNotTransfer)!;
			__this.Resolve (authorityServerName, auth);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='resolve' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='jcifs.smb.NtlmPasswordAuthentication']]"
		[Register ("resolve", "(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;)V", "GetResolve_Ljava_lang_String_Ljcifs_smb_NtlmPasswordAuthentication_Handler")]
		public virtual unsafe void Resolve (string? authorityServerName, global::Jcifs.Smb.NtlmPasswordAuthentication? auth)
		{
			// The server name becomes a Java local reference, and auth's handle is passed as is.
			// The finally block deletes the string and keeps auth alive for the whole call.
			IntPtr native_authorityServerName = JNIEnv.NewString (authorityServerName);
			const string __id = "resolve.(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_authorityServerName);
				__args [1] = new JniArgumentValue ((auth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) auth).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_authorityServerName);
				GC.KeepAlive (auth);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='resolveSids' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='jcifs.smb.NtlmPasswordAuthentication'] and parameter[3][@type='jcifs.smb.SID[]']]"
		[Register ("resolveSids", "(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;[Ljcifs/smb/SID;)V", "")]
		public static unsafe void ResolveSids (string? authorityServerName, global::Jcifs.Smb.NtlmPasswordAuthentication? auth, global::Jcifs.Smb.SID[]? sids)
		{
			// This copies the server name and every element of sids into new Java local references
			// before the call.
			IntPtr native_authorityServerName = JNIEnv.NewString (authorityServerName);
			IntPtr native_sids = JNIEnv.NewArray (sids);
			const string __id = "resolveSids.(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;[Ljcifs/smb/SID;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_authorityServerName);
				__args [1] = new JniArgumentValue ((auth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) auth).Handle);
				__args [2] = new JniArgumentValue (native_sids);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_authorityServerName);
				// After the Java call, the element references are copied back into sids, so
				// entries that Java replaced show up in the caller's array. This step is skipped
				// when sids is null.
				if (sids != null) {
					JNIEnv.CopyArray (native_sids, sids);
					JNIEnv.DeleteLocalRef (native_sids);
				}
				GC.KeepAlive (auth);
				GC.KeepAlive (sids);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='resolveSids' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='jcifs.smb.NtlmPasswordAuthentication'] and parameter[3][@type='jcifs.smb.SID[]'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[Register ("resolveSids", "(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;[Ljcifs/smb/SID;II)V", "")]
		public static unsafe void ResolveSids (string? authorityServerName, global::Jcifs.Smb.NtlmPasswordAuthentication? auth, global::Jcifs.Smb.SID[]? sids, int offset, int length)
		{
			// The offset and length values are passed to Java without any managed range check. The
			// whole array is still copied in and back, so with 10 SIDs, offset 2 and length 3, all
			// 10 elements cross in both directions.
			IntPtr native_authorityServerName = JNIEnv.NewString (authorityServerName);
			IntPtr native_sids = JNIEnv.NewArray (sids);
			const string __id = "resolveSids.(Ljava/lang/String;Ljcifs/smb/NtlmPasswordAuthentication;[Ljcifs/smb/SID;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_authorityServerName);
				__args [1] = new JniArgumentValue ((auth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) auth).Handle);
				__args [2] = new JniArgumentValue (native_sids);
				__args [3] = new JniArgumentValue (offset);
				__args [4] = new JniArgumentValue (length);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_authorityServerName);
				if (sids != null) {
					// As in the three-argument overload, the full Java array is copied back into
					// sids before its local reference is freed.
					JNIEnv.CopyArray (native_sids, sids);
					JNIEnv.DeleteLocalRef (native_sids);
				}
				GC.KeepAlive (auth);
				GC.KeepAlive (sids);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='toByteArray' and count(parameter)=1 and parameter[1][@type='jcifs.dcerpc.rpc.sid_t']]"
		[Register ("toByteArray", "(Ljcifs/dcerpc/rpc$sid_t;)[B", "")]
		public static unsafe byte[] ToByteArray (global::Jcifs.Dcerpc.Rpc.Sid_t? sid)
		{
			// This takes any Sid_t, and a SID also qualifies because it derives from Sid_t. A null
			// sid is sent as a null Java reference.
			const string __id = "toByteArray.(Ljcifs/dcerpc/rpc$sid_t;)[B";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((sid == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sid).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The Java byte array is converted to a new managed byte[], and its local
				// reference is taken over and freed.
				return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				GC.KeepAlive (sid);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// This caches the callback delegate for the Java toDisplayString method.
		/// </summary>
		static Delegate cb_toDisplayString;
#pragma warning restore 0169

		static Delegate GetToDisplayStringHandler ()
		{
			if (cb_toDisplayString == null)
				cb_toDisplayString = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToDisplayString);
			return cb_toDisplayString;
		}

		/// <summary>
		/// This wraps the Java this, calls the managed ToDisplayString (so a managed override is
		/// used), and returns a new Java string local reference.
		/// </summary>
		static IntPtr n_ToDisplayString (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Smb.SID __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.SID> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.ToDisplayString ());
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SID']/method[@name='toDisplayString' and count(parameter)=0]"
		[Register ("toDisplayString", "()Ljava/lang/String;", "GetToDisplayStringHandler")]
		public virtual unsafe string ToDisplayString ()
		{
			// This calls the Java toDisplayString virtually on this object. GetString converts the
			// result and frees the returned local reference.
			const string __id = "toDisplayString.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
