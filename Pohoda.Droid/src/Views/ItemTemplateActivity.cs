/*
 * Shows an item template in tabs, with one child fragment per part of ItemTemplateViewModel,
 * hosted by a ViewPager2 and a linked TabLayout. The base class asks for the layout through
 * GetLayoutId and calls InitUISpecific, which finds the pager and tabs and builds the tab set.
 * Every later change of the Data property rebuilds the tab set, because which tabs appear depends
 * on the loaded data. Errors are passed to the pager adapter so its fragments can check them.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments.ItemTemplates;
using Pohoda.Droid.Widgets;
using Velsara.Common.Extensions;
using System.ComponentModel;
using System.Linq;
using static Android.Views.ViewGroup;

namespace Pohoda.Droid.Views
{
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.Standard, ParentActivity = typeof(MainActivity), WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden)]
    public class ItemTemplateActivity : EntityTabbedActivity<ItemTemplate, ItemTemplateViewModel, NavigationParentItemDetail>
    {
        private ViewPager2 viewPager;
        private TabLayout tabLayout;

        protected override int GetLayoutId()
        {
            return Resource.Layout.activity_item_template;
        }

        /// <summary>
        /// This is async void, so the caller does not wait for the fragment check to finish.
        /// </summary>
        protected override async void NotifyError()
        {
            // The cast relies on the adapter that InitViewPagerWithFragments assigns.
            await ((MvxFragmentPagerAdapterSingleViewModel)viewPager.Adapter).CheckFragmentsForErrors(viewPager, ViewModel.Errors);
        }

        protected override void InitUISpecific(Bundle bundle)
        {
            viewPager = FindViewById<ViewPager2>(Resource.Id.vp_is_detail);
            tabLayout = FindViewById<TabLayout>(Resource.Id.tl_is_detail);

            SetViewPagerOffScreenPageLimit(viewPager);

            InitViewPagerWithFragments();
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            base.ViewModelOnPropertyChanged(sender, propertyChangedEventArgs);

            if (ViewModel.Data != null)
            {
                switch (propertyChangedEventArgs.PropertyName)
                {
                    case "Data":
                        // Data can change before InitUISpecific has found the pager. In that case
                        // nothing is built here, because InitUISpecific builds the tabs itself.
                        if (viewPager == null)
                        {
                            return;
                        }

                        InitViewPagerWithFragments();
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the tab list in display order: detail and selling prices always, registration
        /// numbers only when the view model allows it, then note and descriptions last. For
        /// example, a suite with registration numbers on gets six tabs, and a template of another
        /// type with them off gets four. Each call replaces the adapter and attaches a new
        /// mediator.
        /// </summary>
        private void InitViewPagerWithFragments()
        {
            var fragments = new System.Collections.Generic.List<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo>()
            {
                new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.ITDetail, typeof(ItemTemplateDetailChildFragment), ViewModel.DetailViewModel),
                new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.ITSellingPrices, typeof(ItemTemplateSellingPriceListChildFragment), ViewModel.SellingPriceViewModel)
            };

            if (ViewModel.IsRegistrationNumberTabVisible)
            {
                fragments.Add(new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.ItemTemplateRegistrationNumbers, typeof(ItemTemplateRegistrationNumberListChildFragment), ViewModel.RegistrationNumberListChildViewModel));
            }

            // Child items apply only to suites and complets; with no data yet the tab is left out.
            if (ViewModel.Data?.Type.In(ItemTemplateTypeEnum.Suite, ItemTemplateTypeEnum.Complet) == true)
            {
                fragments.Add(new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.ItemTemplateChildItems, typeof(ItemTemplateToItemTemplateListChildFragment), ViewModel.ViewModel));
            }

            fragments.Add(new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote, typeof(ItemTemplateNoteChildFragment), ViewModel.NoteViewModel));

            fragments.Add(new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.BriefDetailedDescriptionTabName, typeof(ItemTemplateBriefAndDetailedDescriptionChildFragment), ViewModel.ItemTemplateBriefAndDetailedDescriptionChildViewModel));

            viewPager.Adapter = new MvxFragmentPagerAdapterSingleViewModel(this, fragments);

            // Tab titles are taken from the same fragment list, so tab i shows the title of
            // fragment i. The two true flags turn on auto refresh and smooth scrolling.
            new TabLayoutMediator(tabLayout, viewPager, true, true, new TabConfigurationStrategy(fragments.Select(x => x.Title))).Attach();
        }

        /// <summary>
        /// Nothing on this screen reacts to isEnabled, so the body is empty.
        /// </summary>
        protected override void EnableUISpecific(bool isEnabled)
        {
        }
    }
}
