/*
 * Backs the bank account detail screen in settings: after the base class loads the entity, it
 * looks up the account's currency in the session's currency list and publishes that currency's
 * code through SelectedCurrencyCode for binding. Creating a new entity completes at once, both
 * child-notification hooks do nothing and the main floating action is reported unavailable.
 */
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Settings
{
    public class BankAccountViewModel : EntityViewModelBase<DataModels.BankAccount, NavigationParentItemDetail>
    {
        private string selectedCurrencyCode;
        public override string Title { get { return SharedStrings.BankAccountActivityTitle; } }

        public string SelectedCurrencyCode { 
            get => selectedCurrencyCode;
            set
            {
                // An unchanged value is neither stored nor announced, so bindings are not
                // refreshed needlessly.
                if (selectedCurrencyCode == value)
                {
                    return;
                }
                selectedCurrencyCode = value;
                RaisePropertyChanged(() => SelectedCurrencyCode);
            }
        }

		protected override async Task LoadAdditionalData(CancellationToken token)
		{
			await base.LoadAdditionalData(token);
			// The lookup must follow the base load, which sets Data; if the session holds no
			// currency list, legalCurrency is null and SelectedCurrencyCode keeps its previous
			// value.
			var legalCurrency = App.Session.Currencies?.Find(x =>
			{
				return x.Guid == Data?.CurrencyGuid;
			});

			// A blank code is not assigned, so the property stays as it was rather than becoming
			// empty.
			if (legalCurrency != null && !legalCurrency.Code.IsNullOrWhiteSpace())
			{
				SelectedCurrencyCode = legalCurrency.Code;
			}
		}

		protected override Task CreateNewEntityAsync()
		{
            return Task.CompletedTask;
		}

		protected override void NotifyChildren(ParentDataObjectChanged message)
        {
         
        }

		protected override void NotifyChildrenDataProperty(ParentDataChanged message)
		{
            
        }

		/// <summary>
		/// Returning false reports the main floating action as unavailable; MainFabActionAsync
		/// throws NotImplementedException if it is invoked.
		/// </summary>
		protected override Task<bool> CheckCanExecuteMainFabAction()
		{
			return Task.FromResult(false);
		}

		public override Task MainFabActionAsync()
		{
			throw new NotImplementedException();
		}
	}
}
