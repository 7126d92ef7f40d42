/*
 * Price source for documents that add stock quantity. Both the item template and the
 * registration-number row give their PurchasePrice, unchanged.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.Services.ItemTemplatePriceServices
{
    public class ItemTemplatePriceForAddingStorageQuantityDocumentService : ItemTemplatePriceDocumentService
    {
        public override decimal GetItemTemplatePrice(ItemTemplate itemTemplate)
        {
            return itemTemplate.PurchasePrice;
        }

        public override decimal GetRegistrationNumberPrice(RegistrationNumberTransferGridRow registrationNumber)
        {
            return registrationNumber.PurchasePrice;
        }
    }
}
