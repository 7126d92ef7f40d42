/*
 * Creates new business partners through one lazily created shared factory. Each partner gets
 * default sync state, modification time, country and customer flag. Its variable-symbol source is
 * copied from the current session's company.
 */
using System;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Util;

namespace Pohoda.Core.DataFactory
{
    public class BusinessPartnerFactory : IEntityFactory<BusinessPartner>
    {
        private static BusinessPartnerFactory _factory;

        public static BusinessPartnerFactory GetInstance()
        {
            // The constructor is private, so this is the only way to get the factory.
            return _factory ?? (_factory = new BusinessPartnerFactory());
        }

        private BusinessPartnerFactory()
        {

        }

        public async Task<BusinessPartner> Instantiate()
        {
            // Reads App.Session.Company directly, so a company must be loaded in the session
            // before calling this.
            var item = new BusinessPartner()
            {
                SyncStatus = ItemSyncStatus.NEW,
                ModifiedDate = DateTimeOffset.UtcNow,
                Country = "CZ",
                IsCustomer = true,
                DocumentVariableSymbolSource = App.Session.Company.DocumentVariableSymbolSource
            };

            return item;
        }
    }
}
