/*
 * Picker activity that lists liquidated document rows for choosing a payment, built on
 * PickerActivityBase and using the shared picker layout. After the base has created the list, a
 * sticky-header decoration is added that draws section headers from the view model's section info.
 * The toolbar subtitle shows the view model's BPText.
 */
using Android.App;
using Android.OS;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Widgets;
using AndroidX.RecyclerView.Widget;

namespace Pohoda.Droid.Views.Pickers
{
    [Activity(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = Android.Content.PM.LaunchMode.Multiple,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden,
        ParentActivity = typeof(MainActivity))]
    public class PaymentPickerActivity : PickerActivityBase<LiquidatedDocumentGridRow, DocumentPaymentPickerViewModel, NavigationParentItemDetail>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // RecyclerView and its adapter are set up by the base OnCreate, so this must come
            // after it. If the adapter is not an MvxRecyclerViewAdapterWithMenu, the cast gives
            // null and the decoration receives null.
            RecyclerView?.AddItemDecoration(new StickyHeaderDecoration(RecyclerView.Adapter as MvxRecyclerViewAdapterWithMenu, ViewModel.ListSectionInfoProvider));

            Toolbar.Subtitle = ViewModel.BPText;
        }

        protected override int GetContentView()
        {
            return Resource.Layout.activity_picker;
        }
    }
}
