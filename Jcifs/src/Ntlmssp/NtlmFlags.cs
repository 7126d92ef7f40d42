using Android.Runtime;

namespace Jcifs.Ntlmssp
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.ntlmssp']/interface[@name='NtlmFlags']"
	[Register ("jcifs/ntlmssp/NtlmFlags", DoNotGenerateAcw=true)]
	public abstract class NtlmFlags : global::Java.Lang.Object {
		/// <summary>
		/// Internal constructor, so only this assembly can derive from the abstract type; it holds
		/// the interface's constants.
		/// </summary>
		internal NtlmFlags () {}
	}
}
