/*
 * Exposes the static helpers of the Java class jcifs/util/Hexdump to managed code: a dump to a
 * PrintStream, conversions of int, long or byte ranges to hex text, and the HEX_DIGITS field.
 * Every call runs in Java through JNI, and nothing here registers a handler, so no call comes back
 * into managed code. Managed arrays are copied into new Java arrays before each call and copied
 * back afterwards, which is how the ToHexChars overloads deliver their output.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace Jcifs.Util {
	[global::Android.Runtime.Register ("jcifs/util/Hexdump", DoNotGenerateAcw=true)]
	public partial class Hexdump : global::Java.Lang.Object {

		/// <summary>
		/// Caches the Java class and the field and method IDs keyed by the "name.signature" strings
		/// below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/util/Hexdump", typeof (Hexdump));

		[Register ("HEX_DIGITS")]
		public static global::System.Collections.Generic.IList<char> HexDigits {
			get {
				// Each get reads the static field afresh through JNI and wraps the returned char
				// array as an IList<char>, releasing the local reference.
				return JavaArray<char>.FromJniHandle (_members.StaticFields.GetObjectValue ("HEX_DIGITS.[C").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java Hexdump object.
		/// </summary>
		protected Hexdump (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='Hexdump']/constructor[@name='Hexdump' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Hexdump () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Nonzero only when the peer is already bound to a Java object, in which case no new
			// one is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = null;
				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), __args);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='Hexdump']/method[@name='hexdump' and count(parameter)=4 and parameter[1][@type='java.io.PrintStream'] and parameter[2][@type='byte[]'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("hexdump", "(Ljava/io/PrintStream;[BII)V", "")]
		public static unsafe void InvokeHexdump (global::Java.IO.PrintStream ps, byte[] src, int srcIndex, int length)
		{
			const string __id = "hexdump.(Ljava/io/PrintStream;[BII)V";

			var native_src = JNIEnv.NewArray (src);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// A null ps becomes a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue (ps == null ? IntPtr.Zero : ((global::Java.Lang.Object) ps).Handle);
				__args [1] = new JniArgumentValue (native_src);
				__args [2] = new JniArgumentValue (srcIndex);
				__args [3] = new JniArgumentValue (length);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				if (src != null) {
					// Copies any changes back into src and frees the Java array; skipped when src
					// is null, since NewArray then made none.
					JNIEnv.CopyArray (native_src, src);
					JNIEnv.DeleteLocalRef (native_src);
				}
				// Keeps ps and src reachable until the call and the copy-back finish.
				GC.KeepAlive (ps);
				GC.KeepAlive (src);
			}
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='Hexdump']/method[@name='toHexChars' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='char[]'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("toHexChars", "(I[CII)V", "")]
		public static unsafe void ToHexChars (int val, char[] dst, int dstIndex, int size)
		{
			const string __id = "toHexChars.(I[CII)V";

			// dst is the output buffer: Java writes the hex characters into this copy, and only
			// the copy-back in finally puts them into the caller's array.
			var native_dst = JNIEnv.NewArray (dst);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (val);
				__args [1] = new JniArgumentValue (native_dst);
				__args [2] = new JniArgumentValue (dstIndex);
				__args [3] = new JniArgumentValue (size);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// With a null dst there is no array to fill, so nothing comes back.
				if (dst != null) {
					JNIEnv.CopyArray (native_dst, dst);
					JNIEnv.DeleteLocalRef (native_dst);
				}
				GC.KeepAlive (dst);
			}
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='Hexdump']/method[@name='toHexChars' and count(parameter)=4 and parameter[1][@type='long'] and parameter[2][@type='char[]'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("toHexChars", "(J[CII)V", "")]
		public static unsafe void ToHexChars (long val, char[] dst, int dstIndex, int size)
		{
			// Overload resolution picks this long form for long arguments and also for uint, which
			// converts implicitly to long but not to int; ToHexChars(5u, buf, 0, 8) therefore
			// calls (J[CII)V.
			const string __id = "toHexChars.(J[CII)V";

			var native_dst = JNIEnv.NewArray (dst);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (val);
				__args [1] = new JniArgumentValue (native_dst);
				__args [2] = new JniArgumentValue (dstIndex);
				__args [3] = new JniArgumentValue (size);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				if (dst != null) {
					JNIEnv.CopyArray (native_dst, dst);
					JNIEnv.DeleteLocalRef (native_dst);
				}
				GC.KeepAlive (dst);
			}
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='Hexdump']/method[@name='toHexString' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("toHexString", "([BII)Ljava/lang/String;", "")]
		public static unsafe string ToHexString (byte[] src, int srcIndex, int size)
		{
			const string __id = "toHexString.([BII)Ljava/lang/String;";

			var native_src = JNIEnv.NewArray (src);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_src);
				__args [1] = new JniArgumentValue (srcIndex);
				__args [2] = new JniArgumentValue (size);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The Java string is converted to a .NET string and its local reference released;
				// the ! adds no null check, so a Java null would still be returned as null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				if (src != null) {
					JNIEnv.CopyArray (native_src, src);
					JNIEnv.DeleteLocalRef (native_src);
				}
				GC.KeepAlive (src);
			}
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='Hexdump']/method[@name='toHexString' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("toHexString", "(II)Ljava/lang/String;", "")]
		public static unsafe string ToHexString (int val, int size)
		{
			const string __id = "toHexString.(II)Ljava/lang/String;";

			// No arrays or object references are involved, so the arguments go straight into a
			// stack buffer and no cleanup block is needed.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (val);
			__args [1] = new JniArgumentValue (size);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='Hexdump']/method[@name='toHexString' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
		[Register ("toHexString", "(JI)Ljava/lang/String;", "")]
		public static unsafe string ToHexString (long val, int size)
		{
			const string __id = "toHexString.(JI)Ljava/lang/String;";

			// Same as the int form but val is passed as a Java long; an int argument selects the
			// int overload, so only long or uint values reach this one.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (val);
			__args [1] = new JniArgumentValue (size);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

	}
}
