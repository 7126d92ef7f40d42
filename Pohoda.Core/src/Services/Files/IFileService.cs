/*
 * Groups the app's file system helpers. It returns internal, share, temp, support-data,
 * document-share and Ekasa log directory paths, and it converts a file to a Base64 string, copies,
 * saves and deletes files, zips a directory into one file, and empties or creates directories. The
 * overwrite flag of CopyFile defaults to true.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Files
{
    public interface IFileService
    {
        string GetInternalStoragePath();

        string GetShareDirPath();

        string GetTempDirPath();

        string GetSupportDataShareDirPath();

        string GetSupportDataTempDirPath();

        string GetDocumentShareDirPath();

        string GetEkasaCommandsLogDirPath();

        string ConvertFileToBase64String(string path);

        void CopyFile(string sourcePath, string targetPath, bool overwrite = true);

        Task SaveFile(string filePath, byte[] dataInBytes);

        void DeleteFromPath(string path);

        void DeleteDir(string path);

        Task ZipFiles(string inputDir, string outputFile);

        void EnsureDirectoryEmpty(string dir);

        void CreateDirectory(string directoryPath);
    }
}
