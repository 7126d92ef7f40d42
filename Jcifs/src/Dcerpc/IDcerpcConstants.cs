using Android.Runtime;
using Java.Interop;

namespace Jcifs.Dcerpc
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.dcerpc']/interface[@name='DcerpcConstants']"
	[Register ("jcifs/dcerpc/DcerpcConstants", "", "Jcifs.Dcerpc.IDcerpcConstantsInvoker")]
	public partial interface IDcerpcConstants : IJavaObject, IJavaPeerable {
	}
}
