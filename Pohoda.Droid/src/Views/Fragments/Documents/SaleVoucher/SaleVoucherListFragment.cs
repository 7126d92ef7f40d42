/*
 * Sale voucher list screen on the generic document list, shown in the root activity's
 * content_frame container. It is filterable, picks its menu by fiscal module support and sends the
 * print action to the view model.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.SaleVoucher;

using MvvmCross.Platforms.Android.Presenters.Attributes;
using Android.Views;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Android.Runtime;

[MvxFragmentPresentation(typeof(RootViewModel), Resource.Id.content_frame)]
[Register("pohoda.droid.views.fragments.documents.salevoucher.SaleVoucherListFragment")]
public class SaleVoucherListFragment : DocumentListFragment<Core.DataModels.Documents.SaleVoucher, Core.DataModels.DocumentItems.SaleVoucherItem, SaleVoucherListViewModel, Core.Filters.AgendaFilterModels.SaleVoucherAgendaFilterModel>
{
    protected override bool IsFilterable => true;

    /// <summary>
    /// Returns the fiscal module variant of the list menu when AppFeatureDetection reports support,
    /// otherwise the plain filter and status menu.
    /// </summary>
    protected override int GetMenuResource()
    {
        return AppFeatureDetection.IsFiscalModuleSupported
            ? Resource.Menu.menu_document_list_with_filter_and_status_with_fiscal_module
            : Resource.Menu.menu_document_list_with_filter_and_status;
    }

    /// <summary>
    /// The print action opens the view model's print choice dialog without calling the base; any
    /// other item goes to the base handler.
    /// </summary>
    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        if (item.ItemId == Resource.Id.action_print_list)
        {
            ViewModel.ShowPrintChoiceDialog();
            return false;
        }
        return base.OnOptionsItemSelected(item);
    }
}
