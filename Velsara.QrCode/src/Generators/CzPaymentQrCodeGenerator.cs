/*
 * Validates the payment part of the Czech QR code, while key generation is inherited from
 * QrCodeGeneratorBase. After the base checks, each string property whose QrCodePropertyAttribute
 * has IsRequired set and whose value is null or "" adds one ERROR_REQUIRED_PROPERTY_IS_EMPTY
 * error, described by its resource text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Velsara.Common.Extensions;
using Velsara.QrCode.Attributes;
using Velsara.QrCode.DataModels;
using Velsara.QrCode.Interfaces;
using Velsara.QrCode.Resources;

namespace Velsara.QrCode.Generators
{
    public class CzPaymentQrCodeGenerator<TQrCode> : QrCodeGeneratorBase<TQrCode> where TQrCode : PaymentQrCode, new()
    {
        public override List<QrCodeValidationError> ValidateQrCode(TQrCode qrCode, List<QrCodeValidationError> errorList)
        {
            base.ValidateQrCode(qrCode, errorList);

            // Reflection runs on the runtime type of qrCode, so properties declared on a subclass
            // of PaymentQrCode are checked as well.
            List<PropertyInfo> propertiesWithEmptyValue = qrCode.GetType().GetRuntimeProperties()
                .Where(prop => prop.GetCustomAttribute<QrCodePropertyAttribute>() != null && prop.PropertyType == typeof(string) && prop.GetCustomAttribute<QrCodePropertyAttribute>().IsRequired && string.IsNullOrEmpty((string)prop.GetValue(qrCode))).ToList();
            foreach (PropertyInfo propertyInfo in propertiesWithEmptyValue)
            {
                CreateQrCodeError(errorList, "ERROR_REQUIRED_PROPERTY_IS_EMPTY", QrStrings.ResourceManager.GetString(propertyInfo.GetCustomAttribute<QrCodePropertyAttribute>().KeyDescriptionResourceName), string.Empty);
            }

            return errorList;
        }
    }
}
