/*
 * Switches the app between companies and rebuilds the in-memory CurrentSession for a user and
 * company. ActivateCompany clears the old session and initializes settings, the database and API
 * clients for the pair. It then builds the session, publishes CompanyChanged and resets navigation
 * to RootViewModel. ReconstructCurrentCompanyMemorySession repeats the middle steps for the stored
 * current user and company, but without the download fallbacks or navigation. Most services are
 * resolved from the MvvmCross IoC container at each use, and shared state lives in
 * SettingsProvider and App.Session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.Api.CompanyInfo;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.Core.Clients;
using Pohoda.Core.Api.UserAccount;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.GeneralLists;
using Pohoda.Core.Filters;
using Pohoda.Core.Licencing;
using Pohoda.Core.Licencing.Dtos;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.Settings.Models;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Velsara.Common.Exceptions;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services
{
    /// <summary>
    /// Keeps only the messenger as a field; the API client property resolves from the container on
    /// every access.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    public class ActiveCompanyManagementService
    {
        private CompanyInfoApiClient CompanyInfoApiClient => Mvx.IoCProvider.Resolve<CompanyInfoApiClient>();

        private IMvxMessenger messenger;

        public ActiveCompanyManagementService()
        {
            messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        }

        public bool IsCompanyReadyForOfflineUsage(Guid userId, Guid companyId)
        {
            var userSettings = SettingsProvider.GetUserSettingsFor(userId);
            return userSettings.IsCompanyReadyForOfflineUsage(companyId);
        }

        /// <summary>
        /// Settings are initialized first because the later steps read
        /// SettingsProvider.UserSettings and GlobalSettings; the API client provider then receives
        /// the base URL, then the user, then the company, in that order.
        /// </summary>
        public async Task InitializeServicesForCompany(Guid userId, Guid companyId)
        {
            SettingsProvider.InitializeUserSettings(userId);
            SettingsProvider.InitializeCompanySettings(userId, companyId);

            // Records companyId as current, so GetCurrentCompanyInfo below hands this company to
            // InitializeForCompany.
            SettingsProvider.UserSettings.UpdateCurrentCompanyInfo(companyInfo => companyInfo.Guid = companyId);

            await Mvx.IoCProvider.Resolve<IDatabaseProvider>().Initialize(userId, companyId);

            CommonApiClientProvider.Initialize(SettingsProvider.GlobalSettings.GetCustomApiUrl());
            CommonApiClientProvider.InitializeForUser(await SettingsProvider.GlobalSettings.GetCurrentUserInfo());
            CommonApiClientProvider.InitializeForCompany(SettingsProvider.UserSettings.GetCurrentCompanyInfo());
        }

        /// <summary>
        /// Downloads and saves the current user with rights and then the company settings; a
        /// failure in either throws AppException, and a failed user download stops the company
        /// download from starting.
        /// </summary>
        public async Task InitializeCompanyNecessaryData(Guid companyId)
        {
            await DownloadAndSaveUserInfo(companyId);
            await DownloadAndSaveCompany();
        }

        /// <summary>
        /// Downloads and saves the user, then re-reads the user info with rights from the database.
        /// Any exception is logged and swallowed, returning the original, possibly null, info. A
        /// successful call is logged too, since reaching here means the data was missing locally.
        /// </summary>
        private async Task<UserInfo> TryDownloadAndSaveUserInfo(UserInfo originalUserInfo, Guid userId, Guid companyId)
        {
            try
            {
                await DownloadAndSaveUserInfo(companyId);
                var newUserInfo = await Mvx.IoCProvider.Resolve<UserInfoService>().GetUserInfoWithRightsAsync(userId, companyId);
                LogUserDownloadInfo(originalUserInfo, newUserInfo, null);

                // Falls back to the original info when the re-read gives null.
                return newUserInfo ?? originalUserInfo;
            }
            catch (Exception e)
            {
                LogUserDownloadInfo(originalUserInfo, null, e);
                return originalUserInfo;
            }
        }

        /// <summary>
        /// Turns an unsuccessful response into AppException with a user-facing message; the
        /// NotSupportedAppVersion code also writes an event-log entry before the throw.
        /// </summary>
        private async Task DownloadAndSaveUserInfo(Guid companyGuid)
        {
            var apiResponse = await Mvx.IoCProvider.Resolve<UserAccountApiClient>().GetCurrentUserWithRights();
            if (!apiResponse.IsSuccess)
            {
                string message;
                if (apiResponse.ApiErrorCode == ErrorCode.NotSupportedAppVersion)
                {
                    LogProvider.EventLog.LogEventNotSupportedAppVersion();
                    message = SharedStrings.NotSupportedVersionInfoMessage;
                }
                else
                {
                    message = SharedStrings.ErrorWhenDownloadingInfoAboutUser;
                }

                throw new AppException("MphCommonError", message);
            }

            await Mvx.IoCProvider.Resolve<UserInfoService>().InsertOrUpdateUserInfoWithRightsAsync(apiResponse.Data, companyGuid);
        }

        /// <summary>
        /// Writes to the error log even on success, with the suffix telling the outcome. The entity
        /// type is "User info" when nothing was found locally and "User company rights" when the
        /// user existed without rights.
        /// </summary>
        private void LogUserDownloadInfo(UserInfo originalUserInfoWithRights, UserInfo downloadedUserInfoWithRights, Exception e)
        {
            var downloadResultMessageForLog = CreateDownloadResultMessageForLog(downloadedUserInfoWithRights);
            var entityType = originalUserInfoWithRights == null ? "User info" : "User company rights";
            string additionalData = null;
            if (e != null)
            {
                additionalData = $"Exception: {e.Message}{Environment.NewLine}{e.StackTrace}";
            }

            var message = $"{entityType} was not present in DB when initializing memory session." + downloadResultMessageForLog;
            var sourceName = GetType().FullName + ".InitializeCompanyMemorySession";
            LogProvider.ErrorLog.LogError(LoggedError.Create(message, sourceName).WithAdditionalData(additionalData));
        }

        /// <summary>
        /// Returns null instead of throwing, so the caller proceeds with no company.
        /// </summary>
        private async Task<Company> TryDownloadAndSaveCompany(Guid companyId)
        {
            try
            {
                await DownloadAndSaveCompany();
                var company = await Mvx.IoCProvider.Resolve<CompanyService>().GetEntityAsync(companyId);
                LogCompanyDownloadInfo(company, null);

                return company;
            }
            catch (Exception e)
            {
                LogCompanyDownloadInfo(null, e);
                return null;
            }
        }

        private async Task DownloadAndSaveCompany()
        {
            var apiResponse = await CompanyInfoApiClient.GetCompanySettings();
            if (!apiResponse.IsSuccess)
            {
                throw new AppException("MphCommonError", SharedStrings.ErrorWhenDownloadingInfoAboutCompany);
            }

            await Mvx.IoCProvider.Resolve<CompanyService>().SaveCompanyAndCreateDefaultSettingsAsync(apiResponse.Data);
        }

        private void LogCompanyDownloadInfo(Company downloadedCompany, Exception e)
        {
            var downloadResultMessageForLog = CreateDownloadResultMessageForLog(downloadedCompany);
            string additionalData = null;
            if (e != null)
            {
                additionalData = $"Exception: {e.Message}{Environment.NewLine}{e.StackTrace}";
            }

            var message = "Company was not present in DB when initializing memory session." + downloadResultMessageForLog;
            var sourceName = GetType().FullName + ".InitializeCompanyMemorySession";
            LogProvider.ErrorLog.LogError(LoggedError.Create(message, sourceName).WithAdditionalData(additionalData));
        }

        /// <summary>
        /// Example: null gives the "Download failed" suffix; any non-null object gives the success
        /// suffix.
        /// </summary>
        private static string CreateDownloadResultMessageForLog(object downloadedObject)
        {
            return downloadedObject == null
                ? " Download failed, opening company without being in DB."
                : " It was successfully downloaded.";
        }

        /// <summary>
        /// Nulls App.Session before services are rebuilt; the new session is stored inside
        /// InitializeCompanyMemorySession. Downloads are allowed here because the reinitializing
        /// flag keeps its false default.
        /// </summary>
        public async Task ActivateCompany(Guid userId, Guid companyId)
        {
            ClearSessionBeforeCompanyChange(userId, companyId);

            await InitializeServicesForCompany(userId, companyId);
            await InitializeCompanyMemorySession(userId, companyId);
            SettingsProvider.CompanySettings.EnsureIsUsingLegacyDeviceIdInitialized(true);

            await FinishCompanyChanging();
        }

        /// <summary>
        /// Refreshes the sync message, broadcasts CompanyChanged and hides any snack bar before
        /// navigating, passing IsCompanyBeingOpened = true to RootViewModel.
        /// </summary>
        public async Task FinishCompanyChanging()
        {
            SyncManager.Instance.UpdateSyncMessageWithSyncDate();

            messenger.Publish(new AppMessages.CompanyChanged(new object()));
            Mvx.IoCProvider.Resolve<IUserInteractionService>().HideSnackBar();

            // Reset navigation to root view. Following line does so by logic from called ViewModel.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<RootViewModel, NavigationParentItemDetail>(
                new NavigationParentItemDetail { IsCompanyBeingOpened = true });
        }

        /// <summary>
        /// Nulls the session and records companyId as current in that user's settings, so later
        /// reads of the current company see the new one.
        /// </summary>
        public void ClearSessionBeforeCompanyChange(Guid userId, Guid companyId)
        {
            App.UpdateSession(null);

            SettingsProvider.GetUserSettingsFor(userId).UpdateCurrentCompanyInfo(companyInfo =>
                companyInfo.Guid = companyId);
        }

        /// <summary>
        /// Returns false when either the stored user id or the current company id is null or empty,
        /// but only after the general settings cache has already been cleared. Otherwise it
        /// rebuilds the session with downloads disabled and returns true.
        /// </summary>
        public async Task<bool> ReconstructCurrentCompanyMemorySession()
        {
            Mvx.IoCProvider.Resolve<GeneralSettingsProvider>().Clear();
            var userId = await SettingsProvider.GlobalSettings.GetCurrentUserGuid();
            var companyId = SettingsProvider.UserSettings.GetCurrentCompanyInfo()?.Guid;
            if (userId.IsNullOrEmpty() || companyId.IsNullOrEmpty())
            {
                return false;
            }

            // The sync manager does not yet contain sync date, which is read in settings provider only when set
            // This is done so that there is no sync date if no sync is done
            SyncManager.Instance.UpdateSyncMessageWithSyncDate();
            ClearSessionBeforeCompanyChange(userId.Value, companyId.Value);

            await InitializeServicesForCompany(userId.Value, companyId.Value);
            await InitializeCompanyMemorySession(userId.Value, companyId.Value, true);
            SettingsProvider.CompanySettings.EnsureIsUsingLegacyDeviceIdInitialized(true);

            return true;
        }

        /// <summary>
        /// Passing true for the last flag skips both network fallbacks, so only local data is used.
        /// The company or the user info can end up null. Either null case clears the overall sync
        /// date and shows a warning after the session is stored.
        /// </summary>
        public async Task InitializeCompanyMemorySession(Guid userId, Guid companyId, bool isReinitializingWhenSessionUnexpectedlyNotInitialized = false)
        {
            var company = await Mvx.IoCProvider.Resolve<CompanyService>().GetEntityAsync(companyId);

            // It should be in database already, unless someone has edited database.
            // If so, try to download info about company rights for offline usage as well as user rights.
            if (company == null && !isReinitializingWhenSessionUnexpectedlyNotInitialized)
            {
                company = await TryDownloadAndSaveCompany(companyId);
            }

            // Stays null without a company. When the lookup finds no device settings, defaults are
            // created, but this local stays null for the session being built.
            CompanyDeviceSettings deviceSettings = null;
            if (company != null)
            {
                deviceSettings = await Mvx.IoCProvider.Resolve<CompanyDeviceSettingsService>().GetEntityAsync(company.DeviceSettingsId);

                // Probably a company from older version of Pohoda that does not contain device settings yet,
                // generate device settings for it.
                if (deviceSettings == null)
                {
                    await Mvx.IoCProvider.Resolve<CompanyService>().SaveCompanyAndCreateDefaultSettingsAsync(company);
                }
            }

            // BankAccountsService typically should be reinitialized even if the session is not null so that it is updated.
            // So bank account gets its new icon update etc.
            var bankAccountList = await Mvx.IoCProvider.Resolve<BankAccountService>().GetOrderedBankAccountListAsync();
            var bankAccounts = new System.Collections.ObjectModel.ObservableCollection<BankAccount>(bankAccountList);

            var cashRegisterList = await Mvx.IoCProvider.Resolve<CashRegisterService>().GetOrderedCashRegisterListAsync();
            var cashRegisters = new System.Collections.ObjectModel.ObservableCollection<CashRegister>(cashRegisterList);

            var countries = await Mvx.IoCProvider.Resolve<CountryComboItemProvider>().GetCountryComboItems();
            var vatRateItems = await Mvx.IoCProvider.Resolve<IVatRateItemService>().GetVatRateItemsAsync();
            var activities = await Mvx.IoCProvider.Resolve<ActivityService>().GetOrderedActivityListAsync();
            var centres = await Mvx.IoCProvider.Resolve<CentreService>().GetOrderedCentreListAsync();

            var currencies = await Mvx.IoCProvider.Resolve<CurrencyService>().GetOrderedCurrencyList();
            // Find returns null when no currency matches the default code, leaving HomeCurrency
            // null.
            var homeCurrency = currencies.Find(x => x.Code == SharedStrings.DefaultCurrencyCode);

            var userInfoService = Mvx.IoCProvider.Resolve<UserInfoService>();
            var userInfoWithRights = await userInfoService.GetUserInfoWithRightsAsync(userId, companyId);
            // Triggers a download both when no user info exists and when it exists without company
            // rights.
            if (userInfoWithRights?.UserCompanyRights == null && !isReinitializingWhenSessionUnexpectedlyNotInitialized)
            {
                // It should be in database already, unless someone has edited database.
                // If so, try to download info about user rights.
                userInfoWithRights = await TryDownloadAndSaveUserInfo(userInfoWithRights, userId, companyId);
            }

            // Reached only with user info present but no rights. Default rights, which allow
            // everything, are assigned on this object, and the overall sync date is cleared.
            if (userInfoWithRights != null && userInfoWithRights.UserCompanyRights == null)
            {
                SettingsProvider.CompanySettings.ClearOverallSyncDate();
                LogProvider.ErrorLog.LogError(LoggedError.Create(
                    "User company rights were not downloaded yet. Using default rights - everything allowed.",
                    GetType().FullName + ".InitializeCompanyMemorySession"));
                userInfoWithRights.UserCompanyRights = userInfoService.CreateDefaultUserCompanyRights(userId, companyId);
            }

            // The awaits inside the initializer run in order, so auth info, licence info and the
            // storage list are fetched one after another.
            var session = new CurrentSession
            {
                UserInfo = userInfoWithRights,
                UserAuthInfo = await SettingsProvider.GlobalSettings.GetCurrentUserAuthInfo(),
                Company = company,
                DeviceSettings = deviceSettings,
                BankAccounts = bankAccounts,
                CashRegisters = cashRegisters,
                Countries = countries,
                VatRateItems = vatRateItems,
                UserGuid = userId,
                CompanyGuid = companyId,
                Activities = activities,
                Centres = centres,
                Currencies = currencies,
                HomeCurrency = homeCurrency,
                LicenceInfo = await GetLicenceInfo(),
                StorageWithAllowedNegativeStockQuantityList = await Mvx.IoCProvider.Resolve<StorageService>().GetStorageNegativeStockQuantityAllowedAsync(),
            };

            // Selling price and payment types are set on the new session before App.UpdateSession
            // publishes it.
            await ReloadSessionBasicSellingPrice(session);
            await ReloadSessionPaymentTypes(session);

            App.UpdateSession(session);

            // The warning comes after the session is published; in both cases the overall sync
            // date is cleared first.
            if (userInfoWithRights == null || company == null)
            {
                // No sync was really done yet
                SettingsProvider.CompanySettings.ClearOverallSyncDate();
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(
                    SharedStrings.Warning, SharedStrings.UserOrCompanyWasNotProperlyDownloadedDoSync);
            }

            await Mvx.IoCProvider.Resolve<IAgendaFilterCache>().InitializeAgendaFilterByAgendaTypeDictionary();
        }

        /// <summary>
        /// Reloads into the current App.Session; construction uses the private overload because the
        /// new session is not yet published.
        /// </summary>
        public Task ReloadSessionBasicSellingPrice()
        {
            return ReloadSessionBasicSellingPrice(App.Session);
        }

        private async Task ReloadSessionBasicSellingPrice(CurrentSession session)
        {
            var basicSellingPrice = await Mvx.IoCProvider.Resolve<SellingPriceService>().GetBasicSellingPriceAsync();
            session.BasicSellingPrice = basicSellingPrice;
        }

        public Task ReloadSessionPaymentTypes()
        {
            return ReloadSessionPaymentTypes(App.Session);
        }

        /// <summary>
        /// An empty result switches to building types from the general payment type list and sets
        /// IsUsingLegacyPaymentTypes to true.
        /// </summary>
        private async Task ReloadSessionPaymentTypes(CurrentSession session)
        {
            var paymentTypes = await Mvx.IoCProvider.Resolve<PaymentTypeService>().GetOrderedPaymentTypesAsync();
            var isUsingLegacyPaymentTypes = false;

            // In case no payment types were loaded, we have to create them from legacy list
            if (!paymentTypes.Any())
            {
                isUsingLegacyPaymentTypes = true;
                paymentTypes = await GeneratePaymentTypesFromGeneralList();
            }

            session.PaymentTypes = paymentTypes;
            session.IsUsingLegacyPaymentTypes = isUsingLegacyPaymentTypes;
        }

        private async Task<List<PaymentType>> GeneratePaymentTypesFromGeneralList()
        {
            var allGeneralPaymentTypes = await Mvx.IoCProvider.Resolve<GeneralPaymentTypeService>().GetAllEntitiesAsync();
            return allGeneralPaymentTypes.Select(CreatePaymentType).ToList();
        }

        /// <summary>
        /// Each generated type is marked default and used in other agendas; sale-voucher use
        /// depends on the key being in TypesUsedForSaleVoucher.
        /// </summary>
        private PaymentType CreatePaymentType(GeneralPaymentType generalPaymentType)
        {
            return new PaymentType
            {
                GeneralPaymentTypeCode = generalPaymentType.Key,
                Name = generalPaymentType.Value,
                IsUsedInSaleVoucher = generalPaymentType.Key.In(GeneralPaymentTypeCodeEnum.TypesUsedForSaleVoucher),
                IsUsedInOtherAgendas = true,
                IsDefault = true,
            };
        }

        /// <summary>
        /// Tries the offline check first; the API is queried only when that check reports an
        /// invalid licence, and its Value is returned.
        /// </summary>
        private async Task<LicenceInfo> GetLicenceInfo()
        {
            var licenceService = Mvx.IoCProvider.Resolve<LicenceService>();
            var licenceCheckResult = licenceService.CheckLicenseOffline();
            if (licenceCheckResult.IsLicenceValid)
            {
                return licenceCheckResult.CurrentLicenceInfo;
            }

            return (await licenceService.UpdateLicenseInfoFromApi(false)).Value;
        }
    }
}
