/*
 * Describes one file to share: its path and content type.
 */
namespace Pohoda.Core.Services.FileSharing
{
	public class FileDetailInfo
	{
		public string FilePath { get; set; }
		
		public string FileContentType { get; set; }
	}
}
