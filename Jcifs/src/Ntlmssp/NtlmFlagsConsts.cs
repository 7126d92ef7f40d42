/*
 * Obsolete, uninstantiable alias of NtlmFlags bound to the same Java type; any reference to it
 * fails compilation.
 */
using System;
using Android.Runtime;

namespace Jcifs.Ntlmssp {
	[Obsolete ("Use the 'NtlmFlags' type. This type will be removed in a future release.", true)]
	[Register ("jcifs/ntlmssp/NtlmFlags", DoNotGenerateAcw=true)]
	public abstract class NtlmFlagsConsts : global::Jcifs.Ntlmssp.NtlmFlags {
		private NtlmFlagsConsts ()
		{
		}
	}
}
