/*
 * Invoice list shown in the root view's content frame. It adds invoice-specific actions on list
 * items, matched by comparing the action name with shared strings. Preview and share open the PDF
 * report type picker, print receipt opens its own picker, and two actions show the order or issue
 * slip the invoice came from. Any other name goes to the base list handling.
 */
using System.Threading.Tasks;
using Android.Runtime;
using MvvmCross;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.Invoice;

namespace Pohoda.Droid.Views.Fragments.Documents.Invoice;

[MvxFragmentPresentation(ActivityHostViewModelType = typeof(RootViewModel), FragmentContentId = Resource.Id.content_frame)]
[Register("pohoda.droid.views.fragments.documents.invoice.InvoiceListFragment")]
public class InvoiceListFragment
    : DocumentWithLiquidationListFragment<Core.DataModels.Documents.Invoice, InvoiceItem, InvoiceViewModel,
        InvoiceListViewModel, InvoiceNumericalSerie, InvoiceFactory,
        InvoiceItemViewModel, InvoiceLiquidation, InvoiceAgendaFilterModel>
{
    /// <summary>
    /// Returns true once an action has been handled; the first matching name wins.
    /// </summary>
    protected override async Task<bool> HandleActions(string actionName, Core.DataModels.Documents.Invoice document)
    {
        // Preview and Share open the same picker and differ only in the FileShareTypeEnum value
        // they pass.
        if (actionName.Equals(SharedStrings.ListItemActionPreview))
        {
            await ViewModel.ShowInvoicePdfReportTypePicker(document, Core.Services.FileSharing.FileShareTypeEnum.Preview);
            return true;
        }

        if (actionName.Equals(SharedStrings.ListItemActionShare))
        {
            await ViewModel.ShowInvoicePdfReportTypePicker(document, Core.Services.FileSharing.FileShareTypeEnum.Share);
            return true;
        }

        if (actionName.Equals(SharedStrings.ListItemActionPrintReceipt))
        {
            await ViewModel.ShowInvoicePrintReceiptPicker(document);
            return true;

        }

        if (actionName.Equals(SharedStrings.ShowReceivedOrder))
        {
            // The transfer service is resolved from the MvvmCross IoC container on each call and
            // shows the received order the invoice came from.
            await Mvx.IoCProvider.Resolve<Core.Services.ViewModelServices.Transfer.ReceivedOrderIntoInvoiceTransferViewModelService>().ShowSourceDocumentHandlingTargetDocument(document);
            return true;
        }
        if (actionName.Equals(SharedStrings.ShowIssueSlip))
        {
            // Same pattern as the received order action, using the issue slip transfer service.
            await Mvx.IoCProvider.Resolve<Core.Services.ViewModelServices.Transfer.IssueSlipIntoInvoiceTransferViewModelService>().ShowSourceDocumentHandlingTargetDocument(document);
            return true;
        }

        // Names none of the checks above matched return whatever the base handler returns.
        if (await base.HandleActions(actionName, document))
        {
            return true;
        }

        return false;
    }
}
