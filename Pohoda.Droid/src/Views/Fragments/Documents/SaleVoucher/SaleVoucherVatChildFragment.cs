/*
 * Binds the generic document VAT tab base to the sale voucher document, item, view model,
 * numerical series and factory types and adds no behaviour of its own; Register fixes its Java
 * class name.
 */
using Android.Runtime;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;

namespace Pohoda.Droid.Views.Fragments.Documents.SaleVoucher
{
    [Register("pohoda.droid.views.fragments.documents.salevoucher.SaleVoucherVatChildFragment")]
    public class SaleVoucherVatChildFragment : DocumentVatChildFragmentBase<Core.DataModels.Documents.SaleVoucher,
        Core.DataModels.DocumentItems.SaleVoucherItem, SaleVoucherVatChildViewModel, SaleVoucherViewModel,
        Core.DataModels.NumericalSeries.SaleVoucherNumericalSerie, SaleVoucherFactory, SaleVoucherItemViewModel>
    {
    }
}
