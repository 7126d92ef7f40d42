/*
 * Child tab for the eKasa data of a sale voucher. Apart from supplying its layout, it asks the
 * view model to refresh every time the fragment resumes, so the view model is refreshed on each
 * return to the tab and not only on first display.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Core.ViewModels.Messaging;


namespace Pohoda.Droid.Views.Fragments.Documents.SaleVoucher
{
    [Android.Runtime.Register("pohoda.droid.views.fragments.documents.salevoucher.SaleVoucherEkasaChildFragment")]
    public class SaleVoucherEkasaChildFragment : EntityEditableChildTabFragmentBase<Core.DataModels.Documents.SaleVoucher,
        SaleVoucherEkasaChildViewModel, SaleVoucherViewModel, NavigationParentItemDetail>
    {
        protected override int LayoutId => Resource.Layout.sale_voucher_ekasa_fragment;

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.Refresh();
        }
    }
}
