/*
 * Exposes two fields of the serializable Java class jcifs.smb.NtlmChallenge as properties: the
 * challenge bytes and the dc address. Each getter reads the Java field by name and type signature
 * and wraps the returned reference. Each setter turns the value into a temporary local reference,
 * stores it in the field, and deletes that reference. There is no public constructor, so instances
 * come only from wrapping existing Java objects.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb
{
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmChallenge']"
	[global::Android.Runtime.Register ("jcifs/smb/NtlmChallenge", DoNotGenerateAcw=true)]
	public sealed class NtlmChallenge : global::Java.Lang.Object, global::Java.IO.ISerializable
	{
		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmChallenge']/field[@name='challenge']"
		[global::Android.Runtime.Register ("challenge")]
		public global::System.Collections.Generic.IList<byte> Challenge {
			get {
				// Reads the byte[] field, and TransferLocalRef passes ownership of that read's
				// local reference to the returned list.
				return global::Android.Runtime.JavaArray<byte>.FromJniHandle (_members.InstanceFields.GetObjectValue ("challenge.[B", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Builds a Java byte array from value. The field keeps its own reference once
				// SetValue stores it, so the temporary local one is freed in finally.
				IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("challenge.[B", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.smb']/class[@name='NtlmChallenge']/field[@name='dc']"
		[global::Android.Runtime.Register ("dc")]
		public global::Jcifs.UniAddress Dc {
			get {
				// The Java object in the dc field is wrapped as a UniAddress that owns the
				// returned local reference.
				return global::Java.Lang.Object.GetObject<global::Jcifs.UniAddress> (_members.InstanceFields.GetObjectValue ("dc.Ljcifs/UniAddress;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Same pattern as Challenge: a temporary local handle is stored, then deleted
				// whether or not SetValue throws.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("dc.Ljcifs/UniAddress;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		internal static new IntPtr class_ref {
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
		/// Only code in this assembly can wrap a Java NtlmChallenge, using the handle and ownership
		/// it is given.
		/// </summary>
		internal NtlmChallenge (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/smb/NtlmChallenge", typeof (NtlmChallenge));
	}
}
