using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbFileFilter']"
	[Register ("jcifs/smb/SmbFileFilter", "", "Jcifs.Smb.ISmbFileFilterInvoker")]
	public partial interface ISmbFileFilter : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbFileFilter']/method[@name='accept' and count(parameter)=1 and parameter[1][@type='jcifs.smb.SmbFile']]"
		[Register ("accept", "(Ljcifs/smb/SmbFile;)Z", "GetAccept_Ljcifs_smb_SmbFile_Handler:Jcifs.Smb.ISmbFileFilterInvoker")]
		bool Accept (global::Jcifs.Smb.SmbFile? file);
	}
}
