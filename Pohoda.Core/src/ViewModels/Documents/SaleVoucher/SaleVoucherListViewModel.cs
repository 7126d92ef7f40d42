/*
 * Lists sale vouchers and offers a dialog of print actions sent to the Ekasa printer through
 * EkasaService. ShowPrintChoiceDialog builds the choices from GetPrintActions and lets
 * IChoiceDialogService show them and run the one picked. Each choice runs its print method through
 * DoWithRightsCheck with CanExecutePrint, and two choices appear only when EkasaService reports
 * support for them. The print methods follow one pattern: show a progress indicator, await the
 * service, and on any exception alert the user and log the error under the class and method name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Ekasa;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.UserCompanyRightsCheck;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
    [RootViewModel]
    public class SaleVoucherListViewModel : DocumentListViewModelBase<DataModels.Documents.SaleVoucher, SaleVoucherItem, SaleVoucherAgendaFilterModel>
    {
        private EkasaService ekasaService;

        private IUserCompanyRightsCheckService userCompanyRightsCheckService;

        #region Properties

        public override string Title
        {
            get { return SharedStrings.SaleVoucherTitle; }
        }

        /// <summary>
        /// Resolved from the IoC container on first read and cached in ekasaService; the
        /// rights-check service below uses the same lazy pattern.
        /// </summary>
        public EkasaService EkasaService
        {
            get { return ekasaService ?? (ekasaService = Mvx.IoCProvider.Resolve<EkasaService>()); }
        }

        private IUserCompanyRightsCheckService UserCompanyRightsCheckService
        {
            get { return userCompanyRightsCheckService ?? (userCompanyRightsCheckService = Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>()); }
        }

        #endregion

        /// <summary>
        /// Being async void, it returns to the caller at the first await and gives the caller
        /// nothing to wait on; print failures are caught inside the print methods.
        /// </summary>
        public async void ShowPrintChoiceDialog()
        {
            IEnumerable<ChoiceDialogItem<SaleVoucherEkasaPrintChoiceEnum>> printActions = GetPrintActions();
            ChoiceDialogArgs<SaleVoucherEkasaPrintChoiceEnum> args = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ListItemActionPrintReceipt, printActions, true);
            IChoiceDialogService choiceDialogService = Mvx.IoCProvider.Resolve<IChoiceDialogService>();

            await choiceDialogService.ShowDialogAndExecuteAction(args);
        }

        /// <summary>
        /// As an iterator, this method runs its support checks on EkasaService when the dialog
        /// service enumerates the sequence, not when it is called.
        /// </summary>
        private IEnumerable<ChoiceDialogItem<SaleVoucherEkasaPrintChoiceEnum>> GetPrintActions()
        {
            // Each action is wrapped so that DoWithRightsCheck, given CanExecutePrint, decides
            // whether the print method runs.
            yield return ChoiceDialogItem.Create(SharedStrings.DailyContinuousClosing,
                                                 SaleVoucherEkasaPrintChoiceEnum.PrintContinuousClosing,
                                                 async () =>
                                                     await UserCompanyRightsCheckService.DoWithRightsCheck(
                                                         PrintOverviewXReport,
                                                         UserCompanyRightsCheckService.CanExecutePrint));

            yield return ChoiceDialogItem.Create(SharedStrings.DailyClosing,
                                                 SaleVoucherEkasaPrintChoiceEnum.PrintDailyClosing,
                                                 async () =>
                                                     await UserCompanyRightsCheckService.DoWithRightsCheck(
                                                         PrintDailyZReport,
                                                         UserCompanyRightsCheckService.CanExecutePrint));

            yield return ChoiceDialogItem.Create(SharedStrings.PrintCopyOfTheLastDocument,
                                                 SaleVoucherEkasaPrintChoiceEnum.PrintDocumentCopy,
                                                 async () =>
                                                     await UserCompanyRightsCheckService.DoWithRightsCheck(
                                                         PrintCopyOfLastDocument,
                                                         UserCompanyRightsCheckService.CanExecutePrint));

            // Optional entries are added only when the service reports the feature, so the dialog
            // holds three to five choices.
            if (EkasaService.IsPrintUnblockingEkasaWithZeroDocumentSupported())
            {
                yield return ChoiceDialogItem.Create(SharedStrings.UnblockingEkasaWithZeroDocument,
                                                     SaleVoucherEkasaPrintChoiceEnum.UnblockingEkasaWithZeroDocument,
                                                     async () =>
                                                         await UserCompanyRightsCheckService.DoWithRightsCheck(
                                                             PrintUnblockingEkasaWithZeroDocument,
                                                             UserCompanyRightsCheckService.CanExecutePrint));
            }

            if (EkasaService.IsPrintServiceInformationSupported())
            {
                yield return ChoiceDialogItem.Create(SharedStrings.PrintServiceInformation,
                                                     SaleVoucherEkasaPrintChoiceEnum.PrintServiceInfo,
                                                     async () =>
                                                         await UserCompanyRightsCheckService.DoWithRightsCheck(
                                                             PrintServiceInfo,
                                                             UserCompanyRightsCheckService.CanExecutePrint));
            }
        }

        private async Task PrintOverviewXReport()
        {
            // The using block keeps the progress indicator up until printing ends or fails; the
            // alert and logging run while it is still shown.
            using (DoWithProgressIndicator(SharedStrings.PrintingInProgress))
            {
                try
                {
                    await EkasaService.PrintXReport();
                }
                catch (Exception e)
                {
                    // Failures are not rethrown: the user gets a general print-failed alert and
                    // the exception is logged with the class and method name.
                    await UserInteractionService.ShowAlertAsync(SharedStrings.PrintFailed);
                    LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.PrintOverviewXReport"));
                }
            }
        }

        private async Task PrintDailyZReport()
        {
            // The daily Z report is the one action that asks for confirmation; answering no
            // returns before any progress indicator appears.
            if (!await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.PrintToEkasaPrinter, SharedStrings.AreYouSureYouWantToPrintEkasaDailyReport))
            {
                return;
            }

            using (DoWithProgressIndicator(SharedStrings.PrintingInProgress))
            {
                try
                {
                    await EkasaService.PrintZReport();
                }
                catch (Exception e)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.PrintFailed);
                    LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.PrintDailyZReport"));
                }
            }
        }

        /// <summary>
        /// Same pattern as PrintOverviewXReport, with its own method name in the log entry.
        /// </summary>
        private async Task PrintCopyOfLastDocument()
        {
            using (DoWithProgressIndicator(SharedStrings.PrintingInProgress))
            {
                try
                {
                    await EkasaService.PrintCopyOfLastDocument();
                }
                catch (Exception e)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.PrintFailed);
                    LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.PrintCopyOfLastDocument"));
                }
            }
        }

        /// <summary>
        /// Same pattern again; reachable only when the dialog included this choice after the
        /// support check.
        /// </summary>
        private async Task PrintUnblockingEkasaWithZeroDocument()
        {
            using (DoWithProgressIndicator(SharedStrings.PrintingInProgress))
            {
                try
                {
                    await EkasaService.PrintUnblockingEkasaWithZeroDocument();
                }
                catch (Exception e)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.PrintFailed);
                    LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.PrintUnblockingEkasaWithZeroDocument"));
                }
            }
        }

        /// <summary>
        /// Same pattern; offered only when EkasaService reports service information printing as
        /// supported.
        /// </summary>
        private async Task PrintServiceInfo()
        {
            using (DoWithProgressIndicator(SharedStrings.PrintingInProgress))
            {
                try
                {
                    await EkasaService.PrintServiceInfo();
                }
                catch (Exception e)
                {
                    await UserInteractionService.ShowAlertAsync(SharedStrings.PrintFailed);
                    LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.PrintServiceInfo"));
                }
            }
        }
    }
}
