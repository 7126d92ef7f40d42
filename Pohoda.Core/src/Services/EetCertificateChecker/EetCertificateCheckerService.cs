/*
 * Warns the user when the EET certificate set in the device settings can't be loaded, isn't valid
 * yet, expires within 14 days or has already expired. The overload without certificate info checks
 * the settings, initialises the certificate provider with the stored alias and passes the loaded
 * certificate info to the second overload. That overload classifies the dates through
 * CheckEetCertificateExpiration and picks a message. ShowDialog then offers either settings, FAQ
 * and OK buttons, or just FAQ and OK. Services and dialog choices are resolved or built on first
 * use and cached per instance of this service.
 */
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Settings;
using Velsara.Common.Extensions;
using Velsara.Eet.Models;
using Velsara.Eet.Security;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Pohoda.Core.Services.EetCertificateChecker
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class EetCertificateCheckerService : IEetCertificateChecker
    {
        private ICertificateProvider certificateProvider;
        private DialogChoice confirmChoice;
        private IMvxMessenger messenger;
        private DialogChoice openSettingsChoice;
        private DialogChoice openFaqWithNavigationChoice;
        private DialogChoice openFaqChoice;

        /// <summary>
        /// Resolved from the IoC container on first access and reused afterwards; the same lazy
        /// pattern backs the messenger and every dialog choice below.
        /// </summary>
        private ICertificateProvider CertificateProvider => certificateProvider ?? (certificateProvider = Mvx.IoCProvider.Resolve<ICertificateProvider>());
        public DialogChoice ConfirmChoice => confirmChoice ?? (confirmChoice = DialogChoice.CreateOk());
        protected IMvxMessenger Messenger => messenger ?? (messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>());

        public DialogChoice OpenSettingsChoice => openSettingsChoice ?? (openSettingsChoice = new DialogChoice()
        {
            ButtonText = SharedStrings.SettingsEET,
            ButtonAction = async () =>
            {
                // Opens settings on tab index 1, then publishes the agenda change so listeners
                // treat settings as the selected agenda.
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<SettingsViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail() { DisplayedTabIndex = 1 });
                Messenger.Publish(new SelectedAgendaChangedMessage(this, typeof(SettingsViewModel)));
            }
        });

        public DialogChoice OpenFaqWithNavigationChoice => openFaqWithNavigationChoice ?? (openFaqWithNavigationChoice = new DialogChoice()
        {
            ButtonText = SharedStrings.Faq,
            ButtonAction = async () =>
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<SettingsViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail() { DisplayedTabIndex = 1 });
                Messenger.Publish(new SelectedAgendaChangedMessage(this, typeof(SettingsViewModel)));
                // Same navigation as the settings choice, followed by opening the FAQ page in the
                // browser once navigation has finished.
                await Browser.OpenAsync(SharedStrings.EetWillExpireFaqUrl);
            }
        });

        public DialogChoice OpenFaqChoice => openFaqChoice ?? (openFaqChoice = new DialogChoice()
        {
            ButtonText = SharedStrings.Faq,
            ButtonAction = async () => await Browser.OpenAsync(SharedStrings.EetWillExpireFaqUrl)
        });

        public async Task CheckEetCertificateExpirationAndInformUser(bool shouldShowOpenSettingsChoice)
        {
            // Returns silently when EET isn't supported or is disabled, when there are no device
            // settings, or when no certificate alias is stored.
            if (!AppFeatureDetection.IsEetSupported || App.Session.DeviceSettings is null || !App.Session.DeviceSettings.IsEetEnabled || App.Session.DeviceSettings.EetCertificateAlias.IsNullOrWhiteSpace())
            {
                return;
            }

            CertificateInfo certificateInfo;

            try
            {
                await CertificateProvider.Init(App.Session.DeviceSettings.EetCertificateAlias);
            }
            catch(Exception ex)
            {
                // Clearing the alias and saving the settings means later calls stop at the guard
                // above until a certificate is chosen again.
                App.Session.DeviceSettings.EetCertificateAlias = null;

                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"EetCertificateCheckerService.CheckEetCertificateExpirationAndInformUser - Init EET certificate failed."));
                await Mvx.IoCProvider.Resolve<CompanyDeviceSettingsService>().UpdateEntityAsync(App.Session.DeviceSettings);
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.Warning, SharedStrings.EetCertificateUsedIsNotConfirmedSelectCorrectCertificateInSettingsAgendaOnEetTab);
                return;
            }

            certificateInfo = CertificateProvider.GetCertificateInfo();
            await CheckEetCertificateExpirationAndInformUser(shouldShowOpenSettingsChoice, certificateInfo);
        }

        public async Task CheckEetCertificateExpirationAndInformUser(bool shouldShowOpenSettingsChoice, CertificateInfo certificateInfo)
        {
            if (certificateInfo is null)
            {
                return;
            }

            // Only the date parts are compared, so the time of day in ValidFrom and ValidTo
            // doesn't affect the result.
            var validToDate = certificateInfo.ValidTo.Date;
            EetCertificateValidityEnum validityCheck = CheckEetCertificateExpiration(certificateInfo.ValidFrom.Date, validToDate);

            switch (validityCheck)
            {
                case EetCertificateValidityEnum.NotYetValid:
                    await ShowDialog(shouldShowOpenSettingsChoice, SharedStrings.EetCertificateIsNotValid);
                    break;
                case EetCertificateValidityEnum.WillSoonExpire:
                    // Both operands are midnight dates, so Days is a whole day count. With ValidTo
                    // three days ahead it is 3, and that count also picks the grammatical form of
                    // the word for days.
                    TimeSpan timeToExpire = validToDate - DateTime.Today;
                    var correctWord = timeToExpire.Days.GetCorrectWordFormByCount(SharedStrings.DaysMoreThanFive, SharedStrings.DaysMoreThanOneLessThanFive, SharedStrings.Day);
                    await ShowDialog(shouldShowOpenSettingsChoice, string.Format(SharedStrings.EetCertificateWillSoonExpire, timeToExpire.Days, correctWord));
                    break;
                case EetCertificateValidityEnum.Expired:
                    await ShowDialog(shouldShowOpenSettingsChoice, SharedStrings.EetCertificateIsExpired);
                    break;
                case EetCertificateValidityEnum.Valid:
                    break;
            }
        }

        /// <summary>
        /// Checks run in order against today's date. A start date after today wins over everything;
        /// then an end date on or before today means expired; then an end date within 14 days means
        /// it will soon expire. With today as day D, an end date of D gives Expired, D+14 gives
        /// WillSoonExpire and D+15 gives Valid.
        /// </summary>
        public EetCertificateValidityEnum CheckEetCertificateExpiration(DateTime validFromDate, DateTime validToDate)
        {
            if(validFromDate > DateTime.Today)
            {
                return EetCertificateValidityEnum.NotYetValid;
            }
            else if(validToDate <= DateTime.Today)
            {
                return EetCertificateValidityEnum.Expired; 
            }
            else if(validToDate.AddDays(-14) <= DateTime.Today)
            {
                return EetCertificateValidityEnum.WillSoonExpire;
            }
            else
            {
                return EetCertificateValidityEnum.Valid;
            }
        }

        /// <summary>
        /// The three-choice form adds a shortcut to EET settings; passing false gives only the FAQ
        /// and confirmation buttons.
        /// </summary>
        private async Task ShowDialog(bool shouldShowOpenSettingsChoice, string message)
        {
            if (shouldShowOpenSettingsChoice)
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowThreeChoiceDialogAsync(SharedStrings.Warning, message, OpenSettingsChoice, OpenFaqWithNavigationChoice, ConfirmChoice);
            }
            else
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowDecisionDialogAsync(SharedStrings.Warning, message, OpenFaqChoice, ConfirmChoice);
            }
        }
    }
}
