/*
 * Shows one cash transaction document as tabs in a view pager, with one tab per child view model
 * of the activity's view model. GetFragmentInfoList builds the tab list: an EET tab is added only
 * when AppFeatureDetection.IsEetSupported, and a VAT tab only when the view model allows it. The
 * options menu adds EET send and print entries, and both are handled through
 * EetDocumentActivityExtensions. The floating item button is shown only on the items tab, and only
 * while significant item data can be edited. Its state is worked out again on page changes, on
 * item list changes and when listeners are attached.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Droid.Views.Fragments.Documents.CashTransaction;
using Pohoda.Droid.Widgets;
using Pohoda.Core;
using Pohoda.Core.Extensions;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.CashTransaction;
using Pohoda.Droid.Helpers;
using Velsara.Common.Extensions;

namespace Pohoda.Droid.Views.Documents;

[Activity(Theme = "@style/PohodaTheme.Base",
    ParentActivity = typeof(MainActivity),
    WindowSoftInputMode = SoftInput.AdjustResize,
    ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard |
                           ConfigChanges.KeyboardHidden,
    LaunchMode = LaunchMode.Standard)]
public sealed class CashTransactionActivity
    : AccountableDocumentActivityBase<Core.DataModels.Documents.CashTransaction,
        CashTransactionItem, CashTransactionViewModel, CashTransactionNumericalSerie,
        CashTransactionFactory, CashTransactionItemViewModel>, IEetDocumentActivity
{
    /// <summary>
    /// Gives the typed view model to the EET extension methods through the IEetDocumentViewModel
    /// interface they expect.
    /// </summary>
    IEetDocumentViewModel IEetDocumentActivity.ViewModel => ViewModel;

    protected override void InitFragments()
    {
        // Sets the tab list used outside edit mode; EnableUISpecific rebuilds it later.
        TabFragments = GetFragmentInfoList();
    }

    protected override int GetLayoutId()
    {
        return Resource.Layout.activity_view_pager;
    }

    public override bool OnMenuOpened(int featureId, IMenu menu)
    {
        var result = base.OnMenuOpened(featureId, menu);
        // Runs after the base so the menu is already set up, then shows the send-to-EET entry only
        // when the current document data can be sent.
        this.HandleEetDocumentMenuOpened(menu);
        return result;
    }

    public override bool OnCreateOptionsMenu(IMenu menu)
    {
        // Inflates both the EET menu and the document options menu before the base builds its own
        // items.
        MenuInflater.Inflate(Resource.Menu.action_menu_eet, menu);
        MenuInflater.Inflate(Resource.Menu.action_document_options, menu);
        return base.OnCreateOptionsMenu(menu);
    }

    protected override string DetermineMenuItemTitle(int itemId)
    {
        var result = base.DetermineMenuItemTitle(itemId);

        // A non-blank title from the base takes priority; only ids the base leaves untitled fall
        // through to the EET send title, and any other id gets an empty string.
        if (!result.IsNullOrWhiteSpace())
        {
            return result;
        }

        if (itemId == Resource.Id.action_document_send_eet)
        {
            return SharedStrings.ListItemActionSendToEet;
        }

        return string.Empty;
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        // The short-circuit || means the EET handler runs only when the base did not handle the
        // item.
        return base.OnOptionsItemSelected(item) || this.HandleEetDocumentOptionsItemSelected<Core.DataModels.Documents.CashTransaction>(item);
    }

    protected override void PageChanged(object sender, int i)
    {
        // Index 2 is the items tab, because GetFragmentInfoList always puts Header, Detail and
        // Items first and adds optional tabs after them. Every other page hides the item button.
        if (i != 2)
        {
            FabItem.Visibility = ViewStates.Gone;
        }
        else
        {
            FabItem.Visibility = ViewModel.CanEditDocumentItemSignificantData ? ViewStates.Visible : ViewStates.Gone;

            if (FabItem.Visibility == ViewStates.Visible)

            {
                // Slides the button back to its resting position with a linear animation; the
                // null-conditional calls skip this when Animate yields null.
                FabItem.Animate()?.TranslationY(0)?.SetInterpolator(new Android.Views.Animations.LinearInterpolator())?.Start();
            }

            if (MenuIsOpen)
            {
                // Runs only when MenuIsOpen is set, and the flag is then cleared for the items
                // page either way.
                FabItem.Open(false);
            }

            MenuIsOpen = false;
        }

        // Stores the selected index on the view model for every page, not only the items tab.
        ViewModel.SelectedPage = i;
    }

    protected override void RegisterViewModelListeners()
    {
        base.RegisterViewModelListeners();
        ViewModel.ItemsViewModel.PropertyChanged += ItemsViewModel_PropertyChanged;

        if (ViewPager != null)
        {
            // Applies the button state for the current page at once, so it is correct without
            // waiting for the user to change pages.
            PageChanged(this, ViewPager.CurrentItem);
        }
    }

    void ItemsViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // A replaced item list, or a list that has just become empty, can change whether the
        // button should show, so the current page is evaluated again.
        if (e.PropertyName.Equals(nameof(ViewModel.ItemsViewModel.Items)))
        {
            PageChanged(this, ViewPager.CurrentItem);
        }

        if (e.PropertyName.Equals(nameof(ViewModel.ItemsViewModel.IsListEmpty)) && ViewModel.ItemsViewModel.IsListEmpty)
        {
            PageChanged(this, ViewPager.CurrentItem);
        }
    }

    protected override void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
    {
        base.ViewModelOnPropertyChanged(sender, propertyChangedEventArgs);

        // Acts only when loading has just finished and the document was opened from a liquidation.
        // Choosing the send label runs MainFabCommand, and choosing the edit label does nothing.
        if (propertyChangedEventArgs.PropertyName.Equals(nameof(ViewModel.IsLoadDataAsyncInProgress)) && !ViewModel.IsLoadDataAsyncInProgress && ViewModel.InitParameters.IsOpenedFromLiquidation)
        {
            DialogHelper.ShowYesNoDialog(this, () => { ViewModel.MainFabCommand.Execute(); }, SharedStrings.DocSend, () => { }, SharedStrings.DocEdit, string.Empty, SharedStrings.LiquidationCreatedDocumentWillBeSentToEetWhenSaved);
        }
    }

    protected override void UnregisterViewModelListeners()
    {
        base.UnregisterViewModelListeners();
        // Removes the handler attached in RegisterViewModelListeners, so the item view model stops
        // calling into this activity.
        ViewModel.ItemsViewModel.PropertyChanged -= ItemsViewModel_PropertyChanged;
    }

    protected override void EnableUISpecific(bool isEnabled)
    {
        // With no pager there are no tabs to rebuild.
        if (ViewPager == null)
        {
            return;
        }

        // Remembers the open tab so the rebuilt adapter does not fall back to the first one.
        var currentItem = ViewPager.CurrentItem;

        if (isEnabled)
        {
            // Edit mode and view mode each store their own freshly built list, and each gets a new
            // adapter over that list.
            EditModeFragments = GetFragmentInfoList();
            ViewPager.Adapter = new MvxFragmentPagerAdapterSingleViewModel(SupportFragmentManager, EditModeFragments);
        }
        else
        {
            TabFragments = GetFragmentInfoList();
            ViewPager.Adapter = new MvxFragmentPagerAdapterSingleViewModel(SupportFragmentManager, TabFragments);
        }

        ViewPager.Adapter.NotifyDataSetChanged();

        // Binds the tab strip to the new adapter so the tab titles match the rebuilt list.
        TabLayout.SetupWithViewPager(ViewPager);

        // Restores the remembered tab without smooth scrolling.
        ViewPager.SetCurrentItem(currentItem, false);
    }

    /// <summary>
    /// Tab order is Header, Detail, Items, then EET if supported, then VAT if allowed, then Note.
    /// For example, with EET supported and VAT not allowed there are 5 tabs, and Note sits at index
    /// 4.
    /// </summary>
    List<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragmentInfoList()
    {
        var fragmentInfo = new List<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo>
        {
            new (SharedStrings.DocHeaderTitle, typeof(CashTransactionHeaderChildFragment), ViewModel.HeaderViewModel),
            new (SharedStrings.DocDetailTitle, typeof(CashTransactionDetailChildFragment), ViewModel.DetailViewModel),
            new (SharedStrings.DocDetailItems, typeof(CashTransactionItemListChildFragment), ViewModel.ItemsViewModel)
        };

        if (AppFeatureDetection.IsEetSupported)
        {
            fragmentInfo.Add(new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.EetDocumentTabTitle,
                typeof(CashTransactionEetChildFragment),
                ViewModel.EetViewModel));
        }

        if (ViewModel != null && ViewModel.CheckIfIsVatViewModelAllowed())
        {
            fragmentInfo.Add(new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocVatTitle,
            typeof(CashTransactionVatChildFragment), ViewModel.VatViewModel));
        }

        fragmentInfo.Add(new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote, typeof(CashTransactionNoteChildFragment), ViewModel.NoteViewModel));

        return fragmentInfo;
    }
}
