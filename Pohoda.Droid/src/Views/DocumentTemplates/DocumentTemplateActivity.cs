/*
 * Shows one document template as a tabbed screen. Six child fragments, each bound to one
 * sub-view-model of the activity's DocumentTemplateViewModel, are paged by a ViewPager2, and the
 * tab labels come from the same fragment list. InitUISpecific wires the pager, tabs and toolbar
 * into the layout named by GetLayoutId. After that, the toolbar title follows the view model's
 * Title through property-change notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.Tabs;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.DocumentTemplates;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.DocumentTemplates.Fragments;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.DocumentTemplates
{
    /// <summary>
    /// Listing keyboard, orientation and screen-size changes in ConfigurationChanges makes Android
    /// hand those changes to the running activity instead of recreating it, so the pager and its
    /// bindings survive rotation. AdjustResize shrinks the window when the soft keyboard opens.
    /// </summary>
    [Activity(Theme = "@style/PohodaTheme.Base",
        LaunchMode = LaunchMode.Multiple,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity),
        WindowSoftInputMode = SoftInput.AdjustResize)]
    public class DocumentTemplateActivity : EntityTabbedActivity<DocumentTemplate, DocumentTemplateViewModel, NavigationParentItemDetail>
    {
        private AndroidX.ViewPager2.Widget.ViewPager2 viewPager;
        private TabLayout tabLayout;
        private Toolbar toolbar;

        protected override int GetLayoutId()
        {
            return Resource.Layout.document_template_activity;
        }

        /// <summary>
        /// The sequence is lazy, so every enumeration builds new FragmentInfo objects and reads the
        /// view model properties again. The fixed yield order keeps page N and tab title N matched,
        /// because both the adapter and the tab titles are taken from this one sequence.
        /// </summary>
        private IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments()
        {
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocHeaderTitle,
                typeof(DocumentTemplateHeaderChildFragment), ViewModel.HeaderViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabPayment,
                typeof(DocumentTemplatePaymentChildFragment), ViewModel.PaymentViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailTitle,
                typeof(DocumentTemplateDetailChildFragment), ViewModel.DetailViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailItems,
                typeof(DocumentTemplateItemListChildFragment), ViewModel.ItemListViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.BusinessPartnerTitle,
                typeof(DocumentTemplateBusinessPartnerListChildFragment), ViewModel.BusinessPartnerListViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote,
                typeof(DocumentTemplateNoteChildFragment), ViewModel.NoteViewModel);
        }

        protected override void InitUISpecific(Android.OS.Bundle bundle)
        {
            viewPager = FindViewById<AndroidX.ViewPager2.Widget.ViewPager2>(Resource.Id.view_pager);
            tabLayout = FindViewById<TabLayout>(Resource.Id.tab_layout);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar_tabs);

            SetViewPagerOffScreenPageLimit(viewPager);

            var fragments = GetFragments();
            viewPager.Adapter = new MvxFragmentPagerAdapterSingleViewModel(this, fragments);

            // TabLayoutMediator keeps tab selection and page scrolling in step. The two true flags
            // turn on refreshing the tabs when the adapter's data changes and smooth scrolling on
            // tab taps. Attach has to run after viewPager.Adapter is set, because the mediator
            // reads the adapter when it attaches.
            new TabLayoutMediator(tabLayout, viewPager, true, true,
                new TabConfigurationStrategy(fragments.Select(x => x.Title))).Attach();
        }

        protected override void EnableUISpecific(bool isEnabled)
        {
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            base.ViewModelOnPropertyChanged(sender, propertyChangedEventArgs);

            // The name is compared against a compile-time nameof, so the ViewModel null check only
            // guards the read of Title.
            if (propertyChangedEventArgs.PropertyName == nameof(ViewModel.Title) && ViewModel != null)
            {
                toolbar.Title = ViewModel.Title;
            }
        }

        protected override void NotifyError()
        {
        }
    }
}
