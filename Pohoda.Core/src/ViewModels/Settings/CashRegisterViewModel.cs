/*
 * Backs the cash register detail screen: once the base load has set Data, it matches the
 * register's CurrencyGuid against the session currencies and publishes the found code through
 * SelectedCurrencyCode. Entity creation completes at once, both child-notification hooks are empty
 * and the main floating action is reported unavailable.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Settings
{
	public class CashRegisterViewModel : EntityViewModelBase<DataModels.CashRegister, NavigationParentItemDetail>
	{
		private string selectedCurrencyCode;

		public override string Title { get { return SharedStrings.CashRegisterActivityTitle; } }

		public string SelectedCurrencyCode
		{
			get => selectedCurrencyCode;
			set
			{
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
			// Runs after the base load because it reads Data; a missing currency list gives null
			// and leaves SelectedCurrencyCode untouched, as does a blank code below.
			var legalCurrency = App.Session.Currencies?.Find(x =>
			{
				return x.Guid == Data?.CurrencyGuid;
			});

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
		/// False marks the main action unavailable; MainFabActionAsync throws if called.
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
