/*
 * Adds an extension that lets a view model for accountable documents print one document through
 * the shared print helper, first checking the current device settings and turning any print error
 * into a message for the user.
 */
using System.Threading.Tasks;
using System.Globalization;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services;
using Pohoda.Core.Print;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.Documents
{
    public static class DocumentViewModelExtensions
    {
        /// <summary>
        /// Prints only when the device allows automatic printing; a missing printer is reported to
        /// the user, not thrown.
        /// </summary>
        public static async Task PrintDocumentAutomatically<TDocument, TDocumentItem>(this EntityViewModelBase<TDocument, NavigationParentItemDetail> viewModel, TDocument document, CultureInfo cultureInfo)
            where TDocument : AccountableDocument<TDocumentItem>, new()
            where TDocumentItem : DocumentItem, new()
        {
            // The settings come from the global session, so the result depends on whichever device
            // is current at call time, not on the view model.
            var currentDevice = App.Session.DeviceSettings;
            if (!currentDevice.IsAutomaticPrintAllowed)
            {
                return;
            }

            // A null name and an empty name both count as no printer selected.
            if (string.IsNullOrEmpty(currentDevice.SelectedPrinterName))
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowMessageAsync(SharedStrings.PrinterNotSelectedCannotPrint);
                return;
            }

            try
            {
                // The progress indicator is disposed even when printing fails.
                using (viewModel.DoWithProgressIndicator(SharedStrings.ReceiptPrintingInProgress))
                {
                    await MPohodaPrintHelper.PrintDocument(document, cultureInfo);
                }
            }
            catch (System.Exception e)
            {
                // Any exception raised while printing or showing the progress indicator is caught
                // here and only its message text is shown, so a failed print is not rethrown to
                // the caller.
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowMessageAsync(e.Message);
            }
        }
    }
}
