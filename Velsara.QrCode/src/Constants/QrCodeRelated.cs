namespace Velsara.QrCode.Constants
{
    /// <summary>
    /// Enum pro definici typu platby
    /// </summary>
	public enum PaymentType
    {
        /// <summary>
        /// Each member has an explicit value, and declaration order does not follow the numbers, so
        /// refer to members by name, not position.
        /// </summary>
        Delivery = 4,
        Cash = 2,
        Cheque = 8,
        CreditCard = 5,
        Transfer = 1,
        Other = 9,
        Advance = 6,
        /// <summary>
        /// Ticket and ForeignCurrency are negative, outside the positive range of the others, so
        /// code that assumes positive codes or orders by value must allow for them.
        /// </summary>
        Ticket = -100,
        ForeignCurrency = -101
    }

	
    /// <summary>
    /// Typ platebni volby
    /// </summary>
    public enum PaymentOptionType
    {
        /// <summary>
        /// Bezna platba
        /// </summary>
        PaymentOrder = 1,

        /// <summary>
        /// Trvaly prikaz
        /// </summary>
        StandingOrder = 2,

        /// <summary>
        /// Inkaso
        /// </summary>
        Directdebit = 4
    }

    /// <summary>
    /// Definuje typ validace pro dany QR kod property
    /// </summary>
    public enum QrCodeValidationType
    {
        /// <summary>
        /// Povoleny veskere alfanumericke znaky + mozne specialni znaky podle vyberu u pole
        /// </summary>
		AllChars = 0,

        /// <summary>
        /// Povoleny veskere alfanumericke znaky + mozne specialni znaky" (bez *)
        /// </summary>
        AllCharsWithoutStar = 1,

        /// <summary>
        /// Povolen pouze datum ve formatu yyyymmdd
        /// </summary>
        DateInSpecificFormat = 2,

        /// <summary>
        /// Desetinne cislo s teckou jako oddelovacem, pevne 2 desetinna mista
        /// „45.00“ „0.34“
        /// </summary>
        DecimalNumberTwoDecimalPlaces = 3,

        /// <summary>
        /// Povoleno pouze cislo
        /// </summary>
        Number = 4,

        /// <summary>
        /// Povoleny alfanumericke znaky
        /// </summary>
        Alphanumeric = 5,

        /// <summary>
        /// Validace dle formatu cisla uctu
        /// </summary>
        AccountNumberFormat = 6,

        /// <summary>
        /// Povolena pouze velka pismena
        /// </summary>
        CapitalLetters = 7,

        /// <summary>
        /// Validace dle delky max-min
        /// </summary>
        Iban = 9,

        /// <summary>
        /// Validace dle delky 8-11
        /// </summary>
        Bic = 10,

        /// <summary>
        /// Pouze pismena
        /// </summary>
        Letters = 11,

        /// <summary>
        /// Parametr neni validovan
        /// </summary>
        None = 12,

        /// <summary>
        /// desetinne cislo ve formátu ANSI – tečka jako oddělovač, omezen pro 3 desetinna mista
        /// </summary>
		DecimalNumberThreeDecimalPlaces = 13
    }
}
