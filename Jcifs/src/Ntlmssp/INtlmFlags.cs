using Android.Runtime;
using Java.Interop;

namespace Jcifs.Ntlmssp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.ntlmssp']/interface[@name='NtlmFlags']"
	[Register ("jcifs/ntlmssp/NtlmFlags", "", "Jcifs.Ntlmssp.INtlmFlagsInvoker")]
	public partial interface INtlmFlags : IJavaObject, IJavaPeerable {
	}
}
