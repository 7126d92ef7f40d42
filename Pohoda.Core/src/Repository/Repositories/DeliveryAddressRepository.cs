/*
 * Finds a business partner's delivery addresses flagged as default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Repository.Repositories
{
    public class DeliveryAddressRepository : SyncableEntityRepositoryBase<DeliveryAddress>
    {
        /// <summary>
        /// Returns that partner's addresses marked IsDefault other than actualDeliveryAddressGuid.
        /// An empty list means no other address carries the flag.
        /// </summary>
        public List<DeliveryAddress> GetDeliveryAddressesWithSetIsDefault(Guid businessPartnerGuid, Guid actualDeliveryAddressGuid)
        {
            return GetQuery()
                .Where(x => x.IsDefault && x.BusinessPartnerGuid == businessPartnerGuid && x.Guid != actualDeliveryAddressGuid)
                .ToList();
        }
    }
}
