using System;
using System.Text.RegularExpressions;
using Velsara.Common.Extensions;
using Velsara.QrCode.Attributes;
using Velsara.QrCode.Constants;


namespace Velsara.QrCode.DataModels
{
  /// <summary>
  /// Invoice QR data. Each QR field is a property whose InvoiceQrCodePropertyAttribute gives its
  /// key, Order and maximum length. Order runs 1–25, then 30–33, then 40. The keys ACC, AM, CC and
  /// DT at 30–33 match PaymentQrCode. Several setters normalise input, and the VS, ACC, AM, CC and
  /// DT getters return empty while IsInvoiceIntegration is set.
  /// </summary>
  public class InvoiceQrCode : QrCodeBase
    {
        #region Properties

        /// <summary>
        /// Backing fields keep whatever was set even while a getter hides it in integration mode,
        /// so clearing IsInvoiceIntegration brings the values back.
        /// </summary>
        private string message;
        private string orderNumber;
        private string variableSymbol;
        private string basicVatRateTaxBase;
        private string basicVatRateVat;
        private string firstReducedVatRateTaxBase;
        private string firstReducedVatRateVat;
        private string secondReducedVatRateTaxBase;
        private string secondReducedVatRateVat;
        private string zeroReducedVatRate;
        private string exchangeCourse;
        private string accountNumber;
        private string amount;
        private string currency;
        private string dateDue;

        /// <summary>
        /// Read at get time, not set time: it switches IntegrationKey to X-INV and blanks the VS,
        /// ACC, AM, CC and DT getters without touching stored values.
        /// </summary>
        public bool IsInvoiceIntegration { get; set; }

        public string IntegrationKey
        {
            get { return IsInvoiceIntegration ? "X-INV" : string.Empty; }

        }

        /// <summary>
        /// \>= 6
        /// header - SID 
        /// </summary>
        [InvoiceQrCodeProperty(StringLength = int.MaxValue, IsRequired = true, IsRequiredInIntegration = true, Order = 1)]
        // ReSharper disable once UnusedMember.Local
        protected string Header
        {
            // Fixed value with no setter; StringLength int.MaxValue means
            // ShortenTextToMaximumLength would never cut it.
            get { return "SID"; }
        }


        /// <summary>
        /// \>= 6
        /// verze - 1.0
        /// </summary>
        [InvoiceQrCodeProperty(StringLength = int.MaxValue, IsRequired = true, IsRequiredInIntegration = true, Order = 2)]
        // ReSharper disable once UnusedMember.Local
        protected string Version
        {
            get { return "1.0"; }
        }


        /// <summary>
        /// \>= 6
        /// klíč ID - identifikace faktury (dokladu)
        /// Povolené jsou všechny alfanumerické znaky a „:“,“+“,“$“,“%“ 
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 40,
            IsRequired = true,
            IsRequiredInIntegration = true,
            Order = 3,
            ValidationType = QrCodeValidationType.AllCharsWithoutStar,
            KeyName = "ID",
            KeyDescriptionResourceName = "IdDocument")]
        public string IdDocument { get; set; }


        /// <summary>
        /// \>= 6
        /// klíč DD - formát yyyymmdd – datum vystavení faktury (dokladu) 
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 8,
            IsRequired = true,
            Order = 4,
            ValidationType = QrCodeValidationType.DateInSpecificFormat,
            KeyName = "DD",
            KeyDescriptionResourceName = "DateOfIssue")]
        public string DateOfIssue { get; set; }


        /// <summary>
        /// \>= 6
        /// klíč TP – druh daňového plnění
        /// 0 - cena je bez daně – standardní doklad
        /// 1 - cena obsahuje daň
        /// prázdné - cena je bez DPH – doklad z pokladny 
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 1,
            IsRequired = false,
            Order = 5,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "TP",
            KeyDescriptionResourceName = "TaxPaymentType")]
         public string TaxPaymentType { get; set; }


        /// <summary>
        /// \>= 6
        /// klíč TD – povaha faktury (dokladu)
        /// 0 - nedaňový doklad
        /// 1 - opravný daňový doklad
        /// 9 - ostatní daňové doklady
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 1,
            IsRequired = false,
            Order = 6,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "TD",
            KeyDescriptionResourceName = "DocumentType")]
         public string DocumentType { get; set; }


        /// <summary>
        /// \>= 6
        /// klíč SA – určuje, zda doklad obsahuje zálohu 
        /// 0 - nemá zálohu v dokladu
        /// 1 - má položky týkající se zálohy v dokladu 
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 1,
            IsRequired = false,
            Order = 7,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "SA",
            KeyDescriptionResourceName = "ContainsAdvance")]
         public string ContainsAdvance { get; set; }


        /// <summary>
        /// \>= 6
        /// klíč MSG – hlavička dokladu
        /// Povolené jsou velká a malá písmena, čísla. Nepovolené znaky program automaticky odstraňuje
        /// Číslo faktury/dodacího listu K0000002 (žádost o vystavení druhého vyhotovení dle  ust. § 30b Pravidel pro daň z přidané hodnoty) 1 × 25,- Diplomatická smlouva č. 17/2010-OBPP 25,-
        /// A1:\n25,- = A1:25,-
        /// cena – předvyplněno na základě cen z faktury, lze modifikovat uživatelem před zobrazením na obrazovce a tisku
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 60,
            IsRequired = false,
            Order = 8,
            ValidationType = QrCodeValidationType.AllCharsWithoutStar,
            KeyName = "MSG",
            KeyDescriptionResourceName = "Message")]
         public string Message
        {
            get { return message; }
            set
            {
                // Cut to 60 characters before the character filter, so removed characters can
                // leave the message shorter than 60. A null value throws NullReferenceException at
                // the length check.
                message = ShortenTextToMaximumLength(nameof(Message), value).RemoveDiacritics().ToUpper();
                // Keeps capitals, digits, space, apostrophe, $, %, / and :. The '+-.' part is a
                // range, so +, comma, - and . survive too. Example: 'INV #12*3, A' becomes 'INV
                // 123, A'.
                message = Regex.Replace(message, "([^A-Z0-9 '$%+-./:'])", string.Empty);
            }
        }


        /// <summary>
        /// \>= 6
        /// klíč ON – informativní pole  předvyplněno hodnotou čísla objednávky,  dohledávané křížení pomocí SQL logiky
        /// Povolené jsou všechny alfanumerické znaky a „:“,“+“,“$“,“%“ 
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 20,
            IsRequired = false,
            Order = 9,
            ValidationType = QrCodeValidationType.AllCharsWithoutStar,
            KeyName = "ON",
            KeyDescriptionResourceName = "OrderNumber")]
         public string OrderNumber
        {
            get { return orderNumber; }
            // Shortened to 20 and uppercased, but unlike Message no characters are removed. Null
            // throws as it does for Message.
            set { orderNumber = ShortenTextToMaximumLength(nameof(OrderNumber), value).RemoveDiacritics().ToUpper(); }
        }


        /// <summary>
        /// \>= 7 - potvrzovaci faktura invoice Integrace + elek. komunikace 
        /// klíč VS – variabilní symbol
        /// Sloupec “Faktura_Variabilní symbol_675”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 10,
            IsRequired = false,
            Order = 10,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "VS",
            KeyDescriptionResourceName = "VariableSymbol")]
         public string VariableSymbol
        {
            // Blank in integration mode; the stored symbol is kept as given and is not formatted
            // here.
            get { return IsInvoiceIntegration ? string.Empty : variableSymbol; }
            set { variableSymbol = value; }
        }


        /// <summary>
        /// \>= 7
        /// klíč VII – DIČ dodavatele
        /// Povolené jsou všechny alfanumerické znaky
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 14,
            IsRequired = false,
            Order = 11,
            ValidationType = QrCodeValidationType.Alphanumeric,
            KeyName = "VII",
            KeyDescriptionResourceName = "IssuerTaxIdentificationNumber")]
         public string IssuerTaxIdentificationNumber { get; set; }


        /// <summary>
        /// \>= 7
        /// klíč INI – IČ dodavatele
        /// Sloupec “Firma_DIČ_625”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 8,
            IsRequired = false,
            Order = 12,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "INI",
            KeyDescriptionResourceName = "IssuerCompanyRegistrationNumber")]
         public string IssuerCompanyRegistrationNumber { get; set; }


        /// <summary>
        /// \>= 7
        /// klíč VIR – DIČ odběratele 
        /// Sloupec “Firma_DIČ_625”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 14,
            IsRequired = false,
            Order = 13,
            ValidationType = QrCodeValidationType.Alphanumeric,
            KeyName = "VIR",
            KeyDescriptionResourceName = "RecipientTaxIdentificationNumber")]
         public string RecipientTaxIdentificationNumber { get; set; }


        /// <summary>
        /// \>= 7
        /// klíč INR – IČ odběratele 
        /// Sloupec “Firma_IČ_623”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 8,
            IsRequired = false,
            Order = 14,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "INR",
            KeyDescriptionResourceName = "RecipientCompanyRegistrationNumber")]
         public string RecipientCompanyRegistrationNumber { get; set; }


        /// <summary>
        /// \>= 7
        /// klíč DUZP – datum uskutečnění zdanitelného plnění (DUZP)
        /// formát yyyymmdd
        /// Sloupec “Faktura_Datum plnění_678”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 8,
            IsRequired = false,
            Order = 15,
            ValidationType = QrCodeValidationType.DateInSpecificFormat,
            KeyName = "DUZP",
            KeyDescriptionResourceName = "TaxVatDate")]
         public string TaxableSupplyDate { get; set; }


        /// <summary>
        /// \>= 7
        /// klíč DPPD – datum povinnosti přiznat daň dle ust. § 21 zákona o DPH 
        /// formát yyyymmdd
        /// Sloupec “Faktura_Datum přiznání 1_888”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 8,
            IsRequired = false,
            Order = 16,
            ValidationType = QrCodeValidationType.DateInSpecificFormat,
            KeyName = "DPPD",
            KeyDescriptionResourceName = "DateDutyTax")]
         public string DateDutyTax { get; set; }


        /// <summary>
        /// \>= 7
        /// klíč TB0 – Základ pro základní sazbu DPH 
        /// desetinné číslo ve formátu ANSI – tečka jako oddělovač
        /// Sloupec “Faktura_Bez DPH 1_881”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 18,
            IsRequired = false,
            Order = 17,
            ValidationType = QrCodeValidationType.DecimalNumberTwoDecimalPlaces,
            KeyName = "TB0",
            KeyDescriptionResourceName = "BasicVatRateTaxBase")]
         public string BasicVatRateTaxBase
        {
            get { return basicVatRateTaxBase; }
            // Parsed with the current culture and written with en-US, so under a comma-decimal
            // culture '1234,5' becomes '1234.50'. Null or non-numeric text throws. The result is
            // not cut to 18 characters, which hold at most 15 integer digits plus two decimals.
            set { basicVatRateTaxBase = FormatDecimalNumber(value); }
        }


        /// <summary>
        /// \>= 7
        /// klíč T0 – Výše DPH pro základní sazbu 
        /// desetinné číslo ve formátu ANSI – tečka jako oddělovač
        /// Sloupec “Faktura_DPH 1_882”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 18,
            IsRequired = false,
            Order = 18,
            ValidationType = QrCodeValidationType.DecimalNumberTwoDecimalPlaces,
            KeyName = "T0",
            KeyDescriptionResourceName = "BasicVatRateVat")]
         public string BasicVatRateVat
        {
            get { return basicVatRateVat; }
            // Same formatting as TB0, so parsing depends on the current culture.
            set { basicVatRateVat = FormatDecimalNumber(value); }
        }


        /// <summary>
        /// \>= 7
        /// klíč TB1 – Základ pro první sníženou sazbu DPH 
        /// desetinné číslo ve formátu ANSI – tečka jako oddělovač
        /// Sloupec “Faktura_Bez DPH 2_883”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 18,
            IsRequired = false,
            Order = 19,
            ValidationType = QrCodeValidationType.DecimalNumberTwoDecimalPlaces,
            KeyName = "TB1",
            KeyDescriptionResourceName = "FirstReducedVatRateTaxBase")]
         public string FirstReducedVatRateTaxBase
        {
            get { return firstReducedVatRateTaxBase; }
            // Formatted like TB0; null or non-numeric input throws.
            set { firstReducedVatRateTaxBase = FormatDecimalNumber(value); }
        }

        /// <summary>
        /// \>= 7
        /// klíč T1 – Výše DPH pro první sníženou sazbu
        /// desetinné číslo ve formátu ANSI – tečka jako oddělovač
        /// Sloupec “Faktura_DPH 2_884”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 18,
            IsRequired = false,
            Order = 20,
            ValidationType = QrCodeValidationType.DecimalNumberTwoDecimalPlaces,
            KeyName = "T1",
            KeyDescriptionResourceName = "FirstReducedVatRateVat")]
         public string FirstReducedVatRateVat
        {
            get { return firstReducedVatRateVat; }
            // Formatted like TB0.
            set { firstReducedVatRateVat = FormatDecimalNumber(value); }
        }


        /// <summary>
        /// \>= 7
        /// klíč TB2 – Základ pro druhou sníženou sazbu DPH 
        /// desetinné číslo ve formátu ANSI – tečka jako oddělovač
        /// Sloupec “Faktura_Bez DPH 3_885”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 18,
            IsRequired = false,
            Order = 21,
            ValidationType = QrCodeValidationType.DecimalNumberTwoDecimalPlaces,
            KeyName = "TB2",
            KeyDescriptionResourceName = "SecondReducedVatRateTaxBase")]
         public string SecondReducedVatRateTaxBase
        {
            get { return secondReducedVatRateTaxBase; }
            // Formatted like TB0.
            set { secondReducedVatRateTaxBase = FormatDecimalNumber(value); }
        }


        /// <summary>
        /// \>= 7
        /// klíč T2 – Výše DPH pro druhou sníženou sazbu 
        /// desetinné číslo ve formátu ANSI – tečka jako oddělovač
        /// Sloupec “Faktura_DPH 3_886”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 18,
            IsRequired = false,
            Order = 22,
            ValidationType = QrCodeValidationType.DecimalNumberTwoDecimalPlaces,
            KeyName = "T2",
            KeyDescriptionResourceName = "SecondReducedVatRateVat")]
         public string SecondReducedVatRateVat
        {
            get { return secondReducedVatRateVat; }
            // Formatted like TB0.
            set { secondReducedVatRateVat = FormatDecimalNumber(value); }
        }


        /// <summary>
        /// \>= 7
        /// klíč NTB – Základ pro nulovou sazbu DPH
        /// desetinné číslo ve formátu ANSI – tečka jako oddělovač
        /// Sloupec “Faktura_Bez DPH 4_887”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 18,
            IsRequired = false,
            Order = 23,
            ValidationType = QrCodeValidationType.DecimalNumberTwoDecimalPlaces,
            KeyName = "NTB",
            KeyDescriptionResourceName = "ZeroReducedVatRate")]
         public string ZeroReducedVatRate
        {
            get { return zeroReducedVatRate; }
            // Formatted like TB0; a zero base gives '0.00', not an empty value.
            set { zeroReducedVatRate = FormatDecimalNumber(value); }
        }

        /// <summary>
        /// \>= 6
        /// klíč FX – kurz pro danou cizí měnu 
        /// desetinné číslo ve formátu ANSI – tečka jako oddělovač
        /// Sloupec “Faktura_Kurz měny_987” pro cizí měnu
        /// jinak prázdné
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 18,
            IsRequired = false,
            Order = 24,
            ValidationType = QrCodeValidationType.DecimalNumberThreeDecimalPlaces,
            KeyName = "FX",
            KeyDescriptionResourceName = "ExchangeCourse")]
         public string ExchangeCourse
        {
            get { return exchangeCourse; }
            // Rounded to three places half-to-even before formatting, so 25.1245 gives '25.124'
            // and 25 gives '25.000'. The two-decimal fields leave rounding to the format string
            // instead. Parsing uses the current culture.
            set { exchangeCourse = FormatDecimalNumberWithRounding(value, 3); }
        }


        /// <summary>
        /// \>= 7
        /// klíč FXA - pro danou cizí měnu 
        /// Sloupec “Měna_Počet jednotek_904”
        /// jinak prázdné
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 5,
            IsRequired = false,
            Order = 25,
            ValidationType = QrCodeValidationType.Number,
            KeyName = "FXA",
            KeyDescriptionResourceName = "UnitCountOfExchangeCourse")]
         public string UnitCountOfExchangeCourse { get; set; }


        /// <summary>
        /// \>= 6
        /// klíč ACC – bankovní účet ve tvaru: [{IBAN} ‘+’] {BIC}, oddělovač mezi IBAN a BIC je znak ‘+’
        /// Povoleno IBAN (max 34 znaků) + BIC (max 11 znaků)
        /// Replikace účtu z faktury, lze modifikovat v obrazovce i na tisku
        ///  Sloupec “Spojeni_IBAN_409” (jinak prázdné) + Sloupec “Firma_BIC_626” 
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 46,
            IsRequired = false,
            Order = 30,
            ValidationType = QrCodeValidationType.AccountNumberFormat,
            KeyName = "ACC",
            KeyDescriptionResourceName = "AccountNumber")]
         public string AccountNumber
        {
            // Blank in integration mode; the account text is stored exactly as given.
            get { return IsInvoiceIntegration ? string.Empty : accountNumber; }
            set { accountNumber = value; }
        }


        /// <summary>
        /// \>= 6
        /// klíč AM – částka k úhradě, desetinné číslo ve formátu ANSI – tečka jako oddělovač
        /// Sloupec “Faktura_Celkem s daní_609”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 10,
            IsRequired = true,
            Order = 31,
            ValidationType = QrCodeValidationType.DecimalNumberTwoDecimalPlaces,
            KeyName = "AM",
            KeyDescriptionResourceName = "Amount")]
         public string Amount
        {
            // IsRequired is true, yet the getter is empty in integration mode.
            // IsRequiredInIntegration is left false here, so only the header, version and ID carry
            // it.
            get { return IsInvoiceIntegration ? string.Empty : amount; }
            // Formatted like TB0. The 10-character limit fits at most '1234567.89', and the setter
            // does not cut longer amounts.
            set { amount = FormatDecimalNumber(value); }
        }


        /// <summary>
        /// \>= 6
        /// klíč CC – měna v ISO kódu, například EUR, USD
        /// Sloupec “Faktura_ISO kód měny_998” 
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 3,
            IsRequired = false,
            Order = 32,
            ValidationType = QrCodeValidationType.CapitalLetters,
            KeyName = "CC",
            KeyDescriptionResourceName = "Currency")]
         public string Currency
        {
            // Blank in integration mode; the code is neither uppercased nor checked here.
            get { return IsInvoiceIntegration ? string.Empty : currency; }
            set { currency = value; }
        }


        /// <summary>
        /// \>= 6
        /// klíč DT – datum splatnosti 
        /// formát yyyymmdd
        /// Sloupec “Faktura_Datum splatnosti_604”
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 8,
            IsRequired = false,
            Order = 33,
            ValidationType = QrCodeValidationType.DateInSpecificFormat,
            KeyName = "DT",
            KeyDescriptionResourceName = "DateDue")]
         public string DateDue
        {
            // Blank in integration mode; the yyyymmdd form is not enforced by the setter.
            get { return IsInvoiceIntegration ? string.Empty : dateDue; }
            set { dateDue = value; }
        }


        /// <summary>
        /// \>= 6
        /// potvrzovaci faktura (atribut X-INV) -  výstupu z KH -  invoice Integrace + elek. komunikace                               
        /// klíč X-SW - identifikace softwaru 
        /// pro mPOHODA vždy kód softwaru mPOHODA, uživatelem nemodifikovatelná
        /// </summary>
        [InvoiceQrCodeProperty(
            StringLength = 30,
            IsRequired = false,
            Order = 40,
            ValidationType = QrCodeValidationType.AllCharsWithoutStar,
            KeyName = "X-SW",
            KeyDescriptionResourceName = "AccountingSoftware")]
        static string AccountingSoftware => "mPOHODA";

        #endregion
    }
}
