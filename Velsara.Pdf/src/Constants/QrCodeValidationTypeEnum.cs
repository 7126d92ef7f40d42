/*
 * Declares two validation type enums for QR code fields; the second holds just the first eight
 * members of the first, with the same names and values.
 */
namespace Velsara.Pdf.Constants
{
    public enum QrCodeValidationTypeEnum
    {
        AllChars,
        AllCharsWithoutStar,
        DateInSpecificFormat,
        DecimalNumberTwoDecimalPlaces,
        Number,
        Alphanumeric,
        AccountNumberFormat,
        CapitalLetters,
        /// <summary>
        /// Iban is set to 9, so value 8 is skipped; Bic, Letters, None and
        /// DecimalNumberThreeDecimalPlaces follow as 10 to 13.
        /// </summary>
        Iban = 9,
        Bic,
        Letters,
        None,
        DecimalNumberThreeDecimalPlaces
    }

    public enum QrCodeValidationTypEnum
    {
        AllChars,
        AllCharsWithoutStar,
        DateInSpecificFormat,
        DecimalNumberTwoDecimalPlaces,
        Number,
        Alphanumeric,
        AccountNumberFormat,
        CapitalLetters
    }
}
