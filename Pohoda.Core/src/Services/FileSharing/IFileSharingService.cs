/*
 * Defines three ways to share a file, view, export and email, and a service with one method for
 * each plus a general ShareFile, all taking a FileShareInfo.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services.FileSharing
{
    public enum FileShareTypeEnum
    {
        View,
        Export,
        SendByEmail
    }

    public interface IFileSharingService
    {
        Task ShareFile(FileShareInfo info);

        Task ViewFile(FileShareInfo info);

        Task ExportFile(FileShareInfo info);

        Task SendFileByEmail(FileShareInfo info);
    }
}
