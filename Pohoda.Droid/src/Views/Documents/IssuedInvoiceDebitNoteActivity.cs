/*
 * Hosts an issued debit note on Android through the issued invoice base class, bound to the debit
 * note document, item, numerical series, factory, liquidation and view model types. The activity
 * gives its layout and a lazily enumerated tab sequence, each entry pairing a title, a fragment
 * type and a child view model of the document view model. The order is header, payment, detail,
 * items, VAT, note and liquidations. VAT depends on the view model allowing it, and liquidations
 * depend on the isEnabled flag passed in, so the count ranges from five to seven.
 */
using System.Collections.Generic;
using Pohoda.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceDebitNote;
using Pohoda.Droid.Views.Fragments.Documents.IssuedInvoiceDebitNote;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
    /// <summary>
    /// Rotation and keyboard changes are declared as handled here, so Android does not recreate the
    /// activity for them. The window resizes for the soft keyboard, and MainActivity is the
    /// up-navigation target.
    /// </summary>
    [global::Android.App.ActivityAttribute(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = global::Android.Content.PM.LaunchMode.Standard,
        WindowSoftInputMode = global::Android.Views.SoftInput.AdjustResize,
        ConfigurationChanges =
            global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden |
            global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity))]
    internal class IssuedInvoiceDebitNoteActivity
        : IssuedInvoiceActivityBase<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem,
            IssuedInvoiceDebitNoteViewModel, IssuedInvoiceDebitNoteNumericalSerie, IssuedInvoiceDebitNoteFactory,
            IssuedInvoiceDebitNoteItemViewModel, IssuedInvoiceDebitNoteLiquidation, IssuedInvoiceDebitNoteLiquidationViewModel>
    {
        protected override int GetLayoutId() => Resource.Layout.issued_debit_note_activity;

        /// <summary>
        /// The iterator body runs on enumeration, so both conditional tabs reflect the view model
        /// and flag at that time.
        /// </summary>
        protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(
            bool isEnabled)
        {
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocHeaderTitle,
                typeof(IssuedInvoiceDebitNoteHeaderChildFragment), ViewModel.HeaderViewModel);

            // The payment tab sits between header and detail, giving this screen one tab more than
            // the advance invoice and offer screens before their optional ones.
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabPayment,
                typeof(IssuedInvoiceDebitNotePaymentChildFragment), ViewModel.PaymentViewModel);

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailTitle,
                typeof(IssuedInvoiceDebitNoteDetailChildFragment), ViewModel.DetailViewModel);

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailItems,
                typeof(IssuedInvoiceDebitNoteItemListChildFragment), ViewModel.ItemsViewModel);

            // When ViewModel is null, the chain yields null and ?? turns it into false, so the VAT
            // tab is skipped.
            if (ViewModel?.CheckIfIsVatViewModelAllowed() ?? false)
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocVatTitle,
                    typeof(IssuedInvoiceDebitNoteVatChildFragment), ViewModel.VatViewModel);
            }

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote,
                typeof(IssuedInvoiceDebitNoteNoteChildFragment), ViewModel.NoteViewModel);

            // Liquidations are listed only when isEnabled is false. For example, with VAT allowed
            // and isEnabled false the sequence holds seven tabs; with VAT not allowed and
            // isEnabled true it holds five.
            if (!isEnabled)
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
                    SharedStrings.DocLiquidationsTitle,
                    typeof(IssuedInvoiceDebitNoteLiquidationListChildFragment), ViewModel.LiquidationsChildViewModel);
            }
        }
    }
}
