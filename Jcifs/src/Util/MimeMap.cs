using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Util {

	/// <summary>
	/// <para>This class implements mapping of extentions to Strings. Extentions do not contain the leading dot. Mappings are loaded from a resource called "MimeMap.properties" which is built into the jcifs package. Extentions must be unique. Do not load two different files that describe the same mapings unless the same extentions are mapped to the same Strings. Default mappings are automatically loaded from the internal file "MimeMap.properties" which is stored in the jar package <b>URL format controled on next line</b> <b>Extention=MimeType<br>Example:<br>htm, html=text/html</b></para>
	/// </summary>
	/// <java-name>
	/// jcifs/util/MimeMap
	/// </java-name>
	[global::Android.Runtime.Register ("jcifs/util/MimeMap", DoNotGenerateAcw=true)]
	public class MimeMap : global::Java.Lang.Object {
		/// <summary>
		/// Binds this wrapper to the Java class by its JNI name; a wrong name fails only when a
		/// member is first used, not at load time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/util/MimeMap", typeof (MimeMap));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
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
		/// Used by the runtime to wrap an existing Java object; transfer decides whether this
		/// wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected MimeMap (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <java-name>
		/// <init>
		/// </java-name>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe MimeMap ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{

			// A subclass or the runtime may already have attached a Java object, so creating
			// another here would orphan it.
			if (Handle != IntPtr.Zero)
				return;

			// Creation is split in two so the Java object exists and the handle is set before the
			// Java constructor runs, letting callbacks during construction reach this wrapper.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached so the JNI marshalling delegate is built once and then reused for every call from
		/// Java.
		/// </summary>
		static Delegate? cb_getMimeType_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetMimeType_Ljava_lang_String_Handler ()
		{
			if (cb_getMimeType_Ljava_lang_String_ is null)
				cb_getMimeType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetMimeType_Ljava_lang_String_);
			return cb_getMimeType_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point for Java calls into a managed override; the strings are copied without
		/// taking ownership of Java's references.
		/// </summary>
		static IntPtr n_GetMimeType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_extension)
		{
			global::Jcifs.Util.MimeMap __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.MimeMap> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var extension = JNIEnv.GetString (native_extension, JniHandleOwnership.DoNotTransfer);
			// A null result from an override passes back to Java as a null string.
			return JNIEnv.NewString (__this.GetMimeType (extension));
		}
#pragma warning restore 0169

		static Delegate? cb_getMimeType_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetMimeType_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getMimeType_Ljava_lang_String_Ljava_lang_String_ is null)
				cb_getMimeType_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetMimeType_Ljava_lang_String_Ljava_lang_String_);
			return cb_getMimeType_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Same as the one-argument callback, with the default value passed through unchanged.
		/// </summary>
		static IntPtr n_GetMimeType_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_extension, IntPtr native_def)
		{
			global::Jcifs.Util.MimeMap __this = global::Java.Lang.Object.GetObject<global::Jcifs.Util.MimeMap> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var extension = JNIEnv.GetString (native_extension, JniHandleOwnership.DoNotTransfer);
			var def = JNIEnv.GetString (native_def, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.GetMimeType (extension, def));
		}
#pragma warning restore 0169

		/// <summary>
		/// <para>This method returns the MimeType of the extention set with set MimeType. The pattern or URL must contain a dot followed by the extention. Everything infront of the dot in the pattern will be discarded. The lookup not case sensitive. If no matching extention is found this method will return null. <b>URL code optional</b></para>
		/// </summary>
		/// <java-name>
		/// getMimeType
		/// </java-name>
		[global::Android.Runtime.Register ("getMimeType", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetMimeType_Ljava_lang_String_Handler")]
		public virtual unsafe string? GetMimeType (string? extension)
		{
			// Each call copies the managed string into a new Java string whose local reference
			// must be freed once the call returns.
			var native_extension = JNIEnv.NewString (extension);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_extension);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getMimeType.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// The returned reference is handed over, so reading it also frees it; a lookup
				// that misses gives null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs even when the Java call throws, so repeated failed lookups do not fill the
				// local reference table.
				JNIEnv.DeleteLocalRef (native_extension);
			}
		}

		/// <summary>
		/// <para>This method returns the MimeType of the given extention. The extention should match one of the keys that were set in setMimeType. The pattern or URL must contain a dot followed by the extention. Everything infront of the dot in the pattern will be discarded. The lookup is not case sensitive. If no matching extention is found this method will return the given default value. <b>URL code optional</b></para>
		/// </summary>
		/// <java-name>
		/// getMimeType
		/// </java-name>
		[global::Android.Runtime.Register ("getMimeType", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetMimeType_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string? GetMimeType (string? extension, string? def)
		{
			var native_extension = JNIEnv.NewString (extension);
			// Both strings are made before the try block, so an exception while creating the
			// second would leave the first unfreed.
			var native_def = JNIEnv.NewString (def);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_extension);
				__args [1] = new JniArgumentValue (native_def);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getMimeType.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_extension);
				// Both references are freed after every call, whether the Java call succeeds or
				// fails.
				JNIEnv.DeleteLocalRef (native_def);
			}
		}
	}
}
