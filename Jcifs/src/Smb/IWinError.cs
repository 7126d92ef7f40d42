using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.smb']/interface[@name='WinError']"
	[Register ("jcifs/smb/WinError", "", "Jcifs.Smb.IWinErrorInvoker")]
	public partial interface IWinError : IJavaObject, IJavaPeerable {
	}
}
