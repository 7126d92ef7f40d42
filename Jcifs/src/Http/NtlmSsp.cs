/*
 * Binds the Java class jcifs/http/NtlmSsp and lets C# create it with a no-argument constructor.
 * The class implements INtlmFlags. Its nested InterfaceConsts class repeats that interface's
 * fields as C# constants, each registered under its Java field name. Each constant is a distinct
 * single bit of a 32-bit int, so flags are combined with | and tested with &. The static _members
 * table supplies the Java class handle and the constructor lookup.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Jcifs.Http {
	// Metadata.xml XPath class reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']"
	[global::Android.Runtime.Register ("jcifs/http/NtlmSsp", DoNotGenerateAcw=true)]
	public class NtlmSsp : global::Java.Lang.Object, global::Jcifs.Ntlmssp.INtlmFlags {
		/// <summary>
		/// Reads the class handle through _members, so it uses the same cache as the constructor
		/// and the threshold properties. The new modifier hides the inherited member of the same
		/// name.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Takes an existing Java reference rather than creating an object. With TransferLocalRef
		/// the peer takes over that reference; with DoNotTransfer the caller's reference is left as
		/// it was.
		/// </summary>
		protected NtlmSsp (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Created once when the type is initialized. The string must name the same Java class as
		/// the Register attribute, or lookups resolve against a different class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jcifs/http/NtlmSsp", typeof (NtlmSsp));
		/// <summary>
		/// Returns the shared table, which the runtime uses for calls made on behalf of this type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members;  }
		}

		/// <summary>
		/// Marks NtlmSsp as the declaring class. The runtime compares an object's real type with
		/// ThresholdType to decide whether a Java call dispatches virtually.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle;  }
		}

		/// <summary>
		/// The managed counterpart of ThresholdClass. Both come from _members, so they stay in
		/// step.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType;  }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/constructor[@name='NtlmSsp' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe NtlmSsp ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When a handle is already bound, this constructor adds no second Java object.
			if (Handle != IntPtr.Zero)
				return;

			// Creates the Java object for the actual runtime type, so a managed subclass is backed
			// by its own Java class.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is attached before FinishCreateInstance runs the Java constructor, so any
			// callback into managed code during that constructor finds this peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction by invoking the no-argument Java constructor on the allocated
			// object.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Each constant is one bit. NtlmsspNegotiateUnicode (1) is bit 0, NtlmsspNegotiateNtlm
		/// (512) is bit 9 and NtlmsspNegotiate128 (0x20000000) is bit 29. So Unicode |
		/// RequestTarget | Ntlm gives 1 + 4 + 512 = 517, and (517 &amp; 512) != 0 tests for Ntlm.
		/// NtlmsspNegotiate56 is bit 31 and needs unchecked, because 0x80000000 exceeds
		/// int.MaxValue; as an int it equals int.MinValue, so test it with &amp; and not with &gt;
		/// 0. These are const values, copied into calling assemblies at compile time, so changing
		/// one means recompiling the callers.
		/// </summary>
		public static class InterfaceConsts {
			// The following are fields from: jcifs.ntlmssp.NtlmFlags
			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_128']"
			[Register ("NTLMSSP_NEGOTIATE_128")]
			public const int NtlmsspNegotiate128 = (int) 536870912;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_56']"
			[Register ("NTLMSSP_NEGOTIATE_56")]
			public const int NtlmsspNegotiate56 = unchecked ((int) 0x80000000);

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_ALWAYS_SIGN']"
			[Register ("NTLMSSP_NEGOTIATE_ALWAYS_SIGN")]
			public const int NtlmsspNegotiateAlwaysSign = (int) 32768;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_DATAGRAM_STYLE']"
			[Register ("NTLMSSP_NEGOTIATE_DATAGRAM_STYLE")]
			public const int NtlmsspNegotiateDatagramStyle = (int) 64;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_KEY_EXCH']"
			[Register ("NTLMSSP_NEGOTIATE_KEY_EXCH")]
			public const int NtlmsspNegotiateKeyExch = (int) 1073741824;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_LM_KEY']"
			[Register ("NTLMSSP_NEGOTIATE_LM_KEY")]
			public const int NtlmsspNegotiateLmKey = (int) 128;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_LOCAL_CALL']"
			[Register ("NTLMSSP_NEGOTIATE_LOCAL_CALL")]
			public const int NtlmsspNegotiateLocalCall = (int) 16384;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_NETWARE']"
			[Register ("NTLMSSP_NEGOTIATE_NETWARE")]
			public const int NtlmsspNegotiateNetware = (int) 256;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_NTLM']"
			[Register ("NTLMSSP_NEGOTIATE_NTLM")]
			public const int NtlmsspNegotiateNtlm = (int) 512;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_NTLM2']"
			[Register ("NTLMSSP_NEGOTIATE_NTLM2")]
			public const int NtlmsspNegotiateNtlm2 = (int) 524288;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_OEM']"
			[Register ("NTLMSSP_NEGOTIATE_OEM")]
			public const int NtlmsspNegotiateOem = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_OEM_DOMAIN_SUPPLIED']"
			[Register ("NTLMSSP_NEGOTIATE_OEM_DOMAIN_SUPPLIED")]
			public const int NtlmsspNegotiateOemDomainSupplied = (int) 4096;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_OEM_WORKSTATION_SUPPLIED']"
			[Register ("NTLMSSP_NEGOTIATE_OEM_WORKSTATION_SUPPLIED")]
			public const int NtlmsspNegotiateOemWorkstationSupplied = (int) 8192;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_SEAL']"
			[Register ("NTLMSSP_NEGOTIATE_SEAL")]
			public const int NtlmsspNegotiateSeal = (int) 32;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_SIGN']"
			[Register ("NTLMSSP_NEGOTIATE_SIGN")]
			public const int NtlmsspNegotiateSign = (int) 16;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_TARGET_INFO']"
			[Register ("NTLMSSP_NEGOTIATE_TARGET_INFO")]
			public const int NtlmsspNegotiateTargetInfo = (int) 8388608;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_NEGOTIATE_UNICODE']"
			[Register ("NTLMSSP_NEGOTIATE_UNICODE")]
			public const int NtlmsspNegotiateUnicode = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_REQUEST_ACCEPT_RESPONSE']"
			[Register ("NTLMSSP_REQUEST_ACCEPT_RESPONSE")]
			public const int NtlmsspRequestAcceptResponse = (int) 2097152;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_REQUEST_INIT_RESPONSE']"
			[Register ("NTLMSSP_REQUEST_INIT_RESPONSE")]
			public const int NtlmsspRequestInitResponse = (int) 1048576;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_REQUEST_NON_NT_SESSION_KEY']"
			[Register ("NTLMSSP_REQUEST_NON_NT_SESSION_KEY")]
			public const int NtlmsspRequestNonNtSessionKey = (int) 4194304;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_REQUEST_TARGET']"
			[Register ("NTLMSSP_REQUEST_TARGET")]
			public const int NtlmsspRequestTarget = (int) 4;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_TARGET_TYPE_DOMAIN']"
			[Register ("NTLMSSP_TARGET_TYPE_DOMAIN")]
			public const int NtlmsspTargetTypeDomain = (int) 65536;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_TARGET_TYPE_SERVER']"
			[Register ("NTLMSSP_TARGET_TYPE_SERVER")]
			public const int NtlmsspTargetTypeServer = (int) 131072;

			// Metadata.xml XPath field reference: path="/api/package[@name='jcifs.http']/class[@name='NtlmSsp']/implements[@name='jcifs.ntlmssp.NtlmFlags']/field[@name='NTLMSSP_TARGET_TYPE_SHARE']"
			[Register ("NTLMSSP_TARGET_TYPE_SHARE")]
			public const int NtlmsspTargetTypeShare = (int) 262144;

		}
	}
}
