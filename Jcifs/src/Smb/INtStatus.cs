using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.smb']/interface[@name='NtStatus']"
	[Register ("jcifs/smb/NtStatus", "", "Jcifs.Smb.INtStatusInvoker")]
	public partial interface INtStatus : IJavaObject, IJavaPeerable {
	}
}
