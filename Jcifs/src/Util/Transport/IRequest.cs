using Android.Runtime;
using Java.Interop;

namespace Jcifs.Util.Transport
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.util.transport']/interface[@name='Request']"
	[Register ("jcifs/util/transport/Request", "", "Jcifs.Util.Transport.IRequestInvoker")]
	public partial interface IRequest : IJavaObject, IJavaPeerable {
	}
}
