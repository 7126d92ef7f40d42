/*
 * Wraps one cash register as a grid row, adding a default flag and a currency code as plain
 * settable properties without change notification, so whoever builds the row must set them before
 * it is bound.
 */
using MvvmCross.Commands;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Settings;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Settings
{
	public class CashRegisterGridRowViewModel : GridRowViewModelBase<CashRegister>
	{
		public bool IsDefault { get; set; }
		public string SelectedCurrencyCode { get; set; }

		public CashRegisterGridRowViewModel(CashRegister data) : base(data)
		{

		}

		
	}
}
