/*
 * Builds new item templates whose VAT settings come from the session company. The issued-document
 * price type and rate fill the sales fields, and the received-document ones fill the purchase
 * fields. One shared instance is handed out through GetInstance.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Extensions.SpecificEnumExtensions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Třída <c>ItemTemplateFactory</c> reprezentuje továrnu třídu vytvářející instance šablony položek
    ///</summary>        
    public class ItemTemplateFactory : IEntityFactory<ItemTemplate>
    {
        private static ItemTemplateFactory _factory;
        
        public static ItemTemplateFactory GetInstance()
        {
            // The instance is created on the first call and reused afterwards. Because the
            // constructor is private, this is the only way to obtain one.
            return _factory ?? (_factory = new ItemTemplateFactory());
        }

        private ItemTemplateFactory() { }
        
		public Task<ItemTemplate> Instantiate()
		{
            // The same value 1 seeds both Quantity and UnitPrice, so a new template starts at one
            // unit priced at one.
            int defaultQuantity = 1;

            // App.Session.Company is dereferenced without a null check, so it must be set before
            // Instantiate is called.
            return Task.FromResult(new ItemTemplate
            {
                SyncStatus = ItemSyncStatus.NEW,
                ReverseCharge = App.Session.Company.PriceVatTypeForIssuedDocuments.ToReverseChargeBool(),
                PayVAT = App.Session.Company.PriceVatTypeForIssuedDocuments.ToPayVatBool(),
                RateVAT = (int)App.Session.Company.VatRateForIssuedDocuments,
                PurchaseReverseCharge = App.Session.Company.PriceVatTypeForReceivedDocuments.ToReverseChargeBool(),
                PurchasePayVat = App.Session.Company.PriceVatTypeForReceivedDocuments.ToPayVatBool(),
                PurchaseRateVat = App.Session.Company.VatRateForReceivedDocuments,
                Quantity = defaultQuantity,
                UnitPrice = defaultQuantity,
                Type = ItemTemplateTypeEnum.Text,
                ModifiedDate = DateTimeOffset.UtcNow,
                RegistrationNumberType = RegistrationNumberType.None
            });
        }
    }
}
