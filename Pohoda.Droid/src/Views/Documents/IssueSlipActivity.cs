/*
 * Android activity for an issue slip document that closes DocumentActivityBase over the issue slip
 * types and overrides two hooks: the tabbed layout resource and the sequence of tab descriptors.
 * Each descriptor pairs a shared title string, the child fragment type to show and the child view
 * model taken from the activity's ViewModel.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Droid.Views.Fragments.Documents.IssueSlips;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.Multiple,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity), WindowSoftInputMode = SoftInput.AdjustResize)]
    public class IssueSlipActivity : DocumentActivityBase<IssueSlip, IssueSlipItem, IssueSlipViewModel,
        IssueSlipNumericalSeries, IssueSlipFactory, IssueSlipItemViewModel>
    {
        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_document_issue_slip_tabbed;
        }

        /// <summary>
        /// Tabs are produced lazily in a fixed order: header, detail, items, an optional VAT tab,
        /// then note. Without VAT that is four tabs with note at index 3; with VAT it is five with
        /// note at index 4. The isEnabled argument is not consulted here.
        /// </summary>
        protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(bool isEnabled)
        {
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(Core.SharedStrings.DocHeaderTitle,
                typeof(IssueSlipHeaderChildFragment), ViewModel.HeaderViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(Core.SharedStrings.DocDetailTitle,
                typeof(IssueSlipDetailChildFragment), ViewModel.DetailViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(Core.SharedStrings.DocDetailItems,
                typeof(IssueSlipItemListChildFragment), ViewModel.ItemsViewModel);
            // Comparing with true makes a null from the conditional access count as false, so the
            // VAT tab is left out.
            if (ViewModel?.CheckIfIsVatViewModelAllowed() == true)
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(Core.SharedStrings.DocVatTitle,
                    typeof(IssueSlipVatChildFragment), ViewModel.VatViewModel);
            }

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(Core.SharedStrings.TabNote,
                typeof(IssueSlipNoteChildFragment), ViewModel.NoteViewModel);
        }
    }
}
