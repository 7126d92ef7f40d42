/*
 * Price source for documents that remove stock quantity. It returns the item template's UnitPrice,
 * read as 0 when null, and the registration-number row's Price.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.Services.ItemTemplatePriceServices
{
    public class ItemTemplatePriceForRemovingStorageQuantityDocumentService : ItemTemplatePriceDocumentService
    {
        public override decimal GetItemTemplatePrice(ItemTemplate itemTemplate)
        {
            return itemTemplate.UnitPrice.GetValueOrDefault();
        }

        public override decimal GetRegistrationNumberPrice(RegistrationNumberTransferGridRow registrationNumber)
        {
            return registrationNumber.Price;
        }
    }
}
