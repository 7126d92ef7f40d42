using Android.Runtime;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;

namespace Pohoda.Droid.Views.Fragments.Documents.SaleVoucher
{
    /// <summary>
    /// Entity edit child fragment - Eet sales voucher
    /// </summary>
    [Register("pohoda.droid.views.fragments.documents.salevoucher.SaleVoucherEetChildFragment")]
    public class SaleVoucherEetChildFragment : DocumentEetChildFragmentBase<Core.DataModels.Documents.SaleVoucher, SaleVoucherEetChildViewModel, Core.ViewModels.Documents.SaleVoucher.SaleVoucherViewModel>
    {
    }
}
