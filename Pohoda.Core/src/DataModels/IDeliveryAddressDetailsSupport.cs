/*
 * Delivery address fields on an entity: an optional delivery address Guid plus name, address,
 * email and phone text. Unlike the business partner fields there are no ids and no normalized
 * names.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public interface IDeliveryAddressDetailsSupport
    {
        Guid? DeliveryAddressGuid { get; set; }

        string DeliveryCompanyName { get; set; }

        string DeliveryName { get; set; }

        string DeliveryCountry { get; set; }

        string DeliveryCity { get; set; }

        string DeliveryZIP { get; set; }

        string DeliveryStreet { get; set; }

        string DeliveryDivision { get; set; }

        string DeliveryEmail { get; set; }

        string DeliveryPhone { get; set; }
    }
}
