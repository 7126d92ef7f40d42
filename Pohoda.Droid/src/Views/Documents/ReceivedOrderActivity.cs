/*
 * Runs the Android screen for a received order, a document without liquidations, so it uses the
 * plain document base. It provides the layout and the tab list, and leaves view-model property
 * handling entirely to the base class. There is no payment tab and no liquidation tab, and the
 * isEnabled argument does not affect which tabs appear.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Droid.Views.Fragments.Documents.ReceivedOrders;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
    [Activity(Theme = "@style/PohodaTheme.Base",
        LaunchMode = LaunchMode.Standard,
        WindowSoftInputMode = SoftInput.AdjustResize,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
        ParentActivity = typeof(MainActivity))]
    public sealed class ReceivedOrderActivity : DocumentActivityBase<ReceivedOrder, ReceivedOrderItem,
        ReceivedOrderViewModel, ReceivedOrderNumericalSeries, ReceivedOrderFactory, ReceivedOrderItemViewModel>
    {
        protected override int GetLayoutId() => Resource.Layout.documentreceivedorder;

        /// <summary>
        /// Tabs are yielded in display order: header, detail, items, the optional VAT tab, then
        /// note. An order with VAT allowed therefore shows five tabs, and one without VAT shows
        /// four.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo>
            GetFragments(bool isEnabled)
        {
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocHeaderTitle,
                typeof(ReceivedOrderHeaderChildFragment), ViewModel.HeaderViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailTitle,
                typeof(ReceivedOrderDetailChildFragment), ViewModel.DetailViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailItems,
                typeof(ReceivedOrderItemListChildFragment), ViewModel.ItemsViewModel);
            // A null view model or a false result leaves out the VAT tab.
            if (ViewModel?.CheckIfIsVatViewModelAllowed() == true)
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocVatTitle,
                    typeof(ReceivedOrderVatChildFragment), ViewModel.VatViewModel);
            }

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote,
                typeof(ReceivedOrderNoteChildFragment), ViewModel.NoteViewModel);
        }
    }
}
