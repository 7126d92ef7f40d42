/*
 * Wraps the Java class jcifs/smb/TestLocking, which implements Runnable, so C# code can create it,
 * run its static main with a string array and call run. Each call forwards over JNI through
 * _members by name and signature. Java calls to run on a managed subclass come back through n_Run,
 * whose delegate GetRunHandler creates and caches.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb {
	[global::Android.Runtime.Register ("jcifs/smb/TestLocking", DoNotGenerateAcw=true)]
	public class TestLocking : global::Java.Lang.Object, global::Java.Lang.IRunnable {
		/// <summary>
		/// Built lazily by GetRunHandler, which the run Register attribute names.
		/// </summary>
		static global::System.Delegate? cb_run;

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether ownership passes to this
		/// wrapper.
		/// </summary>
		protected TestLocking (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("jcifs/smb/TestLocking", typeof (TestLocking));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.smb']/class[@name='TestLocking']/constructor[@name='TestLocking' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe TestLocking () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java object is already bound; otherwise GetType() lets a
			// subclass instantiate its own Java class, and the handle is set before
			// FinishCreateInstance runs the Java constructor.
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='TestLocking']/method[@name='main' and count(parameter)=1 and parameter[1][@type='java.lang.String[]']]"
		[global::Android.Runtime.Register ("main", "([Ljava/lang/String;)V", "")]
		public unsafe static void Main (string[] args)
		{
			// The managed strings go into a new Java String[] local reference, which main
			// receives.
			var native_args = global::Android.Runtime.JNIEnv.NewArray (args);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_args);
				_members.StaticMethods.InvokeVoidMethod ("main.([Ljava/lang/String;)V", __args);
			} finally {
				// Whether main returns or throws, the Java array's elements are copied back into
				// args so changes made by main show up in C#, and then the local reference is
				// freed; both steps run only for non-null args.
				if (args != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_args, args);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_args);
				}
				// Keeps args reachable until the Java call and the copy-back are done.
				global::System.GC.KeepAlive (args);
			}
		}

		static Delegate GetRunHandler ()
		{
			if (cb_run == null)
				cb_run = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Run);
			return cb_run;
		}

		/// <summary>
		/// Java's run on a managed subclass lands here; the managed object is looked up without
		/// taking ownership of native__this, and its Run, which may be overridden, is called.
		/// </summary>
		static void n_Run (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Smb.TestLocking __this = global::Java.Lang.Object.GetObject<global::Jcifs.Smb.TestLocking> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Run ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/class[@name='TestLocking']/method[@name='run' and count(parameter)=0]"
		[global::Android.Runtime.Register ("run", "()V", "GetRunHandler")]
		public virtual unsafe void Run ()
		{
			// Calls run virtually on the Java object with no arguments; the key is the name, a
			// dot, then the JNI signature ()V.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("run.()V", this, null);
		}

	}
}
