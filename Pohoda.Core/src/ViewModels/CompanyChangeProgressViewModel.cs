/*
 * Drives the company switch screen. When the view first appears it opens the new company, either
 * activating it at once or loading its data, offering the numbering series transfer and
 * synchronizing, while LoadingText shows progress. Every path ends by closing the screen, and on
 * failure the previous company is activated again first. Synchronization messages reach
 * LoadingText through a PropertyChanged subscription that is removed afterwards and again on
 * disposal.
 */
using System;
using System.ComponentModel;
using Pohoda.Core.Helpers;
using static Pohoda.Core.Logging.LogProvider;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.NumericalSeries;
using MvvmCross;

namespace Pohoda.Core.ViewModels
{
    public partial class CompanyChangeProgressViewModel : ViewModelBase<NavigationChangeCompany>
    {
        private readonly SyncManager syncManager = SyncManager.Instance;

        /// <summary>
        /// Keeps the change from starting again when the view reappears, for example after
        /// returning from numerical series administration.
        /// </summary>
        private bool wasViewAlreadyDisplayed;
        /// <summary>
        /// The company that is activated again when the change fails or the transfer does not
        /// succeed.
        /// </summary>
        private Guid previousCompanyGuid;
        private Guid newCompanyGuid;

        private string header;

        public CompanyChangeProgressViewModel()
        {
            LoadingText = SharedStrings.OpeningCompany;
        }

        public string Header
        {
            get => header;
            set
            {
                if (header == value)
                {
                    return;
                }

                header = value;
                RaisePropertyChanged(nameof(Header));
            }
        }

        public override void Prepare(NavigationChangeCompany parameters)
        {
            base.Prepare(parameters);

            previousCompanyGuid = parameters.OldGuid;
            newCompanyGuid = parameters.NewGuid;
            Header = parameters.Header;
        }

        protected override async System.Threading.Tasks.Task ViewAppearedAsync()
        {
            await base.ViewAppearedAsync();

            if (wasViewAlreadyDisplayed == false)
            {
                wasViewAlreadyDisplayed = true;
                // Started without being awaited, so ViewAppearedAsync finishes while the change
                // runs.
                OpenCompany();
            }
        }

        private async System.Threading.Tasks.Task OnNumericalSeriesTransferCompleted(bool isOk)
        {
            // isOk comes from NavigateToNumericalSeriesAdministration, where false covers both an
            // unsuccessful transfer and a missing result.
            if (isOk)
            {
                // Starts synchronization through the async void wrapper, so this method returns
                // without waiting for it.
                SynchronizeAndOpenCompany(App.Session.UserGuid, newCompanyGuid);
            }
            else
            {
                LoadingText = SharedStrings.OpeningCompany;
                // Returns to the previous company without logging anything or showing an alert.
                await Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().ActivateCompany(App.Session.UserGuid, previousCompanyGuid);
                NavigateBackToCompany();
            }
        }

        private async void OpenCompany()
        {
            await ChangeCompanyAsync();
        }

        /// <summary>
        /// Opens the new company as the login does: a company ready for offline use is activated
        /// at once; otherwise its data is loaded, the numbering series transfer is offered when
        /// possible, and the company is synchronized. Any failure restores the previous company.
        /// </summary>
        private async System.Threading.Tasks.Task ChangeCompanyAsync()
        {
            try
            {
                var activeCompanyManagementService = Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>();
                var userId = App.Session.UserGuid;

                // A company already reported as ready for offline use skips the whole loading and
                // synchronization path.
                if (activeCompanyManagementService.IsCompanyReadyForOfflineUsage(userId, newCompanyGuid))
                {
                    await activeCompanyManagementService.ActivateCompany(userId, newCompanyGuid);
                    NavigateBackToCompany();
                    return;
                }

                // Each preparation step completes before the next one starts.
                activeCompanyManagementService.ClearSessionBeforeCompanyChange(userId, newCompanyGuid);
                await activeCompanyManagementService.InitializeServicesForCompany(userId, newCompanyGuid);
                await activeCompanyManagementService.InitializeCompanyNecessaryData(newCompanyGuid);
                await activeCompanyManagementService.InitializeCompanyMemorySession(userId, newCompanyGuid);

                LoadingText = SharedStrings.NumericalSeriesCheck;
                var availabilityCheckResult = await Mvx.IoCProvider.Resolve<NumericalSeriesAdministrationService>().CheckDeviceNumericalSeriesForTransfer();
                if (!availabilityCheckResult.IsSuccess)
                {
                    // The previous company is restored before the alert is shown. The result's
                    // Exception may be null, in which case nothing is logged.
                    await OnCompanyChangeError(availabilityCheckResult.Exception);
                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.ErrorChangeCompany, availabilityCheckResult.ErrorMessage);
                    return;
                }

                if (availabilityCheckResult.Data.IsNumericalSeriesTransferPossible)
                {
                    await OnNumericalSeriesTransferCompleted(await NavigateToNumericalSeriesAdministration());
                }
                else
                {
                    await SynchronizeAndOpenCompanyAsync(userId, newCompanyGuid);
                }
            }
            catch (Exception exception)
            {
                await OnCompanyChangeError(exception);
                await UserInteractionService.ShowAlertAsync(SharedStrings.ErrorChangeCompany);
            }
        }

        private async System.Threading.Tasks.Task OnCompanyChangeError(Exception exception)
        {
            if (exception != null)
            {
                ErrorLog.LogError(LoggedError.Create(exception, $"{GetType().FullName}.{nameof(ChangeCompanyAsync)}"));
            }

            // Falls back to the stored current user when there is no session. If neither gives a
            // user, nothing is reactivated and the screen stays open.
            var userGuid = App.TryGetSession()?.UserGuid ?? await SettingsProvider.GlobalSettings.GetCurrentUserGuid();
            if (userGuid.HasValue)
            {
                await Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().ActivateCompany(userGuid.Value, previousCompanyGuid);
                NavigateBackToCompany();
            }
        }

        private void NavigateBackToCompany()
        {
            CloseSelf();
        }

        private async System.Threading.Tasks.Task<bool> NavigateToNumericalSeriesAdministration()
        {
            LoadingText = SharedStrings.NumericalSeriesAdministration;

            var transferResult = await NavigationService.Navigate<NumericalSeriesAdministrationViewModel, Velsara.Common.Util.CommonOperationResult>();
            // A null result, such as leaving the screen without one, counts as an unsuccessful
            // transfer.
            return transferResult?.IsOk ?? false;
        }

        private async void SynchronizeAndOpenCompany(Guid userId, Guid companyId)
        {
            await SynchronizeAndOpenCompanyAsync(userId, companyId);
        }

        private async System.Threading.Tasks.Task SynchronizeAndOpenCompanyAsync(Guid userId, Guid companyId)
        {
            // The company is marked ready before synchronizing, whatever the outcome of the
            // synchronization.
            SettingsProvider.UserSettings.SetIsCompanyReadyForOfflineUsage(companyId);

            syncManager.PropertyChanged += OnSyncManagerPropertyChanged;

            // The suppression scope is disposed when synchronization ends, even if it throws.
            using (syncManager.ExecuteWithPropertyChangedMessageSuppressed())
            {
                await syncManager.SynchronizeAsync();
            }

            // If SynchronizeAsync throws, this line is skipped, and OnDisposed removes the handler
            // in that case.
            syncManager.PropertyChanged -= OnSyncManagerPropertyChanged;

            LoadingText = SharedStrings.OpeningCompany;

            // A failed synchronization does not stop the change. The user is told, may view the
            // details, and the company is still opened.
            if (syncManager.Status != SyncManager.SyncStatus.Done)
            {
                var showDetailChoice = new DialogChoice(SharedStrings.ExceptionDetail, null, AlertMessageEventArgs.MessageLength.Long);
                var acceptChoice = new DialogChoice(SharedStrings.Continue, null, AlertMessageEventArgs.MessageLength.Long);
                var choice = await UserInteractionService.ShowDecisionDialogAsync(
                    SharedStrings.SyncError,
                    SharedStrings.SyncErrorOccurredRetrySyncAfterCompanyOpened,
                    showDetailChoice,
                    acceptChoice);

                if (choice == showDetailChoice)
                {
                    // Prefers the API message, then the exception text, then a generic text. The
                    // exception is cleared once it has been shown.
                    var message = syncManager.ApiMessage ?? syncManager.Exception?.Message ?? SharedStrings.SyncUnexpectedError;
                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.ExceptionDetail, message);
                    syncManager.Exception = null;
                }
            }

            await Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().FinishCompanyChanging();
            NavigateBackToCompany();
        }

        private void OnSyncManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Message changes update the loading text; other synchronization properties are
            // ignored.
            if (e.PropertyName.Equals(nameof(SyncManager.Message)) == false)
            {
                return;
            }

            UpdateLoadingTextFromSyncManager();
        }

        private void UpdateLoadingTextFromSyncManager()
        {
            if (syncManager != null)
            {
                LoadingText = CreateLoadingText(syncManager.Message);
            }
        }

        private string CreateLoadingText(string agendaDescription)
        {
            // Produces two lines: the synchronization caption first, then the current agenda
            // description.
            return SharedStrings.Sync + "\r\n" + agendaDescription;
        }

        protected override void OnDisposed()
        {
            syncManager.PropertyChanged -= OnSyncManagerPropertyChanged;
            base.OnDisposed();
        }
    }
}
