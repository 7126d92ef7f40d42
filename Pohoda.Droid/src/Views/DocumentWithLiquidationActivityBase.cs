/*
 * Adds cash-liquidation handling to accountable-document activities. Besides the base item menu,
 * it finds a single liquidation button and a liquidation menu. On every page change it decides
 * which floating button is shown. The items tab shows the item menu, the liquidations tab shows
 * the liquidation menu or the single button, and other tabs hide them all. A messenger
 * subscription made in the constructor forces the paid state when the document is reported as
 * already paid, and it is disposed on destroy. When a data change flips whether the VAT tab is
 * allowed, the tabs are rebuilt so the indices shift.
 */
using Android.OS;
using Android.Views.Animations;
using Clans.Fab;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Droid.Views.Documents;
using System;
using System.ComponentModel;
using Android.App;

namespace Pohoda.Droid.Views;

[Activity(Label = "DocumentWithLiquidationActivityBase")]
public abstract class DocumentWithLiquidationActivityBase<TDocument, TDocumentItem, TViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation, TLiquidationViewModel> : AccountableDocumentActivityBase<TDocument, TDocumentItem, TViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
    where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
    where TDocumentItem : DocumentItem, new()
    where TViewModel : DocumentWithLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation, TLiquidationViewModel, TViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
    where TNumericalSeries : NumericalSeriesBase, new()
    where TDocumentFactory : AccountableDocumentFactory<TDocument, TDocumentItem>, new()
    where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    where TLiquidation : Liquidation, new()
    where TLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation>
{
    // The tabs' order (header, payment, detail, items, VAT when allowed, note, liquidations):
    // without VAT the liquidations come at index 5; with VAT, at index 6.
    protected const int TabDocumentItemsIndex = 3;
    protected const int TabVatIndex = 4;
    protected const int TabLiquidationIndex = 5;

    /// <summary>
    /// Single button shown on the liquidations tab when the document is paid or no cash liquidation
    /// can be added.
    /// </summary>
    protected FloatingActionButton FabLiq;

    /// <summary>
    /// Menu shown on the liquidations tab only when a cash liquidation can be added and the
    /// document is not marked paid.
    /// </summary>
    protected FloatingActionMenu FabLiqMenu;

    /// <summary>
    /// Keeps the subscription alive, because an MvvmCross messenger subscription ends when its
    /// token is disposed or collected; OnDestroy disposes it.
    /// </summary>
    private MvxSubscriptionToken onDocumentIsAlreadyPaidToken;

    protected DocumentWithLiquidationActivityBase()
    {
        onDocumentIsAlreadyPaidToken = Mvx.IoCProvider.Resolve<IMvxMessenger>()
            .Subscribe<InvoiceIsAlreadyPaidMessage>(OnDocumentIsAlreadyPaid);
    }

    protected override void InitUISpecific(Bundle bundle)
    {
        base.InitUISpecific(bundle);
        FabLiq = FindViewById<FloatingActionButton>(Resource.Id.fab_liq);
        FabLiqMenu = FindViewById<FloatingActionMenu>(Resource.Id.fab_liq_menu);
        // FabItem belongs to the base class and is looked up here, after base.InitUISpecific has
        // run.
        FabItem = FindViewById<FloatingActionMenu>(Resource.Id.fab_new);
    }

    protected override void OnResume()
    {
        base.OnResume();
        // Replays the page logic on resume, so the floating buttons match the tab that is showing;
        // no sender is passed.
        PageChanged(null, ViewPager.CurrentItem);
    }

    private void OnDocumentIsAlreadyPaid(InvoiceIsAlreadyPaidMessage message)
    {
        // Passing paid as true hides the liquidation menu and shows the single button, whatever
        // CanAddCashTransactionLiquidation says.
        ResolveTabLiquidationFabVisibility(true);
    }

    protected override void PageChanged(object sender, int i)
    {
        // Example with VAT allowed: index 4 (VAT) and index 5 (note) hide the menus, and index 6
        // shows the liquidation buttons. Without VAT, index 5 shows them, and index 6 does not
        // occur.
        switch (i)
        {
            case TabDocumentItemsIndex:
                ResolveMainFabVisibility();
                break;
            // When VAT is allowed, index 5 is the note tab and the liquidations come one later.
            case TabLiquidationIndex:
                if (ViewModel.CheckIfIsVatViewModelAllowed())
                {
                    HideFabMenus();
                }
                else
                {
                    ResolveTabLiquidationFabVisibility();
                }
                break;
            case TabLiquidationIndex + 1:
                if (ViewModel.CheckIfIsVatViewModelAllowed())
                {
                    ResolveTabLiquidationFabVisibility();
                }
                break;
            default:
                HideFabMenus();
                break;
        }

        // SelectedPage is recorded for every index, including those that only hide the menus.
        ViewModel.SelectedPage = i;
    }

    protected void ResolveMainFabVisibility()
    {
        if (FabItem is null)
        {
            return;
        }

        // The item menu is shown only while significant item data may be edited. Resetting
        // TranslationY to 0 slides it back into place from any offset left earlier.
        FabItem.Visibility = ViewModel.CanEditDocumentItemSignificantData ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
        if (FabItem.Visibility == Android.Views.ViewStates.Visible)
        {
            FabItem.Animate()?.TranslationY(0)?.SetInterpolator(new LinearInterpolator())?.Start();
        }

        HideLiquidationFab();

        // MenuIsOpen comes from the base class. Open(false) is called without animation when the
        // flag was set, and the flag is cleared in every case.
        if (MenuIsOpen)
        {
            FabItem.Open(false);
        }
        MenuIsOpen = false;
    }

    protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
        base.ViewModelOnPropertyChanged(sender, propertyChangedEventArgs);
        // Example: loaded Data changes the VAT allowance from false to true. The tabs are rebuilt
        // with the current edit mode, then the stored flag is updated, so later Data changes
        // without a flip do nothing.
        if (propertyChangedEventArgs.PropertyName.Equals(nameof(ViewModel.Data)) && ViewModel.IsVatViewModelAllowed != ViewModel.CheckIfIsVatViewModelAllowed())
        {
            EnableUISpecific(ViewModel.IsInEditMode);
            ViewModel.IsVatViewModelAllowed = ViewModel.CheckIfIsVatViewModelAllowed();
        }
    }

    protected virtual void ResolveTabLiquidationFabVisibility(bool paid = false)
    {
        // The item menu is hidden first; afterwards exactly one of FabLiq and FabLiqMenu is
        // visible.
        FabItem.Visibility = Android.Views.ViewStates.Gone;

        if (!paid && ViewModel.CanAddCashTransactionLiquidation)
        {
            FabLiqMenu.Visibility = Android.Views.ViewStates.Visible;
            FabLiqMenu.Animate()?.TranslationY(0)?.SetInterpolator(new LinearInterpolator())?.Start();
            FabLiq.Visibility = Android.Views.ViewStates.Gone;
        }
        else
        {
            FabLiqMenu.Visibility = Android.Views.ViewStates.Gone;
            FabLiq.Visibility = Android.Views.ViewStates.Visible;
            FabLiq.Animate()?.TranslationY(0)?.SetInterpolator(new LinearInterpolator())?.Start();
        }
    }

    protected override void HideFabMenus()
    {
        base.HideFabMenus();
        // Besides the base class's menus, both liquidation buttons are hidden.
        HideLiquidationFab();
    }

    protected void HideLiquidationFab()
    {
        FabLiq.Visibility = Android.Views.ViewStates.Gone;
        FabLiqMenu.Visibility = Android.Views.ViewStates.Gone;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Setting the token to null makes a repeated OnDestroy a no-op for the subscription.
        onDocumentIsAlreadyPaidToken?.Dispose();
        onDocumentIsAlreadyPaidToken = null;
    }
}
