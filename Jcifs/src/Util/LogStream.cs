/*
 * Exposes the Java class jcifs/util/LogStream, a java.io.PrintStream subclass, to managed code: a
 * constructor around another PrintStream, static access to a shared instance, and a static level.
 * All of this state lives in Java statics reached through JNI, so every read and write crosses
 * into Java and the managed side holds none of it.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Jcifs.Util {
	[global::Android.Runtime.Register ("jcifs/util/LogStream", DoNotGenerateAcw=true)]
	public partial class LogStream : global::Java.IO.PrintStream {

		/// <summary>
		/// Caches the Java class and the field and method IDs named by the "name.signature" strings
		/// below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/util/LogStream", typeof (LogStream));

		[Register ("level")]
		public static int Level {
			get {
				// Each access reads or writes the Java static int field directly; the setter does
				// not go through setLevel, so any work that method does beyond the assignment is
				// skipped.
				return _members.StaticFields.GetInt32Value ("level.I");
			}
			set {
				_members.StaticFields.SetValue ("level.I", value);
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

		protected LogStream (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='LogStream']/constructor[@name='LogStream' and count(parameter)=1 and parameter[1][@type='java.io.PrintStream']]"
		[Register (".ctor", "(Ljava/io/PrintStream;)V", "")]
		public unsafe LogStream (global::Java.IO.PrintStream stream) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null stream is passed to Java as null.
				__args [0] = new JniArgumentValue (stream == null ? IntPtr.Zero : ((global::Java.Lang.Object) stream).Handle);
				var __rm = _members.InstanceMethods.StartCreateInstance ("(Ljava/io/PrintStream;)V", GetType (), __args);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/io/PrintStream;)V", this, __args);
			} finally {
				// Keeps stream reachable until the Java constructor has run.
				GC.KeepAlive (stream);
			}
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='LogStream']/method[@name='getInstance' and count(parameter)=0]"
		public static unsafe global::Jcifs.Util.LogStream Instance {
			[Register ("getInstance", "()Ljcifs/util/LogStream;", "")]
			get {
				const string __id = "getInstance.()Ljcifs/util/LogStream;";

				// Calls getInstance on every access and turns the returned reference into a
				// managed LogStream, releasing the local reference.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return global::Java.Lang.Object.GetObject<global::Jcifs.Util.LogStream> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='LogStream']/method[@name='setInstance' and count(parameter)=1 and parameter[1][@type='java.io.PrintStream']]"
		[Register ("setInstance", "(Ljava/io/PrintStream;)V", "")]
		public static unsafe void SetInstance (global::Java.IO.PrintStream stream)
		{
			const string __id = "setInstance.(Ljava/io/PrintStream;)V";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null stream becomes a zero handle, passed to Java as null.
				__args [0] = new JniArgumentValue (stream == null ? IntPtr.Zero : ((global::Java.Lang.Object) stream).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				GC.KeepAlive (stream);
			}
		}

		// Metadata.xml XPath method reference: path="/android-manifest/package/class[@name='LogStream']/method[@name='setLevel' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setLevel", "(I)V", "")]
		public static unsafe void SetLevel (int level)
		{
			const string __id = "setLevel.(I)V";

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (level);
			// Invokes the Java setLevel method, unlike the Level setter, which writes the field
			// itself.
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}
	}
}
