/*
 * Builds a delivery address tied to the given business partner GUID and country code; all other
 * fields stay at their defaults.
 */
using System;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.DataFactory
{
    public class DeliveryAddressFactory
    {
        public DeliveryAddress Instantiate(Guid businessPartnerGuid, string countryCode)
        {
            return new DeliveryAddress()
            {
                BusinessPartnerGuid = businessPartnerGuid,
                Country = countryCode,
            };
        }
    }
}
