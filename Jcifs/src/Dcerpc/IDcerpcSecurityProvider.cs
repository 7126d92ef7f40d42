using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.dcerpc']/interface[@name='DcerpcSecurityProvider']"
	[Register ("jcifs/dcerpc/DcerpcSecurityProvider", "", "Jcifs.Dcerpc.IDcerpcSecurityProviderInvoker")]
	public partial interface IDcerpcSecurityProvider : IJavaObject, IJavaPeerable {
	}
}
