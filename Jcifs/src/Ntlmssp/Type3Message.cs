/*
 * Wraps the Java class jcifs/ntlmssp/Type3Message so .NET code on Android can create it, read and
 * set its fields, and call its static helpers through JNI. Each managed call turns its strings and
 * byte arrays into Java local references, calls the Java method named by a "name.signature" id
 * through the shared _members table, and then releases those references. Byte arrays are copied
 * back into the caller's arrays afterward, so changes made by the Java side are visible. The
 * static cb_ delegates and n_ methods handle calls in the other direction: Java invokes them so
 * that a managed subclass can override the virtual members.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Ntlmssp
{
	/// <summary>
	/// DoNotGenerateAcw=true tells the Android build not to emit a Java wrapper class for this
	/// type, because jcifs/ntlmssp/Type3Message already exists on the Java side and is bound here
	/// by name.
	/// </summary>
	[global::Android.Runtime.Register ("jcifs/ntlmssp/Type3Message", DoNotGenerateAcw=true)]
	public class Type3Message : global::Jcifs.Ntlmssp.NtlmMessage {
		/// <summary>
		/// Holds the JNI class and method lookups for jcifs/ntlmssp/Type3Message, keyed by
		/// "name.signature" strings. Every constructor, property and method in this class routes
		/// through it, so the Java class name here must match the one in the Register attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/ntlmssp/Type3Message", typeof (Type3Message));

		/// <summary>
		/// Gives other bindings in the assembly the raw JNI class handle, which is resolved through
		/// _members on first access.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning this class's own table, and not the base class's, makes calls made through
			// this type resolve against Type3Message's Java methods.
			get { return _members; }
		}
		
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the Java class that this binding maps to, so the base class can tell whether
			// an instance is exactly this type or a subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the managed type paired with ThresholdClass for the same exact-type check.
			get { return _members.ManagedPeerType; }
		}
		
		/// <summary>
		/// The runtime uses this constructor when it wraps a Java object that already exists. The
		/// transfer value says whether the new wrapper takes over the passed reference or leaves it
		/// with the caller.
		/// </summary>
		protected Type3Message (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		
		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/constructor[@name='Type3Message' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Type3Message () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Java peer may already be bound to this object, for example when Java created it
			// and the runtime then activated the managed side. In that case, creating a second
			// Java instance here would orphan the first, so the constructor stops.
			if (Handle != IntPtr.Zero)
				return;
			
			// Passing GetType() lets a managed subclass get an instance of its own Java wrapper
			// class in place of the plain Type3Message. "()V" selects the no-argument Java
			// constructor.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle must be bound before FinishCreateInstance runs the Java constructor.
			// Otherwise, any virtual call the constructor makes back into managed code would find
			// no peer for this object.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/constructor[@name='Type3Message' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register (".ctor", "([B)V", "")]
		public unsafe Type3Message (byte[] material) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;
			
			// Copies the managed bytes into a new Java byte[] local reference that the Java
			// constructor can read.
			IntPtr native_material = JNIEnv.NewArray (material);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_material);
				var __r = _members.InstanceMethods.StartCreateInstance ("([B)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("([B)V", this, __args);
			} finally {
				// For a null array there is nothing to copy back or release. Otherwise, the Java
				// array's contents are copied back into material, so anything the constructor
				// wrote is seen by the caller, and then the local reference is freed.
				if (material != null) {
					JNIEnv.CopyArray (native_material, material);
					JNIEnv.DeleteLocalRef (native_material);
				}
				// Keeps material reachable until the JNI call and the copy-back have both
				// finished.
				GC.KeepAlive (material);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/constructor[@name='Type3Message' and count(parameter)=6 and parameter[1][@type='int'] and parameter[2][@type='byte[]'] and parameter[3][@type='byte[]'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String']]"
		[Register (".ctor", "(I[B[BLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe Type3Message (int flags, byte[] lmResponse, byte[] ntResponse, string domain, string user, string workstation) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;
			
			// Each array and string becomes its own Java local reference. All five are released in
			// the finally block, even when the Java constructor throws.
			IntPtr native_lmResponse = JNIEnv.NewArray (lmResponse);
			IntPtr native_ntResponse = JNIEnv.NewArray (ntResponse);
			IntPtr native_domain = JNIEnv.NewString (domain);
			IntPtr native_user = JNIEnv.NewString (user);
			IntPtr native_workstation = JNIEnv.NewString (workstation);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				// The argument order must follow the JNI signature exactly: the int flags first,
				// then two byte arrays, then three strings. Swapping any entries would pass the
				// wrong value to the Java constructor.
				__args [0] = new JniArgumentValue (flags);
				__args [1] = new JniArgumentValue (native_lmResponse);
				__args [2] = new JniArgumentValue (native_ntResponse);
				__args [3] = new JniArgumentValue (native_domain);
				__args [4] = new JniArgumentValue (native_user);
				__args [5] = new JniArgumentValue (native_workstation);
				var __r = _members.InstanceMethods.StartCreateInstance ("(I[B[BLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(I[B[BLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				// As with the other array arguments, the copy-back into the managed array and the
				// release are skipped for a null array.
				if (lmResponse != null) {
					JNIEnv.CopyArray (native_lmResponse, lmResponse);
					JNIEnv.DeleteLocalRef (native_lmResponse);
				}
				if (ntResponse != null) {
					JNIEnv.CopyArray (native_ntResponse, ntResponse);
					JNIEnv.DeleteLocalRef (native_ntResponse);
				}
				// The string references are freed without a null check, unlike the arrays.
				JNIEnv.DeleteLocalRef (native_domain);
				JNIEnv.DeleteLocalRef (native_user);
				JNIEnv.DeleteLocalRef (native_workstation);
				// Keeps both response arrays alive through the call. The strings need no such
				// guard, because their Java copies were already made.
				GC.KeepAlive (lmResponse);
				GC.KeepAlive (ntResponse);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/constructor[@name='Type3Message' and count(parameter)=1 and parameter[1][@type='jcifs.ntlmssp.Type2Message']]"
		[Register (".ctor", "(Ljcifs/ntlmssp/Type2Message;)V", "")]
		public unsafe Type3Message (global::Jcifs.Ntlmssp.Type2Message type2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;
			
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null type2 is passed to Java as a null reference, and the Java constructor
				// decides how to handle it. A non-null one is passed by its existing handle, with
				// no copy made.
				__args [0] = new JniArgumentValue (type2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) type2).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljcifs/ntlmssp/Type2Message;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljcifs/ntlmssp/Type2Message;)V", this, __args);
			} finally {
				// Prevents type2 from being collected, and its Java reference released, while the
				// constructor still uses the handle.
				GC.KeepAlive (type2);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/constructor[@name='Type3Message' and count(parameter)=6 and parameter[1][@type='jcifs.ntlmssp.Type2Message'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='int']]"
		[Register (".ctor", "(Ljcifs/ntlmssp/Type2Message;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;I)V", "")]
		public unsafe Type3Message (global::Jcifs.Ntlmssp.Type2Message type2, string password, string domain, string user, string workstation, int flags) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;
			
			// Four string local references are made here, and each is deleted in the finally block
			// once the Java constructor returns or throws.
			IntPtr native_password = JNIEnv.NewString (password);
			IntPtr native_domain = JNIEnv.NewString (domain);
			IntPtr native_user = JNIEnv.NewString (user);
			IntPtr native_workstation = JNIEnv.NewString (workstation);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				// The argument order must follow the JNI signature: the Type2Message comes first
				// and the int flags last. This is the reverse of the flags-first byte-array
				// constructor.
				__args [0] = new JniArgumentValue (type2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) type2).Handle);
				__args [1] = new JniArgumentValue (native_password);
				__args [2] = new JniArgumentValue (native_domain);
				__args [3] = new JniArgumentValue (native_user);
				__args [4] = new JniArgumentValue (native_workstation);
				__args [5] = new JniArgumentValue (flags);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljcifs/ntlmssp/Type2Message;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljcifs/ntlmssp/Type2Message;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;I)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_password);
				JNIEnv.DeleteLocalRef (native_domain);
				JNIEnv.DeleteLocalRef (native_user);
				JNIEnv.DeleteLocalRef (native_workstation);
				// Keeps type2 reachable until the Java constructor has finished reading it through
				// its handle.
				GC.KeepAlive (type2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getDefaultDomain' and count(parameter)=0]"
		public static unsafe string DefaultDomain {
			[Register ("getDefaultDomain", "()Ljava/lang/String;", "")]
			get {
				// A static call with no arguments. GetString with TransferLocalRef converts the
				// returned Java string and frees its local reference; a Java null comes back as
				// null.
				return JNIEnv.GetString (_members.StaticMethods.InvokeObjectMethod ("getDefaultDomain.()Ljava/lang/String;", null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getDefaultFlags' and count(parameter)=0]"
		public static unsafe int DefaultFlags {
			[Register ("getDefaultFlags", "()I", "")]
			get {
				// Returns the Java static int directly; there is no reference to release.
				return _members.StaticMethods.InvokeInt32Method ("getDefaultFlags.()I", null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getDefaultPassword' and count(parameter)=0]"
		public static unsafe string DefaultPassword {
			[Register ("getDefaultPassword", "()Ljava/lang/String;", "")]
			get {
				// Follows the same pattern as DefaultDomain, calling the static
				// getDefaultPassword.
				return JNIEnv.GetString (_members.StaticMethods.InvokeObjectMethod ("getDefaultPassword.()Ljava/lang/String;", null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getDefaultUser' and count(parameter)=0]"
		public static unsafe string DefaultUser {
			[Register ("getDefaultUser", "()Ljava/lang/String;", "")]
			get {
				// Follows the same pattern as DefaultDomain, calling the static getDefaultUser.
				return JNIEnv.GetString (_members.StaticMethods.InvokeObjectMethod ("getDefaultUser.()Ljava/lang/String;", null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getDefaultWorkstation' and count(parameter)=0]"
		public static unsafe string DefaultWorkstation {
			[Register ("getDefaultWorkstation", "()Ljava/lang/String;", "")]
			get {
				// Follows the same pattern as DefaultDomain, calling the static
				// getDefaultWorkstation.
				return JNIEnv.GetString (_members.StaticMethods.InvokeObjectMethod ("getDefaultWorkstation.()Ljava/lang/String;", null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Caches the delegate that Java calls for getDomain when a managed subclass overrides
		/// Domain. It is built once on first request.
		/// </summary>
		static Delegate cb_getDomain;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method by the name given in the getter's Register attribute, so
		/// renaming it breaks the override path.
		/// </summary>
		static Delegate GetGetDomainHandler ()
		{
			// Builds the wrapper only once, then hands out the same delegate on later calls.
			if (cb_getDomain == null)
				cb_getDomain = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDomain);
			return cb_getDomain;
		}

		/// <summary>
		/// Java calls in here with a borrowed reference to itself, which is why DoNotTransfer is
		/// used. The managed Domain value is returned as a new Java string that the Java caller
		/// then owns.
		/// </summary>
		static IntPtr n_GetDomain (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Domain);
		}
#pragma warning restore 0169

		static Delegate cb_setDomain_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetDomain_Ljava_lang_String_Handler ()
		{
			if (cb_setDomain_Ljava_lang_String_ == null)
				cb_setDomain_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDomain_Ljava_lang_String_);
			return cb_setDomain_Ljava_lang_String_;
		}

		/// <summary>
		/// Receives setDomain from Java, converts the borrowed string argument, and assigns it
		/// through the managed property, so an override in a subclass runs.
		/// </summary>
		static void n_SetDomain_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_domain)
		{
			global::Jcifs.Ntlmssp.Type3Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer leaves the argument reference owned by the Java caller, so it is not
			// freed here.
			string domain = JNIEnv.GetString (native_domain, JniHandleOwnership.DoNotTransfer);
			__this.Domain = domain;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getDomain' and count(parameter)=0]"
		public virtual unsafe string Domain {
			[Register ("getDomain", "()Ljava/lang/String;", "GetGetDomainHandler")]
			get {
				// InvokeVirtualObjectMethod dispatches on whether this object is exactly
				// Type3Message or a managed subclass. This lets a subclass override call into the
				// Java implementation without looping back into itself.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getDomain.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}

			[Register ("setDomain", "(Ljava/lang/String;)V", "GetSetDomain_Ljava_lang_String_Handler")]
			set {
				// A null value becomes a Java null string, which setDomain receives unchanged.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setDomain.(Ljava/lang/String;)V", this, __args);
				} finally {
					// The local string reference is released even when setDomain throws.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Caches the delegate for Java's getUser callback and fills it lazily, as with
		/// cb_getDomain.
		/// </summary>
		static Delegate cb_getUser;
#pragma warning disable 0169
		static Delegate GetGetUserHandler ()
		{
			if (cb_getUser == null)
				cb_getUser = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUser);
			return cb_getUser;
		}

		static IntPtr n_GetUser (IntPtr jnienv, IntPtr native__this)
		{
			// Java calls this for getUser. It reads the managed User property and returns it as a
			// new Java string that the caller owns.
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).User);
		}
#pragma warning restore 0169

		static Delegate cb_setUser_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetUser_Ljava_lang_String_Handler ()
		{
			if (cb_setUser_Ljava_lang_String_ == null)
				cb_setUser_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetUser_Ljava_lang_String_);
			return cb_setUser_Ljava_lang_String_;
		}

		/// <summary>
		/// Java calls this for setUser. It converts the borrowed string and stores it through the
		/// managed User setter.
		/// </summary>
		static void n_SetUser_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_user)
		{
			global::Jcifs.Ntlmssp.Type3Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string user = JNIEnv.GetString (native_user, JniHandleOwnership.DoNotTransfer);
			__this.User = user;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getUser' and count(parameter)=0]"
		public virtual unsafe string User {
			[Register ("getUser", "()Ljava/lang/String;", "GetGetUserHandler")]
			get {
				// Converts the Java string and frees its local reference. A Java null becomes
				// null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getUser.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}

			[Register ("setUser", "(Ljava/lang/String;)V", "GetSetUser_Ljava_lang_String_Handler")]
			set {
				// The new local reference is freed in the finally block after setUser returns.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setUser.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Caches the delegate for Java's getWorkstation callback and fills it lazily, as with
		/// cb_getDomain.
		/// </summary>
		static Delegate cb_getWorkstation;
#pragma warning disable 0169
		static Delegate GetGetWorkstationHandler ()
		{
			if (cb_getWorkstation == null)
				cb_getWorkstation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWorkstation);
			return cb_getWorkstation;
		}

		static IntPtr n_GetWorkstation (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the managed Workstation value to Java as a new string.
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Workstation);
		}
#pragma warning restore 0169

		static Delegate cb_setWorkstation_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetWorkstation_Ljava_lang_String_Handler ()
		{
			if (cb_setWorkstation_Ljava_lang_String_ == null)
				cb_setWorkstation_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetWorkstation_Ljava_lang_String_);
			return cb_setWorkstation_Ljava_lang_String_;
		}

		/// <summary>
		/// Java calls this for setWorkstation. It forwards the converted string to the managed
		/// Workstation setter.
		/// </summary>
		static void n_SetWorkstation_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_workstation)
		{
			global::Jcifs.Ntlmssp.Type3Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string workstation = JNIEnv.GetString (native_workstation, JniHandleOwnership.DoNotTransfer);
			__this.Workstation = workstation;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getWorkstation' and count(parameter)=0]"
		public virtual unsafe string Workstation {
			[Register ("getWorkstation", "()Ljava/lang/String;", "GetGetWorkstationHandler")]
			get {
				// Calls getWorkstation and converts the result, freeing the returned reference.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getWorkstation.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}

			[Register ("setWorkstation", "(Ljava/lang/String;)V", "GetSetWorkstation_Ljava_lang_String_Handler")]
			set {
				// The string reference is deleted once setWorkstation returns or throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setWorkstation.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getDefaultFlags' and count(parameter)=1 and parameter[1][@type='jcifs.ntlmssp.Type2Message']]"
		[Register ("getDefaultFlags", "(Ljcifs/ntlmssp/Type2Message;)I", "")]
		public static unsafe int GetDefaultFlags (global::Jcifs.Ntlmssp.Type2Message type2)
		{
			// This overload is static and is told apart from the DefaultFlags property only by its
			// JNI signature, which takes a Type2Message. A null type2 is passed to Java as null.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (type2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) type2).Handle);
				return _members.StaticMethods.InvokeInt32Method ("getDefaultFlags.(Ljcifs/ntlmssp/Type2Message;)I", __args);
			} finally {
				GC.KeepAlive (type2);
			}
		}

		/// <summary>
		/// Caches the delegate that Java uses when a managed subclass overrides GetLMResponse.
		/// </summary>
		static Delegate cb_getLMResponse;
#pragma warning disable 0169
		static Delegate GetGetLMResponseHandler ()
		{
			if (cb_getLMResponse == null)
				cb_getLMResponse = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLMResponse);
			return cb_getLMResponse;
		}

		static IntPtr n_GetLMResponse (IntPtr jnienv, IntPtr native__this)
		{
			// The managed result is copied into a new Java byte[] that is handed back to the Java
			// caller.
			return JNIEnv.NewArray (global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetLMResponse ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getLMResponse' and count(parameter)=0]"
		[Register ("getLMResponse", "()[B", "GetGetLMResponseHandler")]
		public virtual unsafe byte[] GetLMResponse ()
		{
			// The id must match the Register signature "()[B". A mismatch would make the method
			// lookup fail at run time.
			const string __id = "getLMResponse.()[B";
			
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Copies the returned Java byte[] into a fresh managed array and frees the local
			// reference. A Java null comes back as null.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getLMResponse' and count(parameter)=2 and parameter[1][@type='jcifs.ntlmssp.Type2Message'] and parameter[2][@type='java.lang.String']]"
		[Register ("getLMResponse", "(Ljcifs/ntlmssp/Type2Message;Ljava/lang/String;)[B", "")]
		public static unsafe byte[] GetLMResponse (global::Jcifs.Ntlmssp.Type2Message type2, string password)
		{
			// This overload is static and takes a Type2Message and a password. It returns a new
			// array and does not touch any instance state.
			IntPtr native_password = JNIEnv.NewString (password);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (type2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) type2).Handle);
				__args [1] = new JniArgumentValue (native_password);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getLMResponse.(Ljcifs/ntlmssp/Type2Message;Ljava/lang/String;)[B", __args);
				return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// The password string reference is released before type2's keep-alive ends,
				// whether the call succeeds or throws.
				JNIEnv.DeleteLocalRef (native_password);
				GC.KeepAlive (type2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getLMv2Response' and count(parameter)=5 and parameter[1][@type='jcifs.ntlmssp.Type2Message'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='byte[]']]"
		[Register ("getLMv2Response", "(Ljcifs/ntlmssp/Type2Message;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;[B)[B", "")]
		public static unsafe byte[] GetLMv2Response (global::Jcifs.Ntlmssp.Type2Message type2, string domain, string user, string password, byte[] clientChallenge)
		{
			// Five Java arguments are built here: three strings, the Type2Message handle, and a
			// copy of clientChallenge.
			IntPtr native_domain = JNIEnv.NewString (domain);
			IntPtr native_user = JNIEnv.NewString (user);
			IntPtr native_password = JNIEnv.NewString (password);
			IntPtr native_clientChallenge = JNIEnv.NewArray (clientChallenge);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (type2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) type2).Handle);
				__args [1] = new JniArgumentValue (native_domain);
				__args [2] = new JniArgumentValue (native_user);
				__args [3] = new JniArgumentValue (native_password);
				__args [4] = new JniArgumentValue (native_clientChallenge);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getLMv2Response.(Ljcifs/ntlmssp/Type2Message;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;[B)[B", __args);
				return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				JNIEnv.DeleteLocalRef (native_domain);
				JNIEnv.DeleteLocalRef (native_user);
				JNIEnv.DeleteLocalRef (native_password);
				// Copies back any change Java made to clientChallenge into the caller's array,
				// then frees it. Both steps are skipped when the array is null.
				if (clientChallenge != null) {
					JNIEnv.CopyArray (native_clientChallenge, clientChallenge);
					JNIEnv.DeleteLocalRef (native_clientChallenge);
				}
				GC.KeepAlive (type2);
				GC.KeepAlive (clientChallenge);
			}
		}

		/// <summary>
		/// Caches the delegate that Java uses when a subclass overrides GetMasterKey.
		/// </summary>
		static Delegate cb_getMasterKey;
#pragma warning disable 0169
		static Delegate GetGetMasterKeyHandler ()
		{
			if (cb_getMasterKey == null)
				cb_getMasterKey = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMasterKey);
			return cb_getMasterKey;
		}

		static IntPtr n_GetMasterKey (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the managed master key bytes to Java as a new byte[].
			return JNIEnv.NewArray (global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetMasterKey ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getMasterKey' and count(parameter)=0]"
		[Register ("getMasterKey", "()[B", "GetGetMasterKeyHandler")]
		public virtual unsafe byte[] GetMasterKey ()
		{
			const string __id = "getMasterKey.()[B";
			
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Converts the Java byte[] into a managed copy, so later changes to the returned array
			// do not reach the Java object.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getNTLMv2Response' and count(parameter)=3 and parameter[1][@type='jcifs.ntlmssp.Type2Message'] and parameter[2][@type='byte[]'] and parameter[3][@type='byte[]']]"
		[Register ("getNTLMv2Response", "(Ljcifs/ntlmssp/Type2Message;[B[B)[B", "")]
		public static unsafe byte[] GetNTLMv2Response (global::Jcifs.Ntlmssp.Type2Message type2, byte[] responseKeyNT, byte[] clientChallenge)
		{
			// Both byte arrays are copied into Java arrays before the call and copied back
			// afterward, so the caller's arrays reflect anything Java wrote to them.
			IntPtr native_responseKeyNT = JNIEnv.NewArray (responseKeyNT);
			IntPtr native_clientChallenge = JNIEnv.NewArray (clientChallenge);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (type2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) type2).Handle);
				__args [1] = new JniArgumentValue (native_responseKeyNT);
				__args [2] = new JniArgumentValue (native_clientChallenge);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getNTLMv2Response.(Ljcifs/ntlmssp/Type2Message;[B[B)[B", __args);
				return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// The copy-back and release run only for non-null arrays, each one checked
				// separately.
				if (responseKeyNT != null) {
					JNIEnv.CopyArray (native_responseKeyNT, responseKeyNT);
					JNIEnv.DeleteLocalRef (native_responseKeyNT);
				}
				if (clientChallenge != null) {
					JNIEnv.CopyArray (native_clientChallenge, clientChallenge);
					JNIEnv.DeleteLocalRef (native_clientChallenge);
				}
				// All three arguments are kept alive until every copy-back has finished.
				GC.KeepAlive (type2);
				GC.KeepAlive (responseKeyNT);
				GC.KeepAlive (clientChallenge);
			}
		}

		/// <summary>
		/// Caches the delegate that Java uses when a subclass overrides GetNTResponse.
		/// </summary>
		static Delegate cb_getNTResponse;
#pragma warning disable 0169
		static Delegate GetGetNTResponseHandler ()
		{
			if (cb_getNTResponse == null)
				cb_getNTResponse = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNTResponse);
			return cb_getNTResponse;
		}

		static IntPtr n_GetNTResponse (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the managed NT response to Java as a new byte[].
			return JNIEnv.NewArray (global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetNTResponse ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getNTResponse' and count(parameter)=0]"
		[Register ("getNTResponse", "()[B", "GetGetNTResponseHandler")]
		public virtual unsafe byte[] GetNTResponse ()
		{
			const string __id = "getNTResponse.()[B";
			
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The returned Java array is copied into a managed array, and its reference is
			// released.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getNTResponse' and count(parameter)=2 and parameter[1][@type='jcifs.ntlmssp.Type2Message'] and parameter[2][@type='java.lang.String']]"
		[Register ("getNTResponse", "(Ljcifs/ntlmssp/Type2Message;Ljava/lang/String;)[B", "")]
		public static unsafe byte[] GetNTResponse (global::Jcifs.Ntlmssp.Type2Message type2, string password)
		{
			// This static overload takes type2 and a password, and mirrors the static
			// GetLMResponse in how it converts and releases its arguments.
			IntPtr native_password = JNIEnv.NewString (password);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (type2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) type2).Handle);
				__args [1] = new JniArgumentValue (native_password);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getNTResponse.(Ljcifs/ntlmssp/Type2Message;Ljava/lang/String;)[B", __args);
				// Converts and frees the returned array before the finally block deletes the
				// password reference.
				return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				JNIEnv.DeleteLocalRef (native_password);
				GC.KeepAlive (type2);
			}
		}

		/// <summary>
		/// Caches the delegate that Java uses when a subclass overrides GetSessionKey.
		/// </summary>
		static Delegate cb_getSessionKey;
#pragma warning disable 0169
		static Delegate GetGetSessionKeyHandler ()
		{
			if (cb_getSessionKey == null)
				cb_getSessionKey = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSessionKey);
			return cb_getSessionKey;
		}

		static IntPtr n_GetSessionKey (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the managed session key to Java as a new byte[].
			return JNIEnv.NewArray (global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetSessionKey ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='getSessionKey' and count(parameter)=0]"
		[Register ("getSessionKey", "()[B", "GetGetSessionKeyHandler")]
		public virtual unsafe byte[] GetSessionKey ()
		{
			const string __id = "getSessionKey.()[B";
			
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Returns a managed copy of the Java session key, or null if Java returned null.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		/// <summary>
		/// Caches the delegate for Java's setLMResponse callback and fills it lazily.
		/// </summary>
		static Delegate cb_setLMResponse_arrayB;
#pragma warning disable 0169
		static Delegate GetSetLMResponse_arrayBHandler ()
		{
			if (cb_setLMResponse_arrayB == null)
				cb_setLMResponse_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLMResponse_arrayB);
			return cb_setLMResponse_arrayB;
		}

		static void n_SetLMResponse_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_lmResponse)
		{
			global::Jcifs.Ntlmssp.Type3Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Makes a managed copy of the Java argument so that a managed override can read it.
			byte[] lmResponse = (byte[]) JNIEnv.GetArray (native_lmResponse, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetLMResponse (lmResponse);
			// After the managed setter runs, its array contents are written back into the Java
			// argument, so the Java caller sees any changes. A null array is skipped.
			if (lmResponse != null)
				JNIEnv.CopyArray (lmResponse, native_lmResponse);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='setLMResponse' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setLMResponse", "([B)V", "GetSetLMResponse_arrayBHandler")]
		public virtual unsafe void SetLMResponse (byte[] lmResponse)
		{
			const string __id = "setLMResponse.([B)V";
			// The Java method receives a copy of lmResponse, not the managed array itself.
			IntPtr native_lmResponse = JNIEnv.NewArray (lmResponse);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_lmResponse);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Copies the Java array back into lmResponse and frees the reference. Both steps
				// are skipped when lmResponse is null.
				if (lmResponse != null) {
					JNIEnv.CopyArray (native_lmResponse, lmResponse);
					JNIEnv.DeleteLocalRef (native_lmResponse);
				}
				GC.KeepAlive (lmResponse);
			}
		}

		/// <summary>
		/// Caches the delegate for Java's setNTResponse callback and fills it lazily.
		/// </summary>
		static Delegate cb_setNTResponse_arrayB;
#pragma warning disable 0169
		static Delegate GetSetNTResponse_arrayBHandler ()
		{
			if (cb_setNTResponse_arrayB == null)
				cb_setNTResponse_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetNTResponse_arrayB);
			return cb_setNTResponse_arrayB;
		}

		static void n_SetNTResponse_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_ntResponse)
		{
			global::Jcifs.Ntlmssp.Type3Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] ntResponse = (byte[]) JNIEnv.GetArray (native_ntResponse, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// The managed setter runs on the copied array, and the array is then written back into
			// the Java argument if it is not null.
			__this.SetNTResponse (ntResponse);
			if (ntResponse != null)
				JNIEnv.CopyArray (ntResponse, native_ntResponse);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='setNTResponse' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setNTResponse", "([B)V", "GetSetNTResponse_arrayBHandler")]
		public virtual unsafe void SetNTResponse (byte[] ntResponse)
		{
			const string __id = "setNTResponse.([B)V";
			// Passes a Java copy of ntResponse to setNTResponse.
			IntPtr native_ntResponse = JNIEnv.NewArray (ntResponse);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_ntResponse);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Copies any Java-side change back into ntResponse before freeing the local
				// reference.
				if (ntResponse != null) {
					JNIEnv.CopyArray (native_ntResponse, ntResponse);
					JNIEnv.DeleteLocalRef (native_ntResponse);
				}
				GC.KeepAlive (ntResponse);
			}
		}

		/// <summary>
		/// Caches the delegate for Java's setSessionKey callback and fills it lazily.
		/// </summary>
		static Delegate cb_setSessionKey_arrayB;
#pragma warning disable 0169
		static Delegate GetSetSessionKey_arrayBHandler ()
		{
			if (cb_setSessionKey_arrayB == null)
				cb_setSessionKey_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSessionKey_arrayB);
			return cb_setSessionKey_arrayB;
		}

		static void n_SetSessionKey_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_sessionKey)
		{
			global::Jcifs.Ntlmssp.Type3Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] sessionKey = (byte[]) JNIEnv.GetArray (native_sessionKey, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// Forwards the copied key to the managed setter, then writes it back into the Java
			// array when it is not null.
			__this.SetSessionKey (sessionKey);
			if (sessionKey != null)
				JNIEnv.CopyArray (sessionKey, native_sessionKey);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='setSessionKey' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setSessionKey", "([B)V", "GetSetSessionKey_arrayBHandler")]
		public virtual unsafe void SetSessionKey (byte[] sessionKey)
		{
			const string __id = "setSessionKey.([B)V";
			// Passes a Java copy of sessionKey to setSessionKey.
			IntPtr native_sessionKey = JNIEnv.NewArray (sessionKey);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_sessionKey);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Copies any change Java made back into sessionKey and frees the reference; a null
				// key skips both.
				if (sessionKey != null) {
					JNIEnv.CopyArray (native_sessionKey, sessionKey);
					JNIEnv.DeleteLocalRef (native_sessionKey);
				}
				GC.KeepAlive (sessionKey);
			}
		}

		/// <summary>
		/// Caches the delegate that Java uses when a subclass overrides ToByteArray.
		/// </summary>
		static Delegate cb_toByteArray;
#pragma warning disable 0169
		static Delegate GetToByteArrayHandler ()
		{
			if (cb_toByteArray == null)
				cb_toByteArray = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ToByteArray);
			return cb_toByteArray;
		}

		static IntPtr n_ToByteArray (IntPtr jnienv, IntPtr native__this)
		{
			// Returns the managed serialized bytes to Java as a new byte[].
			return JNIEnv.NewArray (global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type3Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ToByteArray ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type3Message']/method[@name='toByteArray' and count(parameter)=0]"
		[Register ("toByteArray", "()[B", "GetToByteArrayHandler")]
		public override unsafe byte[] ToByteArray ()
		{
			// This overrides the base message's ToByteArray and calls the Java toByteArray of this
			// object.
			const string __id = "toByteArray.()[B";
			
			// Dispatches on whether this object is exactly Type3Message or a subclass, as the
			// other instance calls do, so a managed override can call into the Java version.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}
	}
}
