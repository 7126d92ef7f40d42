namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// VAT rate of an item as stored in its rate number: 0 none (zero rate), 1 basic, 2 first
    /// reduced, 3 second reduced.
    /// </summary>
    public enum VatRateTypeEnum
    {
        None = 0,
        High = 1,
        Low = 2,
        Third = 3
    }
}
