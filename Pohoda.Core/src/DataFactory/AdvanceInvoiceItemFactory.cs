/*
 * Creates, adapts and clones advance invoice items. When an item's ReverseCharge and PayVAT pair
 * matches no entry in PriceType.ItemsWithoutReverseCharge, SetVatAndReverseCharge adjusts its VAT
 * settings. When the pair does match, an item built from a template takes the template's PriceVAT
 * instead. New items start with a Transferred state of None.
 */
using System.Linq;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes.Results;

namespace Pohoda.Core.DataFactory
{
	public class AdvanceInvoiceItemFactory : DocumentItemFactory<AdvanceInvoice, AdvanceInvoiceItem>
	{
		public override AdvanceInvoiceItem Instantiate(System.Guid parentGuid)
		{
			AdvanceInvoiceItem item = base.Instantiate(parentGuid);

			if (!PriceType.ItemsWithoutReverseCharge
				.Any(x => x.IsReverseCharge == item.ReverseCharge && x.IsVatIncluded == item.PayVAT)
			)
			{
				SetVatAndReverseCharge(item);
			}

			item.Transferred = TransferTypeEnum.None;
			return item;
		}

		protected override void ModifyPropertiesByDocumentType(ItemTemplate itemTemplate, AdvanceInvoiceItem item)
		{
			if (!PriceType.ItemsWithoutReverseCharge
				.Any(x => x.IsReverseCharge == item.ReverseCharge && x.IsVatIncluded == item.PayVAT)
			)
			{
				SetVatAndReverseCharge(item);
			}
			else
			{
				item.PriceVAT = itemTemplate.PriceVAT;
			}	
		}

		public override async Task<DocumentItemCloneResult<AdvanceInvoiceItem>> CloneDocumentItemInstance(AdvanceInvoiceItem originalDocumentItem)
		{
			var result = await base.CloneDocumentItemInstance(originalDocumentItem);
			// A VatCalculatedFromRounding transfer state is not carried over to the copy and
			// becomes None; every other state is copied as is.
			result.DocumentItem.Transferred = originalDocumentItem.Transferred == TransferTypeEnum.VatCalculatedFromRounding
				? TransferTypeEnum.None : originalDocumentItem.Transferred;
			return result;
		}
	}
}
