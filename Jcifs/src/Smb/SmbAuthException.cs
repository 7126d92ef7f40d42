/*
 * Wraps the Java exception class jcifs/smb/SmbAuthException for managed code and holds only the
 * JNI plumbing that ties the wrapper to its Java class. Its only constructor takes an existing JNI
 * reference.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Jcifs.Smb
{
    /// <summary>
    /// Links this type to its Java class name; no Java callable wrapper is produced for it.
    /// </summary>
    [global::Android.Runtime.Register("jcifs/smb/SmbAuthException", DoNotGenerateAcw = true)]
    public class SmbAuthException : global::Jcifs.Smb.SmbException
    {

        /// <summary>
        /// Member table keyed on this exception's own Java class, separate from the base class's
        /// table.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("jcifs/smb/SmbAuthException", typeof(SmbAuthException));

        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Called by the runtime when a Java SmbAuthException reaches managed code and needs a
        /// wrapper; transfer decides who owns the reference.
        /// </summary>
        protected SmbAuthException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
