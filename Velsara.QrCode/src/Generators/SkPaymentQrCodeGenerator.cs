/*
 * Produces a tab-separated variant of the data string, with one tab-terminated slot for every
 * marked string property in Order, empty ones included, so each value keeps its position. Key
 * names are ignored, and tabs are removed from values so they cannot shift later fields.
 * Validation reuses the base checks and then reports required properties that are empty.
 */
namespace Velsara.QrCode.Generators
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Attributes;
    using DataModels;
    using Velsara.QrCode.Resources;

    public class SkPaymentQrCodeGenerator<TQrCode> : QrCodeGeneratorBase<TQrCode> where TQrCode : SkPaymentQrCode, new()
    {
        /// <summary>
        ///     Formatuje QrCode do stringu s hodnotami oddelenymi tabulatorem
        /// </summary>
        /// <returns></returns>
        public override string GenerateDataKey(TQrCode qrCode)
        {
            string dataKey = string.Empty;

            // Unlike the base, empty and null values are not filtered out, so they still take up a
            // slot.
            foreach (var item in qrCode
                .GetType()
                .GetRuntimeProperties()
                .Where(prop => prop.GetCustomAttribute<QrCodePropertyAttribute>() != null && prop.PropertyType == typeof(string))
                .OrderBy(ord => ord.GetCustomAttribute<QrCodePropertyAttribute>().Order)
                .Select(q => new { Value = q.GetValue(qrCode), q.GetCustomAttribute<QrCodePropertyAttribute>().KeyName }).ToList())
            {
                // Values "A", null and "B" in Order produce "A\t\tB\t".
                var keyValue = FormatKeyValue(item.KeyName, (string)item.Value);
                dataKey += keyValue;
            }

            return dataKey;
        }

        /// <summary>
        ///     Formatuje hodnotu ukoncenou tabulatorem
        /// </summary>
        /// <returns></returns>
        protected override string FormatKeyValue(string key, string value)
        {
            // Null becomes an empty slot rather than a missing one, which keeps the field
            // positions.
            if (value == null)
            {
                value = string.Empty;
            }

            return EscapeDisallowedCharacters(value) + "\t";
        }

        /// <summary>
        ///     Odstrani tabulatory ze stringu originalString.
        /// </summary>
        /// <returns></returns>
        protected override string EscapeDisallowedCharacters(string originalString)
        {
            // Tabs are deleted rather than escaped, so a value "a\tb" is written as "ab".
            return originalString.Replace('\t'.ToString(), string.Empty);
        }

        /// <summary>
        ///     Validuje QR kod vcetne povinnych polozek
        /// </summary>
        /// <returns></returns>
        public override List<QrCodeValidationError> ValidateQrCode(TQrCode qrCode, List<QrCodeValidationError> errorList)
        {
            // The base checks only filled values, so running it first and then checking empty
            // required fields covers each field once.
            base.ValidateQrCode(qrCode, errorList);

            foreach (var item in qrCode
                .GetType()
                .GetRuntimeProperties()
                .Where(prop => prop.GetCustomAttribute<QrCodePropertyAttribute>() != null && prop.PropertyType == typeof(string) && prop.GetCustomAttribute<QrCodePropertyAttribute>().IsRequired && string.IsNullOrEmpty((string)prop.GetValue(qrCode)))
                .ToList())
            {
                // All empty required fields merge into one entry, each shown as "Description ()"
                // because the invalid value is empty.
                CreateQrCodeError(
                    errorList,
                    "ERROR_REQUIRED_PROPERTY_IS_EMPTY",
                    QrStrings.ResourceManager.GetString(item.GetCustomAttribute<QrCodePropertyAttribute>().KeyDescriptionResourceName),
                    string.Empty);
            }

            return errorList;
        }
    }
}
