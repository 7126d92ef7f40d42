/*
 * Exposes the Java class jcifs/dcerpc/DcerpcBinding to C#. It offers only the wrapping constructor
 * and one static call, AddInterface, which passes two strings to Java's addInterface. Static calls
 * go through _members.StaticMethods, so no instance or handle is needed.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcBinding']"
	[global::Android.Runtime.Register ("jcifs/dcerpc/DcerpcBinding", DoNotGenerateAcw=true)]
	public class DcerpcBinding : global::Java.Lang.Object {
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected DcerpcBinding (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Caches the resolved Java class and its method IDs for this type. AddInterface looks up
		/// its method in this table by a name-plus-signature key.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/DcerpcBinding", typeof (DcerpcBinding));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members;  }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle;  }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType;  }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc']/class[@name='DcerpcBinding']/method[@name='addInterface' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("addInterface", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void AddInterface (string name, string syntax)
		{
			// Each NewString creates a Java string as a JNI local reference. The finally block
			// deletes both of them whether the Java call returns or throws.
			IntPtr native_name = JNIEnv.NewString (name);
			IntPtr native_syntax = JNIEnv.NewString (syntax);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_name);
				__args [1] = new JniArgumentValue (native_syntax);
				// The argument order follows the signature: name first, then syntax.
				_members.StaticMethods.InvokeVoidMethod ("addInterface.(Ljava/lang/String;Ljava/lang/String;)V", __args);
			} finally {
				// Deleting the local references keeps the thread's JNI local reference table from
				// filling up when AddInterface is called many times.
				JNIEnv.DeleteLocalRef (native_name);
				JNIEnv.DeleteLocalRef (native_syntax);
			}
		}

	}
}
