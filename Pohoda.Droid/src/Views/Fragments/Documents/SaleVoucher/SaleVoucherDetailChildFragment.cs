/*
 * Binds the accountable document detail child base to the sale voucher entity, item, detail and
 * parent view models, numerical series, factory and item view model, with no code.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.SaleVoucher;

using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.salevoucher.SaleVoucherDetailChildFragment")]
public class SaleVoucherDetailChildFragment : AccountableDocumentDetailChildFragmentBase<Core.DataModels.Documents.SaleVoucher, Core.DataModels.DocumentItems.SaleVoucherItem, SaleVoucherDetailChildViewModel, SaleVoucherViewModel, Core.DataModels.NumericalSeries.SaleVoucherNumericalSerie, Core.DataFactory.SaleVoucherFactory, SaleVoucherItemViewModel>
{
}
