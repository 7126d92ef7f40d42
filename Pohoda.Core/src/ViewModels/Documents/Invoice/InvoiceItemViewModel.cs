/*
 * Allows editing of an invoice item's significant properties only when the base allows it and the
 * item was not transferred as a liquidation from an advance invoice or its tax document. The flag
 * is re-raised whenever Data changes.
 */
using System;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Extensions;
using System.Threading.Tasks;
using System.ComponentModel;
using Pohoda.Core.ViewModels.Documents;

namespace Pohoda.Core.ViewModels.Documents.Invoice
{
	public class InvoiceItemViewModel : DocumentItemViewModelBase<Pohoda.Core.DataModels.Documents.Invoice, InvoiceItem, InvoiceFactory>
	{
		//moznost zmenit len doklady, ktore neboli zliquidovane zalohovymi listami
		public override bool CanEditSignificantProperties => base.CanEditSignificantProperties && Data != null && Data.Transferred.NotIn(
			TransferTypeEnum.LiquidationFromAdvanceInvoice,
			TransferTypeEnum.LiquidationFromAdvanceInvoiceTaxDocument
		);

		public override async Task RaisePropertyChanged(PropertyChangedEventArgs e)
		{
			await base.RaisePropertyChanged(e);

			// Without this, bindings would keep the flag computed for the previous item.
			if (e.PropertyName.Equals(nameof(Data)))
			{
				await RaisePropertyChanged(() => CanEditSignificantProperties);
			}
		}
	}
}
