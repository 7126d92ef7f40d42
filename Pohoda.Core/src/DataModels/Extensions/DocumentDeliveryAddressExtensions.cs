/*
 * Decides whether a DocumentDeliveryAddress holds any user data. All string properties except
 * Country are checked for content, and Country counts as filled only when it differs from the
 * default state shortcut.
 */
namespace Pohoda.Core.DataModels.Extensions
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Reflection;
   using Core.DataTypes;

   public static class DocumentDeliveryAddressExtensions
   {
      #region Static Fields
      /// <summary>
      /// Cache for the reflected property list. It stays null until the first read of
      /// DeliveryAddressProperties.
      /// </summary>
      private static IEnumerable<PropertyInfo> deliveryAddressProperties;
      #endregion

      #region Properties
      private static IEnumerable<PropertyInfo> DeliveryAddressProperties
      {
         get
         {
            // Reflection runs on the first access only, and the result is reused afterwards.
            // Country is left out because it has a default value and is compared separately in
            // IsAnyPropertyFilled.
            return deliveryAddressProperties ??
                   (deliveryAddressProperties = typeof(DocumentDeliveryAddress).GetRuntimeProperties().Where(prop => prop.PropertyType == typeof(string) && prop.Name != nameof(DocumentDeliveryAddress.Country)));
         }
      }
      #endregion

      #region  Public methods
      public static bool IsAnyPropertyFilled(this DocumentDeliveryAddress deliveryAddress)
      {
         // This returns false only when every other string property is null or empty and Country
         // matches SharedStrings.StateShortcut, ignoring case under the current culture. A null
         // Country counts as filled unless StateShortcut is also null.
         return DeliveryAddressProperties.Any(prop => !string.IsNullOrEmpty((string)prop.GetValue(deliveryAddress))) ||
                !string.Equals(deliveryAddress.Country, SharedStrings.StateShortcut, StringComparison.CurrentCultureIgnoreCase);
      }
      #endregion
   }
}
