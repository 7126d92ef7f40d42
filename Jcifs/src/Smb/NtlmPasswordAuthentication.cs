/*
 * Wraps the Java class jcifs/smb/NtlmPasswordAuthentication for C#. Each constructor, method and
 * property getter forwards across JNI to the Java member named in its Register attribute. All
 * calls go through the shared static _members table, which is keyed by the Java class name and
 * resolves the field or method that each id string names. Each wrapper turns its arguments into
 * JNI local references, invokes the Java side and converts the returned string or byte array to a
 * managed value. A finally block then copies byte-array arguments back into the caller's arrays
 * and deletes the local references. Instance members act on the Java peer bound by a public
 * constructor or attached through the internal handle constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

#nullable restore

namespace Jcifs.Smb {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']"
	[global::Android.Runtime.Register ("jcifs/smb/NtlmPasswordAuthentication", DoNotGenerateAcw=true)]
	public sealed class NtlmPasswordAuthentication : global::Java.Lang.Object, global::Java.IO.ISerializable, global::Java.Security.IPrincipal {
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/field[@name='ANONYMOUS']"
		[Register ("ANONYMOUS")]
		public static global::Jcifs.Smb.NtlmPasswordAuthentication Anonymous {
			// Each read fetches the static field through JNI again; nothing is cached on the
			// managed side. GetObject takes over the returned local reference and yields a managed
			// wrapper for that Java object.
			get {
				// The id joins the Java field name and its JNI type descriptor with a dot, which
				// is the form StaticFields expects.
				const string __id = "ANONYMOUS.Ljcifs/smb/NtlmPasswordAuthentication;";
				// GetObjectValue returns a JNI reference to the field's value at the moment of
				// this read.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Jcifs.Smb.NtlmPasswordAuthentication> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// JNI handle of the Java class, read from the same _members table that every call in this
		/// type uses rather than looked up separately.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the shared table makes the Java.Lang.Object base class resolve members against
		/// this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base class which Java class and managed type
		/// this wrapper stands for. Both come from _members, so they agree with the class name used
		/// for every call.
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
		/// Wraps a Java object that already exists instead of creating one. The transfer value says
		/// how the wrapper treats the given reference; the Anonymous getter passes TransferLocalRef
		/// so the wrapper takes over the local reference it received.
		/// </summary>
		internal NtlmPasswordAuthentication (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Static, so the lookups it holds are shared by every instance and every static call. The
		/// string must match the Java class's JNI name exactly, or the class and its members cannot
		/// be resolved.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/NtlmPasswordAuthentication", typeof (global::Jcifs.Smb.NtlmPasswordAuthentication));
		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/constructor[@name='NtlmPasswordAuthentication' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe NtlmPasswordAuthentication (string? userInfo) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call leaves Handle at zero. A nonzero handle here means this wrapper is
			// already bound to a Java object, so no second Java object may be created.
			if (Handle != IntPtr.Zero)
				return;

			// NewString turns the managed string into a JNI local reference that the finally block
			// must free.
			IntPtr native_userInfo = JNIEnv.NewString (userInfo);
			try {
				// The argument block lives on the stack, so it is valid only for the duration of
				// these calls.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_userInfo);
				// The signature string passed to StartCreateInstance and FinishCreateInstance must
				// match the Java constructor. SetHandle must run between them, so the wrapper
				// already holds the new object's reference when FinishCreateInstance receives
				// this.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", this.GetType (), __args);
				// TransferLocalRef makes the wrapper take over the local reference returned by
				// StartCreateInstance.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				// Runs even if creation throws, so the string reference is freed on every path.
				JNIEnv.DeleteLocalRef (native_userInfo);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/constructor[@name='NtlmPasswordAuthentication' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='byte[]'] and parameter[4][@type='byte[]'] and parameter[5][@type='byte[]']]"
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;[B[B[B)V", "")]
		public unsafe NtlmPasswordAuthentication (string? domain, string? username, byte[]? challenge, byte[]? ansiHash, byte[]? unicodeHash) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the one-string constructor: an already-bound wrapper must not create a
			// second Java object.
			if (Handle != IntPtr.Zero)
				return;

			// Strings become JNI strings, and each byte array becomes a new Java byte[] filled
			// from the caller's array. The Java constructor works on these Java arrays, not on the
			// managed ones.
			IntPtr native_domain = JNIEnv.NewString (domain);
			IntPtr native_username = JNIEnv.NewString (username);
			IntPtr native_challenge = JNIEnv.NewArray (challenge);
			IntPtr native_ansiHash = JNIEnv.NewArray (ansiHash);
			IntPtr native_unicodeHash = JNIEnv.NewArray (unicodeHash);
			try {
				// The slots must follow the signature string's order: domain, username, challenge,
				// ansiHash, unicodeHash. Swapping two byte arrays would still compile but would
				// hand the Java constructor the wrong data.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_domain);
				__args [1] = new JniArgumentValue (native_username);
				__args [2] = new JniArgumentValue (native_challenge);
				__args [3] = new JniArgumentValue (native_ansiHash);
				__args [4] = new JniArgumentValue (native_unicodeHash);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;[B[B[B)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;[B[B[B)V", this, __args);
			} finally {
				// The two strings only need their references deleted; the arrays below also have
				// contents to copy back.
				JNIEnv.DeleteLocalRef (native_domain);
				JNIEnv.DeleteLocalRef (native_username);
				// A null array is skipped for both copy-back and deletion. For a non-null one,
				// CopyArray writes the Java array's contents back into the caller's array. For
				// example, if the Java constructor overwrote its copy of challenge, the caller's
				// challenge would hold those new bytes after this constructor returns.
				if (challenge != null) {
					JNIEnv.CopyArray (native_challenge, challenge);
					JNIEnv.DeleteLocalRef (native_challenge);
				}
				if (ansiHash != null) {
					JNIEnv.CopyArray (native_ansiHash, ansiHash);
					JNIEnv.DeleteLocalRef (native_ansiHash);
				}
				if (unicodeHash != null) {
					JNIEnv.CopyArray (native_unicodeHash, unicodeHash);
					JNIEnv.DeleteLocalRef (native_unicodeHash);
				}
				// Keeps the three managed arrays reachable until the copy-back above has finished.
				GC.KeepAlive (challenge);
				GC.KeepAlive (ansiHash);
				GC.KeepAlive (unicodeHash);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/constructor[@name='NtlmPasswordAuthentication' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe NtlmPasswordAuthentication (string? domain, string? username, string? password) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the other constructors; here the password crosses to the Java side as
			// a plain Java string.
			if (Handle != IntPtr.Zero)
				return;

			// Three local string references are made here, and all three are deleted in the
			// finally block whether or not construction succeeds.
			IntPtr native_domain = JNIEnv.NewString (domain);
			IntPtr native_username = JNIEnv.NewString (username);
			IntPtr native_password = JNIEnv.NewString (password);
			try {
				// Slot order must match the signature: domain, username, password. All three are
				// strings, so a swap would not be caught at compile time.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_domain);
				__args [1] = new JniArgumentValue (native_username);
				__args [2] = new JniArgumentValue (native_password);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_domain);
				JNIEnv.DeleteLocalRef (native_username);
				JNIEnv.DeleteLocalRef (native_password);
			}
		}

		/// <summary>
		/// Domain and the three getters after it call their Java getter on every read, so the value
		/// comes from the Java object at that moment. InvokeAbstractObjectMethod dispatches the
		/// call on the object itself.
		/// </summary>
		public unsafe string? Domain {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getDomain' and count(parameter)=0]"
			[Register ("getDomain", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getDomain.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetString converts the returned Java string and releases its local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Name backs the Name member of the Java Principal interface that this type implements. It
		/// calls the Java getName method, which is a separate call from getUsername.
		/// </summary>
		public unsafe string? Name {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getName' and count(parameter)=0]"
			[Register ("getName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Every read crosses JNI and builds a new managed string from the Java getPassword result.
		/// </summary>
		public unsafe string? Password {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getPassword' and count(parameter)=0]"
			[Register ("getPassword", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getPassword.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads getUsername, a different Java method from the getName used by Name, so the two
		/// properties need not return the same text.
		/// </summary>
		public unsafe string? Username {
			// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getUsername' and count(parameter)=0]"
			[Register ("getUsername", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getUsername.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getAnsiHash' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("getAnsiHash", "([B)[B", "")]
		public unsafe byte[]? GetAnsiHash (byte[]? challenge)
		{
			// Instance call. The challenge is copied into a new Java array and getAnsiHash runs on
			// this object's Java peer. The returned Java byte[] then becomes a new managed array,
			// so later changes to the result do not reach Java.
			const string __id = "getAnsiHash.([B)[B";
			IntPtr native_challenge = global::Android.Runtime.JNIEnv.NewArray (challenge);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_challenge);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// GetArray with typeof(byte) builds the managed byte[] and, through
				// TransferLocalRef, releases the returned Java array reference.
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// Copy-back happens only when the caller passed an array and a Java array was
				// actually created. A null challenge therefore never reaches CopyArray or
				// DeleteLocalRef.
				if (challenge != null) {
					if (native_challenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_challenge, challenge);
					JNIEnv.DeleteLocalRef (native_challenge);
				}
				// Keeps challenge reachable until the copy-back has finished.
				GC.KeepAlive (challenge);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getLMv2Response' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='byte[]'] and parameter[3][@type='byte[]']]"
		[Register ("getLMv2Response", "([B[B[B)[B", "")]
		public static unsafe byte[]? GetLMv2Response (byte[]? responseKeyLM, byte[]? serverChallenge, byte[]? clientChallenge)
		{
			// Static call with no Java instance: StaticMethods resolves getLMv2Response on the
			// class by name and this three-array signature.
			const string __id = "getLMv2Response.([B[B[B)[B";
			IntPtr native_responseKeyLM = global::Android.Runtime.JNIEnv.NewArray (responseKeyLM);
			IntPtr native_serverChallenge = global::Android.Runtime.JNIEnv.NewArray (serverChallenge);
			IntPtr native_clientChallenge = global::Android.Runtime.JNIEnv.NewArray (clientChallenge);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_responseKeyLM);
				__args [1] = new JniArgumentValue (native_serverChallenge);
				__args [2] = new JniArgumentValue (native_clientChallenge);
				// InvokeObjectMethod returns the Java method's result as a JNI reference, which
				// the next line converts.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// Each input array is copied back on its own. A change the Java method makes to
				// serverChallenge, for instance, shows up in the caller's serverChallenge after
				// return.
				if (responseKeyLM != null) {
					if (native_responseKeyLM != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_responseKeyLM, responseKeyLM);
					JNIEnv.DeleteLocalRef (native_responseKeyLM);
				}
				if (serverChallenge != null) {
					if (native_serverChallenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_serverChallenge, serverChallenge);
					JNIEnv.DeleteLocalRef (native_serverChallenge);
				}
				if (clientChallenge != null) {
					if (native_clientChallenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_clientChallenge, clientChallenge);
					JNIEnv.DeleteLocalRef (native_clientChallenge);
				}
				GC.KeepAlive (responseKeyLM);
				GC.KeepAlive (serverChallenge);
				GC.KeepAlive (clientChallenge);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getLMv2Response' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='byte[]'] and parameter[5][@type='byte[]']]"
		[Register ("getLMv2Response", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;[B[B)[B", "")]
		public static unsafe byte[]? GetLMv2Response (string? domain, string? user, string? password, byte[]? challenge, byte[]? clientChallenge)
		{
			// This overload differs from the three-array one only by the JNI signature in its id.
			// The id and the Register signature must both match the Java parameters exactly, or
			// the wrong overload or none is found.
			const string __id = "getLMv2Response.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;[B[B)[B";
			IntPtr native_domain = JNIEnv.NewString (domain);
			IntPtr native_user = JNIEnv.NewString (user);
			IntPtr native_password = JNIEnv.NewString (password);
			IntPtr native_challenge = global::Android.Runtime.JNIEnv.NewArray (challenge);
			IntPtr native_clientChallenge = global::Android.Runtime.JNIEnv.NewArray (clientChallenge);
			try {
				// Slots follow the signature: three strings, then challenge and clientChallenge.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_domain);
				__args [1] = new JniArgumentValue (native_user);
				__args [2] = new JniArgumentValue (native_password);
				__args [3] = new JniArgumentValue (native_challenge);
				__args [4] = new JniArgumentValue (native_clientChallenge);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// The three strings need only deletion; just the two arrays have contents to copy
				// back.
				JNIEnv.DeleteLocalRef (native_domain);
				JNIEnv.DeleteLocalRef (native_user);
				JNIEnv.DeleteLocalRef (native_password);
				if (challenge != null) {
					if (native_challenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_challenge, challenge);
					JNIEnv.DeleteLocalRef (native_challenge);
				}
				if (clientChallenge != null) {
					if (native_clientChallenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_clientChallenge, clientChallenge);
					JNIEnv.DeleteLocalRef (native_clientChallenge);
				}
				GC.KeepAlive (challenge);
				GC.KeepAlive (clientChallenge);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getNTLM2Response' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='byte[]'] and parameter[3][@type='byte[]']]"
		[Register ("getNTLM2Response", "([B[B[B)[B", "")]
		public static unsafe byte[]? GetNTLM2Response (byte[]? nTOWFv1, byte[]? serverChallenge, byte[]? clientChallenge)
		{
			// Static call to getNTLM2Response. Each of the three input arrays is copied into a new
			// Java array before the call and copied back afterwards.
			const string __id = "getNTLM2Response.([B[B[B)[B";
			IntPtr native_nTOWFv1 = global::Android.Runtime.JNIEnv.NewArray (nTOWFv1);
			IntPtr native_serverChallenge = global::Android.Runtime.JNIEnv.NewArray (serverChallenge);
			IntPtr native_clientChallenge = global::Android.Runtime.JNIEnv.NewArray (clientChallenge);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_nTOWFv1);
				__args [1] = new JniArgumentValue (native_serverChallenge);
				__args [2] = new JniArgumentValue (native_clientChallenge);
				// Runs without an instance, so no Java peer of this class is needed.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// Same copy-back rule as the other methods: only non-null inputs that produced a
				// Java array are written back and deleted.
				if (nTOWFv1 != null) {
					if (native_nTOWFv1 != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_nTOWFv1, nTOWFv1);
					JNIEnv.DeleteLocalRef (native_nTOWFv1);
				}
				if (serverChallenge != null) {
					if (native_serverChallenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_serverChallenge, serverChallenge);
					JNIEnv.DeleteLocalRef (native_serverChallenge);
				}
				if (clientChallenge != null) {
					if (native_clientChallenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_clientChallenge, clientChallenge);
					JNIEnv.DeleteLocalRef (native_clientChallenge);
				}
				GC.KeepAlive (nTOWFv1);
				GC.KeepAlive (serverChallenge);
				GC.KeepAlive (clientChallenge);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getNTLMResponse' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='byte[]']]"
		[Register ("getNTLMResponse", "(Ljava/lang/String;[B)[B", "")]
		public static unsafe byte[]? GetNTLMResponse (string? password, byte[]? challenge)
		{
			// Static call taking a password string and a challenge array.
			const string __id = "getNTLMResponse.(Ljava/lang/String;[B)[B";
			IntPtr native_password = JNIEnv.NewString (password);
			IntPtr native_challenge = global::Android.Runtime.JNIEnv.NewArray (challenge);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_password);
				__args [1] = new JniArgumentValue (native_challenge);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// Only challenge has contents to copy back; the password, being a Java string,
				// needs only its local reference deleted.
				JNIEnv.DeleteLocalRef (native_password);
				if (challenge != null) {
					if (native_challenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_challenge, challenge);
					JNIEnv.DeleteLocalRef (native_challenge);
				}
				GC.KeepAlive (challenge);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getNTLMv2Response' and count(parameter)=5 and parameter[1][@type='byte[]'] and parameter[2][@type='byte[]'] and parameter[3][@type='byte[]'] and parameter[4][@type='long'] and parameter[5][@type='byte[]']]"
		[Register ("getNTLMv2Response", "([B[B[BJ[B)[B", "")]
		public static unsafe byte[]? GetNTLMv2Response (byte[]? responseKeyNT, byte[]? serverChallenge, byte[]? clientChallenge, long nanos1601, byte[]? targetInfo)
		{
			// Static call to getNTLMv2Response. Four byte arrays and a long cross to Java, and a
			// new managed byte[] comes back.
			const string __id = "getNTLMv2Response.([B[B[BJ[B)[B";
			IntPtr native_responseKeyNT = global::Android.Runtime.JNIEnv.NewArray (responseKeyNT);
			IntPtr native_serverChallenge = global::Android.Runtime.JNIEnv.NewArray (serverChallenge);
			IntPtr native_clientChallenge = global::Android.Runtime.JNIEnv.NewArray (clientChallenge);
			IntPtr native_targetInfo = global::Android.Runtime.JNIEnv.NewArray (targetInfo);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_responseKeyNT);
				__args [1] = new JniArgumentValue (native_serverChallenge);
				__args [2] = new JniArgumentValue (native_clientChallenge);
				// nanos1601 is a primitive long passed by value in its argument slot. Unlike the
				// four arrays, it needs no local reference, copy-back or KeepAlive.
				__args [3] = new JniArgumentValue (nanos1601);
				__args [4] = new JniArgumentValue (native_targetInfo);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// Four separate copy-back blocks follow, one per array, and each runs only for a
				// non-null argument with a Java array behind it.
				if (responseKeyNT != null) {
					if (native_responseKeyNT != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_responseKeyNT, responseKeyNT);
					JNIEnv.DeleteLocalRef (native_responseKeyNT);
				}
				if (serverChallenge != null) {
					if (native_serverChallenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_serverChallenge, serverChallenge);
					JNIEnv.DeleteLocalRef (native_serverChallenge);
				}
				if (clientChallenge != null) {
					if (native_clientChallenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_clientChallenge, clientChallenge);
					JNIEnv.DeleteLocalRef (native_clientChallenge);
				}
				if (targetInfo != null) {
					if (native_targetInfo != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_targetInfo, targetInfo);
					JNIEnv.DeleteLocalRef (native_targetInfo);
				}
				GC.KeepAlive (responseKeyNT);
				GC.KeepAlive (serverChallenge);
				GC.KeepAlive (clientChallenge);
				GC.KeepAlive (targetInfo);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getPreNTLMResponse' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='byte[]']]"
		[Register ("getPreNTLMResponse", "(Ljava/lang/String;[B)[B", "")]
		public static unsafe byte[]? GetPreNTLMResponse (string? password, byte[]? challenge)
		{
			// Same shape as GetNTLMResponse: a password string plus a challenge array, but it
			// calls the Java getPreNTLMResponse method.
			const string __id = "getPreNTLMResponse.(Ljava/lang/String;[B)[B";
			IntPtr native_password = JNIEnv.NewString (password);
			IntPtr native_challenge = global::Android.Runtime.JNIEnv.NewArray (challenge);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_password);
				__args [1] = new JniArgumentValue (native_challenge);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// The password reference is deleted even if the Java call throws.
				JNIEnv.DeleteLocalRef (native_password);
				if (challenge != null) {
					if (native_challenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_challenge, challenge);
					JNIEnv.DeleteLocalRef (native_challenge);
				}
				GC.KeepAlive (challenge);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getSigningKey' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("getSigningKey", "([B)[B", "")]
		public unsafe byte[]? GetSigningKey (byte[]? challenge)
		{
			// Instance call. getSigningKey runs on this object's Java peer with a Java copy of
			// challenge.
			const string __id = "getSigningKey.([B)[B";
			IntPtr native_challenge = global::Android.Runtime.JNIEnv.NewArray (challenge);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_challenge);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// Any change the Java method makes to its challenge copy is written back to the
				// caller's array before the reference is freed.
				if (challenge != null) {
					if (native_challenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_challenge, challenge);
					JNIEnv.DeleteLocalRef (native_challenge);
				}
				GC.KeepAlive (challenge);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getUnicodeHash' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("getUnicodeHash", "([B)[B", "")]
		public unsafe byte[]? GetUnicodeHash (byte[]? challenge)
		{
			// Instance call to getUnicodeHash. Apart from the method id, it has the same flow as
			// GetAnsiHash.
			const string __id = "getUnicodeHash.([B)[B";
			IntPtr native_challenge = global::Android.Runtime.JNIEnv.NewArray (challenge);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_challenge);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// Copy-back and deletion are skipped for a null challenge.
				if (challenge != null) {
					if (native_challenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_challenge, challenge);
					JNIEnv.DeleteLocalRef (native_challenge);
				}
				GC.KeepAlive (challenge);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='getUserSessionKey' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("getUserSessionKey", "([B)[B", "")]
		public unsafe byte[]? GetUserSessionKey (byte[]? challenge)
		{
			// Instance call to getUserSessionKey. The result is a new managed array built from the
			// Java return value.
			const string __id = "getUserSessionKey.([B)[B";
			IntPtr native_challenge = global::Android.Runtime.JNIEnv.NewArray (challenge);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_challenge);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// Same copy-back rule as the other challenge-taking methods.
				if (challenge != null) {
					if (native_challenge != IntPtr.Zero)
						global::Android.Runtime.JNIEnv.CopyArray (native_challenge, challenge);
					JNIEnv.DeleteLocalRef (native_challenge);
				}
				GC.KeepAlive (challenge);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='nTOWFv1' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("nTOWFv1", "(Ljava/lang/String;)[B", "")]
		public static unsafe byte[]? NTOWFv1 (string? password)
		{
			// Static call with only a string argument, so there is no array to copy back. The
			// finally block just deletes the password reference.
			const string __id = "nTOWFv1.(Ljava/lang/String;)[B";
			IntPtr native_password = JNIEnv.NewString (password);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_password);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				JNIEnv.DeleteLocalRef (native_password);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmPasswordAuthentication']/method[@name='nTOWFv2' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("nTOWFv2", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)[B", "")]
		public static unsafe byte[]? NTOWFv2 (string? domain, string? username, string? password)
		{
			// Arguments must stay in domain, username, password order to match the Java signature.
			// All three are strings, so a swapped pair would still compile.
			const string __id = "nTOWFv2.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)[B";
			IntPtr native_domain = JNIEnv.NewString (domain);
			IntPtr native_username = JNIEnv.NewString (username);
			IntPtr native_password = JNIEnv.NewString (password);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_domain);
				__args [1] = new JniArgumentValue (native_username);
				__args [2] = new JniArgumentValue (native_password);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// All three string references are freed whether the Java call returns or throws.
				JNIEnv.DeleteLocalRef (native_domain);
				JNIEnv.DeleteLocalRef (native_username);
				JNIEnv.DeleteLocalRef (native_password);
			}
		}
	}
}
