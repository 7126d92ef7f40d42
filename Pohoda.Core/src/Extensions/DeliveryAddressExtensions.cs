/*
 * Compares two delivery addresses field by field with ==: company, name, division, street, city,
 * ZIP, country, email and phone.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Extensions
{
	public static class DeliveryAddressExtensions
	{
		public static bool AreDeliveryAddressPropertiesEqual(this DeliveryAddress deliveryAddress, DeliveryAddress otherDeliveryAddress)
		{
			// A null other address never counts as equal, while a null receiver throws when its
			// first property is read.
			if (otherDeliveryAddress == null)
			{
				return false;
			}

			return deliveryAddress.CompanyName == otherDeliveryAddress.CompanyName &&
				deliveryAddress.City == otherDeliveryAddress.City &&
				deliveryAddress.Street == otherDeliveryAddress.Street &&
				deliveryAddress.ZIP == otherDeliveryAddress.ZIP &&
				deliveryAddress.Country == otherDeliveryAddress.Country &&
				deliveryAddress.Division == otherDeliveryAddress.Division &&
				deliveryAddress.Email == otherDeliveryAddress.Email &&
				deliveryAddress.Name == otherDeliveryAddress.Name &&
				deliveryAddress.Phone == otherDeliveryAddress.Phone;
		}
	}
}
