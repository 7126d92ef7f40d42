/*
 * Builds a key-value data string from a QR code model and validates the model's values, both
 * driven by reflection over string properties marked with QrCodePropertyAttribute. GenerateDataKey
 * walks the marked properties that have a value, in attribute Order, and passes each through the
 * virtual FormatKeyValue and EscapeDisallowedCharacters, so subclasses can change the output
 * syntax without changing the walk. ValidateQrCode checks each filled, keyed value against the
 * pattern chosen by its ValidationType and against its StringLength. It reports failures through
 * CreateQrCodeError, which merges failures that share an error code into one entry of the list the
 * caller passes in.
 */
namespace Velsara.QrCode.Generators
{
    using System;
    using System.Globalization;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using Velsara.QrCode.Attributes;
    using Velsara.QrCode.Constants;
    using Velsara.QrCode.DataModels;
    using Velsara.QrCode.Resources;

    /// <summary>
    /// Generic over the model type, so overrides in subclasses receive the concrete model without
    /// casting.
    /// </summary>
    public class QrCodeGeneratorBase<TQrCode> where TQrCode : QrCodeBase, new()
    {
        /// <summary>
        /// A fixed culture keeps date parsing independent of the thread's culture; a new instance
        /// is created on each access.
        /// </summary>
        private static CultureInfo Culture => new CultureInfo("en-US");

        /// <summary>
        ///     Formatuje QrCodeBase do stringu v pozadovane podobe pro zapis v metode SPD
        /// </summary>
        /// <returns></returns>
        public virtual string GenerateDataKey(TQrCode qrCode)
        {
            string dataKey = string.Empty;

            // The PropertyType check comes before the cast in the filter, so the cast to string
            // cannot fail. Empty or null values are dropped here, so they emit nothing at all.
            foreach (var item in qrCode
                .GetType()
                .GetRuntimeProperties()
                .Where(prop => prop.GetCustomAttribute<QrCodePropertyAttribute>() != null && prop.PropertyType == typeof(string) && !string.IsNullOrEmpty((string)prop.GetValue(qrCode)))
                .OrderBy(ord => ord.GetCustomAttribute<QrCodePropertyAttribute>().Order)
                .Select(q => new { Value = q.GetValue(qrCode), q.GetCustomAttribute<QrCodePropertyAttribute>().KeyName })
                .ToList())
            {
                var keyValue = FormatKeyValue(item.KeyName, (string)item.Value);
                // Pieces are joined in Order sequence, e.g. key "K" with "a" then key "L" with "b"
                // gives "K:a*L:b*".
                dataKey += keyValue;
            }

            return dataKey;
        }

        /// <summary>
        ///     Validuje metodu SPD
        /// </summary>
        /// <returns></returns>
        public virtual List<QrCodeValidationError> ValidateQrCode(TQrCode qrCode, List<QrCodeValidationError> errorList)
        {
            // Only filled values with a key name and a ValidationType other than None are checked;
            // empty values are left to subclasses such as the required-field check.
            foreach (var item in qrCode
                .GetType()
                .GetRuntimeProperties()
                .Where(prop => prop.GetCustomAttribute<QrCodePropertyAttribute>() != null && prop.PropertyType == typeof(string) && !string.IsNullOrEmpty(prop.GetCustomAttribute<QrCodePropertyAttribute>().KeyName) && !string.IsNullOrEmpty((string)prop.GetValue(qrCode)) && prop.GetCustomAttribute<QrCodePropertyAttribute>().ValidationType != QrCodeValidationType.None)
                .ToList())
            {
                bool isError = false;

                switch (item.GetCustomAttribute<QrCodePropertyAttribute>().ValidationType)
                {
                    case QrCodeValidationType.AllChars:
                        // Inside the class, +-. is a range from '+' to '.', so '+', ',', '-' and
                        // '.' are all accepted. The star variant below differs only by leaving out
                        // '*'.
                        if (!Regex.IsMatch(item.GetValue(qrCode).ToString(), "(^[0-9A-Za-zÁ-Žá-ž $%*+-./:]*$)"))
                        {
                            isError = true;
                        }
                        break;
                    case QrCodeValidationType.AllCharsWithoutStar:
                        if (!Regex.IsMatch(item.GetValue(qrCode).ToString(), "(^[0-9A-Za-zÁ-Žá-ž $%+-./:]*$)"))
                        {
                            isError = true;
                        }
                        break;
                    case QrCodeValidationType.DateInSpecificFormat:
                        DateTime date;
                        // Exactly eight digits as year, month and day; TryParseExact also rejects
                        // impossible dates such as a thirtieth of February.
                        if (!DateTime.TryParseExact(item.GetValue(qrCode).ToString(), "yyyyMMdd", Culture, DateTimeStyles.AssumeLocal, out date))
                        {
                            isError = true;
                        }
                        break;
                    case QrCodeValidationType.DecimalNumberTwoDecimalPlaces:
                        // Optional minus sign, up to ten integer digits and up to two decimals:
                        // "-1234.56" passes, "1.234" fails. The integer part may be empty, so ".5"
                        // passes.
                        if (!Regex.IsMatch(item.GetValue(qrCode).ToString(), "(^(\\-)?[0-9]{0,10}(\\.[0-9]{0,2})?$)"))
                        {
                            isError = true;
                        }
                        break;
                    case QrCodeValidationType.DecimalNumberThreeDecimalPlaces:
                        if (!Regex.IsMatch(item.GetValue(qrCode).ToString(), "(^(\\-)?[0-9]{0,10}(\\.[0-9]{0,3})?$)"))
                        {
                            isError = true;
                        }
                        break;
                    case QrCodeValidationType.Number:
                        if (!Regex.IsMatch(item.GetValue(qrCode).ToString(), "(^[0-9]*$)"))
                        {
                            isError = true;
                        }
                        break;
                    case QrCodeValidationType.Alphanumeric:
                        if (!Regex.IsMatch(item.GetValue(qrCode).ToString(), "(^[0-9A-Za-z]*$)"))
                        {
                            isError = true;
                        }
                        break;
                    case QrCodeValidationType.AccountNumberFormat:
                        // Two capitals, then digits, then optionally '+' and capitals or digits:
                        // "SK123+ABC" passes, "sk123" fails.
                        if (!Regex.IsMatch(item.GetValue(qrCode).ToString(), "(^([A-Z]{2,2}[0-9]+)(\\+([A-Z0-9]+))?$)"))
                        {
                            isError = true;
                        }
                        break;
                    case QrCodeValidationType.CapitalLetters:
                        if (!Regex.IsMatch(item.GetValue(qrCode).ToString(), "(^[A-Z]*$)"))
                        {
                            isError = true;
                        }
                        break;
                    case QrCodeValidationType.Iban:
                        // Repeats of two letters, two digits and up to thirty capitals or digits,
                        // e.g. "SK31ABC"; lowercase letters fail.
                        if (!Regex.IsMatch(item.GetValue(qrCode).ToString(), "(^([A-Z]{2}[0-9]{2}[A-Z0-9]{0,30})*$)"))
                        {
                            isError = true;
                        }
                        break;
                    case QrCodeValidationType.Bic:
                        // Six capitals, then two capitals or digits, then optionally three more,
                        // so only lengths 8 or 11 pass.
                        if (!Regex.IsMatch(item.GetValue(qrCode).ToString(), "(^[A-Z]{6}[A-Z0-9]{2}([A-Z0-9]{3})?$)"))
                        {
                            isError = true;
                        }
                        break;
                    case QrCodeValidationType.Letters:
                        // Whole groups of three letters only: "EUR" passes, "EURO" fails.
                        if (!Regex.IsMatch(item.GetValue(qrCode).ToString(), "(^([A-Za-zÁ-Žá-ž]{3})*$)"))
                        {
                            isError = true;
                        }
                        break;
                    default:
                        // Reached for any enum value without a case above, which aborts the whole
                        // validation.
                        throw new ArgumentOutOfRangeException();
                }

                if (isError)
                {
                    // The description is read from resources under the attribute's
                    // KeyDescriptionResourceName, and the raw value is shown next to it.
                    CreateQrCodeError(
                        errorList,
                        "ERROR_INVALID_STRUCTURE",
                        QrStrings.ResourceManager.GetString(item.GetCustomAttribute<QrCodePropertyAttribute>().KeyDescriptionResourceName),
                        (string)item.GetValue(qrCode));
                }

                isError = false;

                // The length check runs independently of the structure check, so a single value
                // can add to both error codes.
                if (item.GetValue(qrCode).ToString().Length > item.GetCustomAttribute<QrCodePropertyAttribute>().StringLength)
                {
                    CreateQrCodeError(
                        errorList,
                        "ERROR_INVALID_LENGTH",
                        QrStrings.ResourceManager.GetString(item.GetCustomAttribute<QrCodePropertyAttribute>().KeyDescriptionResourceName),
                        (string)item.GetValue(qrCode));
                }
            }

            return errorList;
        }

        /// <summary>
        /// Creates the qr code error.
        /// </summary>
        /// <param name="validationErrors">The validation errors.</param>
        /// <param name="typeValidation">The type validation.</param>
        /// <param name="keyDescription">The key description.</param>
        /// <param name="invalidValue">The invalid value.</param>
        protected void CreateQrCodeError(List<QrCodeValidationError> validationErrors, string typeValidation, string keyDescription, string invalidValue)
        {
            // At most one entry per error code is kept. A second invalid field appends to it,
            // giving e.g. "Amount (x), Date (y)".
            var existing = validationErrors.FirstOrDefault(x => x.ErrorCode == typeValidation);

            if (existing != null)
            {
                existing.ErrorDescription += $", {keyDescription} ({invalidValue})";
                return;
            }

            validationErrors.Add(new QrCodeValidationError
            {
                ErrorCode = typeValidation,
                ErrorDescription = $"{keyDescription} ({invalidValue})"
            });
        }

        /// <summary>
        ///     Formatuje klic-hodnota pro zapis v metode SPD
        /// </summary>
        /// <returns></returns>
        protected virtual string FormatKeyValue(string key, string value)
        {
            // Empty values produce no key and no terminator.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            if (!string.IsNullOrEmpty(key))
            {
                // For example, key "K" with value "a*b" yields "K:a%2Ab*".
                return key + ":" + EscapeDisallowedCharacters(value) + "*";
            }

            // Without a key, only the escaped value and its '*' terminator are written.
            return EscapeDisallowedCharacters(value) + "*";
        }

        /// <summary>
        ///     Escapuje `*` a `%` znaky ve stringu originalString na `%2A` a `%25`.
        /// </summary>
        /// <returns></returns>
        protected virtual string EscapeDisallowedCharacters(string originalString)
        {
            // Each character is mapped on its own, and the results are concatenated in order.
            return string.Concat(originalString.Select(EscapeCharacter));
        }

        /// <summary>
        /// Only '*' and '%' are replaced, so escaped output can be read back without ambiguity. '%'
        /// must be escaped too, or a literal "%2A" in the input would read as an escaped star.
        /// </summary>
        private static string EscapeCharacter(char originalChar)
        {
            switch (originalChar)
            {
                case '*':
                    return "%2A";
                case '%':
                    return "%25";
                default:
                    return originalChar.ToString();
            }
        }
    }
}
