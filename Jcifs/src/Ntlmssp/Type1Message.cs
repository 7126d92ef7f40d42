/*
 * Wraps the Java class jcifs/ntlmssp/Type1Message so managed code can build the message, read and
 * set its supplied domain and workstation, read three static defaults and serialize it with
 * ToByteArray. Each managed member forwards to Java through the shared static _members table,
 * which finds methods by a "name.signature" key and converts arguments and results between managed
 * values and JNI references. Calls can also come from Java: the getters, setters and toByteArray
 * carry Register attributes that name Get...Handler methods, and those hand out cached delegates
 * over the static n_ methods, which find the managed wrapper and call the virtual member. Every
 * JNI local reference the file creates for an argument is deleted in a finally block once the call
 * returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Ntlmssp {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type1Message']"
	[Register ("jcifs/ntlmssp/Type1Message", DoNotGenerateAcw=true)]
	public partial class Type1Message : Jcifs.Ntlmssp.NtlmMessage {
		/// <summary>
		/// Returns the handle of the Java class reference that _members holds. The new modifier
		/// hides the base class's member of the same name, so code in this class resolves to
		/// Type1Message rather than its parent.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is unsupported to create a Java peer instance when trimming.")]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base class this type's member table, so inherited machinery looks up
			// methods on jcifs/ntlmssp/Type1Message and not on NtlmMessage.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is unsupported to create a Java peer instance when trimming."),
		 global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:Unrecognized value passed to the parameter 'typeName' of method", Justification = "Type's name is retrieved from known Android metadata type.")]
		protected override IntPtr ThresholdClass {
			// Reports this class's Java class handle to the base class; ThresholdType below gives
			// the matching managed type.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is unsupported to create a Java peer instance when trimming.")]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether this wrapper takes over
		/// the given reference or leaves it with the caller.
		/// </summary>
		protected Type1Message (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Static and built once, so every instance shares it; it ties the Java class name to this
		/// managed type, and each call below looks up its method through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/ntlmssp/Type1Message", typeof (Type1Message));
		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type1Message']/constructor[@name='Type1Message' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimming doesn't currently support trimming Java peer types.")]
		public unsafe Type1Message () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already bound to this wrapper, so a second
			// one is not created.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passing GetType() rather than typeof(Type1Message) lets a managed subclass get a
			// Java object of its own runtime type.
			var __rm = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// The handle must be set before FinishCreateInstance runs the Java constructor,
			// because that step needs this wrapper already bound to the new object;
			// TransferLocalRef lets the wrapper take over the local reference.
			SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type1Message']/constructor[@name='Type1Message' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register (".ctor", "([B)V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimming doesn't currently support trimming Java peer types.")]
		public unsafe Type1Message (byte[] material) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Copies the managed bytes into a new Java byte[] and returns a local reference to it,
			// which this method owns until the finally block.
			IntPtr native_material = global::Android.Runtime.JNIEnv.NewArray (material);
			try {
				// The argument buffer lives on the stack and is only read during the two create
				// calls, so nothing outlives the method.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_material);
				const string __id = "([B)V";
				var __rm = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Copies the Java array back into material, so any change the Java constructor
				// made to it shows in the caller's array, and then frees the local reference; both
				// steps are skipped when material is null.
				if (material != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_material, material);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_material);
				}
				// Keeps material reachable until here, after the native copy-back that reads it.
				GC.KeepAlive (material);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type1Message']/constructor[@name='Type1Message' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register (".ctor", "(ILjava/lang/String;Ljava/lang/String;)V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimming doesn't currently support trimming Java peer types.")]
		public unsafe Type1Message (int flags, string? suppliedDomain, string? suppliedWorkstation) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Each string becomes a Java string local reference; both are made before the try, so
			// the finally deletes both on success or on an exception.
			IntPtr native_suppliedDomain = JNIEnv.NewString (suppliedDomain);
			IntPtr native_suppliedWorkstation = JNIEnv.NewString (suppliedWorkstation);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// The order of the arguments must match the signature: int flags first, then
				// domain, then workstation.
				__args [0] = new JniArgumentValue (flags);
				__args [1] = new JniArgumentValue (native_suppliedDomain);
				__args [2] = new JniArgumentValue (native_suppliedWorkstation);
				const string __id = "(ILjava/lang/String;Ljava/lang/String;)V";
				var __rm = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_suppliedDomain);
				JNIEnv.DeleteLocalRef (native_suppliedWorkstation);
			}
		}

		/// <summary>
		/// Caches the delegate so it is made once, on the first request; the getter's Register
		/// attribute names GetGetSuppliedDomainHandler as the method that hands it out.
		/// </summary>
		static Delegate? cb_getSuppliedDomain;
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimming doesn't currently support trimming Java peer types.")]
		static Delegate GetGetSuppliedDomainHandler ()
		{
			if (cb_getSuppliedDomain == null)
				cb_getSuppliedDomain = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSuppliedDomain);
			return cb_getSuppliedDomain;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is unsupported to create a Java peer instance when trimming.")]
		static IntPtr n_GetSuppliedDomain (IntPtr jnienv, IntPtr native__this)
		{
			// Runs when Java calls getSuppliedDomain on an object that has a managed wrapper; it
			// finds that wrapper without taking over the reference, reads the virtual
			// SuppliedDomain so a managed override runs, and returns a new Java string.
			global::Jcifs.Ntlmssp.Type1Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type1Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.SuppliedDomain);
		}

		static Delegate? cb_setSuppliedDomain_Ljava_lang_String_;
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimming doesn't currently support trimming Java peer types.")]
		static Delegate GetSetSuppliedDomain_Ljava_lang_String_Handler ()
		{
			if (cb_setSuppliedDomain_Ljava_lang_String_ == null)
				cb_setSuppliedDomain_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSuppliedDomain_Ljava_lang_String_);
			return cb_setSuppliedDomain_Ljava_lang_String_;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is unsupported to create a Java peer instance when trimming.")]
		static void n_SetSuppliedDomain_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_suppliedDomain)
		{
			global::Jcifs.Ntlmssp.Type1Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type1Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The reference to the argument stays with the Java caller, hence DoNotTransfer; a
			// null Java string gives a null value, which the null-forgiving operator passes on to
			// the setter.
			string? suppliedDomain = JNIEnv.GetString (native_suppliedDomain, JniHandleOwnership.DoNotTransfer);
			__this.SuppliedDomain = suppliedDomain!;
		}

		/// <summary>
		/// Same lazy caching as for the domain getter, for the workstation getter.
		/// </summary>
		static Delegate? cb_getSuppliedWorkstation;
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimming doesn't currently support trimming Java peer types.")]
		static Delegate GetGetSuppliedWorkstationHandler ()
		{
			if (cb_getSuppliedWorkstation == null)
				cb_getSuppliedWorkstation = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSuppliedWorkstation);
			return cb_getSuppliedWorkstation;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is unsupported to create a Java peer instance when trimming.")]
		static IntPtr n_GetSuppliedWorkstation (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Ntlmssp.Type1Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type1Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Gets the virtual SuppliedWorkstation from the managed wrapper and returns it to Java
			// as a new Java string.
			return JNIEnv.NewString (__this.SuppliedWorkstation);
		}

		static Delegate? cb_setSuppliedWorkstation_Ljava_lang_String_;
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimming doesn't currently support trimming Java peer types.")]
		static Delegate GetSetSuppliedWorkstation_Ljava_lang_String_Handler ()
		{
			if (cb_setSuppliedWorkstation_Ljava_lang_String_ == null)
				cb_setSuppliedWorkstation_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetSuppliedWorkstation_Ljava_lang_String_);
			return cb_setSuppliedWorkstation_Ljava_lang_String_;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is unsupported to create a Java peer instance when trimming.")]
		static void n_SetSuppliedWorkstation_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_suppliedWorkstation)
		{
			global::Jcifs.Ntlmssp.Type1Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type1Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the Java string without taking over its reference, then assigns it through
			// the virtual setter.
			string? suppliedWorkstation = JNIEnv.GetString (native_suppliedWorkstation, JniHandleOwnership.DoNotTransfer);
			__this.SuppliedWorkstation = suppliedWorkstation!;
		}

		/// <summary>
		/// Delegate for calls from Java to toByteArray; like the other callbacks, it is built on
		/// the first request and then reused.
		/// </summary>
		static Delegate? cb_toByteArray;
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimming doesn't currently support trimming Java peer types.")]
		static Delegate GetToByteArrayHandler ()
		{
			if (cb_toByteArray == null)
				cb_toByteArray = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToByteArray);
			return cb_toByteArray;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is unsupported to create a Java peer instance when trimming.")]
		static IntPtr n_ToByteArray (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Ntlmssp.Type1Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type1Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual ToByteArray, so a managed override runs, and copies the managed
			// bytes it returns into a new Java byte[] for the caller.
			return JNIEnv.NewArray (__this.ToByteArray ());
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type1Message']/field[@name='DEFAULT_DOMAIN']"
		public static unsafe string? DefaultDomain {
			[Register ("getDefaultDomain", "()Ljava/lang/String;", "")]
			get {
				// Calls the Java static getter getDefaultDomain; TransferLocalRef lets GetString
				// free the returned local reference after converting it.
				const string __id = "getDefaultDomain.()Ljava/lang/String;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type1Message']/field[@name='DEFAULT_FLAGS']"
		public static unsafe int DefaultFlags {
			[Register ("getDefaultFlags", "()I", "")]
			get {
				const string __id = "getDefaultFlags.()I";
				// The int comes back as a JNI primitive, so unlike the string defaults there is no
				// reference to free.
				return _members.StaticMethods.InvokeInt32Method (__id, null);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type1Message']/field[@name='DEFAULT_WORKSTATION']"
		public static unsafe string? DefaultWorkstation {
			[Register ("getDefaultWorkstation", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getDefaultWorkstation.()Ljava/lang/String;";
				// Same pattern as DefaultDomain: static Java call, then the returned reference is
				// converted and released.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type1Message']/field[@name='suppliedDomain']"
		public virtual unsafe string? SuppliedDomain {
			[Register ("getSuppliedDomain", "()Ljava/lang/String;", "GetGetSuppliedDomainHandler")]
			get {
				const string __id = "getSuppliedDomain.()Ljava/lang/String;";
				// A virtual Java call, so an override in a Java subclass runs; the returned string
				// reference is converted and freed.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setSuppliedDomain", "(Ljava/lang/String;)V", "GetSetSuppliedDomain_Ljava_lang_String_Handler")]
			set {
				// The new Java string is a local reference that only needs to live during the
				// call, so the finally deletes it even if the Java setter throws.
				IntPtr native_value = JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				const string __id = "setSuppliedDomain.(Ljava/lang/String;)V";
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type1Message']/field[@name='suppliedWorkstation']"
		public virtual unsafe string? SuppliedWorkstation {
			[Register ("getSuppliedWorkstation", "()Ljava/lang/String;", "GetGetSuppliedWorkstationHandler")]
			get {
				const string __id = "getSuppliedWorkstation.()Ljava/lang/String;";
				// Same virtual call and conversion as SuppliedDomain, for the workstation.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setSuppliedWorkstation", "(Ljava/lang/String;)V", "GetSetSuppliedWorkstation_Ljava_lang_String_Handler")]
			set {
				// Converts value to a Java string and deletes the local reference after the Java
				// setter returns or throws.
				IntPtr native_value = JNIEnv.NewString (value);
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				const string __id = "setSuppliedWorkstation.(Ljava/lang/String;)V";
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type1Message']/method[@name='toByteArray' and count(parameter)=0]"
		[Register ("toByteArray", "()[B", "GetToByteArrayHandler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Trimming doesn't currently support trimming Java peer types.")]
		public override unsafe byte[]? ToByteArray ()
		{
			// Calls the virtual Java toByteArray and copies the returned Java byte[] into a new
			// managed array, freeing the local reference; the cast gives byte[] because the
			// element type passed is byte.
			const string __id = "toByteArray.()[B";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

	}
}
