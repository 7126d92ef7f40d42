/*
 * Writes the eKasa command list from a response to a timestamped UTF-8 text file in a
 * Data/year/month folder tree, then prunes older year and month folders so only recent months
 * remain. LogEkasaCommandList formats the text and packs it, with the Data root and one timestamp,
 * into an EkasaCommandsLoggerInfo. It then passes that object first to the save step and then to
 * the pruning step. CopyDirectories copies a log tree into a Data subfolder of another location.
 * The public methods and the save and prune steps each catch their own exceptions and report them
 * through ErrorLog, so a failed save does not stop pruning and callers never see an exception.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using MvvmCross;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Files;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.eKasa.Responses;

namespace Pohoda.Core.Ekasa
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class EkasaCommandsLogger
    {
        private const string NameOfDataDirectory = "Data";
        private const string TextFileSuffix = "txt";
        private const int MaxMonthCount = 3;
        private IFileService fileService;
        private IDateTimeService dateTimeService;

        /// <summary>
        /// Both services are resolved from the MvvmCross IoC container on first access and cached
        /// in the backing fields.
        /// </summary>
        public IFileService FileService => fileService ??= Mvx.IoCProvider.Resolve<IFileService>();
        public IDateTimeService DateTimeService => dateTimeService ??= Mvx.IoCProvider.Resolve<IDateTimeService>();

        public async Task LogEkasaCommandList(EkasaResponse ekasaResponse, string actionName)
        {
            try
            {
                // A null or empty command list writes nothing and prunes nothing.
                if (ekasaResponse.CommandList.IsNullOrEmpty()) return;

                var actualDateTime = DateTimeService.Now;
                var newLine = System.Environment.NewLine;
                // The text is the action name, a line with the date and long time, an empty line,
                // then one command per line. The date and time use the current culture, unlike the
                // invariant file name.
                var dataForLog = $"{actionName}{newLine}{actualDateTime.ToShortDateString()} {actualDateTime.ToLongTimeString()}{newLine}{newLine}{ekasaResponse.CommandList.JoinStringsWith(newLine)}";
                var ekasaCommandsLoggerInfo = new EkasaCommandsLoggerInfo
                {
                    DataForLog = dataForLog,
                    DataDirPath = Path.Combine(FileService.GetEkasaCommandsLogDirPath(), NameOfDataDirectory),
                    ActualDateTime = actualDateTime
                };

                await PrepareDirectoriesAndSaveDataIntoLogFile(ekasaCommandsLoggerInfo);
                // Pruning runs after the write and reuses the same timestamp, so the folder just
                // written is never among those it removes.
                RemoveOldDirectoriesIfNeeded(ekasaCommandsLoggerInfo);
            }
            catch (Exception ex)
            {
                LoggedError loggedError = LoggedError.Create(ex, GetType().Name + "." + nameof(LogEkasaCommandList));
                ErrorLog.LogError(loggedError);
            }
        }

        public void CopyDirectories(string sourceDir, string destinationDir)
        {
            try
            {
                // The source tree is mirrored under a Data subfolder of the destination. A missing
                // source throws DirectoryNotFoundException, which is caught below.
                CopyDirectory(sourceDir, Path.Combine(destinationDir, NameOfDataDirectory), true);
            }
            catch (Exception ex)
            {
                LoggedError loggedError = LoggedError.Create(ex, GetType().Name + "." + nameof(CopyDirectories));
                ErrorLog.LogError(loggedError);
            }
        }

        private async Task PrepareDirectoriesAndSaveDataIntoLogFile(EkasaCommandsLoggerInfo ekasaCommandsLoggerInfo)
        {
            try
            {
                // The folder is the year under the Data root, then the month padded to two digits,
                // so month 3 gives folder 03.
                var directoryPath = Path.Combine(Path.Combine(ekasaCommandsLoggerInfo.DataDirPath, ekasaCommandsLoggerInfo.ActualDateTime.Year.ToString()), ekasaCommandsLoggerInfo.ActualDateTime.Month.ToString("D2"));
                FileService.CreateDirectory(directoryPath);

                // The name is invariant-culture and precise to the second, so two logs within the
                // same second target the same file.
                var fileName = $"{ekasaCommandsLoggerInfo.ActualDateTime.ToString("yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture)}.{TextFileSuffix}";
                var filePath = Path.Combine(directoryPath, fileName);

                await using var fileStream = File.OpenWrite(filePath);
                await using var writer = new StreamWriter(fileStream, Encoding.UTF8);
                await writer.WriteAsync(ekasaCommandsLoggerInfo.DataForLog);
            }
            catch (Exception ex)
            {
                LoggedError loggedError = LoggedError.Create(ex, GetType().Name + "." + nameof(PrepareDirectoriesAndSaveDataIntoLogFile));
                ErrorLog.LogError(loggedError);
            }
        }

        private void RemoveOldDirectoriesIfNeeded(EkasaCommandsLoggerInfo ekasaCommandsLoggerInfo)
        {
            try
            {
                var year = ekasaCommandsLoggerInfo.ActualDateTime.Year;
                var lastYear = ekasaCommandsLoggerInfo.ActualDateTime.Year - 1;
                var lastLastYear = ekasaCommandsLoggerInfo.ActualDateTime.Year - 2;
                var lastLastLastYear = ekasaCommandsLoggerInfo.ActualDateTime.Year - 3;

                // The folders for two and three years back are removed whole on every call. Years
                // older than that are not touched here.
                FileService.DeleteDir(Path.Combine(ekasaCommandsLoggerInfo.DataDirPath, lastLastLastYear.ToString()));
                FileService.DeleteDir(Path.Combine(ekasaCommandsLoggerInfo.DataDirPath, lastLastYear.ToString()));

                // Worked example: month 7 gives 7 - 3 = 4, so all of last year and current-year
                // months 01 to 04 are deleted, leaving 05 to 07.
                if (ekasaCommandsLoggerInfo.ActualDateTime.Month - MaxMonthCount > 0)
                {
                    FileService.DeleteDir(Path.Combine(ekasaCommandsLoggerInfo.DataDirPath, lastYear.ToString()));

                    for (var i = 1; i <= ekasaCommandsLoggerInfo.ActualDateTime.Month - MaxMonthCount; i++)
                    {
                        FileService.DeleteDir(Path.Combine(ekasaCommandsLoggerInfo.DataDirPath, year.ToString(), i.ToString("D2")));
                    }
                }
                else
                {
                    // For months 1 to 3 the bound works out to 8 + month. Month 1 deletes last
                    // year's 01 to 09 and keeps 10 to 12, while month 3 deletes 01 to 11 and keeps
                    // 12.
                    for (var i = 1; i <= 12 - (MaxMonthCount - ekasaCommandsLoggerInfo.ActualDateTime.Month) - 1; i++)
                    {
                        FileService.DeleteDir(Path.Combine(ekasaCommandsLoggerInfo.DataDirPath, lastYear.ToString(), i.ToString("D2")));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggedError loggedError = LoggedError.Create(ex, GetType().Name + "." + nameof(RemoveOldDirectoriesIfNeeded));
                ErrorLog.LogError(loggedError);
            }
        }

        private void CopyDirectory(string sourceDir, string destinationDir, bool recursive)
        {
            var dir = new DirectoryInfo(sourceDir);

            if (!dir.Exists)
                throw new DirectoryNotFoundException("Source directory not found: " + dir.FullName);

            // Subfolders are listed before the destination is created, so a destination inside the
            // source is not walked into.
            DirectoryInfo[] dirs = dir.GetDirectories();
            Directory.CreateDirectory(destinationDir);

            foreach (FileInfo file in dir.GetFiles())
            {
                string targetFilePath = Path.Combine(destinationDir, file.Name);
                // CopyTo without overwrite throws if the target file already exists, which aborts
                // the rest of the copy.
                file.CopyTo(targetFilePath);
            }

            if (!recursive)
                return;

            foreach (DirectoryInfo subDir in dirs)
            {
                string newDestinationDir = Path.Combine(destinationDir, subDir.Name);
                CopyDirectory(subDir.FullName, newDestinationDir, true);
            }
        }
    }

    /// <summary>
    /// Carries the formatted text, the Data root path and the single timestamp shared by the save
    /// and prune steps.
    /// </summary>
    public class EkasaCommandsLoggerInfo
    {
        public string DataForLog { get; set; }
        public string DataDirPath { get; set; }
        public DateTime ActualDateTime { get; set; }
    }
}
