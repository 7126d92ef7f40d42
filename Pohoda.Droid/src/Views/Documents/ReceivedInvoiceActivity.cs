/*
 * Activity for a received invoice, built on DocumentWithLiquidationActivityBase closed over the
 * received invoice document, item, numerical series, factory, item view model, liquidation and
 * liquidation view model types. It returns the tabbed layout and lists the tabs with their child
 * fragments and view models. It also hides the liquidation floating action buttons once the
 * invoice is fully liquidated.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Droid.Views.Fragments.Documents.ReceivedInvoice;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.Multiple,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity), WindowSoftInputMode = SoftInput.AdjustResize)]
    public class ReceivedInvoiceActivity : DocumentWithLiquidationActivityBase<ReceivedInvoice, ReceivedInvoiceItem,
        ReceivedInvoiceViewModel, ReceivedInvoiceNumericalSerie, ReceivedInvoiceFactory,
        ReceivedInvoiceItemViewModel, ReceivedInvoiceLiquidation, ReceivedInvoiceLiquidationViewModel>
    {
        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_document_received_invoice_tabbed;
        }

        /// <summary>
        /// Tabs come out in the order header, payment, detail, items, optional VAT, note, and then
        /// liquidations only when isEnabled is false. For example, with VAT allowed, an enabled
        /// view gets six tabs and a disabled one gets seven, with the liquidations list last.
        /// </summary>
        protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(bool isEnabled)
        {
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(Core.SharedStrings.DocHeaderTitle,
                typeof(ReceivedInvoiceHeaderChildFragment), ViewModel.HeaderViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(Core.SharedStrings.TabPayment,
                typeof(ReceivedInvoicePaymentChildFragment), ViewModel.PaymentViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(Core.SharedStrings.DocDetailTitle,
                typeof(ReceivedInvoiceDetailChildFragment), ViewModel.DetailViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(Core.SharedStrings.DocDetailItems,
                typeof(ReceivedInvoiceItemListChildFragment), ViewModel.ItemsViewModel);
            // A null ViewModel and a false result both skip the VAT tab, because the check is
            // compared with true.
            if (ViewModel?.CheckIfIsVatViewModelAllowed() == true)
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(Core.SharedStrings.DocVatTitle,
                    typeof(ReceivedInvoiceVatChildFragment), ViewModel.VatViewModel);
            }

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(Core.SharedStrings.TabNote,
                typeof(ReceivedInvoiceNoteChildFragment), ViewModel.NoteViewModel);
            if (!isEnabled)
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
                    Core.SharedStrings.DocLiquidationsTitle, typeof(ReceivedInvoiceLiquidationListChildFragment),
                    ViewModel.LiquidationsChildViewModel);
            }
        }

        /// <summary>
        /// When the liquidations child view model reports the invoice fully liquidated, both the
        /// liquidation menu button and the liquidation button are set to Gone. Otherwise the base
        /// decides, receiving the same paid flag.
        /// </summary>
        protected override void ResolveTabLiquidationFabVisibility(bool paid = false)
        {
            if (ViewModel.LiquidationsChildViewModel.IsFullyLiquidated)
            {
                FabLiqMenu.Visibility = ViewStates.Gone;
                FabLiq.Visibility = ViewStates.Gone;
            }
            else
            {
                base.ResolveTabLiquidationFabVisibility(paid);
            }
        }
    }
}
