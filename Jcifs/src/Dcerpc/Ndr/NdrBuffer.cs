/*
 * Exposes a Java NDR buffer object to C# by forwarding its fields and methods through JNI to the
 * Java class jcifs/dcerpc/ndr/NdrBuffer, which the shared static _members table binds to this
 * managed type. Calls from C# to Java look up each Java member by a "name.signature" key and pass
 * arguments in stack-allocated JniArgumentValue arrays. Calls from Java to C# enter through the
 * static n_ methods, which find the managed wrapper and call the virtual C# member, so a C#
 * subclass can override behaviour. Byte arrays handed to methods or constructors cross the
 * boundary as copies, so after each call the Java contents are copied back into the caller's
 * managed array. The Buf property wraps the Java array instead of copying it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc.Ndr {

	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']"
	[global::Android.Runtime.Register ("jcifs/dcerpc/ndr/NdrBuffer", DoNotGenerateAcw=true)]
	public class NdrBuffer : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/field[@name='buf']"
		[Register ("buf")]
		public global::System.Collections.Generic.IList<byte> Buf {
			get {
				// Reads the Java field by a key made of the field name and its JNI type, here buf
				// of type byte[] ("[B"). The call returns a local reference that the next line
				// takes over.
				var __v = _members.InstanceFields.GetObjectValue ("buf.[B", this);
				// Wraps the Java array handle in a JavaArray<byte> list rather than copying it
				// into a managed byte[]. TransferLocalRef gives the wrapper the local reference
				// from the previous line, and the wrapper then releases it.
				return global::Android.Runtime.JavaArray<byte>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Turns the list into a temporary local Java array reference, stores it in the
				// field, and deletes the local reference in finally, even if SetValue throws.
				// Deleting a local JNI reference does not clear the field, which holds its own
				// reference on the Java side.
				var native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);	try { _members.InstanceFields.SetValue ("buf.[B", this, new JniObjectReference (native_value));	} finally {		global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);	}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/field[@name='deferred']"
		[Register ("deferred")]
		public global::Jcifs.Dcerpc.Ndr.NdrBuffer Deferred {
			get {
				// Same lookup as Buf, but for a field whose Java type is this class, so the key
				// carries the full class signature "Ljcifs/dcerpc/ndr/NdrBuffer;".
				global::Java.Interop.JniObjectReference __v = _members.InstanceFields.GetObjectValue ("deferred.Ljcifs/dcerpc/ndr/NdrBuffer;", this);
				// Maps the Java object to its managed NdrBuffer wrapper. TransferLocalRef hands
				// over the local reference, so it does not stay behind after the getter returns.
				return global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// The value's handle becomes a local reference only while the field is set. It is
				// released in finally whether or not SetValue succeeds.
				var native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);	try {		_members.InstanceFields.SetValue ("deferred.Ljcifs/dcerpc/ndr/NdrBuffer;", this, new JniObjectReference (native_value));	} finally {		global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);	}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/field[@name='start']"
		[Register ("start")]
		public int Start {
			get {
				// Primitive int field with the key "start.I". JNI copies the value itself, so
				// there is no reference to release, unlike Buf and Deferred.
				return _members.InstanceFields.GetInt32Value ("start.I", this);
			}
			set {
				// Writes the int straight into the Java field, so other code that reads start on
				// the Java side sees the new value at once.
				_members.InstanceFields.SetValue ("start.I", this, value);
			}
		}

		/// <summary>
		/// Single lookup table shared by every member of this class. It ties the Java class name to
		/// this managed type and resolves field and method IDs by their "name.signature" keys, so
		/// each key here must match the Java declaration exactly, or the lookup fails at the first
		/// call.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/dcerpc/ndr/NdrBuffer", typeof (NdrBuffer));

		internal static IntPtr class_ref {
			get {
				// Raw JNI handle of the Java class, read from the shared table and not from any
				// instance.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Gives the base Java.Lang.Object the shared table, so the base class's own lookups
			// resolve against this Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Java class handle and managed type that the base Java.Lang.Object uses as the
			// reference point for this class. Both come from _members, so they stay consistent
			// with the member keys.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Managed type tied to the table in the constructor of _members, that is, NdrBuffer.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. The transfer value says whether this wrapper
		/// takes ownership of the reference. The GetObject calls in this class use this path when
		/// they surface Java NdrBuffer objects to C#.
		/// </summary>
		protected NdrBuffer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/constructor[@name='NdrBuffer' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='int']]"
		[Register (".ctor", "([BI)V", "")]
		public unsafe NdrBuffer (byte[] buf, int start) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor is given IntPtr.Zero, so Handle is normally zero here. If it is
			// already set, the Java object already exists, and no second one is created.
			if (Handle != IntPtr.Zero)
			    return;
			
			// Copies buf into a new Java byte array. The Java constructor works on that copy, not
			// on the managed array itself.
			IntPtr native_buf = JNIEnv.NewArray (buf);

			try {
				// Arguments go in the order of the "([BI)V" signature: the array reference first,
				// then start as a Java int.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_buf);
				__args [1] = new JniArgumentValue (start);
				// Passing GetType() lets creation take a managed subclass into account, not only
				// NdrBuffer itself. The Java constructor runs with the two arguments prepared
				// above.
				var __r = _members.InstanceMethods.StartCreateInstance ("([BI)V", GetType (), __args);
				// Binds this wrapper to the new Java object and takes over its local reference, so
				// Handle is valid before FinishCreateInstance runs.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes creation against the handle just set. The signature must match the one
				// given to StartCreateInstance.
				_members.InstanceMethods.FinishCreateInstance ("([BI)V", this, __args);
			} finally {
						// Runs even when construction throws. With a null buf, both the copy-back
						// and the delete are skipped.
						if (buf != null) {
					// Copies the Java array back over buf, so bytes the Java constructor changed
					// become visible to the caller. For example, a 16-byte buf is overwritten in
					// full with the 16 Java bytes.
					JNIEnv.CopyArray (native_buf, buf);
							JNIEnv.DeleteLocalRef (native_buf);
						}
				// Keeps buf reachable until the copy-back has finished.
				GC.KeepAlive (buf);
				
			}
		}

		/// <summary>
		/// Cached delegate for calls from Java to getCapacity. It is built on first request and
		/// reused afterwards, and every other cb_ field in this class follows the same pattern.
		/// </summary>
		static Delegate cb_getCapacity;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the Register attribute on Capacity. The runtime asks it
		/// for the callback that backs the Java method when Java calls into a managed instance.
		/// </summary>
		static Delegate GetGetCapacityHandler ()
		{
			if (cb_getCapacity == null)
				cb_getCapacity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCapacity);
			return cb_getCapacity;
		}

		/// <summary>
		/// Entry point used when Java calls getCapacity. jnienv and native__this arrive from JNI.
		/// </summary>
		static int n_GetCapacity (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed wrapper for the calling Java object without taking ownership of
			// the reference, which still belongs to the JNI caller.
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Goes through the virtual property, so a C# override of Capacity is the code that
			// answers Java.
			return __this.Capacity;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only. The value is computed on the Java side by getCapacity, and no managed copy is
		/// kept.
		/// </summary>
		public unsafe virtual int Capacity {
			[Register ("getCapacity", "()I", "GetGetCapacityHandler")]
			get {
				const string __id = "getCapacity.()I";
				try {
					// Invokes getCapacity by its "name.signature" id. The null argument pointer
					// matches the empty parameter list "()".
					return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				} finally {
				}
			}
		}

		static Delegate cb_getIndex;
#pragma warning disable 0169
		static Delegate GetGetIndexHandler ()
		{
			if (cb_getIndex == null)
				cb_getIndex = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetIndex);
			return cb_getIndex;
		}

		static int n_GetIndex (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Answers Java's getIndex through the virtual managed Index getter.
			return __this.Index;
		}
#pragma warning restore 0169

		static Delegate cb_setIndex_I;
#pragma warning disable 0169
		static Delegate GetSetIndex_IHandler ()
		{
			if (cb_setIndex_I == null)
				cb_setIndex_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetIndex_I);
			return cb_setIndex_I;
		}

		static void n_SetIndex_I (IntPtr jnienv, IntPtr native__this, int index)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's setIndex call is routed to the virtual managed Index setter, where an
			// override can intercept it.
			__this.Index = index;
		}
#pragma warning restore 0169

		public unsafe virtual int Index {
			[Register ("getIndex", "()I", "GetGetIndexHandler")]
			get {
				const string __id = "getIndex.()I";
				try {
					// The index exists only in the Java object. Reading and writing go through
					// getIndex and setIndex, so there is no managed copy to keep in sync.
					return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				} finally {
				}
			}

			[Register ("setIndex", "(I)V", "GetSetIndex_IHandler")]
			set {
				const string __id = "setIndex.(I)V";
				try {
					// One-slot argument buffer on the stack, valid only for the duration of this
					// call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					// Sends the new index as a Java int. Any range checking is left to the Java
					// method.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_getLength;
#pragma warning disable 0169
		static Delegate GetGetLengthHandler ()
		{
			if (cb_getLength == null)
				cb_getLength = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLength);
			return cb_getLength;
		}

		static int n_GetLength (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Length;
		}
#pragma warning restore 0169

		static Delegate cb_setLength_I;
#pragma warning disable 0169
		static Delegate GetSetLength_IHandler ()
		{
			if (cb_setLength_I == null)
				cb_setLength_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetLength_I);
			return cb_setLength_I;
		}

		static void n_SetLength_I (IntPtr jnienv, IntPtr native__this, int length)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's setLength call is routed to the virtual managed Length setter.
			__this.Length = length;
		}
#pragma warning restore 0169

		public unsafe virtual int Length {
			[Register ("getLength", "()I", "GetGetLengthHandler")]
			get {
				const string __id = "getLength.()I";
				try {
					// Like Index, Length is read and written only through the Java getter and
					// setter, getLength and setLength.
					return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				} finally {
				}
			}

			[Register ("setLength", "(I)V", "GetSetLength_IHandler")]
			set {
				const string __id = "setLength.(I)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					// Sends the new length as a Java int, with the same one-slot argument pattern
					// as the Index setter.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_getTailSpace;
#pragma warning disable 0169
		static Delegate GetGetTailSpaceHandler ()
		{
			if (cb_getTailSpace == null)
				cb_getTailSpace = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetTailSpace);
			return cb_getTailSpace;
		}

		static int n_GetTailSpace (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Answers Java's getTailSpace through the virtual managed property.
			return __this.TailSpace;
		}
#pragma warning restore 0169

		public unsafe virtual int TailSpace {
			[Register ("getTailSpace", "()I", "GetGetTailSpaceHandler")]
			get {
				const string __id = "getTailSpace.()I";
				try {
					// TailSpace is read-only and comes from getTailSpace. No setter is bound.
					return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				} finally {
				}
			}
		}

		static Delegate cb_advance_I;
#pragma warning disable 0169
		static Delegate GetAdvance_IHandler ()
		{
			if (cb_advance_I == null)
				cb_advance_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Advance_I);
			return cb_advance_I;
		}

		static void n_Advance_I (IntPtr jnienv, IntPtr native__this, int n)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's advance call is routed to the virtual managed Advance.
			__this.Advance (n);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='advance' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("advance", "(I)V", "GetAdvance_IHandler")]
		public unsafe virtual void Advance (int n)
		{
			const string __id = "advance.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (n);
				// n is passed unchanged as a Java int. How far the position moves is decided by
				// the Java method.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_align_I;
#pragma warning disable 0169
		static Delegate GetAlign_IHandler ()
		{
			if (cb_align_I == null)
				cb_align_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_Align_I);
			return cb_align_I;
		}

		static int n_Align_I (IntPtr jnienv, IntPtr native__this, int boundary)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the int result of the managed Align override to Java.
			return __this.Align (boundary);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='align' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("align", "(I)I", "GetAlign_IHandler")]
		public unsafe virtual int Align (int boundary)
		{
			const string __id = "align.(I)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (boundary);
				// Returns the Java int result of align(int), keyed "(I)I".
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_align_IB;
#pragma warning disable 0169
		static Delegate GetAlign_IBHandler ()
		{
			if (cb_align_IB == null)
				cb_align_IB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, sbyte, int>) n_Align_IB);
			return cb_align_IB;
		}

		static int n_Align_IB (IntPtr jnienv, IntPtr native__this, int boundary, sbyte value)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Align (boundary, value);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='align' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='byte']]"
		[Register ("align", "(IB)I", "GetAlign_IBHandler")]
		public unsafe virtual int Align (int boundary, sbyte value)
		{
			// Overloads are told apart only by the signature in the key: "(IB)I" here and "(I)I"
			// for the one-argument Align.
			const string __id = "align.(IB)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (boundary);
				// value goes out as a Java byte. For example, (sbyte)-1 arrives in Java as byte
				// -1, bit pattern 0xFF.
				__args [1] = new JniArgumentValue (value);
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_dec_ndr_hyper;
#pragma warning disable 0169
		static Delegate GetDec_ndr_hyperHandler ()
		{
			if (cb_dec_ndr_hyper == null)
				cb_dec_ndr_hyper = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_Dec_ndr_hyper);
			return cb_dec_ndr_hyper;
		}

		static long n_Dec_ndr_hyper (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the 64-bit result of the managed override to Java.
			return __this.Dec_ndr_hyper ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='dec_ndr_hyper' and count(parameter)=0]"
		[Register ("dec_ndr_hyper", "()J", "GetDec_ndr_hyperHandler")]
		public unsafe virtual long Dec_ndr_hyper ()
		{
			const string __id = "dec_ndr_hyper.()J";
			try {
				// Uses the 64-bit invoke because the signature "()J" ends in J, a Java long.
				return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_dec_ndr_long;
#pragma warning disable 0169
		static Delegate GetDec_ndr_longHandler ()
		{
			if (cb_dec_ndr_long == null)
				cb_dec_ndr_long = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Dec_ndr_long);
			return cb_dec_ndr_long;
		}

		static int n_Dec_ndr_long (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Dec_ndr_long ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='dec_ndr_long' and count(parameter)=0]"
		[Register ("dec_ndr_long", "()I", "GetDec_ndr_longHandler")]
		public unsafe virtual int Dec_ndr_long ()
		{
			const string __id = "dec_ndr_long.()I";
			try {
				// Returns a Java int, per the "()I" signature.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_dec_ndr_short;
#pragma warning disable 0169
		static Delegate GetDec_ndr_shortHandler ()
		{
			if (cb_dec_ndr_short == null)
				cb_dec_ndr_short = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Dec_ndr_short);
			return cb_dec_ndr_short;
		}

		static int n_Dec_ndr_short (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed override returns int here, matching the Java signature "()I".
			return __this.Dec_ndr_short ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='dec_ndr_short' and count(parameter)=0]"
		[Register ("dec_ndr_short", "()I", "GetDec_ndr_shortHandler")]
		public unsafe virtual int Dec_ndr_short ()
		{
			const string __id = "dec_ndr_short.()I";
			try {
				// Also "()I": the Java int comes back unchanged.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_dec_ndr_small;
#pragma warning disable 0169
		static Delegate GetDec_ndr_smallHandler ()
		{
			if (cb_dec_ndr_small == null)
				cb_dec_ndr_small = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Dec_ndr_small);
			return cb_dec_ndr_small;
		}

		static int n_Dec_ndr_small (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Like Dec_ndr_short, answers Java with an int from the managed override.
			return __this.Dec_ndr_small ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='dec_ndr_small' and count(parameter)=0]"
		[Register ("dec_ndr_small", "()I", "GetDec_ndr_smallHandler")]
		public unsafe virtual int Dec_ndr_small ()
		{
			const string __id = "dec_ndr_small.()I";
			try {
				// Returns a Java int, per "()I", with no arguments passed.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_dec_ndr_string;
#pragma warning disable 0169
		static Delegate GetDec_ndr_stringHandler ()
		{
			if (cb_dec_ndr_string == null)
				cb_dec_ndr_string = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Dec_ndr_string);
			return cb_dec_ndr_string;
		}

		static IntPtr n_Dec_ndr_string (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Turns the managed result into a new Java string local reference, which is handed to
			// Java as the return value.
			return JNIEnv.NewString (__this.Dec_ndr_string ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='dec_ndr_string' and count(parameter)=0]"
		[Register ("dec_ndr_string", "()Ljava/lang/String;", "GetDec_ndr_stringHandler")]
		public unsafe virtual string Dec_ndr_string ()
		{
			const string __id = "dec_ndr_string.()Ljava/lang/String;";
			try {
				// Converts the returned Java String into a managed string and releases the local
				// reference. A null Java result comes back as null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_derive_I;
#pragma warning disable 0169
		static Delegate GetDerive_IHandler ()
		{
			if (cb_derive_I == null)
				cb_derive_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_Derive_I);
			return cb_derive_I;
		}

		static IntPtr n_Derive_I (IntPtr jnienv, IntPtr native__this, int idx)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Turns the managed NdrBuffer result into a local JNI reference for Java to receive.
			return JNIEnv.ToLocalJniHandle (__this.Derive (idx));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='derive' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("derive", "(I)Ljcifs/dcerpc/ndr/NdrBuffer;", "GetDerive_IHandler")]
		public unsafe virtual global::Jcifs.Dcerpc.Ndr.NdrBuffer Derive (int idx)
		{
			const string __id = "derive.(I)Ljcifs/dcerpc/ndr/NdrBuffer;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (idx);
				// idx goes out as a Java int. The returned Java NdrBuffer is mapped to a managed
				// wrapper, which takes ownership of the local reference.
				return global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_enc_ndr_hyper_J;
#pragma warning disable 0169
		static Delegate GetEnc_ndr_hyper_JHandler ()
		{
			if (cb_enc_ndr_hyper_J == null)
				cb_enc_ndr_hyper_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_Enc_ndr_hyper_J);
			return cb_enc_ndr_hyper_J;
		}

		static void n_Enc_ndr_hyper_J (IntPtr jnienv, IntPtr native__this, long h)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Enc_ndr_hyper (h);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='enc_ndr_hyper' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("enc_ndr_hyper", "(J)V", "GetEnc_ndr_hyper_JHandler")]
		public unsafe virtual void Enc_ndr_hyper (long h)
		{
			const string __id = "enc_ndr_hyper.(J)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// h goes out as a 64-bit Java long, matching "(J)V".
				__args [0] = new JniArgumentValue (h);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_enc_ndr_long_I;
#pragma warning disable 0169
		static Delegate GetEnc_ndr_long_IHandler ()
		{
			if (cb_enc_ndr_long_I == null)
				cb_enc_ndr_long_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Enc_ndr_long_I);
			return cb_enc_ndr_long_I;
		}

		static void n_Enc_ndr_long_I (IntPtr jnienv, IntPtr native__this, int l)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Enc_ndr_long (l);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='enc_ndr_long' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("enc_ndr_long", "(I)V", "GetEnc_ndr_long_IHandler")]
		public unsafe virtual void Enc_ndr_long (int l)
		{
			const string __id = "enc_ndr_long.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// l goes out as a Java int, per "(I)V".
				__args [0] = new JniArgumentValue (l);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_enc_ndr_referent_Ljava_lang_Object_I;
#pragma warning disable 0169
		static Delegate GetEnc_ndr_referent_Ljava_lang_Object_IHandler ()
		{
			if (cb_enc_ndr_referent_Ljava_lang_Object_I == null)
				cb_enc_ndr_referent_Ljava_lang_Object_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_Enc_ndr_referent_Ljava_lang_Object_I);
			return cb_enc_ndr_referent_Ljava_lang_Object_I;
		}

		static void n_Enc_ndr_referent_Ljava_lang_Object_I (IntPtr jnienv, IntPtr native__this, IntPtr native_obj, int type)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// obj is resolved as a plain Java.Lang.Object wrapper without taking ownership, so the
			// caller's reference stays valid.
			global::Java.Lang.Object obj = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_obj, JniHandleOwnership.DoNotTransfer);
			__this.Enc_ndr_referent (obj, type);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='enc_ndr_referent' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='int']]"
		[Register ("enc_ndr_referent", "(Ljava/lang/Object;I)V", "GetEnc_ndr_referent_Ljava_lang_Object_IHandler")]
		public unsafe virtual void Enc_ndr_referent (global::Java.Lang.Object obj, int type)
		{
			const string __id = "enc_ndr_referent.(Ljava/lang/Object;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null obj is sent as a null Java reference (IntPtr.Zero). Otherwise its
				// existing handle is passed as is, without creating a new reference.
				__args [0] = new JniArgumentValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
				__args [1] = new JniArgumentValue (type);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps obj reachable until the Java call returns, so a collection during the call
				// does not release the handle being passed.
				GC.KeepAlive (obj);
			}
		}

		static Delegate cb_enc_ndr_short_I;
#pragma warning disable 0169
		static Delegate GetEnc_ndr_short_IHandler ()
		{
			if (cb_enc_ndr_short_I == null)
				cb_enc_ndr_short_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Enc_ndr_short_I);
			return cb_enc_ndr_short_I;
		}

		static void n_Enc_ndr_short_I (IntPtr jnienv, IntPtr native__this, int s)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Enc_ndr_short (s);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='enc_ndr_short' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("enc_ndr_short", "(I)V", "GetEnc_ndr_short_IHandler")]
		public unsafe virtual void Enc_ndr_short (int s)
		{
			const string __id = "enc_ndr_short.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (s);
				// s goes out as a Java int, per "(I)V".
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_enc_ndr_small_I;
#pragma warning disable 0169
		static Delegate GetEnc_ndr_small_IHandler ()
		{
			if (cb_enc_ndr_small_I == null)
				cb_enc_ndr_small_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Enc_ndr_small_I);
			return cb_enc_ndr_small_I;
		}

		static void n_Enc_ndr_small_I (IntPtr jnienv, IntPtr native__this, int s)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Enc_ndr_small (s);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='enc_ndr_small' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("enc_ndr_small", "(I)V", "GetEnc_ndr_small_IHandler")]
		public unsafe virtual void Enc_ndr_small (int s)
		{
			const string __id = "enc_ndr_small.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (s);
				// Same int argument pattern as Enc_ndr_short, under the separate key
				// "enc_ndr_small.(I)V".
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_enc_ndr_string_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetEnc_ndr_string_Ljava_lang_String_Handler ()
		{
			if (cb_enc_ndr_string_Ljava_lang_String_ == null)
				cb_enc_ndr_string_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Enc_ndr_string_Ljava_lang_String_);
			return cb_enc_ndr_string_Ljava_lang_String_;
		}

		static void n_Enc_ndr_string_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_s)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed string without taking ownership of native_s,
			// which belongs to the caller.
			string s = JNIEnv.GetString (native_s, JniHandleOwnership.DoNotTransfer);
			__this.Enc_ndr_string (s);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='enc_ndr_string' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("enc_ndr_string", "(Ljava/lang/String;)V", "GetEnc_ndr_string_Ljava_lang_String_Handler")]
		public unsafe virtual void Enc_ndr_string (string s)
		{
			// The Java string local reference is created before the try block, so it already
			// exists when finally deletes it.
			IntPtr native_s = JNIEnv.NewString (s);
			const string __id = "enc_ndr_string.(Ljava/lang/String;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_s);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Released even if the call throws. Java keeps anything it needs through its own
				// references, not this local one.
				JNIEnv.DeleteLocalRef (native_s);
			}
		}

		static Delegate cb_getBuffer;
#pragma warning disable 0169
		static Delegate GetGetBufferHandler ()
		{
			if (cb_getBuffer == null)
				cb_getBuffer = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBuffer);
			return cb_getBuffer;
		}

		static IntPtr n_GetBuffer (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewArray copies the managed result into a fresh Java array, which is returned to
			// Java.
			return JNIEnv.NewArray (__this.GetBuffer ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='getBuffer' and count(parameter)=0]"
		[Register ("getBuffer", "()[B", "GetGetBufferHandler")]
		public unsafe virtual byte[] GetBuffer ()
		{
			const string __id = "getBuffer.()[B";
			try {
				// GetArray copies the Java array into a new managed byte[]. Changes to the
				// returned array are therefore not seen by the Java object, unlike writes made
				// through the Buf list.
				return (byte[]) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		static Delegate cb_readOctetArray_arrayBII;
#pragma warning disable 0169
		static Delegate GetReadOctetArray_arrayBIIHandler ()
		{
			if (cb_readOctetArray_arrayBII == null)
				cb_readOctetArray_arrayBII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int>) n_ReadOctetArray_arrayBII);
			return cb_readOctetArray_arrayBII;
		}

		static void n_ReadOctetArray_arrayBII (IntPtr jnienv, IntPtr native__this, IntPtr native_b, int i, int l)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java array into managed b, so the override works on managed memory.
			byte[] b = (byte[]) JNIEnv.GetArray (native_b, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.ReadOctetArray (b, i, l);
			// Copies b back into the Java array afterwards, so changes the managed override made
			// reach the Java caller. With a null array, the copy is skipped.
			if (b != null)
				JNIEnv.CopyArray (b, native_b);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='readOctetArray' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("readOctetArray", "([BII)V", "GetReadOctetArray_arrayBIIHandler")]
		public unsafe virtual void ReadOctetArray (byte[] b, int i, int l)
		{
			// Copy-in step: managed b goes into a new Java array before the call.
			IntPtr native_b = JNIEnv.NewArray (b);
			const string __id = "readOctetArray.([BII)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_b);
				__args [1] = new JniArgumentValue (i);
				// i and l follow the array as two Java ints, in the order of the "([BII)V"
				// signature.
				__args [2] = new JniArgumentValue (l);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			if (b != null) {
				// Copy-out step: the whole Java array is copied back into b. For example, with b
				// of length 16, i = 4 and l = 8, all 16 bytes are rewritten, not only positions 4
				// to 11.
				JNIEnv.CopyArray (native_b, b);
					JNIEnv.DeleteLocalRef (native_b);
				}
				// Keeps b reachable until the copy-back has finished.
				GC.KeepAlive (b);
			}
		}

		static Delegate cb_reset;
#pragma warning disable 0169
		static Delegate GetResetHandler ()
		{
			if (cb_reset == null)
				cb_reset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Reset);
			return cb_reset;
		}

		static void n_Reset (IntPtr jnienv, IntPtr native__this)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's reset call is routed to the virtual managed Reset.
			__this.Reset ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler")]
		public unsafe virtual void Reset ()
		{
			const string __id = "reset.()V";
			try {
				// No arguments. What reset changes is decided by the Java object.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_writeOctetArray_arrayBII;
#pragma warning disable 0169
		static Delegate GetWriteOctetArray_arrayBIIHandler ()
		{
			if (cb_writeOctetArray_arrayBII == null)
				cb_writeOctetArray_arrayBII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int>) n_WriteOctetArray_arrayBII);
			return cb_writeOctetArray_arrayBII;
		}

		static void n_WriteOctetArray_arrayBII (IntPtr jnienv, IntPtr native__this, IntPtr native_b, int i, int l)
		{
			global::Jcifs.Dcerpc.Ndr.NdrBuffer __this = global::Java.Lang.Object.GetObject<global::Jcifs.Dcerpc.Ndr.NdrBuffer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] b = (byte[]) JNIEnv.GetArray (native_b, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.WriteOctetArray (b, i, l);
			// Copies the managed array back into Java after the override, as in the read path.
			if (b != null)
				JNIEnv.CopyArray (b, native_b);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.dcerpc.ndr']/class[@name='NdrBuffer']/method[@name='writeOctetArray' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("writeOctetArray", "([BII)V", "GetWriteOctetArray_arrayBIIHandler")]
		public unsafe virtual void WriteOctetArray (byte[] b, int i, int l)
		{
			// Same copy-in, copy-out sequence as ReadOctetArray. After the call, b holds the Java
			// array's contents, including any changes Java made.
			IntPtr native_b = JNIEnv.NewArray (b);
			const string __id = "writeOctetArray.([BII)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_b);
				__args [1] = new JniArgumentValue (i);
				__args [2] = new JniArgumentValue (l);
				// Arguments are the array copy, then i and l as Java ints, in the order of
				// "([BII)V".
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			if (b != null) {
				JNIEnv.CopyArray (native_b, b);
					JNIEnv.DeleteLocalRef (native_b);
				}
				// Keeps b reachable until the copy-back and the release of the local reference
				// have finished.
				GC.KeepAlive (b);
			}
		}

	}
}
