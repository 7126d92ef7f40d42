/*
 * Activity for editing an expense cash transaction. The accountable-document base does the work,
 * and this class only picks the layout and the pager tabs. The tabs are header, detail, items, an
 * optional VAT tab and a note. Each tab is paired with its own child fragment and a child view
 * model taken from the activity's view model. The Activity attribute keeps keyboard, orientation
 * and screen-size changes from restarting the activity.
 */
using Android.Content.PM;
using Android.OS;
using DynamicData.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Pohoda.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Droid.Widgets;
using System.Collections.Generic;

namespace Pohoda.Droid.Views.Documents
{
    [global::Android.App.Activity(
        LaunchMode = LaunchMode.Standard,
        Theme = "@style/PohodaTheme.Base",
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity),        WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public sealed class ExpenseCashTransactionActivity : AccountableDocumentActivityBase<ExpenseCashTransaction, ExpenseCashTransactionItem, ExpenseCashTransactionViewModel, ExpenseCashTransactionNumericalSerie, ExpenseCashTransactionFactory, ExpenseCashTransactionItemViewModel>
    {
        protected override int GetLayoutId()
        {
            return Resource.Layout.activity_document_with_liquidation_header_detail_items_vat_note;
        }

        protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(bool isEnabled)
        {
            // Each entry pairs a tab title, the fragment type created for that tab and the child
            // view model it binds to; tabs appear in the order yielded.
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocHeaderTitle, typeof(ExpenseCashTransactionHeaderChildFragment), ViewModel.HeaderViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailTitle, typeof(ExpenseCashTransactionDetailChildFragment), ViewModel.DetailViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailItems, typeof(ExpenseCashTransactionItemListChildFragment), ViewModel.ItemsViewModel);
            // The VAT tab is added only when the view model allows it, so there are four or five
            // tabs; with five, the note tab sits after VAT rather than after items.
            if (ViewModel != null && ViewModel.CheckIfIsVatViewModelAllowed())
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocVatTitle, typeof(ExpenseCashTransactionVatChildFragment), ViewModel.VatViewModel);
            }
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote, typeof(ExpenseCashTransactionNoteChildFragment), ViewModel.NoteViewModel);
        }
    }
}
