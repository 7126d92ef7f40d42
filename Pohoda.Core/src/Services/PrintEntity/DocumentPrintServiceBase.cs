/*
 * Prints and shares a single document as PDF. A caller first calls SetDocument, which stores the
 * document and returns this same instance, and then calls one of the public picker methods that
 * subclasses implement. The subclasses build their choices from the protected helpers. The Print
 * variants run a print helper under a progress indicator and turn any exception into an alert plus
 * a not-printed result. The Export variants check the user's print right, share through a sharing
 * service and show an alert when the result is not OK. English variants pass the English culture,
 * and plain variants pass null; both the document and the resolved progress view model are cached
 * in fields between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Print;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Services.DocumentSharing;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Velsara.Common.Util;
using MvvmCross;

namespace Pohoda.Core.Services.PrintEntity
{
    /// <summary>
    /// This could be splitted into Print service and PdfSharing service but they are quite similar as some of them are using templates that are same for both
    /// It is better to leave implementation as is
    /// </summary>
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class DocumentPrintServiceBase<TDocument> : IDocumentPrintService<TDocument>
        where TDocument : class, IDocument
    {
        /// <summary>
        /// Resolved on first use of ViewModel and then kept for the life of this instance, so later
        /// calls reuse the same view model even if another view becomes the top one.
        /// </summary>
        private IProgressIndicatorViewModel viewModel;
        /// <summary>
        /// Written only through SetDocument and read through Document, which throws while this is
        /// still null.
        /// </summary>
        private TDocument document;

        public abstract Task ShowPrintReceiptPicker();

        protected abstract Task ShowPdfReportTypePicker(FileShareTypeEnum shareType);

        protected IProgressIndicatorViewModel ViewModel =>
            viewModel ?? (viewModel = Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopProgressIndicatorViewModel);

        private TDocument Document
        {
            // Any read before SetDocument, or after SetDocument(null), throws ArgumentException,
            // so every print and share helper stops at its first use of Document.
            get => document ?? throw new ArgumentException(
                       $"Document is not set, call {nameof(SetDocument)} first, it provides you with instance on which you can call next methods.");
            set => document = value;
        }

        /// <summary>
        /// Returning this allows chaining such as SetDocument(doc).ShowPrintReceiptPicker();
        /// calling it again replaces the stored document for all later calls.
        /// </summary>
        public IDocumentPrintService<TDocument> SetDocument(TDocument documentToPrint)
        {
            Document = documentToPrint;
            return this;
        }

        /// <summary>
        /// No culture is passed, so printFunc receives null, which is how the plain variants differ
        /// from the English ones.
        /// </summary>
        protected Task<DocumentPrintProcessingResult<TDocument>> Print() =>
            PrintDocumentWithProgressIndicator(MPohodaPrintHelper.PrintDocument);

        protected Task<DocumentPrintProcessingResult<TDocument>> PrintInEnglish() =>
            PrintDocumentWithProgressIndicator(MPohodaPrintHelper.PrintDocument, CultureInfoConstants.EnglishCultureInfo);

        protected Task<DocumentPrintProcessingResult<TDocument>> PrintBillOfDelivery() =>
            PrintDocumentWithProgressIndicator(MPohodaPrintHelper.PrintBillOfDelivery);

        protected Task<DocumentPrintProcessingResult<TDocument>> PrintBillOfDeliveryInEnglish() =>
            PrintDocumentWithProgressIndicator(MPohodaPrintHelper.PrintBillOfDelivery, CultureInfoConstants.EnglishCultureInfo);

        private async Task<DocumentPrintProcessingResult<TDocument>> PrintDocumentWithProgressIndicator(
            Func<TDocument, CultureInfo, Task<DocumentPrintProcessingResult<TDocument>>> printFunc,
            CultureInfo cultureInfo = null)
        {

            // The using block disposes the progress indicator whether the print returns normally
            // or the catch branch runs, and in that case only after the alert has been awaited.
            using (ViewModel.DoWithProgressIndicator(SharedStrings.PrintingInProgress))
            {
                try
                {
                    return await printFunc(Document, cultureInfo);
                }
                catch (Exception e)
                {
                    // Exceptions from printFunc do not reach the caller; they become an alert with
                    // the exception message and a NotPrinted result for the same document.
                    await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(e.Message);
                    return DocumentPrintProcessingResult.NotPrinted(Document);
                }
            }
        }

        /// <summary>
        /// These three entry points differ only in the share type given to the subclass picker, and
        /// the shown subclasses pass it unchanged to the export helpers.
        /// </summary>
        public Task ShowSharePdfReportTypePicker() => ShowPdfReportTypePicker(FileShareTypeEnum.Export);
        public Task ShowSendByEmailPdfReportTypePicker() => ShowPdfReportTypePicker(FileShareTypeEnum.SendByEmail);
        public Task ShowViewPdfReportTypePicker() => ShowPdfReportTypePicker(FileShareTypeEnum.View);

        protected Task ExportPdf(FileShareTypeEnum shareType) => Share(shareType);

        protected Task ExportPdfInEnglish(FileShareTypeEnum shareType) => Share(shareType, CultureInfoConstants.EnglishCultureInfo);

        private async Task Share(FileShareTypeEnum shareType, CultureInfo cultureInfo = null)
        {
            // When the rights check fails, the method returns with no alert and without showing
            // the progress indicator.
            if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanExecutePrint())
            {
                return;
            }

            using (ViewModel.DoWithProgressIndicator(SharedStrings.LoadingCreateDocumentPreview))
            {
                // A sharing service is created on each call for the current document, and it
                // shares its default report rather than the bill of delivery.
                var documentSharingService = await DocumentSharingServiceProvider.CreateSharingService(Document);

                var result = await documentSharingService.ShareDefaultDocumentReport(shareType, cultureInfo);

                // Only a failed result produces feedback; its Message is shown as an alert, and a
                // successful share ends here silently.
                if (!result.IsOk)
                {
                    await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(result.Message);
                }
            }
        }

        protected Task ExportBillOfDeliveryPdf(FileShareTypeEnum shareType) => ShareBillOfDelivery(shareType);

        protected Task ExportBillOfDeliveryPdfInEnglish(FileShareTypeEnum shareType) => ShareBillOfDelivery(shareType, CultureInfoConstants.EnglishCultureInfo);

        private async Task ShareBillOfDelivery(FileShareTypeEnum shareType, CultureInfo cultureInfo = null)
        {
            // The same rights gate as in Share applies, so the bill of delivery cannot be exported
            // when printing is not allowed.
            if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanExecutePrint())
            {
                return;
            }

            using (ViewModel.DoWithProgressIndicator(SharedStrings.LoadingCreateDocumentPreview))
            {
                // Unlike Share, this resolves a service typed by TDocument and passes the document
                // with every call instead of building a service per document.
                var billOfDeliverySharingService = Mvx.IoCProvider.Resolve<IBillOfDeliverySharingService<TDocument>>();

                var result = await billOfDeliverySharingService.ShareBillOfDeliveryPdfReport(Document, shareType, cultureInfo);

                if (!result.IsOk)
                {
                    await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(result.Message);
                }
            }
        }

        protected Task ShowReportTypePicker<TValue>(IEnumerable<ChoiceDialogItem<TValue>> actions, FileShareTypeEnum shareType)
        {
            // View gives the preview title, SendByEmail gives the send-by-email title, and any
            // other value, Export included, gives the share title.
            var title = shareType switch
            {
                FileShareTypeEnum.View => SharedStrings.ListItemActionPreview,
                FileShareTypeEnum.SendByEmail => SharedStrings.ListItemActionSendByEmail,
                _ => SharedStrings.ListItemActionShare
            };

            var options = ChoiceDialogArgs.CreateWithTitle(title, actions, true);

            return Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(options);
        }
    }
}
