/*
 * Handles the row actions of a generic document list that the base filterable list does not take.
 * The base handler always gets the first chance. Copy, preview, share and receipt printing to a
 * PDF printer are then handled here. The method returns true when an action is consumed and false
 * so that callers can try other handlers. Each action is passed on to the list view model, which
 * builds, shows or exports the document's default PDF report or clones the document.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.CoordinatorLayout.Widget;
using MvvmCross.Base;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Eet;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using MvvmCross.Commands;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.ViewModels;
using MvvmCross;
using Pohoda.Core.Services;
using Velsara.Common.Extensions;
using Velsara.Print.Utils;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    public abstract class DocumentListFragment<TDocument, TDocumentItem, TDocumentViewModel, TDocumentListViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TDocumentAgendaFilterModel>
        : FilterableListFragment<TDocument, TDocumentListViewModel, TDocumentViewModel, TDocumentAgendaFilterModel>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentViewModel :
        DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory,
            TDocumentItemViewModel>
        where TDocumentListViewModel :
        DocumentListViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory,
            TDocumentItemViewModel, TDocumentAgendaFilterModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : Core.DataFactory.DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem,
            TDocumentFactory>
        where TDocumentAgendaFilterModel : DocumentAgendaFilterModel
    {
        protected override int FragmentId => Resource.Layout.fragment_document_list;

        /// <summary>
        /// Returns true if this level or the base list consumed the action. Returns false for
        /// unknown actions, so a subclass can chain its own checks after this call.
        /// </summary>
        protected override async Task<bool> HandleActions(string actionName, TDocument item)
        {
            if (await base.HandleActions(actionName, item))
            {
                return true;
            }

            if (actionName.Equals(SharedStrings.ListItemActionCopy))
            {
                // The rights check runs inside the scope returned by DoWithViewModel for this
                // list's view model. The scope is disposed before the copy dialog opens.
                using (Mvx.IoCProvider.Resolve<Core.Providers.IViewModelContextProvider>()
                    .DoWithViewModel(ViewModel))
                {
                    // Without the right to add a new entity of this document type, the action
                    // still counts as handled, so no other handler picks it up. No dialog is shown
                    // here.
                    if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<TDocument>())
                    {
                        return true;
                    }
                }

                // Cloning runs only from the dialog's callback, after the user confirms. The
                // document number is passed in for the dialog to show.
                DialogHelper.ShowDocumentCopyDialog(
                    Activity,
                    async () => { await ViewModel.CloneDocument(item); },
                    item.DocumentNumber);
                return true;
            }

            if (actionName.Equals(SharedStrings.ListItemActionPreview))
            {
                await ViewModel.ViewDefaultPdfReportAsync<TDocument, TDocumentItem>(item);
                return true;
            }

            if (actionName.Equals(SharedStrings.ListItemActionShare))
            {
                await ViewModel.ExportDefaultPdfReportAsync<TDocument, TDocumentItem>(item);
                return true;
            }

            // Receipt printing is taken here only when the selected printer port is PDF. For any
            // other port this branch is skipped and the method returns false, so another handler
            // can deal with the action.
            if (actionName.Equals(SharedStrings.ListItemActionPrintReceipt) &&
                Core.App.Session.DeviceSettings.SelectedPrinterPort == PrinterPortE.PDF)
            {
                // The stored printer MAC address picks the PDF target. A match with this fixed
                // string exports and shares the report. A match with the PDF printer info's
                // address opens it for viewing instead.
                if (Core.App.Session.DeviceSettings.SelectedPrinterMacAddress == "PdfShareMacAddress")
                {
                    await ViewModel.ExportDefaultPdfReportAsync<TDocument, TDocumentItem>(item);
                }
                else if (Core.App.Session.DeviceSettings.SelectedPrinterMacAddress == PrintHelper.PdfPrinterInfo.MacAddress)
                {
                    await ViewModel.ViewDefaultPdfReportAsync<TDocument, TDocumentItem>(item);
                }

                // When the address matches neither target, nothing is shown, but the action is
                // still reported as handled.
                return true;
            }

            return false;
        }
    }
}
