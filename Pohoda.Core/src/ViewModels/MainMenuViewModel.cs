/*
 * Drives the main menu. It builds grouped menu entries from the user's menu settings and feature
 * flags, tracks which entry is selected and which dropdown group is open, and lets the user switch
 * company, toggle synchronization or log out. Company data flows from the current session and user
 * settings into Companies and the selectedCompany field through LoadCompanies, which is registered
 * in the constructor and rerun on reload and company-change messages. A company picked in the view
 * goes through the SelectedCompany setter into StartCompanyChangeAsync, which asks for
 * confirmation, refuses while a sync is running, and then navigates to the company-change progress
 * screen. InitializeMenuStructure must run before the selection handlers, because they read
 * MainMenuItemGroups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Services.Settings.Models;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.About;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Pohoda.Core.ViewModels.Settings;

namespace Pohoda.Core.ViewModels
{
    public class MainMenuViewModel : ViewModelBase<NavigationParentItemDetail>
    {
        /// <summary>
        /// Shared sync singleton. The sync command, logout and company change read its busy state
        /// or status, and its property-change messages drive the IsBusy, IsSyncVisible and SyncText
        /// notifications.
        /// </summary>
        readonly SyncManager syncManager = SyncManager.Instance;
        /// <summary>
        /// Holding these tokens keeps the messenger subscriptions alive, and disposing a token
        /// unsubscribes its handler; DisposeSubscriptionTokens releases all four.
        /// </summary>
        MvxSubscriptionToken onSyncManagerPropertyChangedSubscriptionToken;
        MvxSubscriptionToken onCompanyChangedSubscriptionToken;
        MvxSubscriptionToken onReloadItemsMessageSubscriptionToken;
        MvxSubscriptionToken onMainMenuItemsSettingsChangedSubscriptionToken;

        MainMenuItemsSettingsViewModelService mainMenuItemsSettingsViewModelService;

        /// <summary>
        /// Resolved from the IoC container on first read and cached in the field, so later reads
        /// reuse that instance.
        /// </summary>
        public MainMenuItemsSettingsViewModelService MainMenuItemsSettingsViewModelService =>
            mainMenuItemsSettingsViewModelService
            ?? (mainMenuItemsSettingsViewModelService = Mvx.IoCProvider.Resolve<MainMenuItemsSettingsViewModelService>());

        /// <summary>
        /// Filled by InitializeMenuStructure and null until then, so the selection handlers need
        /// that call first.
        /// </summary>
        public List<MenuItemGroup> MainMenuItemGroups { get; set; }

        /// <summary>
        /// Recomputed on each read; OnSyncManagerPropertyChanged raises it together with IsBusy so
        /// the view re-reads both.
        /// </summary>
        public bool IsSyncVisible => !IsBusy;

        public string SyncText => syncManager.Message;

        public MainMenuViewModel()
        {
            // LoadCompanies is handed to the base registration instead of being called here, so
            // companies are not loaded while the constructor runs.
            RegisterEventForProcessingAfterViewAppeared(LoadCompanies);

            // This token is created only in the constructor, unlike the three made in
            // SubscribeMessageHandlers, yet DisposeSubscriptionTokens releases it together with
            // them.
            onMainMenuItemsSettingsChangedSubscriptionToken =
                    Mvx.IoCProvider.Resolve<IMvxMessenger>()
                       .Subscribe<MainMenuItemsSettingsChangedMessage>(OnMainMenuItemsSettingsChanged);
        }

        /// <summary>
        /// A new list is built on each LoadCompanies; the setter raises a change notification so
        /// the picker rebinds.
        /// </summary>
        List<CompanyMainMenuComboItem> companies;
        public List<CompanyMainMenuComboItem> Companies
        {
            get => companies;
            set
            {
                companies = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// LoadCompanies and StartCompanyChangeAsync write this field directly; only the property
        /// setter goes through the confirmation flow.
        /// </summary>
        CompanyMainMenuComboItem selectedCompany;
        public CompanyMainMenuComboItem SelectedCompany
        {
            get => selectedCompany;
            set
            {
                // While the field is still null, before LoadCompanies has set it, a value pushed
                // from the view is dropped and no company change starts.
                if (selectedCompany == null)
                {
                    return;
                }
                // The field is not updated here. StartCompanyChangeAsync sets it only after
                // confirmation; otherwise a property-change notification makes the view read back
                // the unchanged field.
                StartCompanyChange(value);
            }
        }

        /// <summary>
        /// Each read builds a new command. Executing it stops a running sync or starts a new one,
        /// so the same button toggles.
        /// </summary>
        public IMvxCommand SynchronizationCommand => new MvxCommand(() =>
        {
            if (syncManager.IsBusy)
            {
                syncManager.StopSync();
                return;
            }
            syncManager.StartSync();
        });

        public IMvxAsyncCommand ShowAccountCommand => new MvxAsyncCommand(NavigateToAsync<AccountViewModel>);

        /// <summary>
        /// Steps run in order: confirm, then refuse while a sync is in progress, then skip if
        /// another logout is already awaiting the redirect.
        /// </summary>
        public IMvxAsyncCommand LogoutCommand => new MvxAsyncCommand(async () =>
        {
            var logoutResult = await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.Logout, SharedStrings.LogoutMessage);
            if (!logoutResult) return;

            if (SyncManager.Instance.Status == SyncManager.SyncStatus.InProgress)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressErrorLogout);
                return;
            }

            // The flag is set before the redirect is awaited and cleared afterwards, so a second
            // invocation during that await returns here instead of redirecting twice.
            if (logoutInProgress)
            {
                return;
            }

            logoutInProgress = true;
            await App.RedirectToLoginPage(false);
            GC.Collect();
            logoutInProgress = false;
        });

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // These three subscriptions are disposed in UnsubscribeMessageHandlers, so the next
            // subscribe cycle recreates them.
            onSyncManagerPropertyChangedSubscriptionToken = Messenger.Subscribe<SyncManagerPropertyChanged>(OnSyncManagerPropertyChanged);
            onCompanyChangedSubscriptionToken = Messenger.Subscribe<CompanyChanged>(OnCompanyChanged);
            onReloadItemsMessageSubscriptionToken = Messenger.Subscribe<ReloadItemsMessage>(OnReloadItemsMessage);
        }

        protected override void UnsubscribeMessageHandlers()
        {
            DisposeSubscriptionTokens();
            base.UnsubscribeMessageHandlers();
        }

        void OnReloadItemsMessage(ReloadItemsMessage message)
        {
            LoadCompanies();
        }

        void OnSyncManagerPropertyChanged(SyncManagerPropertyChanged message)
        {
            // Only the IsBusy and Message property names matter; any other name from the sync
            // manager is ignored.
            if (message.Property.Equals(nameof(SyncManager.IsBusy)))
            {
                RaisePropertyChanged(nameof(IsBusy));
                RaisePropertyChanged(nameof(IsSyncVisible));
            }
            else if (message.Property.Equals(nameof(SyncManager.Message)))
            {
                RaisePropertyChanged(nameof(SyncText));
            }
        }

        /// <summary>
        /// Reloads the list so the selection follows the session's new company, and refreshes the
        /// sync text.
        /// </summary>
        void OnCompanyChanged(CompanyChanged message)
        {
            LoadCompanies();
            RaisePropertyChanged(nameof(SyncText));
        }

        /// <summary>
        /// Declared async void so it can be registered and called from message handlers. Callers
        /// cannot await it, and its awaited notifications may complete after the caller has
        /// returned.
        /// </summary>
        async void LoadCompanies()
        {
            // Stays null on the first load, when there is no list or selection yet.
            int? originalSelectedIndex = null;
            if (Companies != null && SelectedCompany != null)
            {
                originalSelectedIndex = Companies.IndexOf(SelectedCompany);
            }
            // The session's user name wins; the stored global setting is awaited only when there
            // is no session or no full name in it.
            var userFullName = App.TryGetSession()?.UserInfo?.FullName ?? await SettingsProvider.GlobalSettings.GetCurrentUserFullName();
            var companyInfos = SettingsProvider.UserSettings.GetCompanyList();
            // Every entry carries the same user name, which StartCompanyChangeAsync later uses for
            // the navigation header.
            Companies = companyInfos.Select(c => new CompanyMainMenuComboItem(c, userFullName)).ToList();

            // The session's company takes priority over the company stored as current in user
            // settings.
            Guid companyGuid = (App.TryGetSession()?.CompanyGuid ?? SettingsProvider.UserSettings.GetCurrentCompanyInfo().Guid);
            var companyToSelect = Companies.FirstOrDefault(x => x.Guid == companyGuid);

            // When no company has that Guid, companyToSelect is null, IndexOf returns -1 and the
            // field ends up null.
            var indexOfCompanyToSelect = Companies.IndexOf(companyToSelect);

            // When the target index differs from the old one, the field is first set to the first
            // company and announced, then set to the target and announced again. Example: old
            // index 2 and target 1 give notifications for item 0 and then item 1, while old 1 and
            // target 1 give one. Writing the field directly bypasses the setter's confirmation.
            if (originalSelectedIndex != null && originalSelectedIndex != indexOfCompanyToSelect)
            {
                selectedCompany = Companies.FirstOrDefault();
                await RaisePropertyChanged(nameof(SelectedCompany));
            }
            selectedCompany = companyToSelect;
            await RaisePropertyChanged(nameof(SelectedCompany));
        }

        /// <summary>
        /// Wrapper that lets the property setter start the change without awaiting; the bool result
        /// is discarded.
        /// </summary>
        async void StartCompanyChange(CompanyMainMenuComboItem value)
        {
            await StartCompanyChangeAsync(value);
        }

        /// <summary>
        /// Returns true only when the user confirmed, no sync is running and navigation was
        /// started. Both false paths raise SelectedCompany so the view reverts to the current field
        /// value.
        /// </summary>
        public async Task<bool> StartCompanyChangeAsync(CompanyMainMenuComboItem value)
        {
            bool dialogResult;
            // The dialog is shown within this view model's view context, and the scope ends once
            // the answer is in.
            using (UserInteractionService.DoWithViewContext(ViewContext))
            {
                dialogResult = await UserInteractionService.ShowYesNoDialogAsync(null, string.Format(SharedStrings.ChangeCompanyDialogText, value.Name));
            }
            if (!dialogResult)
            {
                await RaisePropertyChanged(nameof(SelectedCompany));
                return false;
            }

            // Captured before the field is overwritten, so the navigation parameter carries both
            // the old and the new company Guid.
            var currentCompanyGuid = selectedCompany.Guid;
            if (syncManager.Status == SyncManager.SyncStatus.InProgress)
            {
                // Raised before the alert so the view already shows the unchanged company while
                // the dialog is open.
                await RaisePropertyChanged(nameof(SelectedCompany));
                using (UserInteractionService.DoWithViewContext(ViewContext))
                {
                    await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.ErrorChangeCompanySyncInProgress);
                }
                return false;
            }
            selectedCompany = value;
            // The header is UserFullName + " - " + Name; for example, user "U" in company "C"
            // gives "U - C".
            NavigateTo<CompanyChangeProgressViewModel, NavigationChangeCompany>(new NavigationChangeCompany
            {
                OldGuid = currentCompanyGuid,
                NewGuid = selectedCompany.Guid,
                Header = selectedCompany.UserFullName + " - " + selectedCompany.Name
            });
            await RaisePropertyChanged(nameof(SelectedCompany));
            return true;
        }

        public void InitializeMenuStructure()
        {
            // ToList runs the lazy CreateMainMenuStructure iterator once, so settings are read now
            // and the groups become fixed objects that later selection changes modify.
            MainMenuItemGroups = CreateMainMenuStructure().ToList();
            // Runs after the list exists and overrides the pre-selection set on the
            // issued-invoices entry while building.
            PresetLastUsedMenu();
        }

        public void OnMainMenuItemSelected(MenuItemInfo menuItemInfo)
        {
            // About and Logout run actions without becoming the selected entry, so the previous
            // highlight and the last-used type stay.
            if (menuItemInfo.MenuItemType.NotIn(MainMenuItemTypeEnum.AboutApplication, MainMenuItemTypeEnum.Logout))
            {
                // Collapses groups in order and stops at the first group holding a selected item,
                // so groups after it keep their expanded state. For example, if the selection is
                // in the first group, only that group is collapsed.
                foreach (var menuItemGroup in MainMenuItemGroups)
                {
                    menuItemGroup.IsMenuExpanded = false;

                    var selectedMenuItem = menuItemGroup.MenuItems.FirstOrDefault(x => x.IsMenuItemSelected);
                    if (selectedMenuItem != null)
                    {
                        selectedMenuItem.IsMenuItemSelected = false;
                        break;
                    }
                }

                menuItemInfo.IsMenuItemSelected = true;
                // Remembered so that a rebuild through InitializeMenuStructure selects this entry
                // again.
                lastUsedMainMenuItemType = menuItemInfo.MenuItemType;
            }
        }

        /// <summary>
        /// Only dropdown groups react. We expand or collapse based on which menu is being clicked.
        /// The other menu is always closed. 
        /// </summary>
        public void OnMainMenuItemGroupSelected(MenuItemGroup menuItemGroup)
        {
            if (!menuItemGroup.IsDropdownMenu) return;

            // At most one group is expected to be open, because this method closes the open one
            // before expanding another; groups are matched by GroupName.
            var selectedExpandedMenuGroup = MainMenuItemGroups.FirstOrDefault(x => x.IsMenuExpanded);
            if (selectedExpandedMenuGroup == null)
            {
                menuItemGroup.IsMenuExpanded = true;
                return;
            }

            if (selectedExpandedMenuGroup.GroupName.Equals(menuItemGroup.GroupName))
            {
                selectedExpandedMenuGroup.IsMenuExpanded = false;
                return;
            }

            selectedExpandedMenuGroup.IsMenuExpanded = false;
            menuItemGroup.IsMenuExpanded = true;
        }

        /// <summary>
        /// Nothing here runs, including reading the settings, until the result is enumerated.
        /// Groups come in this order: Sale, Purchase, optional cash transactions, partners and
        /// templates, hardware and settings, then about and logout.
        /// </summary>
        IEnumerable<MenuItemGroup> CreateMainMenuStructure()
        {
            var mainMenuItemsSettings = MainMenuItemsSettingsViewModelService.GetMainMenuItemsSettings();

            // The Sale and Purchase groups are yielded even when no entry passes their filters,
            // which leaves an empty dropdown.
            yield return CreateIssuedMenuItemGroup(mainMenuItemsSettings);
            yield return CreateReceivedMenuItemGroup(mainMenuItemsSettings);

            // Cash transactions appear when either receipt or expense cash transactions are
            // supported.
            if (AppFeatureDetection.IsReceiptCashTransactionSupported
                   || AppFeatureDetection.IsExpenseCashTransactionSupported)
            {
                yield return new MenuItemGroup(
                new MenuItemInfo(
                    title: SharedStrings.InvoicePDList,
                    menuItemType: MainMenuItemTypeEnum.CashTransactions,
                    viewModelType: typeof(Documents.CashTransactions.CashTransactionListViewModel)));
            }

            yield return new MenuItemGroup(
            new MenuItemInfo(
                    title: SharedStrings.BusinessPartnerListTitle,
                    menuItemType: MainMenuItemTypeEnum.Addressbook,
                    viewModelType: typeof(BusinessPartnerListViewModel),
                    viewModelParam: new NavigationParentItemDetail()),
            new MenuItemInfo(
                    title: SharedStrings.ItemTemplateListTitle,
                    menuItemType: MainMenuItemTypeEnum.ItemTemplates,
                    viewModelType: typeof(ItemTemplateListViewModel)));

            yield return new MenuItemGroup(
                new MenuItemInfo(
                    title: SharedStrings.HardwareTitle,
                    menuItemType: MainMenuItemTypeEnum.Hardware,
                    viewModelType: typeof(Hardware.HardwareViewModel)),
                new MenuItemInfo(
                    title: SharedStrings.SettingsTitle,
                    menuItemType: MainMenuItemTypeEnum.Settings,
                    viewModelType: typeof(SettingsViewModel),
                    viewModelParam: new NavigationParentItemDetail()));

            // About runs an action instead of naming a target view model type, and it does not
            // stay highlighted after selection.
            var aboutMenuItem = new MenuItemInfo(
                    title: SharedStrings.AboutTitle,
                    menuItemType: MainMenuItemTypeEnum.AboutApplication,
                    action: async () => { await NavigateToAsync<AboutViewModel, NavigationParentItemDetail>(new NavigationParentItemDetail()); })
            {
                IsMenuButtonHighlightedAfterSelection = false
            };

            // Logout reuses LogoutCommand, so the menu entry gets the same confirmation and
            // guards.
            yield return new MenuItemGroup(
                aboutMenuItem,
                new MenuItemInfo(
                    title: SharedStrings.Logout,
                    menuItemType: MainMenuItemTypeEnum.Logout,
                    action: () => { LogoutCommand.Execute(); }))
            {
                IsGroupSeparatorAllowed = false
            };
        }

        MenuItemGroup CreateReceivedMenuItemGroup(MainMenuItemsSettings mainMenuItemsSettings)
        {
            var receivedGroup = new MenuItemGroup()
            {
                IsDropdownMenu = true,
                IsMenuExpanded = false,
                GroupName = SharedStrings.Purchase
            };

            // Entries follow the order of the settings list. Only ReceivedInvoices is recognized
            // here; other types are skipped, and a type listed twice is added twice.
            foreach (var menuItem in mainMenuItemsSettings.ReceivedMainMenuItems)
            {
                if (menuItem.In(MainMenuItemTypeEnum.ReceivedInvoices)
                    && AppFeatureDetection.IsReceivedInvoiceSupported)
                {
                    var receivedInvoicesMenuItem = new MenuItemInfo(
                    title: SharedStrings.ReceivedInvoiceTitle,
                    menuItemType: MainMenuItemTypeEnum.ReceivedInvoices,
                    viewModelType: typeof(Documents.ReceivedInvoice.ReceivedInvoiceListViewModel));
                    receivedGroup.AddMenuItem(receivedInvoicesMenuItem);
                }
            }

            return receivedGroup;
        }

        MenuItemGroup CreateIssuedMenuItemGroup(MainMenuItemsSettings mainMenuItemsSettings)
        {
            var issuedGroup = new MenuItemGroup()
            {
                IsDropdownMenu = true,
                IsMenuExpanded = false,
                GroupName = SharedStrings.Sale
            };

            // Each settings entry is tested against every known type, so the group keeps the
            // settings order. Entries with no matching branch, or whose feature is off, are left
            // out.
            foreach (var menuItem in mainMenuItemsSettings.IssuedMainMenuItems)
            {
                if (menuItem.In(MainMenuItemTypeEnum.IssuedOffers)
                    && AppFeatureDetection.IsIssuedOfferSupported)
                {
                    var issuedOffersMenuItem = new MenuItemInfo(
                    title: SharedStrings.IssuedOfferListTitle,
                    menuItemType: MainMenuItemTypeEnum.IssuedOffers,
                    viewModelType: typeof(Documents.IssuedOffers.IssuedOfferListViewModel));

                    issuedGroup.AddMenuItem(issuedOffersMenuItem);
                }

                if (menuItem.In(MainMenuItemTypeEnum.ReceivedOrders)
                    && AppFeatureDetection.IsReceivedOrderSupported)
                {
                    var receivedOrdersMenuItem = new MenuItemInfo(
                    title: SharedStrings.ReceivedOrderListTitle,
                    menuItemType: MainMenuItemTypeEnum.ReceivedOrders,
                    viewModelType: typeof(Documents.ReceivedOrders.ReceivedOrderListViewModel));

                    issuedGroup.AddMenuItem(receivedOrdersMenuItem);
                }

                if (menuItem.In(MainMenuItemTypeEnum.IssueSlips)
                    && AppFeatureDetection.IsIssueSlipSupported)
                {
                    var issueSlipsMenuItem = new MenuItemInfo(
                    title: SharedStrings.IssueSlipListTitle,
                    menuItemType: MainMenuItemTypeEnum.IssueSlips,
                    viewModelType: typeof(Documents.IssueSlips.IssueSlipListViewModel));

                    issuedGroup.AddMenuItem(issueSlipsMenuItem);
                }

                if (menuItem.In(MainMenuItemTypeEnum.IssuedAdvanceInvoices)
                    && AppFeatureDetection.IsAdvanceInvoiceSupported)
                {
                    var advanceInvoicesMenuItem = new MenuItemInfo(
                    title: SharedStrings.AdvanceInvoiceTitle,
                    menuItemType: MainMenuItemTypeEnum.IssuedAdvanceInvoices,
                    viewModelType: typeof(Documents.AdvanceInvoice.AdvanceInvoiceListViewModel));

                    issuedGroup.AddMenuItem(advanceInvoicesMenuItem);
                }

                // Needs the feature flag and also the service check, and that property resolves
                // the service from the container on each evaluation.
                if (menuItem.In(MainMenuItemTypeEnum.AdvanceInvoiceTaxDocuments)
                    && AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported
                    && IsAdvanceInvoiceTaxDocumentMenuEnabled)
                {
                    var advanceInvoicesMenuItem = new MenuItemInfo(
                    title: SharedStrings.AdvanceInvoiceTaxDocumentTitle,
                    menuItemType: MainMenuItemTypeEnum.AdvanceInvoiceTaxDocuments,
                    viewModelType: typeof(Documents.AdvanceInvoiceTaxDocuments.AdvanceInvoiceTaxDocumentListViewModel));

                    issuedGroup.AddMenuItem(advanceInvoicesMenuItem);
                }

                if (menuItem.In(MainMenuItemTypeEnum.SaleVouchers)
                    && AppFeatureDetection.IsSaleVoucherSupported)
                {
                    var salesVoucherMenuItem = new MenuItemInfo(
                    title: SharedStrings.InvoicePRList,
                    menuItemType: MainMenuItemTypeEnum.SaleVouchers,
                    viewModelType: typeof(Documents.SaleVoucher.SaleVoucherListViewModel));

                    issuedGroup.AddMenuItem(salesVoucherMenuItem);
                }

                // Issued invoices and document templates have no feature check and are added
                // whenever they are listed in settings.
                if (menuItem.In(MainMenuItemTypeEnum.IssuedInvoices))
                {
                    // Created pre-selected, but PresetLastUsedMenu overwrites the flag when the
                    // menu is built through InitializeMenuStructure.
                    var issuedInvoicesMenuItem = new MenuItemInfo(
                    title: SharedStrings.InvoiceFVList,
                    menuItemType: MainMenuItemTypeEnum.IssuedInvoices,
                    viewModelType: typeof(IssuedInvoiceListViewModel))
                    {
                        IsMenuItemSelected = true
                    };

                    issuedGroup.AddMenuItem(issuedInvoicesMenuItem);
                }

                if (menuItem.In(MainMenuItemTypeEnum.DocumentTemplates))
                {
                    var issuedInvoicesMenuItem = new MenuItemInfo(
                    title: SharedStrings.DocumentTemplateAgendaTitle,
                    menuItemType: MainMenuItemTypeEnum.DocumentTemplates,
                    viewModelType: typeof(Pohoda.Core.ViewModels.DocumentTemplates.DocumentTemplateListViewModel));

                    issuedGroup.AddMenuItem(issuedInvoicesMenuItem);
                }
            }

            return issuedGroup;
        }

        /// <summary>
        /// Sets every item's flag afresh: true only for the last-used type and false for all
        /// others. If that type is missing from the rebuilt menu, no item ends up selected.
        /// </summary>
        void PresetLastUsedMenu()
        {
            foreach (var menuGroup in MainMenuItemGroups)
            {
                foreach (var menuItem in menuGroup.MenuItems)
                {
                    menuItem.IsMenuItemSelected = menuItem.MenuItemType.In(lastUsedMainMenuItemType);
                }
            }
        }

        /// <summary>
        /// Defaults to issued invoices until the user picks another entry; only
        /// OnMainMenuItemSelected changes it.
        /// </summary>
        MainMenuItemTypeEnum lastUsedMainMenuItemType = MainMenuItemTypeEnum.IssuedInvoices;

        /// <summary>
        /// Resolved and queried on each read, so the value reflects the service's current answer.
        /// </summary>
        public bool IsAdvanceInvoiceTaxDocumentMenuEnabled =>
            Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentService>().IsAdvanceInvoiceTaxDocumentEnabled();

        /// <summary>
        /// Only raises a flag; the menu is not rebuilt here.
        /// </summary>
        void OnMainMenuItemsSettingsChanged(MainMenuItemsSettingsChangedMessage message)
        {
            IsMainMenuItemsSettingsChanged = true;
        }

        /// <summary>
        /// Set to true by the settings message; nothing in this class sets it back.
        /// </summary>
        public bool IsMainMenuItemsSettingsChanged { get; set; }
        /// <summary>
        /// Re-entry guard for LogoutCommand, set and cleared around the login redirect.
        /// </summary>
        bool logoutInProgress;

        protected override void OnDisposed()
        {
            DisposeSubscriptionTokens();
            base.OnDisposed();
        }

        /// <summary>
        /// Each token is disposed and set to null, so this can run on unsubscribe and again on
        /// disposal; the second call finds null fields and does nothing.
        /// </summary>
        void DisposeSubscriptionTokens()
        {
            if (onSyncManagerPropertyChangedSubscriptionToken != null)
            {
                onSyncManagerPropertyChangedSubscriptionToken.Dispose();
                onSyncManagerPropertyChangedSubscriptionToken = null;
            }

            if (onCompanyChangedSubscriptionToken != null)
            {
                onCompanyChangedSubscriptionToken.Dispose();
                onCompanyChangedSubscriptionToken = null;
            }

            if (onReloadItemsMessageSubscriptionToken != null)
            {
                onReloadItemsMessageSubscriptionToken.Dispose();
                onReloadItemsMessageSubscriptionToken = null;
            }

            if (onMainMenuItemsSettingsChangedSubscriptionToken != null)
            {
                onMainMenuItemsSettingsChangedSubscriptionToken.Dispose();
                onMainMenuItemsSettingsChangedSubscriptionToken = null;
            }
        }
    }
}
