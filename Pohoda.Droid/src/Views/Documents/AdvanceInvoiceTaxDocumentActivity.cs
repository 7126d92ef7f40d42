/*
 * Hosts an advance invoice tax document on Android. The activity supplies its layout resource and
 * a lazily built sequence of tab descriptors, each pairing a title string, a fragment type and one
 * child view model taken from the document view model; the generic base class, bound by the six
 * type arguments, handles everything else. Tabs come in a fixed order: header, detail, items, VAT,
 * note. The VAT tab appears only when the view model exists and allows it, so there are four or
 * five tabs.
 */
using System.Collections.Generic;
using Pohoda.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoiceTaxDocument;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
    /// <summary>
    /// Listing keyboard, orientation and screen size under ConfigurationChanges makes Android keep
    /// this activity alive across rotation and keyboard changes instead of recreating it.
    /// AdjustResize shrinks the window when the soft keyboard opens, and MainActivity is the
    /// up-navigation parent.
    /// </summary>
    [global::Android.App.ActivityAttribute(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = global::Android.Content.PM.LaunchMode.Standard,
        WindowSoftInputMode = global::Android.Views.SoftInput.AdjustResize,
        ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Keyboard |
                               global::Android.Content.PM.ConfigChanges.KeyboardHidden |
                               global::Android.Content.PM.ConfigChanges.Orientation |
                               global::Android.Content.PM.ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity))]
    public sealed class AdvanceInvoiceTaxDocumentActivity : AccountableDocumentActivityBase<AdvanceInvoiceTaxDocument,
        AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentViewModel, AdvanceInvoiceTaxDocumentNumericalSerie,
        AdvanceInvoiceTaxDocumentFactory, AdvanceInvoiceTaxDocumentItemViewModel>
    {
        protected override int GetLayoutId() => Resource.Layout.advance_invoice_tax_document_activity;

        /// <summary>
        /// As an iterator, this body runs only when the caller enumerates the result, so the VAT
        /// check reads the view model state at that moment, not when GetFragments is called.
        /// </summary>
        protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(
            bool isEnabled)
        {
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocHeaderTitle,
                typeof(AdvanceInvoiceTaxDocumentHeaderChildFragment), ViewModel.HeaderViewModel);

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailTitle,
                typeof(AdvanceInvoiceTaxDocumentDetailChildFragment), ViewModel.DetailViewModel);

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailItems,
                typeof(AdvanceInvoiceTaxDocumentItemListChildFragment), ViewModel.ItemsViewModel);

            // A null view model makes the null-conditional call produce null, which ?? turns into
            // false, so the VAT tab is left out.
            if (ViewModel?.CheckIfIsVatViewModelAllowed() ?? false)
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocVatTitle,
                    typeof(AdvanceInvoiceTaxDocumentVatChildFragment), ViewModel.VatViewModel);
            }

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote,
                typeof(AdvanceInvoiceTaxDocumentNoteChildFragment), ViewModel.NoteViewModel);
        }
    }
}
