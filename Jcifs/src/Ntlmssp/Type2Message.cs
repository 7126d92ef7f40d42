/*
 * Wraps the Java class jcifs/ntlmssp/Type2Message for managed code over JNI. Each public
 * constructor, property and method packs its arguments into JniArgumentValue slots and calls the
 * matching Java member by name and JNI signature through the shared _members table, then turns
 * returned strings and byte arrays into managed copies. Calls also go the other way: a Register
 * attribute that names a Get...Handler method lets Java reach a managed subclass override through
 * a cached delegate and its n_ method. Byte arrays are copied at the boundary rather than shared,
 * so array-taking calls copy the contents back afterwards when the array is not null.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Ntlmssp {
	/// <summary>
	/// Register maps the Java class name to this wrapper, so Java instances of that class surface
	/// in managed code as Type2Message; DoNotGenerateAcw means no Java callable wrapper is produced
	/// for this type, because the Java class already exists.
	/// </summary>
	[global::Android.Runtime.Register ("jcifs/ntlmssp/Type2Message", DoNotGenerateAcw=true)]
	public class Type2Message : global::Jcifs.Ntlmssp.NtlmMessage {

		/// <summary>
		/// Delegate for Java calls to getTarget, created on first request by the handler method
		/// that the Target getter's Register attribute names, then reused for every later request.
		/// </summary>
		static Delegate? cb_getTarget;
#pragma warning disable 0169
		static Delegate GetGetTargetHandler ()
		{
			// Built lazily once; JNINativeWrapper.CreateDelegate wraps n_GetTarget so that a
			// managed exception thrown inside it is handled at the JNI boundary instead of
			// unwinding through native frames.
			if (cb_getTarget == null)
				cb_getTarget = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTarget);
			return cb_getTarget;
		}

		/// <summary>
		/// Runs when Java calls getTarget on an object whose managed type overrides Target.
		/// DoNotTransfer leaves the caller's reference to the object with the caller, and the
		/// managed string goes back as a new Java string reference.
		/// </summary>
		static IntPtr n_GetTarget (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Ntlmssp.Type2Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type2Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Target);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same lazy delegate cache for setTarget, looked up through the name given in the setter's
		/// Register attribute.
		/// </summary>
		static Delegate? cb_setTarget_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetTarget_Ljava_lang_String_Handler ()
		{
			if (cb_setTarget_Ljava_lang_String_ == null)
				cb_setTarget_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTarget_Ljava_lang_String_);
			return cb_setTarget_Ljava_lang_String_;
		}

		static void n_SetTarget_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_target)
		{
			global::Jcifs.Ntlmssp.Type2Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type2Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer reads the Java string without releasing the argument reference, which
			// still belongs to the JNI caller.
			string? target = JNIEnv.GetString (native_target, JniHandleOwnership.DoNotTransfer);
			__this.Target = target;
		}
#pragma warning restore 0169

		/// <summary>
		/// One peer-member table per Java class, found by its JNI name; every instance and static
		/// call below resolves its method ID through it, keyed by the name-plus-signature text held
		/// in each __id.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("jcifs/ntlmssp/Type2Message", typeof (Type2Message));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Raw JNI class handle of the Java class, for code that needs the jclass reference itself
		/// rather than a wrapper.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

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
		/// Wraps a Java object that already exists; transfer says whether this wrapper takes over
		/// the given JNI reference. The runtime uses it when a Java Type2Message reaches managed
		/// code.
		/// </summary>
		protected Type2Message (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate? cb_setChallenge_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// Lazy delegate cache for setChallenge, named by SetChallenge's Register attribute.
		/// </summary>
		static Delegate GetSetChallenge_arrayBHandler ()
		{
			if (cb_setChallenge_arrayB == null)
				cb_setChallenge_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetChallenge_arrayB);
			return cb_setChallenge_arrayB;
		}

		static void n_SetChallenge_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_challenge)
		{
			global::Jcifs.Ntlmssp.Type2Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type2Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java array's contents are copied into a new managed array before the override
			// sees them, because the two arrays are separate.
			byte[]? challenge = (byte[]?) JNIEnv.GetArray (native_challenge, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetChallenge (challenge);
			// After the override returns, its writes to the array are copied back into the
			// caller's Java array; a null array skips the copy.
			if (challenge != null)
				JNIEnv.CopyArray (challenge, native_challenge);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate caches for the getters and setters below follow the same lazy pattern as
		/// cb_getTarget.
		/// </summary>
		static Delegate? cb_getChallenge;
#pragma warning disable 0169
		static Delegate GetGetChallengeHandler ()
		{
			if (cb_getChallenge == null)
				cb_getChallenge = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetChallenge);
			return cb_getChallenge;
		}

		static IntPtr n_GetChallenge (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Ntlmssp.Type2Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type2Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed result is copied into a new Java byte array whose local reference is
			// handed back to the Java caller.
			return JNIEnv.NewArray (__this.GetChallenge ());
		}
#pragma warning restore 0169

		static Delegate? cb_getContext;
#pragma warning disable 0169
		static Delegate GetGetContextHandler ()
		{
			if (cb_getContext == null)
				cb_getContext = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetContext);
			return cb_getContext;
		}

		static IntPtr n_GetContext (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Ntlmssp.Type2Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type2Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same conversion as n_GetChallenge, for the context bytes.
			return JNIEnv.NewArray (__this.GetContext ());
		}
#pragma warning restore 0169

		static Delegate? cb_getTargetInformation;
#pragma warning disable 0169
		static Delegate GetGetTargetInformationHandler ()
		{
			if (cb_getTargetInformation == null)
				cb_getTargetInformation = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTargetInformation);
			return cb_getTargetInformation;
		}

		static IntPtr n_GetTargetInformation (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Ntlmssp.Type2Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type2Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetTargetInformation ());
		}
#pragma warning restore 0169

		static Delegate? cb_setContext_arrayB;
#pragma warning disable 0169
		static Delegate GetSetContext_arrayBHandler ()
		{
			if (cb_setContext_arrayB == null)
				cb_setContext_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetContext_arrayB);
			return cb_setContext_arrayB;
		}

		static void n_SetContext_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_context)
		{
			global::Jcifs.Ntlmssp.Type2Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type2Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copy in, call the managed override, copy back, exactly as in n_SetChallenge_arrayB,
			// so Java sees changes the override makes to the context contents.
			byte[]? context = (byte[]?) JNIEnv.GetArray (native_context, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetContext (context);
			if (context != null)
				JNIEnv.CopyArray (context, native_context);
		}
#pragma warning restore 0169

		static Delegate? cb_setTargetInformation_arrayB;
#pragma warning disable 0169
		static Delegate GetSetTargetInformation_arrayBHandler ()
		{
			if (cb_setTargetInformation_arrayB == null)
				cb_setTargetInformation_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTargetInformation_arrayB);
			return cb_setTargetInformation_arrayB;
		}

		static void n_SetTargetInformation_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_targetInformation)
		{
			global::Jcifs.Ntlmssp.Type2Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type2Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same copy-in and copy-back steps for the target information array.
			byte[]? targetInformation = (byte[]?) JNIEnv.GetArray (native_targetInformation, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetTargetInformation (targetInformation);
			if (targetInformation != null)
				JNIEnv.CopyArray (targetInformation, native_targetInformation);
		}
#pragma warning restore 0169

		static Delegate? cb_toByteArray;
#pragma warning disable 0169
		static Delegate GetToByteArrayHandler ()
		{
			if (cb_toByteArray == null)
				cb_toByteArray = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToByteArray);
			return cb_toByteArray;
		}

		static IntPtr n_ToByteArray (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Ntlmssp.Type2Message __this = global::Java.Lang.Object.GetObject<global::Jcifs.Ntlmssp.Type2Message> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Lets a managed override of ToByteArray serve Java callers of toByteArray; its bytes
			// are copied into a new Java array.
			return JNIEnv.NewArray (__this.ToByteArray ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/constructor[@name='Type2Message' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Type2Message () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes no handle, so Handle is normally zero here; it is already set
			// when the runtime builds this object as the peer of an existing Java instance, and
			// then no second Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance creates the Java object for the runtime type from GetType(),
			// SetHandle lets this wrapper take over its local reference, and FinishCreateInstance
			// completes construction under the same signature, so the three calls must stay in
			// this order.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/constructor[@name='Type2Message' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register (".ctor", "([B)V", "")]
		public unsafe Type2Message (byte[]? material) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Java cannot read managed memory, so material is first copied into a new Java array.
			IntPtr native_material = JNIEnv.NewArray (material);
			try {
				// stackalloc keeps the argument block on the stack for the call; slot order must
				// follow the JNI signature ([B)V.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_material);
				var __o = _members.InstanceMethods.StartCreateInstance ("([B)V", GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("([B)V", this, __args);
			} finally {
				// Copies the Java array back so any change the Java constructor made to its
				// contents appears in material, then frees the local reference; a null material
				// skips both steps.
				if (material != null) {
					JNIEnv.CopyArray (native_material, material);
					JNIEnv.DeleteLocalRef (native_material);
				}
				// Keeps material reachable until the Java call has finished.
				GC.KeepAlive (material);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/constructor[@name='Type2Message' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='byte[]'] and parameter[3][@type='java.lang.String']]"
		[Register (".ctor", "(I[BLjava/lang/String;)V", "")]
		public unsafe Type2Message (int flags, byte[]? challenge, string? target) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_challenge = JNIEnv.NewArray (challenge);
			IntPtr native_target = JNIEnv.NewString (target);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// Slots follow the signature (I[BLjava/lang/String;)V: slot 0 carries flags as a
				// plain int, slot 1 the challenge array and slot 2 the target string.
				__args [0] = new JniArgumentValue (flags);
				__args [1] = new JniArgumentValue (native_challenge);
				__args [2] = new JniArgumentValue (native_target);
				var __o = _members.InstanceMethods.StartCreateInstance ("(I[BLjava/lang/String;)V", GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(I[BLjava/lang/String;)V", this, __args);
			} finally {
				if (challenge != null) {
					JNIEnv.CopyArray (native_challenge, challenge);
					JNIEnv.DeleteLocalRef (native_challenge);
				}
				// The target string's local reference was created apart from the array, so it is
				// freed whether or not challenge is null.
				JNIEnv.DeleteLocalRef (native_target);
				GC.KeepAlive (challenge);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/constructor[@name='Type2Message' and count(parameter)=1 and parameter[1][@type='jcifs.ntlmssp.Type1Message']]"
		[Register (".ctor", "(Ljcifs/ntlmssp/Type1Message;)V", "")]
		public unsafe Type2Message (global::Jcifs.Ntlmssp.Type1Message? type1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null type1 is passed as a null Java reference; otherwise the wrapper's
				// existing handle is passed, so no new reference is made and none has to be freed.
				__args [0] = new JniArgumentValue (type1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) type1).Handle);
				var __o = _members.InstanceMethods.StartCreateInstance ("(Ljcifs/ntlmssp/Type1Message;)V", GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljcifs/ntlmssp/Type1Message;)V", this, __args);
			} finally {
				// Keeps type1 alive so its Java object cannot be released while the constructor
				// still uses its handle.
				GC.KeepAlive (type1);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/constructor[@name='Type2Message' and count(parameter)=3 and parameter[1][@type='jcifs.ntlmssp.Type1Message'] and parameter[2][@type='byte[]'] and parameter[3][@type='java.lang.String']]"
		[Register (".ctor", "(Ljcifs/ntlmssp/Type1Message;[BLjava/lang/String;)V", "")]
		public unsafe Type2Message (global::Jcifs.Ntlmssp.Type1Message? type1, byte[]? challenge, string? target) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_challenge = JNIEnv.NewArray (challenge);
			IntPtr native_target = JNIEnv.NewString (target);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (type1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) type1).Handle);
				__args [1] = new JniArgumentValue (native_challenge);
				__args [2] = new JniArgumentValue (native_target);
				var __o = _members.InstanceMethods.StartCreateInstance ("(Ljcifs/ntlmssp/Type1Message;[BLjava/lang/String;)V", GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljcifs/ntlmssp/Type1Message;[BLjava/lang/String;)V", this, __args);
			} finally {
				if (challenge != null) {
					JNIEnv.CopyArray (native_challenge, challenge);
					JNIEnv.DeleteLocalRef (native_challenge);
				}
				JNIEnv.DeleteLocalRef (native_target);
				// Both managed object arguments stay reachable through the call; target needs no
				// KeepAlive because its text was already copied into a Java string.
				GC.KeepAlive (type1);
				GC.KeepAlive (challenge);
			}
		}

		/// <summary>
		/// Static read of the Java class's default domain; GetString with TransferLocalRef releases
		/// the returned local reference once it has been converted.
		/// </summary>
		public static unsafe string? DefaultDomain {
			[Register ("getDefaultDomain", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getDefaultDomain.()Ljava/lang/String;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Calls the static Java getDefaultFlags with no arguments; the int comes back directly, so
		/// no references have to be managed.
		/// </summary>
		public static unsafe int DefaultFlags {
			[Register ("getDefaultFlags", "()I", "")]
			get {
				const string __id = "getDefaultFlags.()I";
				var __rm = _members.StaticMethods.InvokeInt32Method (__id, null);
				return __rm;
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/method[@name='getDefaultFlags' and count(parameter)=1 and parameter[1][@type='jcifs.ntlmssp.Type1Message']]"
		[Register ("getDefaultFlags", "(Ljcifs/ntlmssp/Type1Message;)I", "")]
		public static unsafe int GetDefaultFlags (global::Jcifs.Ntlmssp.Type1Message? type1)
		{
			const string __id = "getDefaultFlags.(Ljcifs/ntlmssp/Type1Message;)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// type1 may be null and is then passed as a null reference to the Java overload
				// that takes a Type1Message.
				__args [0] = new JniArgumentValue (type1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) type1).Handle);
				var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
				return __rm;
			} finally {
				GC.KeepAlive (type1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/method[@name='getDefaultTargetInformation' and count(parameter)=0]"
		[Register ("getDefaultTargetInformation", "()[B", "")]
		public static unsafe byte[]? GetDefaultTargetInformation ()
		{
			const string __id = "getDefaultTargetInformation.()[B";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// TransferLocalRef lets GetArray release the returned reference after copying, so the
			// caller gets a managed array independent of the Java one.
			return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		public virtual unsafe string? Target {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/method[@name='getTarget' and count(parameter)=0]"
			[Register ("getTarget", "()Ljava/lang/String;", "GetGetTargetHandler")]
			get {
				const string __id = "getTarget.()Ljava/lang/String;";
				// When this object's managed type is exactly Type2Message the call goes through
				// normal Java dispatch; for a managed subclass it calls this class's Java
				// implementation directly, so an override that calls base does not loop back into
				// itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/method[@name='setTarget' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setTarget", "(Ljava/lang/String;)V", "GetSetTarget_Ljava_lang_String_Handler")]
			set {
				const string __id = "setTarget.(Ljava/lang/String;)V";
				// The new Java string's local reference is freed in finally even if the Java
				// setter throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/method[@name='getChallenge' and count(parameter)=0]"
		[Register ("getChallenge", "()[B", "GetGetChallengeHandler")]
		public virtual unsafe byte[]? GetChallenge ()
		{
			const string __id = "getChallenge.()[B";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Returns a managed copy; changing it leaves the challenge held by the Java object
			// alone unless it is passed back through SetChallenge.
			return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/method[@name='getContext' and count(parameter)=0]"
		[Register ("getContext", "()[B", "GetGetContextHandler")]
		public virtual unsafe byte[]? GetContext ()
		{
			const string __id = "getContext.()[B";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Same copy semantics as GetChallenge, for the context bytes.
			return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/method[@name='getTargetInformation' and count(parameter)=0]"
		[Register ("getTargetInformation", "()[B", "GetGetTargetInformationHandler")]
		public virtual unsafe byte[]? GetTargetInformation ()
		{
			const string __id = "getTargetInformation.()[B";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Same copy semantics again, for the target information bytes.
			return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/method[@name='setChallenge' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setChallenge", "([B)V", "GetSetChallenge_arrayBHandler")]
		public virtual unsafe void SetChallenge (byte[]? challenge)
		{
			const string __id = "setChallenge.([B)V";
			// The challenge is copied into a Java array for the call and copied back afterwards,
			// so writes Java makes to the array contents show up in challenge; later managed edits
			// to challenge do not reach the Java object.
			IntPtr native_challenge = JNIEnv.NewArray (challenge);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_challenge);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (challenge != null) {
					JNIEnv.CopyArray (native_challenge, challenge);
					JNIEnv.DeleteLocalRef (native_challenge);
				}
				GC.KeepAlive (challenge);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/method[@name='setContext' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setContext", "([B)V", "GetSetContext_arrayBHandler")]
		public virtual unsafe void SetContext (byte[]? context)
		{
			const string __id = "setContext.([B)V";
			// Same copy-in and copy-back handling as SetChallenge, applied to the context array.
			IntPtr native_context = JNIEnv.NewArray (context);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_context);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (context != null) {
					JNIEnv.CopyArray (native_context, context);
					JNIEnv.DeleteLocalRef (native_context);
				}
				GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/method[@name='setTargetInformation' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setTargetInformation", "([B)V", "GetSetTargetInformation_arrayBHandler")]
		public virtual unsafe void SetTargetInformation (byte[]? targetInformation)
		{
			const string __id = "setTargetInformation.([B)V";
			// Same copy-in and copy-back handling, applied to the target information array.
			IntPtr native_targetInformation = JNIEnv.NewArray (targetInformation);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_targetInformation);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (targetInformation != null) {
					JNIEnv.CopyArray (native_targetInformation, targetInformation);
					JNIEnv.DeleteLocalRef (native_targetInformation);
				}
				GC.KeepAlive (targetInformation);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.ntlmssp']/class[@name='Type2Message']/method[@name='toByteArray' and count(parameter)=0]"
		[Register ("toByteArray", "()[B", "GetToByteArrayHandler")]
		public override unsafe byte[]? ToByteArray ()
		{
			// Overrides the NtlmMessage member, so serialising through the base type still reaches
			// this class's Java toByteArray; the bytes come back as a managed copy.
			const string __id = "toByteArray.()[B";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

	}
}
