/*
 * Resets every delivery address field of an IDeliveryAddressDetailsSupport object to null,
 * including the DeliveryAddressGuid link, so the object no longer refers to any delivery address.
 */
namespace Pohoda.Core.DataModels.Extensions
{
    public static class DeliveryAddressDetailsSupportExtensions
    {
        #region  Public methods
        public static void ClearDeliveryAddressInfo(this IDeliveryAddressDetailsSupport deliveryAddressDetailsSupport)
        {
            // Only the properties listed here are reset; a delivery property added to the
            // interface later keeps its value unless it is added below.
            deliveryAddressDetailsSupport.DeliveryAddressGuid = null;
            deliveryAddressDetailsSupport.DeliveryCity = null;
            deliveryAddressDetailsSupport.DeliveryCompanyName = null;
            deliveryAddressDetailsSupport.DeliveryCountry = null;
            deliveryAddressDetailsSupport.DeliveryDivision = null;
            deliveryAddressDetailsSupport.DeliveryEmail = null;
            deliveryAddressDetailsSupport.DeliveryName = null;
            deliveryAddressDetailsSupport.DeliveryPhone = null;
            deliveryAddressDetailsSupport.DeliveryStreet = null;
            deliveryAddressDetailsSupport.DeliveryZIP = null;
        }
        #endregion
    }
}
