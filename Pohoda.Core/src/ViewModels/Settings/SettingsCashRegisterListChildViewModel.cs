/*
 * Shows the session's cash registers as grid rows, marking the company's default register and
 * filling in each row's currency symbol or code. LoadListAsync reads App.Session, adds the raw
 * entities to Items and wraps them in row view models. It then fetches the company through
 * CompanyService to flag the default row, resolves currencies from the session, and only then
 * publishes the rows through CashRegisters. A SessionChanged subscription reloads the list when
 * the session's CashRegisters property changes. Its token is created in SubscribeMessageHandlers
 * and released in UnsubscribeMessageHandlers or OnDisposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.Extensions;
using Pohoda.Core.ViewModels;

#nullable enable

namespace Pohoda.Core.ViewModels.Settings
{
    public class SettingsCashRegisterListChildViewModel : SettingsListChildViewModelBase<CashRegister, CashRegisterViewModel>
    {
        public override string Title => SharedStrings.TabSettingsCashRegisters;

        private MvxSubscriptionToken? onSessionChangedSubscriptionToken;

        private List<CashRegisterGridRowViewModel>? cashRegisters;

        public List<CashRegisterGridRowViewModel>? CashRegisters
        {
            get => cashRegisters;
            set
            {
                // This is a reference comparison, so assigning the same list instance raises no
                // notification. To refresh bindings, a new list must be assigned.
                if (cashRegisters == value)
                {
                    return;
                }

                cashRegisters = value;
                RaisePropertyChanged(nameof(CashRegisters));
            }
        }

        /// <summary>
        /// A new command is built on every read of this property. Rows without Data are ignored,
        /// and the detail view gets the entity guid plus an editability estimate.
        /// </summary>
        public override ICommand ItemSelected => new MvxAsyncCommand<CashRegisterGridRowViewModel>(async item =>
        {
            if (item?.Data == null)
            {
                return;
            }

            await NavigateToAsync<CashRegisterViewModel>(new NavigationParentItemDetail { Guid = item.Data.Guid, Editable = EstimateIsEntityEditable(item.Data) });
        });

        protected sealed override async Task LoadListAsync(int skip, CancellationToken token)
        {
            // With no session, or no CashRegisters list in it, nothing is loaded and CashRegisters
            // keeps its previous rows.
            if (App.Session != null && App.Session.CashRegisters != null)
            {
                Items.AddRange(App.Session.CashRegisters);

                var cashRegisters = App.Session.CashRegisters.Select(cr => new CashRegisterGridRowViewModel(cr)).ToList();

                // Despite its name, this holds the session's company guid; the fetched company's
                // DefaultCashRegisterGuid decides which row is marked.
                var defaultCashRegisterGuid = App.Session.CompanyGuid;
                var company = await Mvx.IoCProvider.Resolve<CompanyService>().GetEntityAsync(defaultCashRegisterGuid, token);

                if (company.DefaultCashRegisterGuid != null)
                {
                    // Only the first row whose guid matches is flagged; if none matches, no row is
                    // marked as default.
                    var cashRegister = cashRegisters.FirstOrDefault(p => p.Data.Guid == company.DefaultCashRegisterGuid);

                    if (cashRegister != null)
                    {
                        cashRegister.IsDefault = true;
                    }
                }

                foreach (var cashRegister in cashRegisters)
                {
                    // When Currencies is null or has no matching guid, the row's
                    // SelectedCurrencyCode is left unchanged.
                    var currency = App.Session.Currencies?.Find(x => x.Guid == cashRegister.Data?.CurrencyGuid);
                    if (currency != null)
                    {
                        cashRegister.SelectedCurrencyCode = currency.GetSymbolOrCode();
                    }
                }

                // Assigned last, so the view receives rows whose default flag and currency are
                // already set.
                CashRegisters = cashRegisters;
            }
        }

        public void Refresh()
        {
            // Resets the paging offset so the reload starts from the first item.
            Skip = 0;
            LoadList();
        }

        /// <summary>
        /// Always false, so a change in item order is never treated as a change.
        /// </summary>
        protected override bool CheckItemOrderChange(CashRegister oldItem, CashRegister newItem) => false;

        private void OnSessionChanged(SessionChanged e)
        {
            // Only a change of the session's CashRegisters triggers a reload; every other session
            // property is ignored.
            if (!e.Property.Equals(nameof(App.Session.CashRegisters))) return;

            LoadList();
        }

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // The null check keeps repeated calls from adding a second subscription.
            if (onSessionChangedSubscriptionToken == null)
            {
                onSessionChangedSubscriptionToken = Messenger.Subscribe<SessionChanged>(OnSessionChanged);
            }
        }

        protected override void UnsubscribeMessageHandlers()
        {
            if (onSessionChangedSubscriptionToken != null)
            {
                onSessionChangedSubscriptionToken.Dispose();
                // Clearing the token lets a later SubscribeMessageHandlers subscribe again.
                onSessionChangedSubscriptionToken = null;
            }

            base.UnsubscribeMessageHandlers();
        }

        protected override void OnDisposed()
        {
            if (onSessionChangedSubscriptionToken != null)
            {
                onSessionChangedSubscriptionToken.Dispose();
                onSessionChangedSubscriptionToken = null;
            }

            base.OnDisposed();
        }
    }
}
