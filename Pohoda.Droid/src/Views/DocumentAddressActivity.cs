/*
 * Edit screen for a document address, built on the tabbed editable base. It inflates the tabbed
 * detail layout and finds the pager, tab strip and toolbar. On each enable call it rebuilds the
 * pager adapter with one or two child fragments, whose view models come from the main view model.
 * The delivery-address tab appears only when the init parameters ask for it. A page-change
 * listener attached in OnResume and removed in OnPause keeps the view model's SelectedPage equal
 * to the visible tab. Validation errors are handed to the adapter so it can check each fragment.
 */
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.DataTypes;
using Pohoda.Core.ViewModels.DocumentAddresses;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Views.Fragments.DocumentAddress;
using Pohoda.Droid.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Droid.Views;

/// <summary>
/// LaunchMode.Multiple creates a new instance on every launch. The listed configuration changes are
/// handled without recreating the activity. AdjustResize shrinks the window when the soft keyboard
/// opens.
/// </summary>
[Android.App.Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.Multiple, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden, ParentActivity = typeof(MainActivity), WindowSoftInputMode = SoftInput.AdjustResize)]
public class DocumentAddressActivity : TabbedEditableActivity<DocumentAddress, DocumentAddressViewModel, DocumentAddressInitParameters>
{
    protected override int GetLayoutId()
    {
        return Resource.Layout.activity_detail_tabbed;
    }

    private ViewPager2 viewPager;
    private TabLayout tabLayout;
    private Toolbar toolbar;

    private PageChangeListener pageChangeListener;

    /// <summary>
    /// Invoked through the view model's NotifyErrorAction, wired in TabbedEditableActivity. The
    /// double cast converts the pager's adapter to the type set in EnableUISpecific, so that
    /// adapter must already exist.
    /// </summary>
    protected sealed override async void NotifyError()
    {
        await ((MvxFragmentPagerAdapterSingleViewModel)(object)viewPager.Adapter).CheckFragmentsForErrors(viewPager, ViewModel.Errors);
    }

    protected override void InitUISpecific(Bundle bundle)
    {
        viewPager = FindViewById<ViewPager2>(Resource.Id.viewpager);
        tabLayout = FindViewById<TabLayout>(Resource.Id.tablayout);
        toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);

        // Keeps up to two pages on each side alive, so with at most two tabs both fragments stay
        // created.
        SetViewPagerOffScreenPageLimit(viewPager);

        // The title is fixed here and does not depend on the view model's data.
        toolbar.Title = SharedStrings.BusinessPartnerActivityCustomerTitle;
    }

    protected override void EnableUISpecific(bool isEnabled)
    {
        // Starts empty, so if viewPager was not found the tab strategy receives no titles.
        IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> fragmentInfos 
            = Enumerable.Empty<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo>();

        if (viewPager != null)
        {
            if (ViewModel.InitParameters.IsDeliveryAddressTabVisible)
            {
                var fragments = new List<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo>
                {
                    new(SharedStrings.BPDetail, typeof(DocumentAddressDetailChildFragment),ViewModel.DetailViewModel),
                    new(SharedStrings.BPDeliveryAddresses, typeof(DocumentAddressDeliveryAddressDetailChildFragment),ViewModel.DocumentDeliveryAddressDetailChildViewModel)
                };

                // Example: with the delivery tab visible, page 0 is the detail and page 1 is the
                // delivery addresses; both pages use view models owned by ViewModel.
                fragmentInfos = fragments;
            }
            else
            {
                var fragments = new List<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo>
                {
                    new(SharedStrings.BPDetail, typeof(DocumentAddressDetailChildFragment),ViewModel.DetailViewModel),
                };

                fragmentInfos = fragments;
            }

            // Each call replaces the adapter, so the fragment list always matches the current
            // IsDeliveryAddressTabVisible value.
            viewPager.Adapter = new MvxFragmentPagerAdapterSingleViewModel(this, fragmentInfos);
        }

        // Titles come from the same list in the same order, so tab i is labelled with the title of
        // page i.
        var tabStrategy = new TabConfigurationStrategy(fragmentInfos.Select(x => x.Title));
        new TabLayoutMediator(tabLayout, viewPager, attachLazily: true, autoRefresh: true, tabConfigurationStrategy: tabStrategy).Attach();
    }

    protected override void OnResume()
    {
        base.OnResume();
        // A new listener is created on every resume; OnPause unsubscribed the previous one, so
        // only one callback is active at a time.
        pageChangeListener = new PageChangeListener();
        pageChangeListener.PageChanged += PageChanged;
        viewPager?.RegisterOnPageChangeCallback(pageChangeListener);
    }

    protected override void OnPause()
    {
        // pageChangeListener is still null if the activity pauses before its first resume.
        if (viewPager != null && pageChangeListener != null)
        {
            pageChangeListener.PageChanged -= PageChanged;
            viewPager.UnregisterOnPageChangeCallback(pageChangeListener);
        }

        base.OnPause();
    }

    private void PageChanged(object sender, int position)
    {
        // Stores the zero-based page index, for example 1 for the delivery-address tab when it is
        // shown.
        ViewModel.SelectedPage = position;
    }
}
