/*
 * Shows a receipt cash transaction as a tabbed page built on the accountable document base, closed
 * over the receipt, item, series, factory and item view model types. Unlike the issued invoice it
 * has no payment or liquidations tab. Header, detail and items come first, an optional VAT tab
 * follows, and the note is always last.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Droid.Widgets;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Pohoda.Core;
using Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ReceiptCashTransaction;
using Android.Runtime;
using Android.Views;

namespace Pohoda.Droid.Views.Documents
{
	[Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = LaunchMode.Standard,
		ParentActivity = typeof(MainActivity),
		WindowSoftInputMode = SoftInput.AdjustResize)]
	public sealed class ReceiptCashTransactionActivity : AccountableDocumentActivityBase<ReceiptCashTransaction, ReceiptCashTransactionItem, ReceiptCashTransactionViewModel, ReceiptCashTransactionNumericalSerie, ReceiptCashTransactionFactory, ReceiptCashTransactionItemViewModel>
     {
		/// <summary>
		/// The layout is named for cash transaction documents in general rather than for receipts.
		/// </summary>
		protected override int GetLayoutId()
			=> Resource.Layout.activity_cashTransactionDocument;

		/// <summary>
		/// This is enumerated lazily, and isEnabled is not read here, so the tab set depends only
		/// on the VAT check. The indexes are Header 0, Detail 1, Items 2, then VAT 3 and Note 4, or
		/// Note 3 when VAT is not allowed.
		/// </summary>
		protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(bool isEnabled)
		{
			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocHeaderTitle, typeof(ReceiptCashTransactionHeaderChildFragment), ViewModel.HeaderViewModel);
			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailTitle, typeof(ReceiptCashTransactionDetailChildFragment), ViewModel.DetailViewModel);
			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailItems, typeof(ReceiptCashTransactionItemListChildFragment), ViewModel.ItemsViewModel);

			if (ViewModel != null && ViewModel.CheckIfIsVatViewModelAllowed())
				yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocVatTitle, typeof(ReceiptCashTransactionVatChildFragment), ViewModel.VatViewModel);

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote, typeof(ReceiptCashTransactionNoteChildFragment), ViewModel.NoteViewModel);
		}
	}
}
