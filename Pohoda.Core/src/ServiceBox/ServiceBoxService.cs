/*
 * Packs diagnostics into a zip and posts them, together with a support message, as a SOAP request.
 * The constructor creates a uniquely named staging directory. SendData then works on a worker
 * thread: CreateZipFile writes app and device info as JSON into that directory, copies the Ekasa
 * command logs and optionally the database there, and zips it into a sibling file. The zip is
 * attached as a Base64 file, the serializer builds the envelope and the reply is parsed. The
 * finally block re-initializes the database if it was attached and deletes both the staging
 * directory and the zip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using MvvmCross;
using Pohoda.Core.Ekasa;
using Pohoda.Core.Providers;
using Pohoda.Core.Providers.Enums;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Files;
using Pohoda.Core.Util;
using Velsara.Common.Interfaces;

namespace Pohoda.Core.ServiceBox
{
   internal class ServiceBoxService
   {
      private const string AppInfoFileName = "appinfo.txt";

      private const string DeviceInfoFileName = "deviceinfo.txt";

      private EkasaCommandsLogger ekasaCommandsLogger;

      /// <summary>
      /// Resolved from the container on first use and cached after that.
      /// </summary>
      public EkasaCommandsLogger EkasaCommandsLogger => ekasaCommandsLogger ?? (ekasaCommandsLogger = Mvx.IoCProvider.Resolve<EkasaCommandsLogger>());

      private IFileService FileService { get; }

      private ServiceBoxDataContainer ServiceBoxData { get; }

      private bool AttachDatabase { get; }

      /// <summary>
      /// This is the attachment name the server receives; the local zip on disk uses the random
      /// ZipTempFileName instead.
      /// </summary>
      private string ZipFileName => AttachDatabase ? "DATA.ZIP" : "INFO.ZIP";

      private string ZipTempFileName { get; }

      private string TempSubdir { get; }

      private string TempDir { get; }

      private string TempPath { get; }

      internal ServiceBoxService(ServiceBoxDataContainer serviceBoxData, bool attachDatabase)
      {
         ServiceBoxData = serviceBoxData;
         AttachDatabase = attachDatabase;

         FileService = Mvx.IoCProvider.Resolve<IFileService>();

         // The zip gets a fresh GUID name and is written to TempPath, outside TempDir, so zipping
         // the staging directory never includes the zip itself.
         ZipTempFileName = $"{Guid.NewGuid():N}.zip";
         // A separate GUID subdirectory gives each instance its own staging directory under
         // TempPath.
         TempSubdir = Guid.NewGuid().ToString("N");
         TempPath = FileService.GetSupportDataTempDirPath();
         TempDir = Path.Combine(TempPath, TempSubdir);

         // Created here so it exists before any file is written; it is removed in SendData's
         // finally block.
         Directory.CreateDirectory(TempDir);
      }

      internal async Task SendData()
      {
         await Task.Run(async () =>
         {
            // Stays null if zipping fails, and the finally block uses that to skip deleting a zip
            // that was never made.
            string zipPath = null;

            try
            {
               zipPath = await CreateZipFile();

               // Replaces any files the caller set with the single zip, which is named DATA.ZIP or
               // INFO.ZIP.
               ServiceBoxData.Files = new List<ServiceBoxFile> { GetServiceBoxFile(zipPath) };

               var serviceBoxXmlSerializer = Mvx.IoCProvider.Resolve<IServiceBoxXmlSerializer>();
               var request = serviceBoxXmlSerializer.SerializeRequest(ServiceBoxData);

               var client = new HttpClient();
               // One-minute limit; when it elapses the request is cancelled and the exception
               // leaves SendData.
               client.Timeout = TimeSpan.FromMilliseconds(60000);
               client.DefaultRequestHeaders.Add("SOAPAction", ServiceBoxXmlNames.SoapAction);
               var serviceBoxUrl = Mvx.IoCProvider.Resolve<VelsaraUrlProvider>().GetVelsaraUrl(VelsaraUrlTypeEnum.ServiceBox);

               // The envelope goes out as UTF-8 text/xml, together with the SOAPAction header set
               // above.
               var requestContent = new StringContent(request.ToString(), Encoding.UTF8, "text/xml");
               var response = await client.PostAsync(serviceBoxUrl, requestContent);

               // A non-success HTTP status throws, and so does a parsed
               // failure result.
               response.EnsureSuccessStatusCode();
               if (response.IsSuccessStatusCode)
               {
                  Stream stream = await response.Content.ReadAsStreamAsync();
                  // ParseResponse itself throws when InsertMessageResult is absent, or when its
                  // Success element is absent or repeated.
                  var serviceBoxResult = serviceBoxXmlSerializer.ParseResponse(XDocument.Load(stream));

                  if (!serviceBoxResult.Success)
                  {
                     throw new Exception(serviceBoxResult.ErrorMessage);
                  }
               }
            }
            finally
            {
               if (AttachDatabase)
               {
                  // CopyDatabaseFile cleared the provider before copying, so the database is
                  // re-opened here for the session's user and company. This runs whenever
                  // AttachDatabase is set, even when the failure came before the copy.
                  await Mvx.IoCProvider.Resolve<IDatabaseProvider>().Initialize(App.Session.UserGuid, App.Session.CompanyGuid);
               }

               if (!string.IsNullOrEmpty(TempDir))
               {
                  // Removes the staging directory, with its copied logs and database, whatever the
                  // outcome.
                  FileService.DeleteDir(TempDir);
               }

               if (!string.IsNullOrEmpty(zipPath))
               {
                  FileService.DeleteFromPath(zipPath);
               }
            }
         });
      }

      /// <summary>
      /// Order of work: info files, then log directories, then the database if requested.
      /// Everything lands in TempDir before it is zipped, and the method returns the zip's full
      /// path.
      /// </summary>
      private async Task<string> CreateZipFile()
      {
         await CreateTextInfoFile(Pohoda.Core.Util.AppInfo.Instance, AppInfoFileName);
         await CreateTextInfoFile(Pohoda.Core.Util.DeviceInfo.Instance, DeviceInfoFileName);

         await CopyEkasaCommandsLogDirsAsync();

         if (AttachDatabase)
         {
            await CopyDatabaseFile();
         }

         string pathZipFile = TempPath + "/" + ZipTempFileName;

         await FileService.ZipFiles(TempPath + "/" + TempSubdir, pathZipFile);
         return pathZipFile;
      }

      /// <summary>
      /// Serializes data to JSON, encodes it through IStringEncoder with the "utf-8" web name, and
      /// saves the result as fileName in TempDir.
      /// </summary>
      private async Task CreateTextInfoFile(object data, string fileName)
      {
         IStringEncoder stringEncoder = Mvx.IoCProvider.Resolve<IStringEncoder>();
         string content = Mvx.IoCProvider.Resolve<IJsonSerializationService>().SerializeToString(data);

         var encodedContent = stringEncoder.EncodeString(content, Encoding.UTF8.WebName);

         string infoFilePath = Path.Combine(TempDir, fileName);
         await FileService.SaveFile(infoFilePath, encodedContent);
      }

      private async Task CopyDatabaseFile()
      {
         // The path is read before Clear is called and the copy is made afterwards; SendData's
         // finally block re-initializes the provider. The copy overwrites any file of the same
         // name in TempDir.
         string dbPath = Mvx.IoCProvider.Resolve<IDatabaseProvider>().CurrentDbPath;
         Mvx.IoCProvider.Resolve<IDatabaseProvider>().Clear();

         await Task.Run(() =>
         {
            File.Copy(dbPath, Path.Combine(TempDir, Path.GetFileName(dbPath)), true);
         });
      }

      private ServiceBoxFile GetServiceBoxFile(string filePath)
      {
         // Reads the whole zip into one Base64 string, so the request body grows with the size of
         // the attached database.
         string base64String = FileService.ConvertFileToBase64String(filePath);
         return new ServiceBoxFile(ZipFileName, base64String);
      }

      private async Task CopyEkasaCommandsLogDirsAsync()
      {
         string ekasaCommandsLogDirPath = FileService.GetEkasaCommandsLogDirPath();
         // A device without a log directory sends the zip without logs rather than failing.
         if (!Directory.Exists(ekasaCommandsLogDirPath))
         {
            return;
         }

         await CopyEkasaCommandsLogDirs(ekasaCommandsLogDirPath);
      }

      private Task CopyEkasaCommandsLogDirs(string dirPath)
      {
         // Copying runs on a worker thread so the calling async flow is not blocked by file I/O.
         return Task.Run(() =>
         {
            EkasaCommandsLogger.CopyDirectories(dirPath, TempDir);
         });
      }
   }
}
