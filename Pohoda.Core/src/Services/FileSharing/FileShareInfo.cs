/*
 * Bundles everything a share request needs: the kind of share, the files, a title and the email
 * recipients and text.
 */
using System.Collections.Generic;

namespace Pohoda.Core.Services.FileSharing
{
	public class FileShareInfo
	{
		public FileShareTypeEnum FileShareType { get; set; }

		public List<FileDetailInfo> FileDetailInfoList { get; set; }
		
		public string FileTitle { get; set; }
		
		public List<string> RecipientEmailList { get; set; }

		public string CopyRecipientEmail { get; set; }

		public string HiddenCopyRecipientEmail { get; set; }

		public string EmailSubject { get; set; }
		
		public string EmailText { get; set; }
	}
}
