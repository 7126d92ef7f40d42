/*
 * Decides whether records can be added to an entity's agenda, and warns when its record count
 * nears or reaches the limit while the license is not valid. A valid offline license check ends
 * every path early. Otherwise AgendaRecordCountService supplies the current and maximum count, the
 * records about to be created are added to the current count, and the sum is compared with the
 * maximum. CheckIfCanAddAnotherRecordAndShowMessage builds on the private CanAddAnotherRecord and
 * may let the user refresh the licence from the API and check again.
 * CheckRecordCountLimitAndShowMessageWhenNeeded only raises alerts from the 80 % mark upward.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Licencing;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Providers;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.RecordCountLimit
{
    /// <summary>
    /// Service for checking record count limit
    /// </summary>
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class RecordCountLimitCheckService
    {
        // if record count limit is approaching, e.g. maximum item count in list is 10 and current count is 8, it is notified
        private const decimal ApproachingLimitConstant = 0.8m;

        private IUserInteractionService userInteractionService;
        private AgendaInfoService agendaInfoService;

        /// <summary>
        /// Both lazy properties resolve their service from the MvvmCross container on first use and
        /// keep it for the life of this instance.
        /// </summary>
        private IUserInteractionService UserInteractionService => userInteractionService ??= Mvx.IoCProvider.Resolve<IUserInteractionService>();

        private AgendaInfoService AgendaInfoService => agendaInfoService ??= Mvx.IoCProvider.Resolve<AgendaInfoService>();

        /// <summary>
        /// Starts check of record count limit for specified entity that will be created
        /// </summary>
        public async Task<bool> CheckIfCanAddAnotherRecordAndShowMessage<TEntity>(int countOfRecordsBeingCreated = 1)
        {
            // The tuple carries the license check result as well, because the branches below
            // depend on why the answer was no.
            var (canAdd, licenseCheckResult) = await this.CanAddAnotherRecord<TEntity>(countOfRecordsBeingCreated);

            if (canAdd)
            {
                return true;
            }

            // Usable local licence data makes the refusal final, so only the limit message is
            // shown and no verification is offered.
            if (licenseCheckResult.IsLocalLicenceInfoUsable)
            {
                await this.ShowRecordLimitExceededMessage<TEntity>();
                return false;
            }

            var verifyLicenseOption = DialogChoice.Create(SharedStrings.VerifyLicense);
            // The dialog explains why the local licence data could not be used and offers a choice
            // between Cancel and license verification.
            var choice = await UserInteractionService.ShowDecisionDialogAsync(
                SharedStrings.Warning,
                licenseCheckResult.LocalLicenceInfoNotUsableReasonMessage, DialogChoice.CreateCancel(),
                verifyLicenseOption);

            // Casting to object forces a reference comparison, so only the exact
            // verifyLicenseOption instance counts; Cancel or any other result ends with false.
            if ((object) choice != verifyLicenseOption)
            {
                return false;
            }

            var viewModelContextProvider = Mvx.IoCProvider.Resolve<IViewModelContextProvider>();

            // With no current view model the cast yields null and so does the handler, which is
            // why the handler passes through EmptyIfNull before the using block.
            ViewModelProgressIndicatorHandler progressIndicatorHandler =
                ((IProgressIndicatorViewModel) viewModelContextProvider.CurrentViewModel)?.DoWithProgressIndicator(
                    SharedStrings.LicenseVerificationInProgress);

            Velsara.Common.Util.CommonOperationResult result;
            using (progressIndicatorHandler.EmptyIfNull())
            {
                // The licence is always refreshed from the API, even when local licence data exists.
                result = await Mvx.IoCProvider.Resolve<LicenceService>().UpdateLicenseInfoFromApi();
            }

            // A failed refresh shows the result's message and refuses the record without checking
            // the license again.
            if (!result.IsOk)
            {
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, result.Message);

                return false;
            }

            // The offline check is repeated so that the decision reads the licence data just
            // fetched.
            licenseCheckResult = Mvx.IoCProvider.Resolve<LicenceService>().CheckLicenseOffline();

            // A license that has become valid allows the record without counting again.
            if (licenseCheckResult.IsLicenceValid)
            {
                return true;
            }

            await this.ShowRecordLimitExceededMessage<TEntity>();

            return false;
        }

        private async Task ShowRecordLimitExceededMessage<TEntity>()
        {
            // Without agenda info for the type, the name falls back to an empty string, so the
            // message still formats.
            var agendaName = this.AgendaInfoService.GetAgendaInfoByEntityType<TEntity>()?.AgendaName ??
                             string.Empty;

            await UserInteractionService.ShowAlertDialogWithClickableMessageAsync(
                SharedStrings.StartVersionLimits,
                string.Format(SharedStrings.RecordCountLimitExceeded, agendaName),
                SharedStrings.UrlRecordCountLimitExceeded);
        }

        private async Task<(bool CanAdd, LicenceCheckResult LicenceCheckResult)> CanAddAnotherRecord<TEntity>(
            int countOfRecordsBeingCreated = 1)
        {
            // A valid license allows any number of records, so the record count is never fetched.
            var licenseCheckResult = Mvx.IoCProvider.Resolve<LicenceService>().CheckLicenseOffline();

            if (licenseCheckResult.IsLicenceValid)
            {
                return (true, licenseCheckResult);
            }

            var agendaRecordCount = await Mvx.IoCProvider.Resolve<AgendaRecordCountService>()
                .GetAgendaRecordCountByEntityTypeAsync<TEntity>();

            if (agendaRecordCount == null)
            {
                return (true, licenseCheckResult);
            }

            // For example, with 9 of 10 records, creating 1 gives 10, which still fits; creating 2
            // gives 11 and moves on to the licence branches.
            agendaRecordCount.CurrentCount += countOfRecordsBeingCreated;

            if (agendaRecordCount.CurrentCount <= agendaRecordCount.MaxCount)
            {
                return (true, licenseCheckResult);
            }

            // Usable local licence data means no refresh is attempted and the answer is no.
            if (licenseCheckResult.IsLocalLicenceInfoUsable)
            {
                return (false, licenseCheckResult);
            }

            // Otherwise the licence is refreshed from the API, following the same
            // progress-indicator pattern as the public method.
            var viewModelContextProvider = Mvx.IoCProvider.Resolve<IViewModelContextProvider>();

            ViewModelProgressIndicatorHandler progressIndicatorHandler =
                ((IProgressIndicatorViewModel) viewModelContextProvider.CurrentViewModel)?.DoWithProgressIndicator(
                    SharedStrings.LicenseVerificationInProgress);

            Velsara.Common.Util.CommonOperationResult result;
            using (progressIndicatorHandler.EmptyIfNull())
            {
                result = await Mvx.IoCProvider.Resolve<LicenceService>().UpdateLicenseInfoFromApi();
            }

            if (!result.IsOk)
            {
                // On a failed refresh the pre-refresh result is returned, so the caller sees
                // unusable local data and offers verification.
                return (false, licenseCheckResult);
            }

            licenseCheckResult = Mvx.IoCProvider.Resolve<LicenceService>().CheckLicenseOffline();

            // After a successful refresh the answer is just the license's validity; the record
            // count is not compared again.
            return (licenseCheckResult.IsLicenceValid, licenseCheckResult);
        }

        /// <summary>
        /// Starts check of record count limit for specified entity
        /// </summary>
        public async Task<RecordCountLimitCheckResult> CheckRecordCountLimitAndShowMessageWhenNeeded<TEntity>(
            int countOfRecordsBeingCreated = 0)
        {
            if (Mvx.IoCProvider.Resolve<LicenceService>().CheckLicenseOffline().IsLicenceValid)
            {
                return RecordCountLimitCheckResult.LimitNotExceeded();
            }

            // if agendaRecordCount == null, record count is not limited => full support of crud and others operations
            var agendaRecordCount = await Mvx.IoCProvider.Resolve<AgendaRecordCountService>()
                .GetAgendaRecordCountByEntityTypeAsync<TEntity>();
            if (agendaRecordCount == null)
            {
                return RecordCountLimitCheckResult.LimitNotExceeded();
            }

            // The default of 0 checks the stored count as it is; callers pass the number of
            // records they are about to create to check ahead.
            agendaRecordCount.CurrentCount += countOfRecordsBeingCreated;

            AgendaInfo agendaInfo = this.AgendaInfoService.GetAgendaInfoByEntityType<TEntity>();
            // if record count limit is exceeded, actions of adding or deleting are not allowed
            if (agendaRecordCount.CurrentCount > agendaRecordCount.MaxCount)
            {
                // This is checked before equality, so a count past the maximum never reaches the
                // milder warnings.
                return await ProcessLimitExceeded(agendaInfo);
            }

            // if record count limit is just reached, e.g. maximum item count in list is 10 and current count is 10. One more item cannot be added.
            if (agendaRecordCount.CurrentCount == agendaRecordCount.MaxCount)
            {
                return await ProcessLimitReached(agendaInfo);
            }

            // Casting to int truncates: MaxCount 10 gives 8, so counts 8 and 9 warn; MaxCount 7
            // gives 5.6, which truncates to 5.
            var warningLimit = (int) (agendaRecordCount.MaxCount * ApproachingLimitConstant);
            if (agendaRecordCount.CurrentCount >= warningLimit)
            {
                return await ProcessLimitApproaching(agendaInfo, agendaRecordCount);
            }

            return RecordCountLimitCheckResult.LimitNotExceeded();
        }

        private async Task<RecordCountLimitCheckResult> ProcessLimitExceeded(AgendaInfo agendaInfo)
        {
            string message = string.Format(SharedStrings.AgendaRecordCountLimitExceededWarning, agendaInfo.AgendaName);
            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.StartVersionLimits, message);
            return RecordCountLimitCheckResult.LimitNotExceeded();
        }

        private async Task<RecordCountLimitCheckResult> ProcessLimitReached(AgendaInfo agendaInfo)
        {
            string message = string.Format(SharedStrings.AgendaRecordCountLimitReachedWarning, agendaInfo.AgendaName);
            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.StartVersionLimits, message);
            return RecordCountLimitCheckResult.LimitNotExceeded();
        }

        private async Task<RecordCountLimitCheckResult> ProcessLimitApproaching(AgendaInfo agendaInfo,
            DataModels.AgendaRecordCount agendaRecordCount)
        {
            // Counts at or above the maximum were handled earlier, so at least one record remains
            // here; for 8 of 10 the count is 2.
            int count = agendaRecordCount.MaxCount - agendaRecordCount.CurrentCount;
            // Picks the form of the word for records that matches the count: one, two to four, or
            // five and more.
            string countDependentWord = count.GetCorrectWordFormByCount(
                SharedStrings.AgendaRecordCountLimitRecordWordForCountOfFiveAndMore,
                SharedStrings.AgendaRecordCountLimitRecordWordForCountFromTwoToFour,
                SharedStrings.AgendaRecordCountLimitRecordWordForCountOfOne);
            
            // Placeholders are filled in the order agenda name, remaining count, then word form.
            string message = string.Format(
                SharedStrings.AgendaRecordCountLimitApproachingWarning,
                agendaInfo.AgendaName,
                count,
                countDependentWord);
            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.StartVersionLimits, message);
            return RecordCountLimitCheckResult.LimitNotExceeded();
        }
    }
}
