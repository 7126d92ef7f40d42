using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository.Repositories;

namespace Pohoda.Core.EntityService.Services
{
    /// <summary>
    ///     Service providing work with addresses entities.
    /// </summary>
    public class DeliveryAddressService : SyncableEntityServiceBase<DeliveryAddress, DeliveryAddressRepository>
    {
        /// <summary>
        ///     Method downloading addresses from local DB for given business partner.
        /// </summary>
        /// <param name="businessPartnerGuid">Guid of business partner of addresses.</param>
        /// <returns>List of addresses in local DB.</returns>
        public Task<List<DeliveryAddress>> GetDeliveryAddressesAsync(Guid businessPartnerGuid, CancellationToken token = default)
        {
            // Deleted addresses are left out, and the list is sorted by the normalized company
            // name or name.
            return ExecuteAsync(() => Repository.GetQuery()
                                               .Where(x => x.BusinessPartnerGuid == businessPartnerGuid)
                                               .WhereNotDeleted()
                                               .OrderBy(x => x.CompanyNameOrNameNormalized)
                                               .ToList(), token);
        }

        /// <summary>
        ///     Method setting <see cref="DeliveryAddress.IsDefault" /> flag to false for every other delivery address for given business
        ///     partner as given delivery address.
        ///     If given delivery address has <see cref="DeliveryAddress.IsDefault" /> flag not set, method will not do anything.
        /// </summary>
        /// <param name="actualDeliveryAddress">Given delivery address.</param>
        public async Task CancelOtherBusinessPartnerDefaultDeliveryAddressesIfDefaultAsync(DeliveryAddress actualDeliveryAddress, CancellationToken token)
        {
            // Only an address marked as default displaces the others; otherwise the partner's
            // addresses are left as they are.
            if (!actualDeliveryAddress.IsDefault)
            {
                return;
            }

            // The address's own Guid is passed so it is not cleared along with the other defaults.
            var allDeliveryAddressDefaultFromSameBusinessPartner =
                Repository.GetDeliveryAddressesWithSetIsDefault(actualDeliveryAddress.BusinessPartnerGuid, actualDeliveryAddress.Guid);

            foreach (var item in allDeliveryAddressDefaultFromSameBusinessPartner)
            {
                // A fresh modified date is set on each cleared address so the change is seen as
                // newer than the stored one.
                item.ModifiedDate = DateTimeOffset.UtcNow;
                item.IsDefault = false;

                // Change messages are raised for each cleared address so listeners learn that the
                // default moved.
                using (DoWithEntityChangedMessageRaisingEnabled())
                {
                    await UpdateEntityAsync(item, token);
                }
            }
        }
    }
}
