/*
 * Declares the enumerations for item relations, stock item types, image formats, VAT rate sorts,
 * payment types and statuses, reverse charge, EET status, payment options and languages.
 */
using System.ComponentModel;

namespace Velsara.Pdf.Constants
{
    public enum DocumentItemRelationType
    {
        NoRelation = 0,
        TiedRelation = 1,
        SuiteRelation = 2,
        CompletRelation = 3
    }

    public enum StockItemType
    {
        Card = 1,
        Text = 2,
        Service = 3,
        Complet = 4,
        Product = 5,
        Suite = 6,
    }

    public enum ImageType
    {
        Jpg = 0,
        Png = 1,
        Gif = 2,
        Bmp = 3,
        Other = 4
    }

    /// <summary>
    /// UnsetVatRate is the last member at 6, not 0, so a default value of this type is ZeroVatRate.
    /// </summary>
    public enum VatSortTypeEnum
    {
        ZeroVatRate = 0,
        BaseVatRate = 1,
        CutVatRate = 2,
        CutVatRate2 = 3,
        SuperCutVatRate = 4,
        ParkingVatRate = 5,
        UnsetVatRate = 6
    }

    /// <summary>
    /// Values are explicit and not in order; ticket and foreignCurrency are negative, so they
    /// cannot clash with the positive payment codes.
    /// </summary>
    public enum PaymentTypeEnum
    {
        delivery = 4,
        cash = 2,
        cheque = 8,
        creditCard = 5,
        transfer = 1,
        other = 9,

        advance = 6,

        ticket = -100,
        foreignCurrency = -101,
    }

    public enum ReverseChargeType
    {
        None = 0,
        All = 1,
        ContainsAtLeastOne = 2
    }

    public enum DocumentDemandPaymentStatusEnum
    {
        /// <summary>
        /// Each Description holds a short status code; None carries an empty string.
        /// </summary>
        [Description("")]
        None = 0,

        [Description("U1")]
        FirstDemand = 1,

        [Description("U2")]
        SecondDemand = 2,

        [Description("U3")]
        ThirdDemand = 3,

        [Description("Z")]
        PaidDocument = 4,
    }

    /// <summary>
    /// Paid is 0 and Unpaid is 1, so a default value of this type is Paid.
    /// </summary>
    public enum PaymentStatusEnum
    {
        [Description("Z")]
        Paid = 0,

        [Description("")]
        Unpaid = 1,
    }

    public enum DocumentEetStatusEnum
    {
        DoNotSend = 0,
        Waiting = 1,
        Success = 2,
        SuccessWithWarning = 3,
        Error = 4,
        InvalidData = 5,
        SimplifiedMode = 6,
        DoNotEnter = 7
    }

    /// <summary>
    /// The values are powers of two (1, 2, 4), so they can be combined bitwise, though no Flags
    /// attribute is declared.
    /// </summary>
    public enum PaymentOptionEnum : int
    {
        PaymentOrder = 1,
        Standingorder = 2,
        Directdebit = 4
    }

    /// <summary>
    /// With no explicit values, Czech is 0, Slovak 1 and English 2.
    /// </summary>
    public enum LanguageTypeEnum
    {
        Czech,
        Slovak,
        English
    }
}
