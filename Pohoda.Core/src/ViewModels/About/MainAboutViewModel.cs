/*
 * Backs the About screen with application, version and licence texts, support contacts and links,
 * and the commands that open them. Providers, services and the looked-up URLs, emails and phone
 * number are fetched on first read and kept in private fields. Clicking the version item counts
 * clicks for users with the required rights and, on the fifth, sets IsSupportButtonVisible, a flag
 * the view can bind to. ExportAppDataCommand clears the database provider, copies the database
 * file into a temp folder and writes three JSON files beside it. It then zips the temp folder into
 * a share folder, hands the archive to email sharing and always reinitializes the database
 * afterwards. StartCompleteSynchronization asks for confirmation, clears every sync key, starts a
 * sync and closes the view.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Util;
using Velsara.Common.Util;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Export.SupportData;
using Pohoda.Core.Licencing;
using Pohoda.Core.Providers;
using Pohoda.Core.Providers.Enums;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Files;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.About
{
    /// <summary>
    /// Each lazy property uses `??`, so a provider or lookup that returns null is asked again on
    /// the next read instead of being cached.
    /// </summary>
    public class MainAboutViewModel : ViewModelBase<NavigationParentItemDetail>
	{
        /// <summary>
        /// The click count starts at 0, so the fifth counted click on the version item is the first
        /// to reach this limit.
        /// </summary>
        private static readonly int SUPPORT_COUNTER_LIMIT = 5;

		/// <summary>
		/// Is support button in settings visible?
		/// </summary>
		private bool isSupportButtonVisible = false;
        /// <summary>
        /// Number of clicks in the "Version" item.
        /// </summary>
        private int clickCount = 0;
		/// <summary>
		/// Stays null until AppUrlProvider is first read, then holds the instance resolved from the
		/// MvvmCross IoC container.
		/// </summary>
		private AppUrlProvider appUrlProvider;
		/// <summary>
		/// Application url provider.
		/// </summary>
		public AppUrlProvider AppUrlProvider => appUrlProvider ??
            (appUrlProvider = MvvmCross.Mvx.IoCProvider.Resolve<AppUrlProvider>());
        private VelsaraUrlProvider velsaraUrlProvider;
        /// <summary>
        /// Velsara url provider.
        /// </summary>
        public VelsaraUrlProvider VelsaraUrlProvider => velsaraUrlProvider ??
            (velsaraUrlProvider = MvvmCross.Mvx.IoCProvider.Resolve<VelsaraUrlProvider>());
		private VelsaraEmailProvider velsaraEmailProvider;
		/// <summary>
		/// Velsara email provider.
		/// </summary>
		public VelsaraEmailProvider VelsaraEmailProvider => velsaraEmailProvider ?? 
            (velsaraEmailProvider = MvvmCross.Mvx.IoCProvider.Resolve<VelsaraEmailProvider>());
		private PhoneNumberProvider phoneNumberProvider;
		/// <summary>
		/// Phone number provider.
		/// </summary>
		public PhoneNumberProvider PhoneNumberProvider => phoneNumberProvider ??
            (phoneNumberProvider = MvvmCross.Mvx.IoCProvider.Resolve<PhoneNumberProvider>());
        private LicenceService licenceService;
        /// <summary>
        /// Licence service.
        /// </summary>
        public LicenceService LicenceService => licenceService ??
            (licenceService = MvvmCross.Mvx.IoCProvider.Resolve<LicenceService>());
        private IBrowserService browserService;
        /// <summary>
        /// Servie to open browser.
        /// </summary>
        public IBrowserService BrowserService => browserService ??
            (browserService = MvvmCross.Mvx.IoCProvider.Resolve<IBrowserService>());
        private IPhoneService phoneService;
        /// <summary>
        /// Phone service.
        /// </summary>
        public IPhoneService PhoneService => phoneService ??
            (phoneService = MvvmCross.Mvx.IoCProvider.Resolve<IPhoneService>());
        /// <summary>
        /// Viewmodel title.
        /// </summary>
        public override string Title => SharedStrings.AboutTitle;
        /// <summary>
        /// Application description.
        /// </summary>
        public string AboutText => string.Format(SharedStrings.AboutText, AppInfo.Instance.ApplicationName);
        /// <summary>
        /// Application version text.
        /// </summary>
        public string AppVersionText => string.Format(SharedStrings.AppVersionText,
            AppInfo.Instance.Version, App.BuildNumber, App.BuildDateTime.ToString("d"));
        /// <summary>
        /// Number of days until license expiration text.
        /// </summary>
        public string NumberOfDaysUntilEndOfLicenseText => GetNumberOfDaysUntilEndOfLicenseText();
        /// <summary>
        /// Date until when the license is valid.
        /// </summary>
        public DateTimeOffset? LicenseValidityDate => App.Session.LicenceInfo?.LicenceValidTo;
        /// <summary>
        /// CustomerSupportEmail and SendingTopicEmail both ask for the Hotline email type but cache
        /// the result in separate fields.
        /// </summary>
        private string customerSupportEmail;
        /// <summary>
        /// Customer support email
        /// </summary>
        public string CustomerSupportEmail => customerSupportEmail ?? (customerSupportEmail = 
            VelsaraEmailProvider.GetVelsaraEmail(VelsaraEmailTypeEnum.Hotline));
        /// <summary>
        /// Customer support section text.
        /// </summary>
        public string CustomerSupportText => string.Format(SharedStrings.CustomerSupport);
        /// <summary>
        /// This cached number feeds both the displayed text and the call command, so the number
        /// dialled is the one shown.
        /// </summary>
        private string customerSupportPhoneNumber;
        /// <summary>
        /// Customer support phone number.
        /// </summary>
        public string CustomerSupportPhoneNumber => customerSupportPhoneNumber ?? (customerSupportPhoneNumber =
            PhoneNumberProvider.GetPhoneNumber(PhoneNumberTypeEnum.CustomerSupport));
        /// <summary>
        /// Customer support phone number text.
        /// </summary>
        public string CustomerSupportPhoneNumberText => string.Format(SharedStrings.CustomerSupportPhone,
            CustomerSupportPhoneNumber);
        private string sendingTopicEmail;
        /// <summary>
        /// Sending topic email.
        /// </summary>
        public string SendingTopicEmail => sendingTopicEmail ?? (sendingTopicEmail =
            VelsaraEmailProvider.GetVelsaraEmail(VelsaraEmailTypeEnum.Hotline));
        /// <summary>
        /// Sending topic email text.
        /// </summary>
        public string SendingTopicEmailText => string.Format(SharedStrings.SendingTopic);
        private string helpUrl;
        /// <summary>
        /// Mobile app help url
        /// </summary>
        public string HelpUrl => helpUrl ?? (helpUrl = AppUrlProvider.GetAppUrl(AppUrlTypeEnum.Help));
        /// <summary>
        /// URL help section text.
        /// </summary>
        public string HelpText => string.Format(SharedStrings.HelpUrl);
        private string faqUrl;
        /// <summary>
        /// Faq url
        /// </summary>
        public string FaqUrl => faqUrl ?? (faqUrl = VelsaraUrlProvider.GetVelsaraUrl(VelsaraUrlTypeEnum.Faq));
        /// <summary>
        /// FAQ section text.
        /// </summary>
        public string FaqText => string.Format(SharedStrings.FaqUrl);
        private string newsUrl;
        /// <summary>
        /// Mobile app article with news.
        /// </summary>
        public string NewsUrl => newsUrl ?? (newsUrl = AppUrlProvider.GetAppUrl(AppUrlTypeEnum.News));
        /// <summary>
        /// News section text.
        /// </summary>
        public string NewsText => string.Format(SharedStrings.News);
        /// <summary>
        /// Unlike help and news, the agreements link is taken from the web URL table via GetWebUrl.
        /// </summary>
        private string agreementsUrl;
        /// <summary>
        /// Support agreements url
        /// </summary>
        public string AgreementsUrl => agreementsUrl ?? (agreementsUrl = 
            AppUrlProvider.GetWebUrl(WebUrlTypeEnum.Agreements));
        /// <summary>
        /// Agreements section text.
        /// </summary>
        public string AgreementsText => string.Format(SharedStrings.AboutAgreements);
        private string copyrightUrl;
        /// <summary>
        /// Copyright url
        /// </summary>
        public string CopyrightUrl => copyrightUrl ?? (copyrightUrl =
            VelsaraUrlProvider.GetVelsaraUrl(VelsaraUrlTypeEnum.Home));
        /// <summary>
        /// Copyright text.
        /// </summary>
        public string CopyrightText => string.Format(SharedStrings.AboutCopyright, App.BuildDateTime.Year);
        /// <summary>
        /// Supplies the support-data temp and share directory paths that every export helper below
        /// reads again on each call.
        /// </summary>
        private IFileService fileService;
        /// <summary>
        /// File service.
        /// </summary>
        public IFileService FileService => fileService ?? 
            (fileService = MvvmCross.Mvx.IoCProvider.Resolve<IFileService>());
        /// <summary>
		/// Command used when clicking on Customer support section.
		/// </summary>
		public IMvxAsyncCommand CustomerSupportClickCommand => 
            new MvxAsyncCommand(async () => 
        {
            // Each read of this property builds a new command. The navigation awaits a
            // CommonOperationResult from the report screen.
            var response = await NavigationService.Navigate<SendCustomerReportViewModel, CommonOperationResult>();

            // A null result fails this `== true` test just as IsOk false does, so the confirmation
            // appears only for an explicit success.
            if (response?.IsOk == true)
            {
                // The message is shown inside this view's context, which is held until the awaited
                // message completes and the using block disposes it.
                using (UserInteractionService.DoWithViewContext(ViewContext))
                {
                    await UserInteractionService.ShowMessageAsync(SharedStrings.MessageWasSuccessfullySentToServiceBox);
                }
            }
        });

        /// <summary>
		/// Command used when clicking on Customer support phone section.
		/// </summary>
		public IMvxAsyncCommand CustomerSupportPhoneNumberClickCommand => 
            new MvxAsyncCommand(async () => 
        {
            // Reading CustomerSupportPhoneNumber here triggers the provider lookup if the number
            // was not already displayed.
            await PhoneService.Call(CustomerSupportPhoneNumber);
        });

        /// <summary>
		/// Command used when clicking on Sending topic section.
		/// </summary>
		public IMvxAsyncCommand SendingTopicEmailClickCommand => new MvxAsyncCommand(async () =>
        {
            // Same flow as customer support, but it opens the feature suggestion form and confirms
            // with a different message.
            var response = await NavigationService.Navigate<SendFeatureSuggestionViewModel, CommonOperationResult>();

            if (response?.IsOk == true)
            {
                using (UserInteractionService.DoWithViewContext(ViewContext))
                {
                    await UserInteractionService.ShowMessageAsync(SharedStrings.MessageWasSuccessfullySentToCustomerSupport);
                }
            }
        });

        /// <summary>
        /// Command used when user wants to rate the application.
        /// </summary>
        public IMvxCommand RateApplicationClickCommand => new MvxCommand(() =>
        {
            PhoneService.OpenAppStoreWithCurrentApp();
        });

        /// <summary>
		/// Command used when clicking on Help section.
		/// </summary>
		public IMvxAsyncCommand HelpClickCommand => new MvxAsyncCommand(async () => 
        {
            await BrowserService.TryOpenBrowser(HelpUrl);
		});

        /// <summary>
		/// Command used when clicking on Faq section.
		/// </summary>
		public IMvxAsyncCommand FaqClickCommand => new MvxAsyncCommand(async () => 
        {
            await BrowserService.TryOpenBrowser(FaqUrl);
		});

        /// <summary>
		/// Command used when clicking on News section.
		/// </summary>
		public IMvxAsyncCommand NewsClickCommand => new MvxAsyncCommand(async () => 
        {
            await BrowserService.TryOpenBrowser(NewsUrl);
		});

        /// <summary>
		/// Command used when clicking on Agreements section.
		/// </summary>
		public IMvxAsyncCommand AgreementsClickCommand => new MvxAsyncCommand(async () => 
        {
            await BrowserService.TryOpenBrowser(AgreementsUrl);
		});

        /// <summary>
		/// Command used when clicking on Copyright section.
		/// </summary>
		public IMvxAsyncCommand CopyrightClickCommand => new MvxAsyncCommand(async () =>
		{
			await BrowserService.TryOpenBrowser(CopyrightUrl);
        });

        /// <summary>
        /// Command used when clicking on version section.
        /// </summary>
        public IMvxCommand VersionClickCommand => new MvxCommand(() =>
        {
            // The rights check comes before the counter, so a user who may not send the database
            // or run an overall sync never advances it.
            var userCompanyRightsCheckService = MvvmCross.Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>();
            if (!userCompanyRightsCheckService.CanSendDatabaseOrExecuteOverallSync())
            {
                return;
            }

            // The counter is never reset. Clicks 1 to 4 do nothing, click 5 sets the flag, and
            // later clicks only increment because the flag is already true.
            clickCount++;
            if (clickCount >= SUPPORT_COUNTER_LIMIT && !IsSupportButtonVisible)
            {
                IsSupportButtonVisible = true;
            }
        });

        /// <summary>
        /// Is support button in settings visible?
        /// </summary>
        public bool IsSupportButtonVisible
        {
            get
            {
                return isSupportButtonVisible;
            }
            set
            {
                // Returning early on an equal value keeps bindings from getting a PropertyChanged
                // event when nothing changed.
                if (isSupportButtonVisible == value)
                {
                    return;
                }

                isSupportButtonVisible = value;
                // The string must match the property name exactly, or bound views will not
                // refresh.
                RaisePropertyChanged("IsSupportButtonVisible");
            }
        }

        /// <summary>
        /// Command used when the app data should be exported.
        /// </summary>
        public IMvxAsyncCommand ExportAppDataCommand => new MvxAsyncCommand(async () =>
        {
            // The progress indicator is disposed when this block exits, so it covers the export,
            // the reinitialization and the error dialogs.
            using (DoWithProgressIndicator(SharedStrings.AppDataExportInProgress))
            {
                try
                {
                    // The path is read before Clear, and the copy later uses this saved value
                    // rather than asking the cleared provider again.
                    var currentDbPath = MvvmCross.Mvx.IoCProvider.Resolve<IDatabaseProvider>().CurrentDbPath;
                    // The provider stays cleared while the database file is copied. The finally
                    // block below reinitializes it whether or not the export succeeded.
                    MvvmCross.Mvx.IoCProvider.Resolve<IDatabaseProvider>().Clear();
                    try
                    {
                        // The temp folder is emptied first so the archive holds only this run's
                        // files. The share folder is emptied just before zipping, which removes
                        // any earlier archive.
                        PrepareSupportDataTempDirectory();
                        await ExportDatabase(currentDbPath);
                        await ExportApplicationSettings();
                        await ExportApplicationInfo();
                        await ExportDeviceInfo();
                        PrepareSupportDataShareDirectory();
                        await CompressAndSendSupportData();
                    }
                    finally
                    {
                        try
                        {
                            // Reinitialization uses the current session's user and company GUIDs,
                            // which are the same ones the export reads.
                            await MvvmCross.Mvx.IoCProvider.Resolve<IDatabaseProvider>().Initialize(App.Session.UserGuid, App.Session.CompanyGuid);
                        }
                        catch (Exception exc)
                        {
                            // A failed reinitialization is handled here: the user sees a login
                            // error, is sent to the login page, and the error is logged. If an
                            // export step had thrown, that exception resumes after this block, so
                            // the export error dialog follows.
                            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.ErrorLoginDatabase);
                            await App.RedirectToLoginPage(true);
                            
                            ErrorLog.LogError(LoggedError.Create(exc, "export_app_data_initializeDB"));
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Reached by failures in any export step, and also by failures of the provider
                    // path lookup or Clear, which happen before the inner try.
                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.AppDataExportError);

                    ErrorLog.LogError(LoggedError.Create(exc, "export_app_data"));
                }
            }
        });

        /// <summary>
        /// Command used when executing complete synchronization of data.
        /// </summary>
        public IMvxCommand ExecuteCompleteSyncCommand => new MvxCommand(StartCompleteSynchronization);

        /// <summary>
        /// EnsureDirectoryEmpty is applied to the temp folder that collects the database copy and
        /// the JSON files.
        /// </summary>
        private void PrepareSupportDataTempDirectory()
        {
            var dirPath = FileService.GetSupportDataTempDirPath();
            FileService.EnsureDirectoryEmpty(dirPath);
        }

        /// <summary>
        /// EnsureDirectoryEmpty is applied to the share folder, which receives only the final zip
        /// archive.
        /// </summary>
        private void PrepareSupportDataShareDirectory()
        {
            var dirPath = FileService.GetSupportDataShareDirPath();
            FileService.EnsureDirectoryEmpty(dirPath);
        }

        /// <summary>
        /// The copy keeps the source extension: a path ending in ".db" becomes "database.db" in the
        /// temp folder. Task.Run moves the blocking copy off the calling thread, and overwrite
        /// replaces any file left from an earlier run.
        /// </summary>
        private async Task ExportDatabase(string dbPath)
        {
            var ext = System.IO.Path.GetExtension(dbPath);
            var supportDataTempDir = FileService.GetSupportDataTempDirPath();
            await Task.Run(() => System.IO.File.Copy(dbPath, System.IO.Path.Combine(supportDataTempDir, "database" + ext), overwrite: true));
        }

        /// <summary>
        /// Writes app_settings.json with the session user, company and company name, the device
        /// identifier data, the overall sync date and the per-entity sync dates.
        /// </summary>
        private async Task ExportApplicationSettings()
        {
            var userId = App.Session.UserGuid;
            var companyId = App.Session.CompanyGuid;
            var entitySyncDateInfo = CreateEntitySyncDateInfo();

            var appSettingsExport = new ApplicationSettingsExportDto()
            {
                UserId = userId,
                CompanyId = companyId,
                CompanyName = App.Session.Company.CompanyName,
                IsUsingLegacyDeviceId = SettingsProvider.CompanySettings.IsUsingLegacyDeviceIdentificator(),
                UniqueDeviceId = MvvmCross.Mvx.IoCProvider.Resolve<IDeviceIdentificationService>().GetUniqueDeviceId(userId, companyId),
                OverallSyncDate = SettingsProvider.CompanySettings.GetOverallSyncDate(),
                EntitySyncDateInfo = entitySyncDateInfo
            };

            var appSettingsExportFilePath = System.IO.Path.Combine(FileService.GetSupportDataTempDirPath(), "app_settings.json");
            var appSettingsExportFileContent = MvvmCross.Mvx.IoCProvider.Resolve<IJsonSerializationService>()
                .SerializeToString(appSettingsExport);
            await System.IO.File.WriteAllTextAsync(appSettingsExportFilePath, appSettingsExportFileContent);
        }

        /// <summary>
        /// Gathers sync dates in three groups: entity types that sync changes and deletes
        /// separately, entity types that sync by replacing all their entities, and the common-data
        /// categories.
        /// </summary>
        private static SyncDateInfoDto CreateEntitySyncDateInfo()
        {
            var entitySyncDateInfo = new SyncDateInfoDto();
            var entityTypeProvider = MvvmCross.Mvx.IoCProvider.Resolve<EntityTypeProvider>();
            var companySettings = SettingsProvider.CompanySettings;

            foreach (var entityTypeWithName in entityTypeProvider.GetEntityTypesWithSeparatedPartialSyncOfChangesAndDeletes())
            {
                var entityType = entityTypeWithName.Type;
                // The filter parameter separates several sync streams of one entity type. It is
                // appended to the type name to build the key, so a type named Invoice with
                // parameter "X" gets "InvoiceX".
                var name = entityTypeWithName.MethodFilterParameter;

                // Separately synced types store two dates, one for downloaded changes and one for
                // downloaded deletions, and both go under the same key.
                var changedEntitiesSyncDate = companySettings.GetSyncDate(entityType, name, EntitySyncTypeEnum.DownloadChangedEntities);
                var deletedEntitiesSyncDate = companySettings.GetSyncDate(entityType, name, EntitySyncTypeEnum.DownloadDeletedEntities);

                entitySyncDateInfo.AddEntitySyncDateInfo(entityType.Name + name, changedEntitiesSyncDate, deletedEntitiesSyncDate);
            }

            foreach (var entityType in entityTypeProvider.GetEntityTypesWithSynchronizationByReplacingAllEntities())
            {
                // Replace-all types keep only a changed-entities date, stored with an empty filter
                // parameter, and are keyed by the bare type name.
                var syncDate = companySettings.GetSyncDate(entityType, string.Empty, EntitySyncTypeEnum.DownloadChangedEntities);
                entitySyncDateInfo.AddEntitySyncDateInfo(entityType.Name, syncDate);
            }

            // None is left out because it is not a real sync category.
            var commonDataSyncTypes = Enum.GetValues(typeof(CommonDataSyncTypeEnum))
                .Cast<CommonDataSyncTypeEnum>()
                .Where(v => v != CommonDataSyncTypeEnum.None);

            foreach (var commonDataSyncType in commonDataSyncTypes)
            {
                // Common data categories use their own GetSyncDate overload keyed by the enum
                // value instead of by an entity type.
                var syncDate = companySettings.GetSyncDate(commonDataSyncType);
                entitySyncDateInfo.AddEntitySyncDateInfo(commonDataSyncType, syncDate);
            }

            return entitySyncDateInfo;
        }

        /// <summary>
        /// Serializes the shared AppInfo instance as it is at export time into app_info.json.
        /// </summary>
        private async Task ExportApplicationInfo()
        {
            var appInfoPath = System.IO.Path.Combine(FileService.GetSupportDataTempDirPath(), "app_info.json");
            var appInfoContent = MvvmCross.Mvx.IoCProvider.Resolve<IJsonSerializationService>()
                .SerializeToString(AppInfo.Instance);
            await System.IO.File.WriteAllTextAsync(appInfoPath, appInfoContent);
        }

        /// <summary>
        /// Device details come from IDeviceInfoProvider and are written to device_info.json next to
        /// the other export files.
        /// </summary>
        private async Task ExportDeviceInfo()
        {
            var deviceInfo = MvvmCross.Mvx.IoCProvider.Resolve<IDeviceInfoProvider>().GetDeviceInfo();
            var deviceInfoPath = System.IO.Path.Combine(FileService.GetSupportDataTempDirPath(), "device_info.json");
            var deviceInfoContent = MvvmCross.Mvx.IoCProvider.Resolve<IJsonSerializationService>()
                .SerializeToString(deviceInfo);
            await System.IO.File.WriteAllTextAsync(deviceInfoPath, deviceInfoContent);
        }

        private async Task CompressAndSendSupportData()
        {
            // The UTC timestamp uses hyphens for every separator, so the archive name holds no
            // colons or spaces.
            var timestampText = DateTime.UtcNow.ToString("yyyy-MM-dd-HH-mm-ss");
            var companyId = App.Session.CompanyGuid;
            var tempDir = FileService.GetSupportDataTempDirPath();
            var sharedDir = FileService.GetSupportDataShareDirPath();
            // The archive name combines the company GUID and the timestamp:
            // app_data_{companyId}_{timestamp}.zip.
            var outputArchivePath = System.IO.Path.Combine(sharedDir, $"app_data_{companyId}_{timestampText}.zip");

            // The whole temp folder is zipped, so everything written by the earlier steps ends up
            // in the archive.
            await FileService.ZipFiles(tempDir, outputArchivePath);

            var fileShareInfo = new FileShareInfo()
            {
                FileDetailInfoList = new List<FileDetailInfo>
                {
                    new FileDetailInfo()
                    {
                        FilePath = outputArchivePath,
                        FileContentType = "application/zip"
                    }
                },
                FileTitle = SharedStrings.AppDataExportTitle,
                EmailSubject = string.Format(SharedStrings.AppDataExportSubject, App.Session.Company.CompanyName),
                RecipientEmailList = new List<string>
                {
                    SharedStrings.SupportEmail
                },
                EmailText = SharedStrings.AppDataExportText
            };

            // Hands the archive to the sharing service as an email to the support address, with a
            // subject that includes the company name.
            await MvvmCross.Mvx.IoCProvider.Resolve<IFileSharingService>().SendFileByEmail(fileShareInfo);
        }

        /// <summary>
        /// The method is async void because MvxCommand takes a plain Action.
        /// </summary>
        private async void StartCompleteSynchronization()
        {
            var isPositivelyConfirmed = await UserInteractionService.ShowYesNoDialogAsync(
                            SharedStrings.ExecuteCompleteSync,
                            SharedStrings.ConfirmAndStartCompleteSynchronization);

            // Declining the dialog returns before any sync key is cleared, so nothing changes.
            if (!isPositivelyConfirmed)
            {
                return;
            }

            // The sync keys are cleared before StartSync so that the sync started next sees none
            // of them.
            SettingsProvider.CompanySettings.ClearAllSyncKey();

            SyncManager.Instance.StartSync();

            // The closing info is stored before CloseSelf, so it is already in the shared cache
            // when the view closes.
            NavigationStaticCache.CachedObject = new AboutViewModelClosingInfo()
            {
                WasCompleteSyncStarted = true
            };

            CloseSelf();
        }

        /// <summary>
        /// Builds the licence validity line from the day count and the session's licence dates.
        /// </summary>
        private string GetNumberOfDaysUntilEndOfLicenseText()
        {
            string text;

            var numberOfDaysUntilEndOfLicense = LicenceService.GetNumberOfDaysUntilEndOfLicense();

            // Only a positive count takes this branch, so zero remaining days shows the expiry
            // message. With 12 days left, the text is "12" followed by the formatted
            // end-of-validity text with the LicenceValidTo date.
            if (numberOfDaysUntilEndOfLicense > 0)
            {
                text = numberOfDaysUntilEndOfLicense + string.Format(SharedStrings.EndOfValidity, App.Session.LicenceInfo?.LicenceValidTo?.ToShortDateString());
            }
            else
            {
                // The message names the day after the effective validity end. If the licence info
                // or that date is null, string.Format leaves an empty placeholder.
                var effectiveDay = App.Session.LicenceInfo?.LicenceEffectiveValidTo?.AddDays(1);

                text = string.Format(SharedStrings.LicenceExpiredAndApplicationWillSwitchToStartVersionSoon,
                    effectiveDay?.ToShortDateString());
            }

            return text;
        }
    }
}
