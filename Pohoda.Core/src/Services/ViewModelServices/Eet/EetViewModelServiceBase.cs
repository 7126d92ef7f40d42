/*
 * Provides the shared send-to-EET and print flows for EET documents; the receipt and sale voucher
 * services are its concrete subclasses. SendToEet checks rights, sendability, any running
 * synchronisation and the certificate match before sending. It then stores the returned document
 * locally, shows any EET error and synchronises the entity. SendToEetAndPrint chains sending with
 * PrintEetDocument. Both flows cast CurrentViewModel to IProgressIndicatorViewModel to show
 * progress, so it must implement that interface.
 */
using Pohoda.Core.DataTypes;
using Pohoda.Core.Eet;
using Pohoda.Core.EntityService;
using Pohoda.Core.Extensions;
using Pohoda.Core.Messenger;
using Pohoda.Core.Print;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using System;
using System.Threading.Tasks;
using MvvmCross;
using Velsara.Eet.Constants;

namespace Pohoda.Core.Services.ViewModelServices.Eet
{
    public abstract class EetViewModelServiceBase<TEetDocument> : SyncableEntityViewModelServiceBase<TEetDocument>, IEetViewModelService<TEetDocument> where TEetDocument : class, IEetDocument, new()
    {
        public async Task PrintEetDocument(TEetDocument document)
        {
            using (((IProgressIndicatorViewModel)CurrentViewModel).DoWithProgressIndicator(SharedStrings.ReceiptPrintingInProgress))
            {
                try
                {
                    var printProcessingResult = await MPohodaPrintHelper.PrintDocument(document);
                    // The print outcome is passed on so the document service can synchronise the
                    // entity afterwards. A failure in printing or syncing is shown as an alert
                    // instead of being thrown.
                    await Mvx.IoCProvider.Resolve<IDocumentViewModelService<TEetDocument>>().SyncEntityAfterPrint(document, printProcessingResult);
                }
                catch (Exception ex)
                {
                    await UserInteractionService.ShowAlertAsync(ex.Message);
                }
            }
        }

        public async Task<TEetDocument> SendToEet(TEetDocument document)
        {
            // A failed rights or sendability check returns the document unchanged, with no
            // message.
            if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanExecuteSendToEet() || !MPohodaEetClient.CanSendToEet(document))
            {
                return document;
            }

            // Sending is refused while a synchronisation is running, and an alert explains why.
            if (SyncManager.Instance.IsBusy)
            {
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.EetCannotSendDocumentBecauseOfSync, SharedStrings.ListItemActionSendToEet);
                return document;
            }

            MPohodaEetClient client;
            try
            {
                client = await MPohodaEetClient.GetInstance();
            }
            catch (Exception ex)
            {
                var handleExceptionResult = MPohodaEetClient.HandleException(document, ex);

                // The error code is read after HandleException has processed the failure; when
                // there is no code, ErrorType.Unknown1000 is reported.
                var eetErrorValue = document.EetErrorCode is null
                  ? null
                : (ErrorType?)document.EetErrorCode;
                var errorType = eetErrorValue.GetValueOrDefault(ErrorType.Unknown1000);
                await Mvx.IoCProvider.Resolve<EetResultDisplayService>().DisplayMessageWhenError(EetResult.Error(document, errorType, handleExceptionResult.Message));
                return await SyncEntity(document);
            }

            // A document tied to a different certificate than the current one is sent only after
            // the user confirms; declining returns it unsent.
            if (!client.IsDocumentCertificateMatchedWithCurrentCertificate(document))
            {
                var choice = await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.EetConfirmSending, string.Format(SharedStrings.EetConfirmCertificateChanged, document.DocumentNumber));
                if (!choice)
                {
                    return document;
                }
            }

            EetResult<TEetDocument> result;
            using (((IProgressIndicatorViewModel)CurrentViewModel).DoWithProgressIndicator(SharedStrings.EetSendingInProgress))
            {
                // An unsynced document is synchronised first, and the returned copy is the one
                // that gets sent.
                if (document.IsNotSynced)
                {
                    document = await SyncEntity(document);
                }

                result = await client.SendToEet(document);
                // The result's document replaces the local one, so the state returned from EET is
                // what gets saved and synchronised.
                document = result.Document;

                var documentService = Mvx.IoCProvider.Resolve<IDocumentService<TEetDocument>>();
                // Should not use SaveWithPermit, because if the code error is internal, there might be no permit.
                await documentService.InsertOrUpdateEntityAsync(document);
            }

            // Errors are shown only after the progress indicator has closed.
            await Mvx.IoCProvider.Resolve<EetResultDisplayService>().DisplayMessageWhenError(result);
            return await SyncEntity(document);
        }

        public async Task<TEetDocument> SendToEetAndPrint(TEetDocument document)
        {
            // A document that can't be sent is printed only when automatic printing is allowed in
            // the device settings. A sendable one is printed after sending, whatever the result.
            if (!MPohodaEetClient.CanSendToEet(document))
            {
                if (App.Session.DeviceSettings.IsAutomaticPrintAllowed)
                {
                    await PrintEetDocument(document);
                }
                return document;
            }

            var sentDocument = await SendToEet(document);
            await PrintEetDocument(sentDocument);
            return sentDocument;
        }
    }
}
