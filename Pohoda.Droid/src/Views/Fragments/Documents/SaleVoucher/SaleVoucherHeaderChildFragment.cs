/*
 * Binds the accountable document header child base to the sale voucher types, in the same order of
 * type arguments as the detail child, with no code.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.SaleVoucher;

using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.salevoucher.SaleVoucherHeaderChildFragment")]
public class SaleVoucherHeaderChildFragment : AccountableDocumentHeaderChildFragment<Core.DataModels.Documents.SaleVoucher, Core.DataModels.DocumentItems.SaleVoucherItem, SaleVoucherHeaderChildViewModel, SaleVoucherViewModel, Core.DataModels.NumericalSeries.SaleVoucherNumericalSerie, Core.DataFactory.SaleVoucherFactory, SaleVoucherItemViewModel>
{
}
