/*
 * Creates and clones invoice items for the invoice factory, clearing the advance invoice link on
 * clones while keeping the received-order item link.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using System.Threading.Tasks;
using Pohoda.Core.DataTypes.Results;
using System;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataFactory
{
	public class InvoiceItemFactory : DocumentItemFactory<Invoice, InvoiceItem>
	{
		public override InvoiceItem Instantiate(Guid parentGuid)
		{
			var instance = base.Instantiate(parentGuid);
			instance.Transferred = TransferTypeEnum.None;
			return instance;
		}

		public override async Task<DocumentItemCloneResult<InvoiceItem>> CloneDocumentItemInstance(InvoiceItem originalDocumentItem)
		{
			var cloneResult = await base.CloneDocumentItemInstance(originalDocumentItem);
			cloneResult.DocumentItem.AdvanceInvoiceGuid = null;
			// Only VatCalculatedFromRounding and ItemFromAdvanceInvoice reset to None; any other
			// transfer type, e.g. LiquidationFromAdvanceInvoice, is copied.
			cloneResult.DocumentItem.Transferred = originalDocumentItem.Transferred.In(TransferTypeEnum.VatCalculatedFromRounding, TransferTypeEnum.ItemFromAdvanceInvoice) ? TransferTypeEnum.None : originalDocumentItem.Transferred;
			cloneResult.DocumentItem.ReceivedOrderItemGuid = originalDocumentItem.ReceivedOrderItemGuid;

			return cloneResult;
		}
	}
}
