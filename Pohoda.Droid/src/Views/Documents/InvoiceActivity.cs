/*
 * Shows an invoice as a tabbed pager with header, detail, items, an optional VAT tab, note, and a
 * liquidations tab outside edit mode. It also decides which floating action buttons appear on each
 * tab. InitUISpecific finds the views, subscribes to the "already paid" message and attaches a
 * page-change listener. EnableUISpecific rebuilds the adapter whenever edit mode changes and keeps
 * the current tab index. PageChanged maps tab indices to button visibility, and the paid flag
 * replaces the cash-payment menu with a single liquidation button. The options menu offers PDF
 * export, sharing, printing, and navigation to a related received order or issue slip.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Clans.Fab;
using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Extensions;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Documents.Invoice;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Widgets;
using Velsara.Common.Extensions;
using InvoiceFragments = Pohoda.Droid.Views.Fragments.Documents.Invoice;

namespace Pohoda.Droid.Views.Documents
{
    [Activity (Theme = "@style/PohodaTheme.Base",
        LaunchMode = LaunchMode.Standard,
        WindowSoftInputMode = SoftInput.AdjustResize,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
        ParentActivity = typeof(MainActivity))]
    public sealed class InvoiceActivity
        : DocumentWithLiquidationActivityBase<Invoice, InvoiceItem, InvoiceViewModel,
            InvoiceNumericalSerie, InvoiceFactory, InvoiceItemViewModel, InvoiceLiquidation,
            InvoiceLiquidationViewModel>
    {
        /// <summary>
        /// Holding the token keeps the messenger subscription alive; disposing it in OnDestroy
        /// unsubscribes.
        /// </summary>
        private MvxSubscriptionToken onInvoiceIsAlreadyPaidToken;
        /// <summary>
        /// Once set by the message it stays true for the activity's life and makes the liquidation
        /// tab show only the single FabLiq button.
        /// </summary>
        private bool invoiceIsAlreadyPaid;

        /// <summary>
        /// Called from InitUISpecific; resets the paid flag before subscribing, so every UI
        /// initialisation starts from an unpaid state.
        /// </summary>
        protected override void InitFragments()
        {
            invoiceIsAlreadyPaid = false;
            var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            onInvoiceIsAlreadyPaidToken = messenger.Subscribe<InvoiceIsAlreadyPaidMessage>(OnInvoiceIsAlreadyPaidMessage);
        }

        private void OnInvoiceIsAlreadyPaidMessage(InvoiceIsAlreadyPaidMessage message)
        {
            invoiceIsAlreadyPaid = true;
        }

        protected override int GetLayoutId()
        {
            return Resource.Layout.activity_invoice;
        }

        protected override void InitUISpecific(Bundle bundle)
        {
            // Each lookup can return null when the layout lacks the view, which is why later code
            // checks ViewPager, FabItem and FabLiqMenu for null.
            ViewPager = FindViewById<ViewPager>(Resource.Id.PagerInvoice);
            TabLayout = FindViewById<TabLayout>(Resource.Id.TLayoutInvoice);
            FabItem = FindViewById<FloatingActionMenu>(Resource.Id.menuInvoice);
            FabLiq = FindViewById<FloatingActionButton>(Resource.Id.FABLiquidation);
            FabLiqMenu = FindViewById<FloatingActionMenu>(Resource.Id.menuLiquidation);

            // Runs before the listener is attached, so the subscription is in place before any
            // page change is handled.
            InitFragments();

            if (ViewPager != null)
            {
                var pageChangeListener = new PageChangeListener();
                pageChangeListener.PageChanged += PageChanged;
                ViewPager.AddOnPageChangeListener(pageChangeListener);
                // Restores the tab stored in the view model by PageChanged, jumping there without
                // scroll animation.
                ViewPager.SetCurrentItem(ViewModel.SelectedPage, false);
                SetViewPagerOffScreenPageLimit(ViewPager);
            }
        }

        protected override void EnableUISpecific(bool isEnabled)
        {
            if (ViewPager == null)
            {
                return;
            }

            // Saved so that replacing the adapter below does not send the user back to the first
            // tab.
            var oldCurrentItem = ViewPager.CurrentItem;

            var tabFragments = new List<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo>
            {
                new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocHeaderTitle,
                    typeof(InvoiceFragments.InvoiceHeaderChildFragment), ViewModel.HeaderViewModel),
                new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailTitle,
                    typeof(InvoiceFragments.InvoiceDetailChildFragment), ViewModel.DetailViewModel),
                new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailItems,
                    typeof(InvoiceFragments.InvoiceItemListChildFragment), ViewModel.ItemsViewModel),
            };

            // The VAT tab is inserted at index 3 only when allowed, which shifts the note and
            // liquidations tabs up by one; PageChanged depends on this order.
            if (ViewModel?.CheckIfIsVatViewModelAllowed() ?? false)
            {
                tabFragments.Add(new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocVatTitle,
                    typeof(InvoiceFragments.InvoiceVatChildFragment), ViewModel.VatViewModel));
            }

            tabFragments.Add(new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote,
                typeof(InvoiceFragments.InvoiceNoteChildFragment), ViewModel.NoteViewModel));

            // In edit mode the list is also kept as EditModeFragments and has no liquidations tab.
            // Otherwise liquidations goes last, so with VAT the tabs are header 0, detail 1, items
            // 2, VAT 3, note 4, liquidations 5, and without VAT liquidations is 4.
            if (isEnabled)
            {
                EditModeFragments = tabFragments;
            }
            else
            {
                tabFragments.Add(new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocLiquidationsTitle,
                    typeof(InvoiceFragments.InvoiceLiquidationListChildFragment), ViewModel.LiquidationsChildViewModel));
            }

            // A fresh adapter is built on every call, and SetupWithViewPager re-reads the tab
            // titles from it.
            ViewPager.Adapter = new MvxFragmentPagerAdapterSingleViewModel(SupportFragmentManager, tabFragments);
            ViewPager.Adapter.NotifyDataSetChanged();
            TabLayout.SetupWithViewPager(ViewPager);
            // If the old index no longer exists, for example 5 after leaving read-only mode,
            // ViewPager clamps it to the last tab.
            ViewPager.SetCurrentItem(oldCurrentItem, false);
        }

        /// <summary>
        /// Indices follow the tab order built in EnableUISpecific.
        /// </summary>
        protected override void PageChanged(object sender, int i)
        {
            switch (i)
            {
                case 2: //items page => show main fab
                    ResolveMainFabVisibility();
                    break;

                // Without VAT index 4 is liquidations and gets the liquidation buttons. With VAT
                // it is the note tab, so both buttons are hidden.
                case 4: //liquidations page when vat is not allowed, otherwise note page
                    if (!ViewModel.CheckIfIsVatViewModelAllowed())
                    {
                        ResolveTabLiquidationFabVisibility();
                    }
                    else
                    {
                        HideMainFabAndLiquidationFab();
                    }
                    break;

                // Index 5 exists only with VAT in read-only mode; when VAT isn't allowed the
                // buttons are left as they are.
                case 5: //liquidations page when vat is allowed
                    if (ViewModel.CheckIfIsVatViewModelAllowed())
                    {
                        ResolveTabLiquidationFabVisibility();
                    }
                    break;

                default: //other pages => hide fabs
                    HideMainFabAndLiquidationFab();
                    break;
            }

            // Stored so InitUISpecific can restore the same tab later.
            ViewModel.SelectedPage = i;
        }

        /// <summary>
        /// Shows the item menu only when the view model allows editing significant item data, hides
        /// both liquidation controls, and reopens the menu if the base class recorded it as open.
        /// </summary>
        private void ResolveMainFabVisibility()
        {
            if (FabItem == null)
            {
                return;
            }

            FabItem.Visibility = ViewModel.CanEditDocumentItemSignificantData ? ViewStates.Visible : ViewStates.Gone;
            // The animation brings the menu back to its resting position at TranslationY 0.
            if (FabItem.Visibility == ViewStates.Visible)
            {
                FabItem.Animate()
                    ?.TranslationY(0f)
                    ?.SetInterpolator(new Android.Views.Animations.LinearInterpolator())
                    ?.Start();
            }

            HideLiquidationFab();
            // The menu is reopened without animation at most once, because the flag is cleared
            // right after.
            if (MenuIsOpen)
            {
                FabItem.Open(false);
            }
            MenuIsOpen = false;
        }

        private void ResolveTabLiquidationFabVisibility()
        {
            if (FabItem == null || FabLiqMenu == null)
            {
                return;
            }

            FabItem.Visibility = ViewStates.Gone;
            // The cash-payment menu appears only when a cash transaction is available and no
            // "already paid" message arrived. Otherwise the single FabLiq button is shown instead.
            if (ViewModel.IsCashTransactionAvaible && !invoiceIsAlreadyPaid)
            {
                FabLiqMenu.Visibility = ViewStates.Visible;
                FabLiqMenu.Animate()
                    ?.TranslationY(0f)
                    ?.SetInterpolator(new Android.Views.Animations.LinearInterpolator())
                    ?.Start();
                // The liquidation menu and the single liquidation button are never visible
                // together.
                FabLiq.Visibility = ViewStates.Gone;
                return;
            }

            FabLiqMenu.Visibility = ViewStates.Gone;
            FabLiq.Visibility = ViewStates.Visible;
            FabLiq.Animate()
                ?.TranslationY(0f)
                ?.SetInterpolator(new Android.Views.Animations.LinearInterpolator())
                ?.Start();
        }

        private void HideLiquidationFab()
        {
            FabLiq.Visibility = ViewStates.Gone;
            FabLiqMenu.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The base runs first; the token is then disposed and set to null so a second call does
        /// not dispose it again.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (onInvoiceIsAlreadyPaidToken != null)
            {
                onInvoiceIsAlreadyPaidToken.Dispose();
                onInvoiceIsAlreadyPaidToken = null;
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.document_menu, menu);
            // Both menu resources are inflated into the same menu.
            MenuInflater.Inflate(Resource.Menu.document_menu_print, menu);

            // Both relation items stay hidden when Data is null or lacks the relation, and
            // FindItem's null check covers a menu without the item.
            var hasRelationToReceivedOrder = ViewModel.Data?.HasRelationToReceivedOrder ?? false;
            menu.FindItem(Resource.Id.menuShowReceivedOrder)?.SetVisible(hasRelationToReceivedOrder);

            var hasRelationToIssueSlip = ViewModel.Data?.HasRelationToIssueSlip ?? false;
            menu.FindItem(Resource.Id.menuShowIssueSlip)?.SetVisible(hasRelationToIssueSlip);

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menuExportPdf:
                    // Export and share open the same report-type picker; share adds ShareToSystem,
                    // while export relies on the method's default share type.
                    ViewModel.ShowInvoicePdfReportTypePicker(ViewModel.Data);
                    return true;

                case Resource.Id.menuShare:
                    ViewModel.ShowInvoicePdfReportTypePicker(ViewModel.Data, Core.Services.FileSharing.FileShareTypeEnum.ShareToSystem);
                    return true;

                case Resource.Id.menuPrint:
                    ViewModel.ShowInvoicePrintReceiptPicker(ViewModel.Data);
                    return true;

                case Resource.Id.menuShowReceivedOrder:
                    // The transfer service is resolved from the IoC container on each tap.
                    Mvx.IoCProvider.Resolve<Core.Services.ViewModelServices.Transfer.ReceivedOrderIntoInvoiceTransferViewModelService>()
                        .ShowSourceDocumentHandlingTargetDocument(ViewModel.Data);
                    return true;

                case Resource.Id.menuShowIssueSlip:
                    Mvx.IoCProvider.Resolve<Core.Services.ViewModelServices.Transfer.IssueSlipIntoInvoiceTransferViewModelService>()
                        .ShowSourceDocumentHandlingTargetDocument(ViewModel.Data);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The base title wins. Only when it is null or whitespace do the two relation items get
        /// their own titles, and any other ID gets an empty string.
        /// </summary>
        protected override string DetermineMenuItemTitle(int itemId)
        {
            var value = base.DetermineMenuItemTitle(itemId);
            if (!value.IsNullOrWhiteSpace())
            {
                return value;
            }

            switch (itemId)
            {
                case Resource.Id.menuShowIssueSlip:
                    return SharedStrings.ShowIssueSlip;

                case Resource.Id.menuShowReceivedOrder:
                    return SharedStrings.ShowReceivedOrder;

                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Declares no members of its own; all behaviour comes from DocumentItemActivity with the
    /// invoice types, and the attribute sets theme, launch mode and handled configuration changes.
    /// </summary>
    [Activity (Theme = "@style/PohodaTheme.Base",
        LaunchMode = LaunchMode.Standard,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
        ParentActivity = typeof(MainActivity),
        WindowSoftInputMode = SoftInput.AdjustResize)]
    public sealed class InvoiceItemActivity
        : DocumentItemActivity<Invoice, InvoiceItem, InvoiceItemViewModel, InvoiceFactory>
    {
    }
}
