using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.dcerpc']/interface[@name='DcerpcError']"
	[Register ("jcifs/dcerpc/DcerpcError", "", "Jcifs.Dcerpc.IDcerpcErrorInvoker")]
	public partial interface IDcerpcError : IJavaObject, IJavaPeerable {
	}
}
