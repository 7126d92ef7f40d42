/*
 * Exposes the Java class jcifs/smb/SmbException to .NET as an IOException subclass. Every member
 * reaches Java through the shared static _members table, which resolves the Java class, its static
 * fields and its instance methods by JNI name and signature. The constructor creates the Java
 * object first and then binds this wrapper to it. The Register attributes and handler factories
 * let Java code call back into managed overrides of NtStatus, RootCause and ToString. Nested
 * InterfaceConsts holds the numeric status and error constants as compile-time values, plus lookup
 * tables read from Java static fields on each access.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb {

	/// <summary>
	///  Bindings of the top-level <see cref="T:Jcifs.Smb.SmbException" /> class.
	///  <para> This exception can encapsulate many CIFS/SMB/DCE/RPC error codes and messages. </para>
	/// </summary>
	[global::Android.Runtime.Register ("jcifs/smb/SmbException", DoNotGenerateAcw=true)]
	public class SmbException : global::Java.IO.IOException, global::Jcifs.Smb.IDosError, global::Jcifs.Smb.INtStatus, global::Jcifs.Smb.IWinError {
		/// <summary>
		/// Hides the base class_ref so that code in this binding gets the jclass handle of
		/// jcifs/smb/SmbException, not of IOException; the handle comes from the class resolved by
		/// _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the runtime this class's own member table, so JNI lookups made for this instance
		/// resolve against jcifs/smb/SmbException rather than the base class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The runtime compares an instance's type against this class to choose between virtual and
		/// non-virtual Java calls; returning this binding's jclass keeps that comparison anchored
		/// at this level of the hierarchy.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed counterpart of ThresholdClass, taken from the same member table, so the type and
		/// the jclass always describe the same class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Groups the constants that the implemented status and error interfaces carry. The integer
		/// members are C# const, so their values are copied into any assembly that uses them at
		/// build time; the array members are read from Java at run time instead.
		/// </summary>
		public static class InterfaceConsts
		{
			/// <summary>
			/// Each Register name ties the managed constant to the Java field of that name; the
			/// negative values are the Java int bit patterns, stored as signed 32-bit values.
			/// </summary>
			[Register ("NT_STATUS_ACCESS_DENIED")]
			public  const int NtStatusAccessDenied = (int) -1073741790;
			[Register ("NT_STATUS_ACCESS_VIOLATION")]
			public  const int NtStatusAccessViolation = (int) -1073741819;
			[Register ("NT_STATUS_ACCOUNT_DISABLED")]
			public  const int NtStatusAccountDisabled = (int) -1073741710;
			[Register ("NT_STATUS_ACCOUNT_LOCKED_OUT")]
			public  const int NtStatusAccountLockedOut = (int) -1073741260;
			[Register ("NT_STATUS_ACCOUNT_RESTRICTION")]
			public  const int NtStatusAccountRestriction = (int) -1073741714;
			[Register ("NT_STATUS_BAD_NETWORK_NAME")]
			public  const int NtStatusBadNetworkName = (int) -1073741620;
			[Register ("NT_STATUS_BUFFER_TOO_SMALL")]
			public  const int NtStatusBufferTooSmall = (int) -1073741789;
			[Register ("NT_STATUS_CANNOT_DELETE")]
			public  const int NtStatusCannotDelete = (int) -1073741535;
			[Register ("NT_STATUS_CANT_ACCESS_DOMAIN_INFO")]
			public  const int NtStatusCantAccessDomainInfo = (int) -1073741606;
			[Register ("NT_STATUS_DELETE_PENDING")]
			public  const int NtStatusDeletePending = (int) -1073741738;
			[Register ("NT_STATUS_DUPLICATE_NAME")]
			public  const int NtStatusDuplicateName = (int) -1073741635;
			[Register ("NT_STATUS_FILE_IS_A_DIRECTORY")]
			public  const int NtStatusFileIsADirectory = (int) -1073741638;
			[Register ("NT_STATUS_INSTANCE_NOT_AVAILABLE")]
			public  const int NtStatusInstanceNotAvailable = (int) -1073741653;
			[Register ("NT_STATUS_INVALID_COMPUTER_NAME")]
			public  const int NtStatusInvalidComputerName = (int) -1073741534;
			[Register ("NT_STATUS_INVALID_HANDLE")]
			public  const int NtStatusInvalidHandle = (int) -1073741816;
			[Register ("NT_STATUS_INVALID_INFO_CLASS")]
			public  const int NtStatusInvalidInfoClass = (int) -1073741821;
			[Register ("NT_STATUS_INVALID_LOGON_HOURS")]
			public  const int NtStatusInvalidLogonHours = (int) -1073741713;
			[Register ("NT_STATUS_INVALID_PARAMETER")]
			public  const int NtStatusInvalidParameter = (int) -1073741811;
			[Register ("NT_STATUS_INVALID_PIPE_STATE")]
			public  const int NtStatusInvalidPipeState = (int) -1073741651;
			[Register ("NT_STATUS_INVALID_SID")]
			public  const int NtStatusInvalidSid = (int) -1073741704;
			[Register ("NT_STATUS_INVALID_WORKSTATION")]
			public  const int NtStatusInvalidWorkstation = (int) -1073741712;
			[Register ("NT_STATUS_IO_REPARSE_TAG_NOT_HANDLED")]
			public  const int NtStatusIoReparseTagNotHandled = (int) -1073741191;
			[Register ("NT_STATUS_LOGON_FAILURE")]
			public  const int NtStatusLogonFailure = (int) -1073741715;
			[Register ("NT_STATUS_LOGON_TYPE_NOT_GRANTED")]
			public  const int NtStatusLogonTypeNotGranted = (int) -1073741477;
			[Register ("NT_STATUS_MORE_PROCESSING_REQUIRED")]
			public  const int NtStatusMoreProcessingRequired = (int) -1073741802;
			[Register ("NT_STATUS_NETWORK_ACCESS_DENIED")]
			public  const int NtStatusNetworkAccessDenied = (int) -1073741622;
			[Register ("NT_STATUS_NETWORK_NAME_DELETED")]
			public  const int NtStatusNetworkNameDeleted = (int) -1073741623;
			[Register ("NT_STATUS_NOLOGON_WORKSTATION_TRUST_ACCOUNT")]
			public  const int NtStatusNologonWorkstationTrustAccount = (int) -1073741415;
			[Register ("NT_STATUS_NONE_MAPPED")]
			public  const int NtStatusNoneMapped = (int) -1073741709;
			[Register ("NT_STATUS_NOT_A_DIRECTORY")]
			public  const int NtStatusNotADirectory = (int) -1073741565;
			[Register ("NT_STATUS_NOT_FOUND")]
			public  const int NtStatusNotFound = (int) -1073741275;
			[Register ("NT_STATUS_NOT_IMPLEMENTED")]
			public  const int NtStatusNotImplemented = (int) -1073741822;
			[Register ("NT_STATUS_NO_LOGON_SERVERS")]
			public  const int NtStatusNoLogonServers = (int) -1073741730;
			[Register ("NT_STATUS_NO_SUCH_ALIAS")]
			public  const int NtStatusNoSuchAlias = (int) -1073741487;
			[Register ("NT_STATUS_NO_SUCH_DEVICE")]
			public  const int NtStatusNoSuchDevice = (int) -1073741810;
			[Register ("NT_STATUS_NO_SUCH_DOMAIN")]
			public  const int NtStatusNoSuchDomain = (int) -1073741601;
			[Register ("NT_STATUS_NO_SUCH_FILE")]
			public  const int NtStatusNoSuchFile = (int) -1073741809;
			[Register ("NT_STATUS_NO_SUCH_USER")]
			public  const int NtStatusNoSuchUser = (int) -1073741724;
			[Register ("NT_STATUS_NO_TRUST_SAM_ACCOUNT")]
			public  const int NtStatusNoTrustSamAccount = (int) -1073741429;
			[Register ("NT_STATUS_OBJECT_NAME_COLLISION")]
			public  const int NtStatusObjectNameCollision = (int) -1073741771;
			[Register ("NT_STATUS_OBJECT_NAME_INVALID")]
			public  const int NtStatusObjectNameInvalid = (int) -1073741773;
			[Register ("NT_STATUS_OBJECT_NAME_NOT_FOUND")]
			public  const int NtStatusObjectNameNotFound = (int) -1073741772;
			[Register ("NT_STATUS_OBJECT_PATH_INVALID")]
			public  const int NtStatusObjectPathInvalid = (int) -1073741767;
			[Register ("NT_STATUS_OBJECT_PATH_NOT_FOUND")]
			public  const int NtStatusObjectPathNotFound = (int) -1073741766;
			[Register ("NT_STATUS_OBJECT_PATH_SYNTAX_BAD")]
			public  const int NtStatusObjectPathSyntaxBad = (int) -1073741765;
			/// <summary>
			/// NtStatusOk and ErrorSuccess below are both 0, so a zero code compares equal to
			/// either success constant.
			/// </summary>
			[Register ("NT_STATUS_OK")]
			public  const int NtStatusOk = (int) 0;
			[Register ("NT_STATUS_PASSWORD_EXPIRED")]
			public  const int NtStatusPasswordExpired = (int) -1073741711;
			[Register ("NT_STATUS_PASSWORD_MUST_CHANGE")]
			public  const int NtStatusPasswordMustChange = (int) -1073741276;
			[Register ("NT_STATUS_PATH_NOT_COVERED")]
			public  const int NtStatusPathNotCovered = (int) -1073741225;
			[Register ("NT_STATUS_PIPE_BROKEN")]
			public  const int NtStatusPipeBroken = (int) -1073741493;
			[Register ("NT_STATUS_PIPE_BUSY")]
			public  const int NtStatusPipeBusy = (int) -1073741650;
			[Register ("NT_STATUS_PIPE_CLOSING")]
			public  const int NtStatusPipeClosing = (int) -1073741647;
			[Register ("NT_STATUS_PIPE_DISCONNECTED")]
			public  const int NtStatusPipeDisconnected = (int) -1073741648;
			[Register ("NT_STATUS_PIPE_LISTENING")]
			public  const int NtStatusPipeListening = (int) -1073741645;
			[Register ("NT_STATUS_PIPE_NOT_AVAILABLE")]
			public  const int NtStatusPipeNotAvailable = (int) -1073741652;
			[Register ("NT_STATUS_PORT_DISCONNECTED")]
			public  const int NtStatusPortDisconnected = (int) -1073741769;
			[Register ("NT_STATUS_REQUEST_NOT_ACCEPTED")]
			public  const int NtStatusRequestNotAccepted = (int) -1073741616;
			[Register ("NT_STATUS_SHARING_VIOLATION")]
			public  const int NtStatusSharingViolation = (int) -1073741757;
			[Register ("NT_STATUS_TRUSTED_DOMAIN_FAILURE")]
			public  const int NtStatusTrustedDomainFailure = (int) -1073741428;
			[Register ("NT_STATUS_UNSUCCESSFUL")]
			public  const int NtStatusUnsuccessful = (int) -1073741823;
			[Register ("NT_STATUS_USER_EXISTS")]
			public  const int NtStatusUserExists = (int) -1073741725;
			[Register ("NT_STATUS_WRONG_PASSWORD")]
			public  const int NtStatusWrongPassword = (int) -1073741718;
			/// <summary>
			/// These Win32-style codes are small positive numbers, so they never equal a negative
			/// NT status constant above; 0 is the only value the two groups share.
			/// </summary>
			[Register ("ERROR_ACCESS_DENIED")]
			public  const int ErrorAccessDenied = (int) 5;
			[Register ("ERROR_BAD_PIPE")]
			public  const int ErrorBadPipe = (int) 230;
			[Register ("ERROR_MORE_DATA")]
			public  const int ErrorMoreData = (int) 234;
			[Register ("ERROR_NO_BROWSER_SERVERS_FOUND")]
			public  const int ErrorNoBrowserServersFound = (int) 6118;
			[Register ("ERROR_NO_DATA")]
			public  const int ErrorNoData = (int) 232;
			[Register ("ERROR_PIPE_BUSY")]
			public  const int ErrorPipeBusy = (int) 231;
			[Register ("ERROR_PIPE_NOT_CONNECTED")]
			public  const int ErrorPipeNotConnected = (int) 233;
			[Register ("ERROR_REQ_NOT_ACCEP")]
			public  const int ErrorReqNotAccep = (int) 71;
			[Register ("ERROR_SUCCESS")]
			public  const int ErrorSuccess = (int) 0;
			/// <summary>
			/// Reads the Java static field on every access rather than caching it, so each call
			/// crosses JNI and returns a new wrapper list.
			/// </summary>
			[Register ("DOS_ERROR_CODES")]
			public static  System.Collections.Generic.IList<int[]> DosErrorCodes {
				get {
					// The id is the field name and its JNI type signature joined by a dot; "[[I"
					// means int[][], so each list element is an int array.
					const string __id = "DOS_ERROR_CODES.[[I";
					var __v = _members.StaticFields.GetObjectValue (__id);
					// TransferLocalRef hands the local reference returned by the field read to the
					// wrapper, which then releases it.
					return global::Android.Runtime.JavaArray<int[]>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Same per-access pattern as DosErrorCodes; "[Ljava/lang/String;" is the JNI signature
			/// for String[], converted element by element to .NET strings.
			/// </summary>
			[Register ("DOS_ERROR_MESSAGES")]
			public static  System.Collections.Generic.IList<string> DosErrorMessages {
				get {
					const string __id = "DOS_ERROR_MESSAGES.[Ljava/lang/String;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Android.Runtime.JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// "[I" is the JNI signature for a flat int[], so this list holds one int per element.
			/// </summary>
			[Register ("NT_STATUS_CODES")]
			public static  System.Collections.Generic.IList<int> NtStatusCodes {
				get {
					const string __id = "NT_STATUS_CODES.[I";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			[Register ("NT_STATUS_MESSAGES")]
			public static  System.Collections.Generic.IList<string> NtStatusMessages {
				get {
					const string __id = "NT_STATUS_MESSAGES.[Ljava/lang/String;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Android.Runtime.JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Read the same way as NtStatusCodes, each access fetching the current Java field
			/// through JNI.
			/// </summary>
			[Register ("WINERR_CODES")]
			public static  System.Collections.Generic.IList<int> WinerrCodes {
				get {
					const string __id = "WINERR_CODES.[I";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			[Register ("WINERR_MESSAGES")]
			public static  System.Collections.Generic.IList<string> WinerrMessages {
				get {
					const string __id = "WINERR_MESSAGES.[Ljava/lang/String;";
					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Android.Runtime.JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

		}
		/// <summary>
		/// Built once per process from the Java class name and the managed type; every field read,
		/// method call and object creation in this class looks up its JNI IDs through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/SmbException", typeof (SmbException));


		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbException']/method[@name='getNtStatus' and count(parameter)=0]"
		public virtual unsafe int NtStatus {
			// The third Register argument names the factory that builds the native callback, which
			// the runtime uses when Java calls getNtStatus on a managed subclass that overrides
			// this property.
			[Register ("getNtStatus", "()I", "GetGetNtStatusHandler")]
			get {
				const string __id = "getNtStatus.()I";
				// No value is stored on the .NET side: each read calls the Java getter, so the
				// result is whatever the Java object currently reports.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbException']/constructor[@name='SmbException' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='boolean']]"
		[Register (".ctor", "(IZ)V", "")]
		public unsafe SmbException (int errcode, bool winerr)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call is given a zero handle; if one is already attached here, a Java object
			// already backs this instance, so returning keeps a second object from being made.
			if (Handle != IntPtr.Zero)
				return;

			// "(IZ)V" is the JNI signature of the Java constructor taking an int and a boolean and
			// returning void; the order of __args must match it.
			const string __id = "(IZ)V";

			try {
				// Two slots on the stack, one per signature parameter: errcode goes to the int,
				// winerr to the boolean.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (errcode);
				__args [1] = new JniArgumentValue (winerr);
				// Passing GetType() lets the runtime create the Java class that matches a derived
				// managed type, instead of always the base jcifs class.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				// The new local reference is given to this wrapper, which turns it into the handle
				// it keeps for the object's lifetime.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor once the handle is set; a Java exception from it
				// surfaces here as a .NET exception.
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached callback delegate; it stays null until the runtime first asks for the getNtStatus
		/// handler.
		/// </summary>
		static Delegate? cb_getNtStatus;
#pragma warning disable 0169
		/// <summary>
		/// Builds the wrapped delegate on first call and returns that same instance afterwards, so
		/// one delegate serves every registration.
		/// </summary>
		static Delegate GetGetNtStatusHandler ()
		{
			if (cb_getNtStatus == null)
				cb_getNtStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetNtStatus);
			return cb_getNtStatus;
		}

		static int n_GetNtStatus (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the caller's reference alone, because it belongs to the JNI
			// call; the lookup returns the existing managed peer, and the ! asserts that one
			// exists.
			var __this = global::Java.Lang.Object.GetObject<SmbException> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.NtStatus;
		}
#pragma warning restore 0169



		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbException']/method[@name='getRootCause' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Throwable? RootCause {
			// Registered like NtStatus, so a managed override of RootCause is what Java reaches
			// through getRootCause.
			[Register ("getRootCause", "()Ljava/lang/Throwable;", "GetGetRootCauseHandler")]
			get {
				const string __id = "getRootCause.()Ljava/lang/Throwable;";
				// Returns a local reference to the Java Throwable, which may be null, since the
				// property is nullable.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the reference as a managed Throwable and takes ownership of the local
				// reference, so it is released after wrapping.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Throwable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached the same way as cb_getNtStatus, filled by GetGetRootCauseHandler on first use.
		/// </summary>
		static Delegate? cb_getRootCause;
#pragma warning disable 0169
		static Delegate GetGetRootCauseHandler ()
		{
			if (cb_getRootCause == null)
				cb_getRootCause = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRootCause);
			return cb_getRootCause;
		}

		static IntPtr n_GetRootCause (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<SmbException> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Turns the managed result back into a JNI local reference, since Java expects a
			// jobject as the callback's return value.
			return JNIEnv.ToLocalJniHandle (__this.RootCause);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='SmbException']/method[@name='toString' and count(parameter)=0]"
		[Register ("toString", "()Ljava/lang/String;", "GetToStringHandler")]
		public override unsafe string? ToString ()
		{
			const string __id = "toString.()Ljava/lang/String;";
			// Invokes Java toString on this object; the runtime picks a virtual or non-virtual
			// call by comparing the instance type with ThresholdType, so a managed override
			// reached from Java does not come back here in a loop.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Copies the Java string into a .NET string and frees the local reference; a null Java
			// result gives null, which is why the return type is nullable.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_toString;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches the delegate Java uses to reach the managed ToString, the same
		/// way as the other handler factories.
		/// </summary>
		static Delegate GetToStringHandler ()
		{
			if (cb_toString == null)
				cb_toString = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToString);
			return cb_toString;
		}

		static IntPtr n_ToString (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<SmbException> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual ToString, so a subclass override runs, and wraps the result in a
			// new Java string for the JNI caller.
			return JNIEnv.NewString (__this.ToString ());
		}
#pragma warning restore 0169



		/// <summary>
		/// Used by the runtime when a Java object already exists: it wraps javaReference, and
		/// transfer decides whether this wrapper takes over that reference or leaves it with the
		/// caller.
		/// </summary>
		protected SmbException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
