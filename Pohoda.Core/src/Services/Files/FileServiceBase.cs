/*
 * Base for file operations, with directory paths derived from one overridable storage root. For
 * example, the support-data share path is root/share/support-data, and the support-data temp path
 * is root/temp/support-data. The delete helpers do nothing when the target is missing. SaveFile
 * logs a failure and then rethrows it.
 */
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Files
{
	public abstract class FileServiceBase : IFileService
	{
		#region Constants

		private const string ShareDirName = "share";
		private const string TempDirName = "temp";
		private const string SupportDataShareDirName = "support-data";
		private const string DocumentShareDirName = "documents";
		private const string EkasaCommandsLogDirName = "EkasaCommandsLog";

		#endregion

		#region Public Members

		/// <summary>
		/// Virtual so platforms can choose another root, and every other path in this class follows
		/// it.
		/// </summary>
		public virtual string GetInternalStoragePath() => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

		public string GetShareDirPath() => Path.Combine(GetInternalStoragePath(), ShareDirName);

		public string GetEkasaCommandsLogDirPath() => Path.Combine(GetInternalStoragePath(), EkasaCommandsLogDirName);

		public string GetTempDirPath() => Path.Combine(GetInternalStoragePath(), TempDirName);

		public string GetSupportDataShareDirPath() => Path.Combine(GetShareDirPath(), SupportDataShareDirName);

		public string GetSupportDataTempDirPath() => Path.Combine(GetTempDirPath(), SupportDataShareDirName);

		public string GetDocumentShareDirPath() => Path.Combine(GetShareDirPath(), DocumentShareDirName);

		public string ConvertFileToBase64String(string path)
		{
			// A missing file raises FileNotFoundException carrying the path, before any read is
			// attempted.
			if (!File.Exists(path))
			{
				throw new FileNotFoundException(path);
			}

			return Convert.ToBase64String(File.ReadAllBytes(path));
		}

		public void CopyFile(string sourcePath, string targetPath, bool overwrite) => File.Copy(sourcePath, targetPath, overwrite);

		public void DeleteFromPath(string path)
		{
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}

		public void DeleteDir(string path)
		{
			if (Directory.Exists(path))
			{
				// Deletes recursively, including all contents.
				Directory.Delete(path, true);
			}
		}

		/// <summary>
		/// Empties a directory by deleting it with its contents and then recreating it, so it
		/// exists afterwards even if it was missing before.
		/// </summary>
		public void EnsureDirectoryEmpty(string dir)
		{
			DeleteDir(dir);
			Directory.CreateDirectory(dir);
		}

		/// <summary>
		/// Task.Run moves the synchronous zip work off the calling thread. CreateFromDirectory
		/// throws if the output file already exists.
		/// </summary>
		public async Task ZipFiles(string inputDir, string outputFile) => await Task.Run(() => ZipFile.CreateFromDirectory(inputDir, outputFile));

		public async Task SaveFile(string filePath, byte[] dataInBytes)
		{
			try
			{
				await File.WriteAllBytesAsync(filePath, dataInBytes);
			}
			catch (Exception exception)
			{
				LogProvider.ErrorLog.LogError(LoggedError.Create(exception, $"{nameof(FileServiceBase)}.{nameof(SaveFile)}()"));
				// A bare throw rethrows after logging and keeps the original stack trace.
				throw;
			}
		}

		public void CreateDirectory(string path) => Directory.CreateDirectory(path);

		#endregion
	}
}
