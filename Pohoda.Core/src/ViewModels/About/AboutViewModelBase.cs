/*
 * Backs an About screen. It exposes version, licence and support-contact texts, lazily resolved
 * services, and commands that open links, call support, export support data or start a complete
 * resynchronization. Services and URLs are resolved from the MvvmCross IoC container on first read
 * and then cached in private fields. The export command clears the database provider and writes a
 * database copy and three JSON files into a temporary support folder. It then zips them into a
 * separate share folder, hands the archive to the file-sharing service for email, and
 * reinitializes the database afterwards. Several commands are virtual no-ops for subclasses to
 * replace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.Export.SupportData;
using Pohoda.Core.Licencing;
using Pohoda.Core.Licencing.Enums;
using Pohoda.Core.Providers;
using Pohoda.Core.Providers.Enums;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Files;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Licencing.Enums;

namespace Pohoda.Core.ViewModels.About
{
    /// <summary>
    /// Abstract base for About view models; subclasses may override the virtual commands and
    /// visibility flags to change their defaults.
    /// </summary>
    public abstract class AboutViewModelBase : ViewModelBase<NavigationParentItemDetail>
    {
        /// <summary>
        /// Cache fields for the lazily resolved services and computed contact strings. A null value
        /// means the item has not been fetched yet, so the next property read resolves it and
        /// stores it.
        /// </summary>
        private AppUrlProvider appUrlProvider;
        private VelsaraUrlProvider velsaraUrlProvider;
        private VelsaraEmailProvider velsaraEmailProvider;
        private PhoneNumberProvider phoneNumberProvider;
        private LicenceService licenceService;
        private IBrowserService browserService;
        private IPhoneService phoneService;
        private string customerSupportEmail;
        private string customerSupportPhoneNumber;
        private string sendingTopicEmail;
        private string helpUrl;
        private string faqUrl;
        private string newsUrl;
        private string agreementsUrl;
        private string copyrightUrl;
        private IFileService fileService;

        public override string Title => SharedStrings.AboutTitle;

        /// <summary>
        /// Each service property uses the same null-coalescing pattern: the first read resolves the
        /// type from the IoC container and stores it, and later reads return the stored instance.
        /// If resolution throws, nothing is cached and the next read tries again.
        /// </summary>
        public AppUrlProvider AppUrlProvider =>
            appUrlProvider ?? (appUrlProvider = Mvx.IoCProvider.Resolve<AppUrlProvider>());

        public VelsaraUrlProvider VelsaraUrlProvider => velsaraUrlProvider ?? (velsaraUrlProvider =
                                                                Mvx.IoCProvider.Resolve<VelsaraUrlProvider>());

        public VelsaraEmailProvider VelsaraEmailProvider => velsaraEmailProvider ?? (velsaraEmailProvider =
                                                                    Mvx.IoCProvider
                                                                        .Resolve<VelsaraEmailProvider>());

        public PhoneNumberProvider PhoneNumberProvider => phoneNumberProvider ?? (phoneNumberProvider =
                                                              Mvx.IoCProvider.Resolve<PhoneNumberProvider>());

        public LicenceService LicenceService => licenceService ?? (licenceService =
                                                    Mvx.IoCProvider.Resolve<LicenceService>());

        public IBrowserService BrowserService => browserService ?? (browserService =
                                                     Mvx.IoCProvider.Resolve<IBrowserService>());

        public IPhoneService PhoneService => phoneService ??
                                             (phoneService = Mvx.IoCProvider.Resolve<IPhoneService>());

        public string AboutText => string.Format(SharedStrings.AboutText, AppInfo.Instance.ApplicationName);

        /// <summary>
        /// The build date uses the "d" specifier, so the short date pattern of the current culture
        /// decides how it looks.
        /// </summary>
        public string AppVersionText => string.Format(SharedStrings.AppVersionText,
            AppInfo.Instance.Version, App.BuildNumber, App.BuildDateTime.ToString("d"));

        /// <summary>
        /// Recomputed on every read because it queries the licence service each time; see
        /// GetNumberOfDaysUntilEndOfLicenseText.
        /// </summary>
        public string NumberOfDaysUntilEndOfLicenseText => GetNumberOfDaysUntilEndOfLicenseText();

        public DateTimeOffset? LicenseValidityDate => App.Session.LicenceInfo?.LicenceValidTo;

        public LicenceStatusEnum LicenseStatus { get; }

        /// <summary>
        /// The days-left text is shown for every licence status except Full.
        /// </summary>
        public virtual bool IsNumberOfDaysUntilEndOfLicenseVisible => LicenseStatus != LicenceStatusEnum.Full;

        /// <summary>
        /// Falls back to the enum's default value when the session has no licence info.
        /// </summary>
        public MphVariantEnum MphVariant => App.Session.LicenceInfo?.MphVariant ?? default(MphVariantEnum);

        public virtual bool IsMphVariantVisible => false;

        /// <summary>
        /// Fetches the hotline address once; SendingTopicEmail asks for the same hotline type but
        /// caches it in its own field.
        /// </summary>
        public string CustomerSupportEmail => customerSupportEmail ??
                                              (customerSupportEmail =
                                                  VelsaraEmailProvider.GetVelsaraEmail(
                                                      VelsaraEmailTypeEnum.Hotline));

        /// <summary>
        /// string.Format with no arguments returns the resource text with doubled braces unescaped;
        /// a placeholder such as {0} in the text would throw FormatException.
        /// </summary>
        public string CustomerSupportText => string.Format(SharedStrings.CustomerSupport);

        public string CustomerSupportPhoneNumber => customerSupportPhoneNumber ??
                                                    (customerSupportPhoneNumber = PhoneNumberProvider.GetPhoneNumber(
                                                        PhoneNumberTypeEnum.CustomerSupport));

        public string CustomerSupportPhoneNumberText =>
            string.Format(SharedStrings.CustomerSupportPhone, CustomerSupportPhoneNumber);

        public string SendingTopicEmail => sendingTopicEmail ??
                                           (sendingTopicEmail =
                                               VelsaraEmailProvider.GetVelsaraEmail(VelsaraEmailTypeEnum
                                                   .Hotline));

        public string SendingTopicEmailText => string.Format(SharedStrings.SendingTopic);

        public string HelpUrl => helpUrl ?? (helpUrl =
                                     AppUrlProvider.GetAppUrl(AppUrlTypeEnum
                                         .Help));

        public string HelpText => string.Format(SharedStrings.HelpUrl);

        public string FaqUrl => faqUrl ?? (faqUrl =
                                    VelsaraUrlProvider.GetVelsaraUrl(VelsaraUrlTypeEnum.Faq));

        public string FaqText => string.Format(SharedStrings.FaqUrl);

        public string NewsUrl => newsUrl ?? (newsUrl =
                                     AppUrlProvider.GetAppUrl(AppUrlTypeEnum
                                         .News));

        public string NewsText => string.Format(SharedStrings.News);

        public string AgreementsUrl => agreementsUrl ?? (agreementsUrl =
                                           AppUrlProvider.GetWebUrl(WebUrlTypeEnum.Agreements));

        public string AgreementsText => string.Format(SharedStrings.AboutAgreements);

        public string CopyrightUrl => copyrightUrl ?? (copyrightUrl =
                                          VelsaraUrlProvider.GetVelsaraUrl(VelsaraUrlTypeEnum.Home));

        public string CopyrightText => string.Format(SharedStrings.AboutCopyright, App.BuildDateTime.Year);

        public IFileService FileService =>
            fileService ?? (fileService = Mvx.IoCProvider.Resolve<IFileService>());

        /// <summary>
        /// Virtual no-op commands; a subclass overrides them to give the version tap, support tap
        /// and topic-email tap real behaviour.
        /// </summary>
        public virtual IMvxCommand VersionClickCommand => new MvxCommand(() => { });

        public virtual IMvxAsyncCommand CustomerSupportClickCommand => new MvxAsyncCommand(() => Task.CompletedTask);

        /// <summary>
        /// Every read of a command property builds a new command instance, so a binding that reads
        /// it twice receives two different objects.
        /// </summary>
        public IMvxAsyncCommand CustomerSupportPhoneNumberClickCommand => new MvxAsyncCommand(async () =>
            await PhoneService.Call(CustomerSupportPhoneNumber));

        public virtual IMvxAsyncCommand SendingTopicEmailClickCommand => new MvxAsyncCommand(() => Task.CompletedTask);

        public IMvxCommand RateApplicationClickCommand => new MvxCommand(() =>
        {
            PhoneService.OpenAppStoreWithCurrentApp();
        });

        /// <summary>
        /// Each link command passes its lazily cached URL to the browser service's TryOpenBrowser
        /// and awaits the result.
        /// </summary>
        public IMvxAsyncCommand HelpClickCommand => new MvxAsyncCommand(async () =>
            await BrowserService.TryOpenBrowser(HelpUrl));

        public IMvxAsyncCommand FaqClickCommand => new MvxAsyncCommand(async () =>
            await BrowserService.TryOpenBrowser(FaqUrl));

        public IMvxAsyncCommand NewsClickCommand => new MvxAsyncCommand(async () =>
            await BrowserService.TryOpenBrowser(NewsUrl));

        public IMvxAsyncCommand AgreementsClickCommand => new MvxAsyncCommand(async () =>
            await BrowserService.TryOpenBrowser(AgreementsUrl));

        public IMvxAsyncCommand CopyrightClickCommand => new MvxAsyncCommand(async () =>
            await BrowserService.TryOpenBrowser(CopyrightUrl));

        private bool isSupportButtonVisible;

        /// <summary>
        /// The setter raises PropertyChanged only on a real change, so assigning the current value
        /// does not refresh bindings.
        /// </summary>
        public bool IsSupportButtonVisible
        {
            get => isSupportButtonVisible;
            set
            {
                if (isSupportButtonVisible == value)
                {
                    return;
                }

                isSupportButtonVisible = value;
                RaisePropertyChanged(nameof(IsSupportButtonVisible));
            }
        }

        /// <summary>
        /// The whole export runs inside the progress indicator's using block, so the indicator is
        /// still up while the error alerts in the catch and finally show, and it is disposed
        /// afterwards.
        /// </summary>
        public IMvxAsyncCommand ExportAppDataCommand => new MvxAsyncCommand(async () =>
        {
            using (DoWithProgressIndicator(SharedStrings.AppDataExportInProgress))
            {
                try
                {
                    // The path is read before Clear so that the copy below targets the database
                    // file that was in use. A failure here or in Clear skips the inner finally and
                    // goes straight to the outer catch.
                    string dbPath = Mvx.IoCProvider.Resolve<IDatabaseProvider>().CurrentDbPath;
                    Mvx.IoCProvider.Resolve<IDatabaseProvider>().Clear();
                    try
                    {
                        // The order of steps matters. The temp folder is emptied first so
                        // leftovers from an earlier export are not zipped, and then the four
                        // exports fill it. Only after that is the share folder emptied and used as
                        // the archive target, which keeps the zip out of the folder being
                        // compressed.
                        PrepareSupportDataTempDirectory();

                        await ExportDatabase(dbPath);
                        await ExportApplicationSettings();
                        await ExportApplicationInfo();
                        await ExportDeviceInfo();

                        PrepareSupportDataShareDirectory();

                        await CompressAndSendSupportData();
                    }
                    finally
                    {
                        // Runs whether the export succeeded or threw, reinitializing the database
                        // for the session's user and company. A failure here is handled in place:
                        // the user is alerted, sent back to the login page, and the error is
                        // logged. It is not rethrown, so the outer catch sees only export errors.
                        try
                        {
                            await Mvx.IoCProvider.Resolve<IDatabaseProvider>()
                                .Initialize(App.Session.UserGuid, App.Session.CompanyGuid);
                        }
                        catch (Exception e)
                        {
                            await UserInteractionService.ShowAlertDialogAsync(
                                SharedStrings.Error, SharedStrings.ErrorLoginDatabase);
                            await App.RedirectToLoginPage(true);
                            Logging.LogProvider.ErrorLog.LogError(Logging.Models.LoggedError.Create(e,
                                "export_app_data_initializeDB"));
                        }
                    }
                }
                catch (Exception e)
                {
                    // Export failures from the inner block arrive here after the finally has tried
                    // to reopen the database. The user sees a generic export error, and the
                    // exception is logged under its own tag.
                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error,
                        SharedStrings.AppDataExportError);
                    Logging.LogProvider.ErrorLog.LogError(Logging.Models.LoggedError.Create(e,
                        "export_app_data"));
                }
            }
        });

        public IMvxCommand ExecuteCompleteSyncCommand => new MvxCommand(StartCompleteSynchronization);

        private void PrepareSupportDataTempDirectory()
        {
            string tempDir = FileService.GetSupportDataTempDirPath();
            FileService.EnsureDirectoryEmpty(tempDir);
        }

        private void PrepareSupportDataShareDirectory()
        {
            string shareDir = FileService.GetSupportDataShareDirPath();
            FileService.EnsureDirectoryEmpty(shareDir);
        }

        private async Task ExportDatabase(string dbPath)
        {
            // Keeps the source extension, so a path ending in "company.db" is copied as
            // "database.db"; a path without an extension yields just "database". Overwrite is on,
            // though the folder was emptied just before.
            string ext = Path.GetExtension(dbPath);
            string supportDataTempDir = FileService.GetSupportDataTempDirPath();

            // The copy runs on a thread-pool thread so the blocking File.Copy does not hold the
            // calling thread.
            await Task.Run(() =>
            {
                File.Copy(dbPath, Path.Combine(supportDataTempDir, "database" + ext),
                    true);
            });
        }

        /// <summary>
        /// Writes a JSON snapshot of the session's user and company, the device id, the overall
        /// sync date and the per-entity sync keys to app_settings.json in the temp folder.
        /// </summary>
        private async Task ExportApplicationSettings()
        {
            var userId = App.Session.UserGuid;
            var companyId = App.Session.CompanyGuid;

            var entitySyncKeyInfo = CreateEntitySyncKeyInfo();
            var appSettings = new ApplicationSettingsExportDto
            {
                UserId = userId,
                CompanyId = companyId,
                CompanyName = App.Session.Company.CompanyName,
                IsUsingLegacyDeviceId =
                    SettingsProvider.CompanySettings.IsUsingLegacyDeviceIdentificator(),
                UniqueDeviceId = Mvx.IoCProvider.Resolve<IDeviceIdentificationService>()
                    .GetUniqueDeviceId(userId, companyId),
                OverallSyncDate =
                    SettingsProvider.CompanySettings.GetOverallSyncDate(),
                EntitySyncKeyInfo = entitySyncKeyInfo
            };

            string appSettingsFilePath = Path.Combine(FileService.GetSupportDataTempDirPath(),
                "app_settings.json");
            string serializedAppSettings =
                Mvx.IoCProvider.Resolve<IJsonSerializationService>().SerializeToString(appSettings);
            await File.WriteAllTextAsync(appSettingsFilePath, serializedAppSettings);
        }

        /// <summary>
        /// Adds sync dates to the given DTO and returns that same instance. Entities with separate
        /// change and delete sync get both dates under the type name plus the server name; for
        /// example, type Order with server name Items gives "OrderItems". Replace-all entities get
        /// only the change date under the bare type name, with null for deletes. Each common-data
        /// sync type except None gets its own date.
        /// </summary>
        private static SyncKeyInfoDto CreateEntitySyncDateInfo(SyncKeyInfoDto lastSyncKeyInfo)
        {
            EntityTypeProvider entityTypeProvider = Mvx.IoCProvider.Resolve<EntityTypeProvider>();
            ICompanySettingsService companySettings = SettingsProvider.CompanySettings;

            foreach ((Type type, string serverName) in entityTypeProvider
                         .GetEntityTypesWithSeparatedPartialSyncOfChangesAndDeletes())
            {
                lastSyncKeyInfo.AddEntitySyncDateInfo(type.Name + serverName,
                    companySettings.GetSyncDate(type, serverName, EntitySyncTypeEnum.DownloadChangedEntities),
                    companySettings.GetSyncDate(type, serverName, EntitySyncTypeEnum.DownloadDeletedEntities));
            }

            foreach (var type in entityTypeProvider.GetEntityTypesWithSynchronizationByReplacingAllEntities())
            {
                lastSyncKeyInfo.AddEntitySyncDateInfo(type.Name,
                    companySettings.GetSyncDate(type, string.Empty,
                        EntitySyncTypeEnum.DownloadChangedEntities), null);
            }

            foreach (var type in Enum.GetValues(typeof(CommonDataSyncTypeEnum))
                         .Cast<CommonDataSyncTypeEnum>().Where(v => v != CommonDataSyncTypeEnum.None))
            {
                lastSyncKeyInfo.AddEntitySyncDateInfo(type, companySettings.GetSyncDate(type));
            }

            return lastSyncKeyInfo;
        }

        /// <summary>
        /// Adds the stored last row id for each entity type that syncs by row id, keyed as type
        /// name plus server name like the date entries, and returns the same DTO.
        /// </summary>
        private static SyncKeyInfoDto CreateEntitySyncLastRowIdInfo(SyncKeyInfoDto lastSyncKeyInfo)
        {
            EntityTypeProvider entityTypeProvider = Mvx.IoCProvider.Resolve<EntityTypeProvider>();
            ICompanySettingsService companySettings = SettingsProvider.CompanySettings;

            foreach ((Type type, string serverName) in entityTypeProvider
                         .GetEntityTypesWithUsingLastRowIdKeyForSync())
            {
                lastSyncKeyInfo.AddEntityLastRowIdInfo(type.Name + serverName,
                    companySettings.GetLastRowId(type, serverName, EntitySyncTypeEnum.DownloadChangedEntities));
            }

            return lastSyncKeyInfo;
        }

        /// <summary>
        /// Both helpers mutate one fresh DTO in turn, so the result holds the date entries followed
        /// by the row-id entries.
        /// </summary>
        private static SyncKeyInfoDto CreateEntitySyncKeyInfo()
        {
            var entitySyncKeyInfo = CreateEntitySyncDateInfo(new SyncKeyInfoDto());
            return CreateEntitySyncLastRowIdInfo(entitySyncKeyInfo);
        }

        /// <summary>
        /// Serializes the AppInfo singleton into app_info.json; the device details below go to
        /// device_info.json the same way.
        /// </summary>
        private async Task ExportApplicationInfo()
        {
            string appInfoFilePath = Path.Combine(FileService.GetSupportDataTempDirPath(),
                "app_info.json");
            string serializedAppInfo =
                Mvx.IoCProvider.Resolve<IJsonSerializationService>().SerializeToString(AppInfo.Instance);
            await File.WriteAllTextAsync(appInfoFilePath, serializedAppInfo);
        }

        private async Task ExportDeviceInfo()
        {
            var deviceInfo = Mvx.IoCProvider.Resolve<IDeviceInfoProvider>().GetDeviceInfo();
            string deviceInfoFilePath = Path.Combine(FileService.GetSupportDataTempDirPath(),
                "device_info.json");
            string serializedDeviceInfo =
                Mvx.IoCProvider.Resolve<IJsonSerializationService>().SerializeToString(deviceInfo);
            await File.WriteAllTextAsync(deviceInfoFilePath, serializedDeviceInfo);
        }

        private async Task CompressAndSendSupportData()
        {
            // A UTC timestamp in year-month-day-hour-minute-second form, together with the company
            // GUID, makes archive names of the shape app_data_{company guid}_{timestamp}.zip that
            // differ from second to second.
            string timestamp = DateTime.UtcNow.ToString("yyyy-MM-dd-HH-mm-ss");
            Guid companyId = App.Session.CompanyGuid;

            string supportDataTempDir = FileService.GetSupportDataTempDirPath();
            string supportDataShareDir = FileService.GetSupportDataShareDirPath();
            string outputArchivePath = Path.Combine(supportDataShareDir,
                string.Format("app_data_{0}_{1}.zip", companyId, timestamp));
            // Zips the temp folder's contents into the share folder, which was emptied just
            // before, so no older archive sits beside the new one.
            await FileService.ZipFiles(supportDataTempDir, outputArchivePath);

            // The archive goes out as a single zip attachment addressed to the support address
            // from the resource strings, with the company name filled into the subject.
            var fileShareInfo = new FileShareInfo
            {
                FileDetailInfoList = new List<FileDetailInfo>
                {
                    new FileDetailInfo
                    {
                        FilePath = outputArchivePath,
                        FileContentType = "application/zip"
                    }
                },
                FileTitle = SharedStrings.AppDataExportTitle,
                EmailSubject = string.Format(SharedStrings.AppDataExportSubject, App.Session.Company.CompanyName),
                RecipientEmailList = new List<string> { SharedStrings.SupportEmail },
                EmailText = SharedStrings.AppDataExportText,
            };

            await Mvx.IoCProvider.Resolve<IFileSharingService>().SendFileByEmail(fileShareInfo);
        }

        /// <summary>
        /// Declared async void so it can serve as the synchronous MvxCommand's action; if the user
        /// declines, it returns without changing anything.
        /// </summary>
        private async void StartCompleteSynchronization()
        {
            bool confirmation = await UserInteractionService.ShowYesNoDialogAsync(
                SharedStrings.ExecuteCompleteSync, SharedStrings.ConfirmAndStartCompleteSynchronization);
            if (!confirmation)
            {
                return;
            }

            // The sync keys are cleared before StartSync, so the run started here finds no stored
            // dates or row ids.
            SettingsProvider.CompanySettings.ClearAllSyncKey();
            SyncManager.Instance.StartSync();

            // The closing info goes into the static navigation cache before CloseSelf, so whatever
            // reads the cache after this screen closes can tell that a complete sync was started.
            NavigationStaticCache.CachedObject = new AboutViewModelClosingInfo
            {
                WasCompleteSyncStarted = true
            };
            CloseSelf();
        }

        /// <summary>
        /// For a positive day count, the text is the number followed by the end-of-validity
        /// resource filled with the licence's valid-to date; for example, 12 gives "12" followed by
        /// that text. For zero or fewer days, it fills the expired-licence message with the
        /// effective valid-to date plus one day. Without licence info the date argument is null and
        /// formats as empty.
        /// </summary>
        private string GetNumberOfDaysUntilEndOfLicenseText()
        {
            string text;

            int numberOfDaysUntilEndOfLicense = LicenceService.GetNumberOfDaysUntilEndOfLicense();

            if (numberOfDaysUntilEndOfLicense > 0)
            {
                text = numberOfDaysUntilEndOfLicense +
                       string.Format(SharedStrings.EndOfValidity,
                           App.Session.LicenceInfo?.LicenceValidTo?.ToShortDateString());
            }
            else
            {
                DateTime? date = App.Session.LicenceInfo?.LicenceEffectiveValidTo?.AddDays(1);
                text = string.Format(SharedStrings.LicenceExpiredAndApplicationWillSwitchToStartVersionSoon,
                    date?.ToShortDateString());
            }

            return text;
        }
    }
}
