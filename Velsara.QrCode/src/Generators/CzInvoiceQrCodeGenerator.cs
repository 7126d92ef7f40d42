/*
 * Builds and validates the invoice part of the Czech QR payload on top of QrCodeGeneratorBase.
 * When IsInvoiceIntegration is set, the last character of the base key is dropped and the rest is
 * wrapped as a value under the code's IntegrationKey through FormatKeyValue. Validation runs the
 * base checks first. It then adds one error for each required string property that is null or
 * empty, and integration mode decides which attribute supplies the required flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Velsara.Common.Extensions;
using Velsara.QrCode.Attributes;
using Velsara.QrCode.DataModels;
using Velsara.QrCode.Resources;

namespace Velsara.QrCode.Generators
{
    public class CzInvoiceQrCodeGenerator<TQrCode> : QrCodeGeneratorBase<TQrCode> where TQrCode : InvoiceQrCode, new()
    {
        /// <summary>
        /// CzStwQrCodeService sets this in Initialize from whether payment generation is enabled.
        /// It switches both the key wrapping and the required flag that validation reads.
        /// </summary>
        public bool IsInvoiceIntegration { get; set; }
        
        public override string GenerateDataKey(TQrCode qrCode)
        {
            string dataKey = base.GenerateDataKey(qrCode);

            if (IsInvoiceIntegration)
            {
                // Assumes the base key is not empty, because Remove(Length - 1) with Length 0
                // would be Remove(-1) and throw.
                dataKey = dataKey.Remove(dataKey.Length - 1);
                return FormatKeyValue(qrCode.IntegrationKey, dataKey);
            }
            return dataKey;
        }

        public override List<QrCodeValidationError> ValidateQrCode(TQrCode qrCode, List<QrCodeValidationError> errorList)
        {
            // The base checks run first with the same list, and the list they return is not used
            // here.
            base.ValidateQrCode(qrCode, errorList);
            
            List<PropertyInfo> propertiesWithEmptyValue;
            
            // Without integration, the IsRequired flag decides which fields are required. With
            // integration, IsRequiredInIntegration from InvoiceQrCodePropertyAttribute decides
            // instead.
            if (!IsInvoiceIntegration)
            {
                propertiesWithEmptyValue = qrCode.GetType().GetRuntimeProperties()
                    .Where(prop => prop.GetCustomAttribute<QrCodePropertyAttribute>() != null && prop.PropertyType == typeof(string) && prop.GetCustomAttribute<QrCodePropertyAttribute>().IsRequired && string.IsNullOrEmpty((string)prop.GetValue(qrCode))).ToList();
            }
            else
            {
                // Only string properties that carry QrCodePropertyAttribute are considered. A
                // value counts as empty only when it is null or "", so whitespace counts as
                // filled.
                propertiesWithEmptyValue = qrCode.GetType().GetRuntimeProperties()
                    .Where(prop => prop.GetCustomAttribute<QrCodePropertyAttribute>() != null && prop.PropertyType == typeof(string) 
                                                                                              && prop.GetCustomAttribute<InvoiceQrCodePropertyAttribute>().IsRequiredInIntegration 
                                                                                              && string.IsNullOrEmpty((string)prop.GetValue(qrCode))).ToList();
            }

            foreach (PropertyInfo propertyInfo in propertiesWithEmptyValue)
            {
                // One error is added per empty property. Its text argument is the resource string
                // named by the property's KeyDescriptionResourceName, and the last argument is
                // always empty.
                CreateQrCodeError(errorList, "ERROR_REQUIRED_PROPERTY_IS_EMPTY", QrStrings.ResourceManager.GetString(propertyInfo.GetCustomAttribute<QrCodePropertyAttribute>().KeyDescriptionResourceName), string.Empty);
            }

            return errorList;
        }
    }
}
