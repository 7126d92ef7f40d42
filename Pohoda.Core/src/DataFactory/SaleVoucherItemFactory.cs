/*
 * Creates and clones receipt items. When an item's reverse-charge and VAT-included flags match no
 * price type without reverse charge, SetVatAndReverseCharge resets them. Otherwise a template's
 * VAT price is copied onto the item. New and cloned items get a fresh Ekasa record when the fiscal
 * module is supported. Items transferred with a negative quantity take the return type from the
 * template entity.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes.Results;
using Pohoda.Core.Util;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Factory pro vytvareni polozek Prodejnich dokladu
    /// </summary>
    public class SaleVoucherItemFactory
        : DocumentItemFactory<SaleVoucher, SaleVoucherItem>
    {
        public override SaleVoucherItem Instantiate(Guid parentGuid)
        {
            SaleVoucherItem item = base.Instantiate(parentGuid);

            // This is the same flag check as in ModifyPropertiesByDocumentType, and it runs before
            // the Ekasa record is added.
            if (!PriceType.ItemsWithoutReverseCharge.Any(x => x.IsReverseCharge == item.ReverseCharge && x.IsVatIncluded == item.PayVAT))
            {
                SetVatAndReverseCharge(item);
            }

            AddItemEkasaIfSupported(item);

            return item;
        }

        protected override void ModifyPropertiesByDocumentType(ItemTemplate itemTemplate, SaleVoucherItem item)
        {
            if (!PriceType.ItemsWithoutReverseCharge.Any(x => x.IsReverseCharge == item.ReverseCharge && x.IsVatIncluded == item.PayVAT))
            {
                SetVatAndReverseCharge(item);
                // After the flags are reset, the template's VAT price is not copied.
                return;
            }

            item.PriceVAT = itemTemplate.PriceVAT;
        }

        protected override void TransferSpecificProperties(TransferredItemTemplateInfo itemTemplateInfo, SaleVoucherItem item)
        {
            base.TransferSpecificProperties(itemTemplateInfo, item);

            if (AppFeatureDetection.IsFiscalModuleSupported)
            {
                // A transferred item without an Ekasa record gets one here, before ReturnType is
                // set on it.
                if (item.ItemEkasa == null)
                {
                    AddItemEkasaIfSupported(item);
                }

                // A negative quantity, such as -2 for goods taken back, marks a return.
                if (itemTemplateInfo.TransferredQuantity < 0)
                {
                    item.ItemEkasa.ReturnType = itemTemplateInfo.Entity.EkasaReturnType;
                }
            }
        }

        public override async Task<DocumentItemCloneResult<SaleVoucherItem>> CloneDocumentItemInstance(SaleVoucherItem originalDocumentItem)
        {
            var cloneResult = await base.CloneDocumentItemInstance(originalDocumentItem);

            // When fiscal support is on, the clone gets its own new Ekasa record with a new Guid.
            AddItemEkasaIfSupported(cloneResult.DocumentItem);

            return cloneResult;
        }

        public void AddItemEkasaIfSupported(SaleVoucherItem item)
        {
            if (!AppFeatureDetection.IsFiscalModuleSupported) { return; }

            item.ItemEkasa = new SaleVoucherItemEkasa()
            {
                Guid = Guid.NewGuid()
            };
            item.ItemEkasaGuid = item.ItemEkasa.Guid;
        }
    }
}
