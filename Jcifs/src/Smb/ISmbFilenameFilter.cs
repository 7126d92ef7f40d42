using Android.Runtime;
using Java.Interop;

namespace Jcifs.Smb
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbFilenameFilter']"
	[Register ("jcifs/smb/SmbFilenameFilter", "", "Jcifs.Smb.ISmbFilenameFilterInvoker")]
	public partial interface ISmbFilenameFilter : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='jcifs.smb']/interface[@name='SmbFilenameFilter']/method[@name='accept' and count(parameter)=2 and parameter[1][@type='jcifs.smb.SmbFile'] and parameter[2][@type='java.lang.String']]"
		[Register ("accept", "(Ljcifs/smb/SmbFile;Ljava/lang/String;)Z", "GetAccept_Ljcifs_smb_SmbFile_Ljava_lang_String_Handler:Jcifs.Smb.ISmbFilenameFilterInvoker")]
		bool Accept (global::Jcifs.Smb.SmbFile? dir, string? name);
	}
}
