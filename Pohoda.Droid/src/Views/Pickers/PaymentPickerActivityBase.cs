/*
 * Base for pickers that list liquidated documents as payments for a cash transaction. It turns off
 * load-more, adds sticky section headers and shows the view model's BPText as the toolbar
 * subtitle.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Pickers
{
	public abstract class PaymentPickerActivityBase<TDocument, TDocumentItem> : PickerActivityBase<
		LiquidatedDocumentGridRow, DocumentPaymentPickerViewModel<TDocument, TDocumentItem>, NavigationParentItemDetail>
		where TDocument : CashTransaction<TDocumentItem>, new()
		where TDocumentItem : CashTransactionItem, new()
	{
		protected override bool IsLoadMoreSupported => false;

		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			// Runs first, so the list view and view model read below are set up by then.
			base.OnCreate(bundle);

			// The as cast hands the decoration null if the adapter is of another type; fast
			// scrolling stays off.
			RecyclerView?.AddItemDecoration(new StickyHeaderDecoration(RecyclerView.Adapter as
				MvxRecyclerViewAdapterWithMenu,
				ViewModel.ListSectionInfoProvider, enableFastScroll: false));

			// Read once at creation; a later change to BPText does not update the subtitle.
			Toolbar.Subtitle = ViewModel.BPText;
		}

		protected override int GetContentView() => Resource.Layout.activity_payment_into_account_picker;
	}
}
