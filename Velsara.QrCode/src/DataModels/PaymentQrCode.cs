/*
 * Holds the fields of an SPD payment QR code, each tagged through QrCodePropertyAttribute with a
 * key name, order, maximum length and validation type. Header and Version are fixed read-only
 * values. RecipientName and Amount normalise input in their setters: the name has diacritics
 * removed, is upper-cased, filtered to an allowed character set and cut to 35 characters, and the
 * amount is reformatted to two decimals by the base class. The other properties store what is
 * assigned. Order numbers do not follow declaration order: DateDue is 33, Amount 31, Currency 32
 * and AccountNumber 30.
 */
using System.Text.RegularExpressions;
using Velsara.Common.Extensions;
using Velsara.QrCode.Attributes;
using Velsara.QrCode.Constants;


namespace Velsara.QrCode.DataModels
{
    /// <summary>
    /// QR kdod pro zobrazeni platebni potvrzenky
    /// </summary>
    public class PaymentQrCode : QrCodeBase
    {
		#region properties

		/// <summary>
		/// Holds the name only after the setter has cleaned and shortened it.
		/// </summary>
		private string recipientName;
        /// <summary>
        /// Holds only strings produced by FormatDecimalNumber, or null before Amount is first set.
        /// </summary>
        private string amount;

        public bool IsInvoiceIntegration { get; set; }

        /// <summary>
        /// \>= 6
        /// header - SPD 
        /// </summary>
        [QrCodeProperty(StringLength = int.MaxValue, IsRequired = true, Order = 1)]
        // ReSharper disable once UnusedMember.Local
        protected string Header
        {
            // Fixed value whose attribute gives StringLength int.MaxValue, so no length limit ever
            // cuts it.
            get { return "SPD"; }
        }

        /// <summary>
        /// \>= 6
        /// version - 1.0 
        /// </summary>
        [QrCodeProperty(StringLength = int.MaxValue, IsRequired = true, Order = 2)]
        // ReSharper disable once UnusedMember.Local
        protected string Version
        {
            // Fixed value, also with an unlimited StringLength and required, placed at Order 2
            // right after the header.
            get { return "1.0"; }
        }


        /// <summary>
        /// \>= 6
        /// RecipientName
        /// </summary>
        [QrCodeProperty(
            StringLength = 35,
            IsRequired = false,
            Order = 3,
            ValidationType = QrCodeValidationType.AllCharsWithoutStar,
            KeyName = "RN",
            KeyDescriptionResourceName = "RecipientName")]
        public string RecipientName
        {
            get { return recipientName; }
            set
            {
                // Upper-casing must come before filtering: the allowed set holds only capital
                // letters, so lowercase input would otherwise be deleted outright.
                var filteredValue = value.RemoveDiacritics().ToUpper();

                // POHODA nepodporuje znak * v SPAYD formatu
                var valueWithOutInvalidCharacters = RemoveInvalidCharacters(filteredValue);

                // Truncation runs last, so the 35-character limit read from the attribute counts
                // only the characters that survived filtering; a 40-character cleaned name keeps
                // its first 35. nameof keeps the lookup tied to this property if it is renamed.
                recipientName = ShortenTextToMaximumLength(nameof(RecipientName), valueWithOutInvalidCharacters);
            }
        }

        /// <summary>
        /// \>= 6
        /// VariableSymbol
        /// </summary>
        [QrCodeProperty(
            StringLength = 10,
            IsRequired = false,
            Order = 4,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "X-VS",
            KeyDescriptionResourceName = "VariableSymbol")]
         public string VariableSymbol { get; set; }

        /// <summary>
        ///\>= 6
        /// SpecificSymbol
        /// </summary>
        [QrCodeProperty(
            StringLength = 10,
            IsRequired = false,
            Order = 5,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "X-SS",
            KeyDescriptionResourceName = "SpecificSymbol")]
         public string SpecificSymbol { get; set; }

        /// <summary>
        /// \>= 6
        /// ConstantSymbol
        /// </summary>
        [QrCodeProperty(
            StringLength = 10,
            IsRequired = false,
            Order = 6,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "X-KS",
            KeyDescriptionResourceName = "ConstantSymbol")]
         public string ConstantSymbol { get; set; }

        /// <summary>
        /// \>= 6
        /// DateDue - Date in format YYYYMMDD
        /// </summary>
        [QrCodeProperty(
            StringLength = 8,
            IsRequired = false,
            Order = 33,
            ValidationType = QrCodeValidationType.DateInSpecificFormat,
            KeyName = "DT",
            KeyDescriptionResourceName = "DateDue")]
         public virtual string DateDue { get; set; }

        /// <summary>
        /// \>= 6
        /// Amount - floating point number with two decimal places
        /// </summary>
        [QrCodeProperty(
            StringLength = 10,
            IsRequired = false,
            Order = 31,
            ValidationType = QrCodeValidationType.DecimalNumberTwoDecimalPlaces,
            KeyName = "AM",
            KeyDescriptionResourceName = "Amount")]
        public string Amount
        {
            get { return amount; }
            // Reformats through FormatDecimalNumber, so "100" is stored as "100.00"; text that
            // decimal.Parse rejects throws here at assignment rather than later.
            set { amount = FormatDecimalNumber(value); }
        }

        /// <summary>
        /// \>= 6
        /// Currency- when prefilled from invoice, pohoda sends just ISO code of currency
        /// </summary>
        [QrCodeProperty(
            StringLength = 3,
            IsRequired = false,
            Order = 32,
            ValidationType = QrCodeValidationType.CapitalLetters,
            KeyName = "CC",
            KeyDescriptionResourceName = "Currency")]
        public virtual string Currency { get; set; }

        /// <summary>
        /// \>= 6
        /// AccountNumber
        /// </summary>
        [QrCodeProperty(
            StringLength = 46,
            IsRequired = false,
            Order = 30,
            ValidationType = QrCodeValidationType.AccountNumberFormat,
            KeyName = "ACC",
            KeyDescriptionResourceName = "AccountNumber")]
        public virtual string AccountNumber { get; set; }

		private string RemoveInvalidCharacters(string value)
		{
			// Keeps digits, A–Z, space and $ % + . / : and hyphen, which is literal because it is
			// last in the class; for example "AB*C&D" becomes "ABCD".
			return Regex.Replace(value, "[^0-9A-Z $%+./:-]", string.Empty);
		}

        #endregion
    }
}
