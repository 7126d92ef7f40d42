/*
 * Lists the session's bank accounts in settings and opens the detail view for a tapped row.
 * LoadListAsync fills the base Items collection and builds a separate list of row view models,
 * marking the company's default account and giving each row its currency symbol or code before
 * publishing the list in one assignment. A SessionChanged subscription reloads from the start
 * whenever the session's BankAccounts property changes; its token is taken in the constructor,
 * taken again on subscribe if it was cleared, and disposed on unsubscribe or disposal.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels.Settings
{
    public class SettingsBankAccountListChildViewModel : SettingsListChildViewModelBase<BankAccount, BankAccountViewModel>
    {
        private MvxSubscriptionToken onSessionChangedSubscriptionToken;

        public override string Title => SharedStrings.TabSettingsBankAccounts;

        private List<BankAccountGridRowViewModel> bankAccounts;
        /// <summary>
        /// Replaced as a whole rather than mutated; assigning the same instance raises no
        /// notification.
        /// </summary>
        public List<BankAccountGridRowViewModel> BankAccounts
        {
            get { return bankAccounts; }
            set
            {
                if (bankAccounts == value)
                {
                    return;
                }
                bankAccounts = value;
                RaisePropertyChanged(() => BankAccounts);
            }
        }

        public override ICommand ItemSelected
        {
            get
            {
                // A new command is built on each get. Rows without data are ignored; otherwise the
                // detail opens by Guid, with the editable flag estimated from the entity.
                return new MvxAsyncCommand<BankAccountGridRowViewModel>(async (item) =>
                {
                    if (item?.Data == null)
                    {
                        return;
                    }

                    await NavigateToAsync<BankAccountViewModel>(new NavigationParentItemDetail
                    {
                        Guid = item.Data.Guid,
                        Editable = EstimateIsEntityEditable(item.Data)
                    });
                });
            }
        }

        public SettingsBankAccountListChildViewModel() : base()
        {
            onSessionChangedSubscriptionToken = Messenger.Subscribe<SessionChanged>(OnSessionChanged);
        }

        /// <summary>
        /// Loads the whole session list in one pass regardless of skip; when the session holds no
        /// bank accounts nothing happens and BankAccounts keeps its earlier value.
        /// </summary>
        protected sealed override async Task LoadListAsync(int skip, CancellationToken token)
        {
            if (App.Session.BankAccounts != null)
            {
                Items.AddRange(App.Session.BankAccounts);

                List<BankAccountGridRowViewModel> bankAccountGridRowViewModels =
                    App.Session.BankAccounts.Select(b => new BankAccountGridRowViewModel(b)).ToList();

                var companyGuid = App.Session.CompanyGuid;

                // The company entity is fetched only to read DefaultBankAccountGuid, passing on
                // the load's cancellation token.
                var company = await Mvx.IoCProvider.Resolve<CompanyService>().GetEntityAsync(companyGuid, token);

                // At most one row is flagged, the first whose Guid equals the company default; if
                // no row matches, none is marked.
                if (company.DefaultBankAccountGuid.HasValue)
                {
                    var defaultBankAccount = bankAccountGridRowViewModels.FirstOrDefault(p => p.Data.Guid == company.DefaultBankAccountGuid);
                    if (defaultBankAccount != null)
                    {
                        defaultBankAccount.IsDefault = true;
                    }
                }


				// Each row looks up its currency by Guid and shows GetSymbolOrCode; a row whose
				// currency is not found keeps a null code.
				foreach (var bankAccount in bankAccountGridRowViewModels)
				{
					var legalCurrency = App.Session.Currencies?.Find(x =>
					{
						return x.Guid == bankAccount.Data?.CurrencyGuid;
					});

					if (legalCurrency != null)
					{
						bankAccount.SelectedCurrencyCode = legalCurrency.GetSymbolOrCode();
					}
				}

				// Assigned last so bindings receive rows whose default flag and currency are
				// already set.
				BankAccounts = bankAccountGridRowViewModels;
            }
        }

        /// <summary>
        /// Resets paging to the start before reloading, the same steps a BankAccounts session
        /// change takes.
        /// </summary>
        public void Refresh()
        {
            Skip = 0;
            LoadList();
        }

        /// <summary>
        /// Always reports no order change between an old and a new item.
        /// </summary>
        protected override bool CheckItemOrderChange(BankAccount oldItem, BankAccount newItem)
        {
            return false;
        }




        private void OnSessionChanged(SessionChanged e)
        {
            // Changes to any other session property are ignored.
            if (!e.Property.Equals(nameof(App.Session.BankAccounts)))
            {
                return;
            }

            Skip = 0;
            LoadList();
        }

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();
            // The null check keeps the constructor's subscription from being duplicated; after an
            // unsubscribe the token is null and a fresh one is taken.
            if (onSessionChangedSubscriptionToken == null)
            {
                onSessionChangedSubscriptionToken = Messenger.Subscribe<SessionChanged>(OnSessionChanged);
            }
        }

        protected override void UnsubscribeMessageHandlers()
        {
            if (onSessionChangedSubscriptionToken != null)
            {
                // Disposing the token ends the subscription; nulling it lets
                // SubscribeMessageHandlers subscribe again later.
                onSessionChangedSubscriptionToken.Dispose();
                onSessionChangedSubscriptionToken = null;
            }

            base.UnsubscribeMessageHandlers();
        }

        protected override void OnDisposed()
        {
            // Same release as in UnsubscribeMessageHandlers, guarded so a token already released
            // is not disposed twice.
            if (onSessionChangedSubscriptionToken != null)
            {
                onSessionChangedSubscriptionToken.Dispose();
                onSessionChangedSubscriptionToken = null;
            }

            base.OnDisposed();
        }
    }
}
