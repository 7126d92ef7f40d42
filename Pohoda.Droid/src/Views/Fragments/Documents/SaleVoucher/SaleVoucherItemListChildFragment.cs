/*
 * Item list tab for a sale voucher on the generic item list base; it also disposes its view model
 * when the fragment is destroyed.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.SaleVoucher;

using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.salevoucher.SaleVoucherItemListChildFragment")]
public class SaleVoucherItemListChildFragment : DocumentItemListFragment<SaleVoucherItemListChildViewModel, Core.DataModels.Documents.SaleVoucher, Core.DataModels.DocumentItems.SaleVoucherItem, SaleVoucherViewModel, Core.DataModels.NumericalSeries.SaleVoucherNumericalSerie, Core.DataFactory.SaleVoucherFactory, SaleVoucherItemViewModel>
{
    /// <summary>
    /// Base teardown runs first while the view model is still live, then the view model is
    /// disposed; the null check skips disposal if none was set.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        ViewModel?.Dispose();
    }
}
