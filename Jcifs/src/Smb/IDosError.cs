using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.smb']/interface[@name='DosError']"
	[Register ("jcifs/smb/DosError", "", "Jcifs.Smb.IDosErrorInvoker")]
	public partial interface IDosError : IJavaObject, IJavaPeerable {
	}
}
